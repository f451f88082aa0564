/*
 * Sways the object around the rest rotation captured in Start. Each axis adds two waves of
 * slightly different frequency, both derived from m1 and Speed, so their beating looks irregular.
 * Each axis stays within 2 × pow degrees of rest, for example ±6 degrees when pow is 3. The y axis
 * uses a cosine so its motion is out of step with x and z.
 */
using UnityEngine;

[System.Serializable]
public class Tree : MonoBehaviour
{
	/*特性*/
	public float pow = 0;
	public float Speed = 0;
	
	public float m1 = 0;
	public float m2 = 0;
	public float m3 = 0;
	
	public Vector3 CurrentRot = new Vector3(0, 0, 0);
	
	public virtual void Start()
	{
		CurrentRot = base.transform.localEulerAngles;
	}
	
	public virtual void Update()
	{
		// Only m1 affects the frequency here, and m2 and m3 are not read.
		SetAngle(
		        Mathf.Sin(Time.time * m1 * Speed * 1.02f) * pow + 
		        Mathf.Sin(Time.time * m1 * 1.1f * Speed * 1.0f) * pow + CurrentRot.x, 
		        
		        Mathf.Sin(Time.time * m1 * Speed * 1.03f) * pow + 
		        Mathf.Cos(Time.time * m1 * 1.13f * Speed * 1.0f) * pow + CurrentRot.y,

		        Mathf.Sin(Time.time * m1 * Speed * 1.04f) * pow + 
		        Mathf.Sin(Time.time * m1 * 1.14f * Speed * 1.0f) * pow + CurrentRot.z);
	}
	
	public virtual void SetAngle(float f1, float f2, float f3)
	{
		base.transform.localEulerAngles = new Vector3(f1, f2, f3);
	}

	public virtual void Main()
	{
	}
}
