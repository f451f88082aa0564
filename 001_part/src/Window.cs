/*
 * Sways spine around its y axis by writing absolute angles, with x and z held at 0. spine must be
 * assigned.
 */
using UnityEngine;

[System.Serializable]
public class Window : MonoBehaviour
{
	/*Components*/
	public Transform spine;
	
	/*Settings*/
	public float pow = 1f;
	public float speed = 1f;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		// Two sines at 0.5 and 0.4 rad/s, scaled by speed, each swing up to 4 degrees, so the sum
		// stays within ±8. For example, pow 1.5 widens this to ±12 degrees.
		SetAngle(
		        Mathf.Sin(Time.time * 0.5f * speed) * 4 + 
		        Mathf.Sin(Time.time * 0.4f * speed) * 4
		        );
	}
	
	public virtual void SetAngle(float f)
	{
		spine.transform.localEulerAngles = new Vector3(0, f * pow, 0);
	}

	public virtual void Main()
	{
	}
}
