/*
 * Pins this object to a fraction of the screen: offset (0.5, 1) places it at the top middle in
 * world space, and a negative component leaves that axis alone. It runs once at Start, or every
 * frame when once is false.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenClamper : MonoBehaviour
{
	public Vector2 offset;

	public Camera cam;

	public bool once;

	public ScreenClamper()
	{
		once = true;
	}

	public virtual void Start()
	{
		Process();
	}

	public virtual void Update()
	{
		if (!once)
		{
			Process();
		}
	}

	public virtual void Process()
	{
		Vector3 vector = cam.ScreenToWorldPoint(new Vector2(Screen.width * offset.x, Screen.height * offset.y));
		Vector3 position = transform.position;
		if (!(offset.x < 0f))
		{
			position.x = vector.x;
		}
		if (!(offset.y < 0f))
		{
			position.y = vector.y;
		}
		transform.position = position;
	}
}
