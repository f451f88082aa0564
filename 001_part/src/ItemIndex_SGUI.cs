/*
 * Activates exactly one of items by deactivating all of them and then enabling items[i]. i must be
 * in range, otherwise the items are left hidden and an exception is thrown.
 */
using UnityEngine;

[System.Serializable]
public class ItemIndex_SGUI : SGUIBase
{
	public GameObject[] items;
	
	int _index;
	
	public override void SetData(object obj)
	{
		int i = System.Convert.ToInt32(obj);
		
		foreach(GameObject item in items){
			item.SetActive(false);
		}
		
		items[i].SetActive(true);
		
		// The value is stored both in the base index and in the local _index that GetData reports.
		index = i;
		_index = i;
	}
	
	public override object GetData()
	{
		return _index;
	}
}
