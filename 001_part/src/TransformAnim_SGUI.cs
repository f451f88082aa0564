/*
 * Slides this object's local position toward a preset state position chosen by index through
 * SetData. It uses a two-stage lerp: target2 chases target and the position chases target2, which
 * smooths the start and end of the move.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class TransformAnim_SGUI : SGUIBase
{
	public Vector3[] state;

	[NonSerialized]
	private Vector3 target;

	[NonSerialized]
	private Vector3 target2;

	public override void GUIStart()
	{
		target = (target2 = state[0]);
		target = (target2 = transform.localPosition);
	}

	public virtual void Update()
	{
		target2 = Vector3.Lerp(target2, target, Time.deltaTime * 15f);
		transform.localPosition = Vector3.Lerp(transform.localPosition, target2, Time.deltaTime * 15f);
	}

	public override void SetData(object obj)
	{
		// An index outside the state array throws.
		target = state[RuntimeServices.UnboxInt32(obj)];
	}

	public override object GetData()
	{
		return 0;
	}
}
