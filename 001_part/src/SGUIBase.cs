/*
 * Base class for scene-object GUI widgets. Subclasses override empty virtual hooks, while the base
 * supplies lifecycle wiring and routes data by guiTag. Start runs GUIStart, RefreshParent and
 * Refresh in that order, and Refresh reaches GUIRefresh through ____Refresh. Parents push data to
 * tagged children, either direct children only or all descendants, and BTN_INDEX forwards button
 * indices to deligateObject as a message named after the tag.
 */
using System;
using UnityEngine;

[Serializable]
public class SGUIBase : MonoBehaviour
{
	public string guiTag;

	public GameObject deligateObject;

	public int index;

	public Vector3 myBound;

	public SGUIBase() {
		guiTag = string.Empty;
	}

	public virtual void Start()
	{
		// The default GUIStart already calls Refresh, so a widget that overrides neither refreshes
		// twice at Start.
		GUIStart();
		RefreshParent();
		Refresh();
	}

	public virtual void OnDrawGizmos()
	{
		GUIGizmos();
	}

	public virtual void UpdateBound()
	{
	}

	public virtual void SetChildDataWithTag(string tag, object obj)
	{
		// Only direct children are checked here.
		int childCount = transform.GetChildCount();
		for (int i = 0; childCount > i; i++)
		{
			Transform child = transform.GetChild(i);
			SGUIBase sGUIBase = child.GetComponent(typeof(SGUIBase)) as SGUIBase;
			if (sGUIBase != null && sGUIBase != this && sGUIBase.guiTag == tag)
			{
				sGUIBase.SetData(obj);
			}
		}
	}

	public virtual void SetChildDataWithTagBroadcast(string tag, object obj)
	{
		int num = 0;
		// GetComponentsInChildren includes this object's own component, which is why the loop
		// below checks that the component is not this one. Only active descendants are found.
		Component[] componentsInChildren = transform.GetComponentsInChildren(typeof(SGUIBase));
		for (int length = componentsInChildren.Length; num < length; num++)
		{
			SGUIBase sGUIBase = componentsInChildren[num] as SGUIBase;
			if (sGUIBase != null && sGUIBase != this && sGUIBase.guiTag == tag)
			{
				sGUIBase.SetData(obj);
			}
		}
	}

	public virtual void SetChildColorWithTagBroadcast(string tag, Color obj)
	{
		int num = 0;
		Component[] componentsInChildren = transform.GetComponentsInChildren(typeof(SGUIBase));
		for (int length = componentsInChildren.Length; num < length; num++)
		{
			SGUIBase sGUIBase = componentsInChildren[num] as SGUIBase;
			if (sGUIBase != null && sGUIBase != this && sGUIBase.guiTag == tag)
			{
				sGUIBase.SetColor(obj);
			}
		}
	}

	/// <summary>
	/// Returns data from the first direct child whose tag matches, searching in child order, and
	/// null when none matches.
	/// </summary>
	public virtual object GetChildDataWithTag(string tag)
	{
		int childCount = transform.GetChildCount();
		for (int num = 0; childCount > num; num++)
		{
			Transform child = transform.GetChild(num);
			SGUIBase sGUIBase = child.GetComponent(typeof(SGUIBase)) as SGUIBase;
			if (sGUIBase != null && sGUIBase.guiTag == tag)
			{
				return sGUIBase.GetData();
			}
		}
		return null;
	}

	public virtual void OnDestroy()
	{
		GUIOnDestroy();
		// RefreshParent also runs on destroy, so a subclass can update its parent after this
		// widget leaves.
		RefreshParent();
	}

	public virtual void RefreshParent()
	{
	}

	public virtual void GUIStart()
	{
		Refresh();
	}

	public virtual void Refresh()
	{
		____Refresh();
	}

	public virtual void ____Refresh()
	{
		GUIRefresh();
	}

	public virtual void GUIRefresh()
	{
	}

	public virtual void SetData(object obj)
	{
	}

	public virtual void Update()
	{
	}

	public virtual void SetTest(string s)
	{
	}

	public virtual SGUIBase AddItem(SGUIBase item)
	{
		return null;
	}

	public virtual SGUIBase AddItem(SGUIBase item, bool isInit)
	{
		return null;
	}

	public virtual void RemoveItem(SGUIBase item)
	{
	}

	public virtual SGUIBase SelectItem(int i)
	{
		return null;
	}

	public virtual void Clear()
	{
	}

	public virtual int GetLength()
	{
		return 0;
	}

	public virtual void Sort()
	{
	}

	public virtual System.Collections.IEnumerator _Sort()
	{
		yield break;
	}

	public virtual void MSG(string str)
	{
	}

	public virtual void OnChangeLanguage()
	{
	}

	public virtual void Play(string str)
	{
	}

	public virtual void SetColor(Color color)
	{
	}

	public virtual void BTN_INDEX(int i)
	{
		if (deligateObject != null)
		{
			// With guiTag "list", the receiver gets BTN_INDEX_list(i); having no receiver is not
			// an error.
			deligateObject.SendMessage("BTN_INDEX_" + guiTag, i, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual object GetData()
	{
		return null;
	}

	public virtual void GUIOnDestroy()
	{
	}

	public virtual void OnChangeParent()
	{
	}

	public virtual void GUIGizmos()
	{
	}

	public static Vector2 GetTouchIdToPos(int i)
	{
		return Input.GetTouch(i).position;
	}
}
