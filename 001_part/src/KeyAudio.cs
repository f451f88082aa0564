/*
 * Plays one key's clip, looked up by audioId through the static P instance, with optional fades.
 * Play and Stop set state to 1 or 0 and report the key down or up to the recorder. In sustained
 * mode Update then eases vol toward its target, starting the AudioSource when vol leaves zero and
 * stopping it when vol reaches zero. In one-shot mode the source restarts at full volume, and Stop
 * only reports the release.
 */
using System;
using UnityEngine;

[Serializable]
public class KeyAudio : MonoBehaviour
{
	[NonSerialized]
	private AudioClip clip;

	public int audioId;

	[NonSerialized]
	private float vol;

	[NonSerialized]
	private int state;

	[NonSerialized]
	private int __audioHandler;

	[NonSerialized]
	private bool __isPlaying;

	[NonSerialized]
	private int __cc;

	public virtual void Start()
	{
		RefreshAudioKey();
	}

	/// <summary>
	/// Runs from Start and can be called again to rebind the clip after audioId changes.
	/// </summary>
	public virtual void RefreshAudioKey()
	{
		clip = Korg.P.GetAudioById(audioId);
		base.audio.clip = clip;
	}

	public virtual void Update()
	{
		if (!Korg.P.GetIsOneShot())
		{
			if (state == 1)
			{
				if (Korg.P.GetFadeInSound() == 0f)
				{
					vol = Korg.P.GetVolume();
				}
				else
				{
					// Lerps toward 1.1 times the volume; a fade-in time of zero skips the fade and
					// sets the volume directly.
					vol = Mathf.Lerp(vol, 1.1f * Korg.P.GetVolume(), Time.deltaTime / Korg.P.GetFadeInSound());
				}
			}
			else if (state == 0)
			{
				if (Korg.P.GetFadeOutSound() == 0f)
				{
					vol = 0f;
				}
				else
				{
					// Aiming slightly below zero lets Clamp01 reach exactly 0, which the stop
					// check below depends on.
					vol = Mathf.Lerp(vol, -0.03f, Time.deltaTime / Korg.P.GetFadeOutSound());
				}
			}
			vol = Mathf.Clamp01(vol);
			if (vol == 0f && base.audio.isPlaying)
			{
				base.audio.Stop();
			}
			if (vol != 0f && !base.audio.isPlaying)
			{
				base.audio.Play();
			}
			if (clip != null)
			{
				// Priority rises from 0 to 255 as playback advances; for example, halfway through
				// the clip it is 127, so sources further into their clip rank lower in Unity's
				// priority order.
				base.audio.priority = (int)(base.audio.time / clip.length * 255f);
				base.audio.volume = vol;
			}
		}
		else
		{
			if (!(clip != null))
			{
				return;
			}
			base.audio.priority = (int)(base.audio.time / clip.length * 255f);
			base.audio.volume = 1f;
		}
	}

	public virtual void Play()
	{
		if (!Korg.P.GetIsOneShot())
		{
			state = 1;
			__isPlaying = true;
			base.audio.Stop();
			base.audio.Play();
		}
		else
		{
			base.audio.Stop();
			base.audio.Play();
			base.audio.volume = 1f;
		}
		KorgRecorder.P.SetEvent_kelavy_Down(audioId);
	}

	public virtual void Stop()
	{
		if (!Korg.P.GetIsOneShot())
		{
			state = 0;
		}
		KorgRecorder.P.SetEvent_kelavy_Up(audioId);
	}
}
