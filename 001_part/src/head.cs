/*
 * Tilts the object's local rotation by the device's accelerometer plus a slow sinusoidal idle
 * sway. Each frame it eases toward that target around the rotation captured in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class head : MonoBehaviour
{
	public Vector3 fistRot;

	public Vector3 offset;

	public Vector3 offsetS;

	public float idleWeight;

	public void Start()
	{
		fistRot = transform.localEulerAngles;
	}

	public void Update()
	{
		offset.x = Input.acceleration.y * 7f;
		offset.y = Input.acceleration.x * 7f;
		// Each axis is capped at ±3 degrees; for example, acceleration 0.5 scales to 3.5 and is
		// clamped to 3.
		offset.x = Mathf.Clamp(offset.x, -3f, 3f);
		offset.y = Mathf.Clamp(offset.y, -3f, 3f);
		offsetS.x = Mathf.LerpAngle(offsetS.x, offset.x + Mathf.Sin(Time.time * 0.678f) * idleWeight, Time.deltaTime * 12f);
		offsetS.y = Mathf.LerpAngle(offsetS.y, offset.y + Mathf.Cos(Time.time * 0.75f) * idleWeight, Time.deltaTime * 12f);
		offsetS.z = 0f;
		transform.localEulerAngles = fistRot + offsetS;
	}

	public void Main()
	{
	}
}
