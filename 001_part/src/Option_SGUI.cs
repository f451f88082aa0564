/*
 * A radio-button group over ImageIndex_SGUI items. MSG receives the chosen index as a string.
 * Every item is switched to picture 0, then the chosen item is switched to picture 1, and
 * deligateObject gets OnChange_SGUI with this component. SetData routes through MSG, so both paths
 * behave identically.
 */
using UnityEngine;

[System.Serializable]
public class Option_SGUI : SGUIBase
{
	private int i;
	
	public ImageIndex_SGUI[] items;
	
	public override void GUIStart()
	{
	}
	
	public override void GUIRefresh()
	{
	}
	
	
	public override void MSG(string str)
	{
		// A non-numeric string throws FormatException before any state changes.
		int index = int.Parse(str);
		
		i = index;
		
		ImageIndex_SGUI[] items = this.items;
		for (int j = 0; items.Length > j; j++)
		{
			ImageIndex_SGUI item = items[j];
			item.SetData(0);
		}
		
		ImageIndex_SGUI[] items2 = this.items;
		// An out-of-range index throws here, after every item has already been reset to 0.
		items2[index].SetData(1);
		
		if (deligateObject != null)
		{
			deligateObject.SendMessage("OnChange_SGUI", this, SendMessageOptions.DontRequireReceiver);
		}
		
		Refresh();
	}
	
	public override void SetData(object obj)
	{
		int p = (int) obj;
		
		i = p;
		
		MSG(i.ToString());
		
		Refresh();
	}
	
	public override object GetData()
	{
		return i;
	}
	
	
	public override void OnChangeLanguage()
	{
		GUIRefresh();
	}
}
