/*
 * Pairs a name with an animation widget; PlayEffect sends it "Effect2" when one is set.
 */
using System;
using UnityEngine;

[Serializable]
public class Shop_items_hud
{
	public string name;

	public Animation_SGUI anim;

	public virtual void PlayEffect()
	{
		if (anim != null)
		{
			anim.SetData("Effect2");
		}
	}
}
