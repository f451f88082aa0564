// Stands in for the engine's audio: clips hold samples, sources keep a play position from Time.time,
// and the listener mixes the playing sources (plus a host tone) at 48 kHz for output and spectrum data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples, frequency, channels;
		float[] data;

		public float length => frequency > 0 ? (float)samples / frequency : 0;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
		}

		public bool SetData(float[] d, int offsetSamples)
		{
			int o = offsetSamples * channels;
			Array.Copy(d, 0, data, o, Math.Min(d.Length, data.Length - o));
			return true;
		}

		public bool GetData(float[] d, int offsetSamples)
		{
			int o = offsetSamples * channels;
			Array.Copy(data, o, d, 0, Math.Min(d.Length, data.Length - o));
			return true;
		}

		internal float Sample(double t, int channel)
		{
			long i = (long)(t * frequency);
			return i >= 0 && i < samples ? data[i * channels + Math.Min(channel, channels - 1)] : 0;
		}
	}

	public class AudioSource : Behaviour
	{
		internal static readonly List<AudioSource> live = new List<AudioSource>();
		public AudioClip clip;
		public float volume = 1;
		/// <summary>
		/// The priority is never read in this stub. Unity uses it to choose which sources to cut
		/// when too many voices play at once.
		/// </summary>
		public int priority = 128;
		public bool loop;
		[NonSerialized] bool playing;
		[NonSerialized] float start;
		[NonSerialized] readonly List<(AudioClip clip, float start)> shots = new List<(AudioClip, float)>();

		bool MainOn => playing && clip != null && (loop ? clip.length > 0 : Time.time - start < clip.length);
		IEnumerable<AudioClip> ShotsOn => shots.Where(s => Time.time - s.start < s.clip.length).Select(s => s.clip);
		public bool isPlaying => MainOn || ShotsOn.Any();

		// The clips sounding now, the source's own and then its one shots; else the source's clip.
		public string names => string.Join(", ", (MainOn ? new[] { clip } : new AudioClip[0]).Concat(ShotsOn).Select(c => c.name).DefaultIfEmpty(clip == null ? "no clip" : clip.name));

		public float time
		{
			get => !MainOn ? 0 : loop ? (Time.time - start) % clip.length : Time.time - start;
			set => start = Time.time - value;
		}

		public void Play()
		{
			playing = true;
			start = Time.time;
			Register();
		}

		public void Stop()
		{
			playing = false;
			shots.Clear();
		}

		public void PlayOneShot(AudioClip c)
		{
			if (c == null)
			{
				return;
			}
			shots.RemoveAll(s => Time.time - s.start >= s.clip.length);
			shots.Add((c, Time.time));
			Register();
		}

		void Register()
		{
			if (!live.Contains(this))
			{
				live.Add(this);
			}
		}

		void OnDestroy() => live.Remove(this);

		// Adds this source's voices at `ago` seconds before now into channel `ch`.
		internal float Mix(double ago, int ch)
		{
			float v = 0;
			if (playing && clip != null)
			{
				double t = Time.time - start - ago;
				if (loop && t >= 0)
				{
					t %= clip.length;
				}
				v += clip.Sample(t, ch);
			}
			foreach (var s in shots)
			{
				v += s.clip.Sample(Time.time - s.start - ago, ch);
			}
			return v * volume;
		}
	}

	public enum FFTWindow
	{
		Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris
	}

	public static class AudioListener
	{
		const int Rate = 48000;
		public static float inputHz;
		public static float inputAmplitude = 0.3f;

		public static void GetOutputData(float[] samples, int channel)
		{
			int n = samples.Length;
			var live = AudioSource.live;
			live.RemoveAll(s => !s);
			var on = live.FindAll(s => s.enabled && s.gameObject.activeInHierarchy && s.isPlaying);
			for (int i = 0; i < n; i++)
			{
				double ago = (double)(n - 1 - i) / Rate, v = 0;
				foreach (var s in on)
				{
					v += s.Mix(ago, channel);
				}
				if (inputHz != 0)
				{
					v += inputAmplitude * Math.Sin(2 * Math.PI * inputHz * (Time.time - ago));
				}
				samples[i] = (float)v;
			}
		}

		/// <summary>
		/// The spectrum length is not checked here. Unity requires a power of two from 64 to 8192.
		/// </summary>
		public static void GetSpectrumData(float[] spectrum, int channel, FFTWindow window)
		{
			int n = spectrum.Length * 2;
			var o = new float[n];
			GetOutputData(o, channel);
			var d = Array.ConvertAll(o, x => (double)x);
			FftSharp.IWindow w = window switch
			{
				FFTWindow.Triangle => new FftSharp.Windows.Bartlett(),
				FFTWindow.Hamming => new FftSharp.Windows.Hamming(),
				FFTWindow.Hanning => new FftSharp.Windows.Hanning(),
				FFTWindow.Blackman => new FftSharp.Windows.Blackman(),
				FFTWindow.BlackmanHarris => new FftSharp.Windows.FlatTop(0.35875, 0.48829, 0.14128, 0.01168, 0),
				_ => new FftSharp.Windows.Rectangular(),
			};
			w.ApplyInPlace(d);
			var f = FftSharp.FFT.Forward(d);
			for (int k = 0; k < spectrum.Length; k++)
			{
				spectrum[k] = (float)(f[k].Magnitude / n);
			}
		}
	}
}
