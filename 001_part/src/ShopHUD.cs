/*
 * ShowEffect is a coroutine that plays each item's effect in array order, 0.2 seconds apart, once
 * started with StartCoroutine.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopHUD : MonoBehaviour
{
	public Shop_items_hud[] items;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual System.Collections.IEnumerator ShowEffect()
	{
		int i = 0;
		while (((Array)items).Length > i)
		{
			items[i].PlayEffect();
			yield return new WaitForSeconds(0.2f);
			i++;
		}
	}
}
