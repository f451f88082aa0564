/*
 * Hides this page on the Escape key, and stops the recorder reached through the static P instance
 * whenever the page hides.
 */
using System;
using UnityEngine;

[Serializable]
public class ContactUs : MonoBehaviour
{
	public string[] notes;

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			gameObject.SetActive(false);
			OnHidePage();
		}
	}

	public virtual void OnShowPage()
	{
	}

	public virtual void OnHidePage()
	{
		Korg.P.recorder.Stop();
	}
}
