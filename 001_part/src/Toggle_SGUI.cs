/*
 * Steps an index through 0..count-1 on each MSG, mirrors it into an ImageIndex_SGUI and notifies
 * deligateObject with OnChange_SGUI. With count 3, MSGs starting from 0 give 1, 2, 0.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Toggle_SGUI : SGUIBase
{
	public int count;

	[NonSerialized]
	private int i;

	public ImageIndex_SGUI indexer;

	/// <summary>
	/// The empty override stops the base from refreshing during Start.
	/// </summary>
	public override void GUIStart()
	{
	}

	public override void GUIRefresh()
	{
	}

	public virtual void MSG(string str)
	{
		SetData(Mathf.Repeat(i + 1, count));
		if (indexer != null)
		{
			indexer.SetData(i);
		}
	}

	public override void SetData(object obj)
	{
		i = RuntimeServices.UnboxInt32(obj);
		if (indexer != null)
		{
			indexer.SetData(i);
		}
		if (deligateObject != null)
		{
			deligateObject.SendMessage("OnChange_SGUI", this, SendMessageOptions.DontRequireReceiver);
		}
		this.Refresh();
	}

	public override object GetData()
	{
		return i;
	}

	public virtual void OnChangeLanguage()
	{
		GUIRefresh();
	}
}
