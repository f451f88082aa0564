/*
 * When MSG_OVER arrives and mainManager.P.isShakeWire is on, shakeVal jumps to 1 and then falls to
 * 0 over one second. Meanwhile a sine wave at 60 rad/s, scaled by tlorance, shakeVal and 1.4,
 * offsets the starting rotation.
 */
using UnityEngine;
public class Sim : MonoBehaviour {

	public float tlorance = 1f;
	float shakeVal = 0f;
	Vector3 fistRot;



	public virtual void Start () {
		fistRot = transform.localEulerAngles;
	}

	public virtual void Update () {
		if (shakeVal > 0)
			SetXRot(Mathf.Sin(Time.time*60f)*tlorance*shakeVal*1.4f);
		
		shakeVal = Mathf.Max(0, shakeVal - Time.deltaTime * 1f);
	}




	public virtual void MSG_OVER (string  str) {
		
		if (mainManager.P.isShakeWire) 
			shakeVal = 1;

		
	}

	public virtual void SetXRot (float v) {
		// Offsets x, y and z by v times 1, 0.9 and 2.9 degrees from the rotation saved in Start.
		transform.localEulerAngles = new Vector3(fistRot.x + v*1f, fistRot.y + v*0.9f, fistRot.z + v*2.9f);
	}
	

	public virtual void Main () {

	}
}
