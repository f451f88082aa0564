/*
 * Starts hidden; ShowEffect briefly cross-fades to the Show clip, then back to Hide after 0.2
 * seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class tutorialKey : MonoBehaviour
{
	public Animation anim;

	public void Start()
	{
		anim.Play("Hide");
	}

	public void ShowEffect()
	{
		StartCoroutine_Auto(_ShowEffect());
	}

	public virtual IEnumerator _ShowEffect()
	{
		anim.CrossFade("Show", 0.01f);
		yield return new WaitForSeconds(0.2f);
		anim.CrossFade("Hide", 0.1f);
	}

	public void Update()
	{
	}

	public void Main()
	{
	}
}
