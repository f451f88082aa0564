/*
 * A vertical list of SGUIBase children. GUIStart collects the existing direct children, and
 * AddItem(item) clones a template under the list. GUIRefresh stacks the non-null items downward,
 * one distanceItem apart. Update re-runs that layout whenever distanceItem changes. Sort reorders
 * items by descending index and then animates them into their new slots in a coroutine, with
 * isSorting preventing overlapping runs.
 */
using UnityEngine;

[System.Serializable]
public class List_SGUI : SGUIBase
{
	//Objects
	public System.Collections.Generic.List<SGUIBase> items;
	
	//Settings
	public float distanceItem = 1;
	
	private float distanceItem_ = 1;
	
	public float yOffset = 0;
	
	private bool isSorting;
	
	public override void GUIStart()
	{
		items = new System.Collections.Generic.List<SGUIBase>();
		
		int countX = transform.GetChildCount();
		
		// Only direct children are scanned. Children without an SGUIBase are skipped.
		for (int i = 0; countX > i; i++)
		{
			Transform trans = transform.GetChild(i);
			
			SGUIBase sgui = trans.GetComponent(typeof(SGUIBase)) as SGUIBase;
			
			if (sgui != null && (trans != transform))
			{
				// Existing children are added without cloning, so their index and myBound are left
				// as they are.
				AddItem(sgui, false);
			}
		}
	}
	
	public override void GUIRefresh()
	{
		int index = 0;
		foreach(SGUIBase item in items)
		{
			if (item != null)
			{
				// Null entries take no slot. For example, with distanceItem 2 the third live item
				// goes to y = -4.
				item.transform.localPosition = new Vector3(
				                                           0,
				                                           -index * distanceItem,
				                                           0);
				
				index++;
			}
		}
	}
	
	public override void Update()
	{
		if (distanceItem != distanceItem_)
		{
			GUIRefresh();
		}
		
		distanceItem_ = distanceItem;
	}
	
	public override SGUIBase AddItem(SGUIBase item)
	{
		return AddItem(item, true);
	}
	
	public override SGUIBase AddItem(SGUIBase item, bool isInit)
	{
		SGUIBase result;
		if (isInit)
		{
			GameObject go = item.gameObject;
			// The clone starts at the list's own position and stays there until the next
			// GUIRefresh or Sort moves it.
			GameObject clone = (GameObject) Instantiate(go, transform.position, transform.rotation);
			
			SGUIBase sgui = clone.GetComponent(typeof(SGUIBase)) as SGUIBase;
			
			clone.transform.parent = transform;
			
			// New items are numbered by list size at insertion. Removals do not renumber them, so
			// numbers can repeat.
			sgui.index = items.Count;
			
			items.Add(sgui);
			
			// For example, 3 items with distanceItem 1.5 and yOffset 0.2 give a bound height of
			// 4.7.
			myBound.y = items.Count * distanceItem + yOffset;
			result = sgui;
		}
		else
		{
			items.Add(item);
			result = item;
		}
		
		return result;
	}
	
	public override void RemoveItem(SGUIBase item)
	{
		// The entry is removed from the list before its object is destroyed. Remaining items are
		// not re-laid out.
		items.Remove(item);
		if (item != null && item.gameObject != null)
		{
			Destroy(item.gameObject);
		}
	}
	
	public override SGUIBase SelectItem(int i)
	{
		return items[i];
	}
	
	public override void Clear()
	{
		
		foreach(SGUIBase item in items)
		{
			if (item != null)
			{
				// Unity's Destroy is deferred to the end of the frame.
				Destroy(item.gameObject);

			}
		}
		items.Clear();
	}
	
	public override int GetLength()
	{
		return items.Count;
	}
	
	public override void Sort()
	{
		if (!(isSorting))
		{
			StartCoroutine_Auto(_Sort());
		}
	}
	
	public override System.Collections.IEnumerator _Sort()
	{
		isSorting = true;
		// Each slot swaps with any later item that has a larger index, which gives descending
		// order. For example, indexes [0,2,1] become [2,0,1] and then [2,1,0]. Pairs that involve
		// a null are left in place.
		for (int i = 0; i < items.Count - 1; i++)
		{
			for (int j = i + 1; j < items.Count; j++)
			{
				if ((items[i] != null && items[j] != null && items[i].index < items[j].index))
				{
					SGUIBase t = null;
					t = items[j];
					items[j] = items[i];
					items[i] = t;
				}
			}
		}
		
		
		float time = 0;
		
		float w1 = 0;
		float w2 = 0;
		
		// w1 eases toward 1.5, and w2 chases it at a rate scaled by w1. The loop ends once w2
		// reaches 1.
		while (time < 1F)
		{
			int index = 0;
			foreach(SGUIBase item in items)
			{
				if (item != null)
				{
					Vector3 trans = item.transform.localPosition;
					
					// The remaining distance is measured before y moves. It pushes the item
					// sideways by twice that distance, so items swing out and come back in as they
					// arrive.
					float dis = -index * distanceItem - trans.y;
					trans.y = Mathf.Lerp(trans.y, -index * distanceItem, time);
					
					trans.x = Mathf.Lerp(trans.x, dis * 2, time);
					
					item.transform.localPosition = trans;
					
					index++;
				}
			}
			w1 = Mathf.Lerp(w1, 1.5f, Time.deltaTime * 1F);
			w2 = Mathf.Lerp(w2, 1.5f, Time.deltaTime * 5 * w1);
			
			time = w2;
			yield return null;

		}
		
		isSorting = false;
	}
}
