/*
 * Central touch dispatcher. For each touch it raycasts from _camera within 40 units on _layers and
 * messages the hit object with C_TouchDown, C_TouchUp or C_TouchInSide, passing the touch index.
 * Touches that begin or end are also broadcast as OnTouchDown and OnTouchUp to everything under
 * _root, whether or not the ray hit anything. OnZeroTouch is broadcast once, on the frame the
 * touch count drops to zero.
 */
using System;
using UnityEngine;

[Serializable]
public class TouchManager : MonoBehaviour
{
	public GameObject _root;

	public Camera _camera;

	public LayerMask _layers;

	[NonSerialized]
	private bool isSendZeroTouch;

	[NonSerialized]
	private int lastTouchCount;

	[NonSerialized]
	private int currentTouchCount;

	public TouchManager()
	{
		isSendZeroTouch = true;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		Process();
	}

	public virtual void Process()
	{
		RaycastHit raycastHit = default(RaycastHit);
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			Ray ray = _camera.camera.ScreenPointToRay(new Vector2(touch.position.x, touch.position.y));
			if (touch.phase == TouchPhase.Began)
			{
				if (Physics.Raycast(ray, out raycastHit, 40f, _layers))
				{
					// SendMessage reaches only the hit transform's own GameObject, not its parents
					// or children.
					raycastHit.transform.SendMessage("C_TouchDown", i, SendMessageOptions.DontRequireReceiver);
				}
				_root.BroadcastMessage("OnTouchDown", i, SendMessageOptions.DontRequireReceiver);
			}
			if (touch.phase == TouchPhase.Ended)
			{
				if (Physics.Raycast(ray, out raycastHit, 40f, _layers))
				{
					raycastHit.transform.SendMessage("C_TouchUp", i, SendMessageOptions.DontRequireReceiver);
				}
				_root.BroadcastMessage("OnTouchUp", i, SendMessageOptions.DontRequireReceiver);
			}
			if ((touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) && Physics.Raycast(ray, out raycastHit, 40f, _layers))
			{
				raycastHit.transform.SendMessage("C_TouchInSide", i, SendMessageOptions.DontRequireReceiver);
			}
		}
		currentTouchCount = Input.touchCount;
		// Fires on the edge only: counts of 2, 1, 0, 0 broadcast once, on the frame the count
		// first becomes 0.
		if (currentTouchCount != lastTouchCount && currentTouchCount == 0)
		{
			_OnZeroTouch();
		}
		lastTouchCount = currentTouchCount;
	}

	public virtual void _OnZeroTouch()
	{
		_root.BroadcastMessage("OnZeroTouch", SendMessageOptions.DontRequireReceiver);
	}
}
