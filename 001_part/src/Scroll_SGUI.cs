/*
 * Drag-scrolls a child widget vertically with inertia. While a touch is held, its per-frame
 * movement as a fraction of screen height becomes velosity. velosityFix follows velosity at once
 * while it grows or while held, and eases toward it after release. The child's local y moves by
 * 4.1 times velosityFix, clamped to child.myBound x..y, or pinned at 0 when myBound.y is negative.
 */
using System;
using UnityEngine;

[Serializable]
public class Scroll_SGUI : SGUIBase
{
	[NonSerialized]
	private int lastIdTouch;

	[NonSerialized]
	private bool isDown;

	[NonSerialized]
	private bool isVertical;

	[NonSerialized]
	private float scrolSize;

	[NonSerialized]
	private Vector2 cPos;

	[NonSerialized]
	private Vector2 cPosFix;

	[NonSerialized]
	private Vector2 velosity;

	[NonSerialized]
	private Vector2 velosityFix;

	[NonSerialized]
	private Vector2 lastvelosity;

	public SGUIBase child;

	public Scroll_SGUI()
	{
		// -100 marks that no touch is being tracked.
		lastIdTouch = -100;
	}

	public virtual void C_TouchDown(int i)
	{
		lastIdTouch = i;
		isDown = true;
		lastvelosity = SGUIBase.GetTouchIdToPos(i);
	}

	public virtual void OnTouchUp(int i)
	{
		// Cleared when any touch ends, so after release the lerp below decays velosityFix toward
		// zero.
		velosity = Vector2.zero;
		if (lastIdTouch == i)
		{
			lastIdTouch = -100;
			isDown = false;
		}
	}

	public virtual void _reset()
	{
		velosityFix.y = 0;
		velosity.y = 0;
	}

	public virtual void Update()
	{
		if (isDown)
		{
			// Moving the finger up gives a negative delta; 20 pixels up on a 1000-pixel screen
			// gives velosity.y of -0.02, which raises cPos.y by 0.082 per frame.
			velosity = (lastvelosity - SGUIBase.GetTouchIdToPos(lastIdTouch)) / Screen.height;
			lastvelosity = SGUIBase.GetTouchIdToPos(lastIdTouch);
		}
		// Uses last frame's velosityFix, so the motion lags one frame behind the finger.
		cPos.y -= velosityFix.y * 4.1f;
		if (Mathf.Abs(velosityFix.x) >= Mathf.Abs(velosity.x) && !isDown)
		{
			velosityFix.x = Mathf.Lerp(velosityFix.x, velosity.x, Time.deltaTime);
		}
		else
		{
			velosityFix.x = velosity.x;
		}
		if (Mathf.Abs(velosityFix.y) >= Mathf.Abs(velosity.y) && !isDown)
		{
			velosityFix.y = Mathf.Lerp(velosityFix.y, velosity.y, Time.deltaTime);
		}
		else
		{
			velosityFix.y = velosity.y;
		}
		if (!(child.myBound.y >= 0f))
		{
			cPos.y = 0f;
		}
		else
		{
			cPos.y = Mathf.Clamp(cPos.y, child.myBound.x, child.myBound.y);
		}
		child.transform.localPosition = cPos;
	}
}
