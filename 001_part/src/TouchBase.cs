/*
 * Base for touch buttons on individual objects. Each frame Process raycasts the touches from
 * _camera against _layers within 40 units and tracks one press in isDown1. A touch beginning on
 * this transform calls OnTouchDown1. Ending on it calls OnTouchRelease1, ending elsewhere calls
 * OnTouchUp1, and OnTouchStay1 runs on every frame the press is held. Only touch 0 counts unless
 * multiTouch is set.
 */
using System;
using UnityEngine;

[Serializable]
public class TouchBase : MonoBehaviour
{
	public Camera _camera;

	public LayerMask _layers;

	public int currentID;

	public bool isDown1;

	public bool isDown2;

	public bool multiTouch;

	public virtual void Start()
	{
		if (!_camera)
		{
			// Falls back to the camera on the GameObject named HUDCAM.
			_camera = GameObject.Find("HUDCAM").camera;
		}
	}

	public virtual void Update()
	{
		Process();
		BaseUpdate();
	}

	public virtual void BaseUpdate()
	{
	}

	public virtual void Process()
	{
		bool isHited = false;
		RaycastHit hitInfo = default(RaycastHit);
		Ray ray = default(Ray);
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			ray = _camera.ScreenPointToRay(new Vector2(touch.position.x, touch.position.y));
			if (touch.phase == TouchPhase.Began && (i == 0 || multiTouch))
			{
				// Checking !isDown1 keeps another touch from restarting a press that is already
				// held.
				if (Physics.Raycast(ray, out hitInfo, 40f, _layers) && hitInfo.transform == transform && !isDown1)
				{
					currentID = 0;
					isDown1 = true;
					OnTouchDown1();
				}
			}
			isHited = false;
			// Only ended touches go further, and with multiTouch off only touch 0 can end the
			// press.
			if (touch.phase != TouchPhase.Ended || (i != 0 && !multiTouch))
			{
				continue;
			}
			if (Physics.Raycast(ray, out hitInfo, 40f, _layers) && hitInfo.transform == transform)
			{
				if (isDown1)
				{
					currentID = -1;
					isDown1 = false;
					OnTouchRelease1();
					isHited = true;
				}
			}
			else if (isDown1 && !isHited)
			{
				currentID = -1;
				isDown1 = false;
				OnTouchUp1();
			}
		}
		if (isDown1)
		{
			OnTouchStay1();
		}
	}

	public virtual void OnTouchDown1()
	{
	}

	public virtual void OnTouchUp1()
	{
	}

	public virtual void OnTouchRelease1()
	{
	}

	public virtual void OnTouchStay1()
	{
	}

	public static Vector2 GetTouchPos_1()
	{
		return GetTouchIdToPos(0);
	}

	public static Vector2 GetTouchPos_2()
	{
		return GetTouchIdToPos(1);
	}

	/// <summary>
	/// The result is returned as a Vector2, so the world z value is dropped.
	/// </summary>
	public virtual Vector2 TouchPosToWordPoint(Vector2 pos)
	{
		Vector3 vector = _camera.ScreenToWorldPoint(pos);
		return vector;
	}

	public static Vector2 GetTouchIdToPos(int i)
	{
		return Input.GetTouch(i).position;
	}
}
