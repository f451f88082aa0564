/*
 * Animates a key button and drives its sound. While the BTN_Over reports down or recorderPress is
 * set, the key tilts to 6 degrees, takes color c2 and sends Play. On release it sends Stop, then
 * eases back to 0 degrees and c1 over 0.15 seconds. f2_KeyPlay makes Play and Stop fire once per
 * press and release rather than every frame. The id-based press methods set or clear recorderPress
 * only when the id matches this key's KeyAudio audioId.
 */
using System;
using UnityEngine;

[Serializable]
public class KORG_BTN_W : MonoBehaviour
{
	[NonSerialized]
	private BTN_Over btn_over;

	[NonSerialized]
	private Transform spin;

	public Renderer meshR;

	public Color c1;

	public Color c2;

	[NonSerialized]
	private float t;

	[NonSerialized]
	private bool f1;

	[NonSerialized]
	private int f2_KeyPlay;

	[NonSerialized]
	private bool recorderPress;

	[NonSerialized]
	private KeyAudio keyAudio;

	public virtual void Start()
	{
		// t starts at 1, so the first released frame skips the ease and goes straight to the snap
		// to rest.
		t = 1f;
		btn_over = GetComponent(typeof(BTN_Over)) as BTN_Over;
		keyAudio = GetComponent(typeof(KeyAudio)) as KeyAudio;
		spin = base.transform.Find("spin");
	}

	public virtual void Update()
	{
		if (btn_over.IsDown() || recorderPress)
		{
			spin.eulerAngles = new Vector3(0f, 0f, 6f);
			meshR.material.color = c2;
			t = 0f;
			f1 = false;
			if (f2_KeyPlay == 0)
			{
				SendMessage("Play", SendMessageOptions.DontRequireReceiver);
				f2_KeyPlay = 1;
			}
		}
		else
		{
			if (f2_KeyPlay == 1)
			{
				SendMessage("Stop", SendMessageOptions.DontRequireReceiver);
				f2_KeyPlay = 0;
			}
			// t runs from 0 to 1 over 0.15 s; at 60 fps each frame adds about 0.111, so the ease
			// lasts about nine frames.
			t += Time.deltaTime / 0.15f;
			if (!(t > 1f))
			{
				spin.eulerAngles = Vector3.Lerp(new Vector3(0f, 0f, 6f), new Vector3(0f, 0f, 0f), t);
				meshR.material.color = Color.Lerp(c2, c1, t);
			}
			else if (!f1)
			{
				f1 = true;
				spin.eulerAngles = new Vector3(0f, 0f, 0f);
				meshR.material.color = c1;
			}
		}
	}

	public virtual void RcorderDownPress(int id)
	{
		if (enabled && keyAudio != null && keyAudio.audioId == id)
		{
			recorderPress = true;
		}
	}

	public virtual void RcorderUpPress(int id)
	{
		if (enabled && keyAudio != null && keyAudio.audioId == id)
		{
			recorderPress = false;
		}
	}

	public virtual void SetKelavyBtn_Down(int id)
	{
		if (enabled && keyAudio.audioId == id)
		{
			recorderPress = true;
		}
	}

	public virtual void SetKelavyBtn_Up(int id)
	{
		if (enabled && keyAudio.audioId == id)
		{
			recorderPress = false;
		}
	}

	/// <summary>
	/// Releases the key whatever its id, clearing any held press at once.
	/// </summary>
	public virtual void SetKelavyBtn_Up_All()
	{
		if (enabled)
		{
			recorderPress = false;
		}
	}
}
