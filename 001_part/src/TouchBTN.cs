/*
 * Button that sends MSG_BTN with btnName to resiver when a touch that began on it also ends on it;
 * its other touch hooks do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class TouchBTN : TouchBase
{
	public GameObject resiver;

	public string btnName;

	public override void OnTouchUp1()
	{
	}

	public override void OnTouchRelease1()
	{
		if (resiver != null)
		{
			resiver.SendMessage("MSG_BTN", btnName, SendMessageOptions.DontRequireReceiver);
		}
	}

	public override void OnTouchStay1()
	{
	}
}
