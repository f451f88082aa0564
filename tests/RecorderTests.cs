/*
 * Drives the program through Harness to check two recorders, tapping objects by path and stepping
 * frames. The panel's recorder stores each tap as a byte-coded event in a clip that converts to
 * and from a text form, and plays the clip back on the same key and audio objects. The older
 * recorder stores keys by id together with their press times. The last test counts panel uses
 * until each trial page no longer opens, then checks that Restart keeps this, since it saves
 * PlayerPrefs and starts again on the same file.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

public class RecorderTests
{
	/// <summary>
	/// Rec is used as a prefix that child names are joined to, so it must keep its trailing slash.
	/// </summary>
	const string Key = "Keyboard/Key_1-1/Key", Rec = "GUI/Recorder/";

	/// <summary>
	/// Builds a clip by hand, without starting a scene, and checks that GetAssci followed by
	/// LoadByAssci on a new clip gives back the name, the codes in order and the times. The times
	/// are compared exactly, so the text form must not round them.
	/// </summary>
	[Fact]
	public void ClipWithKeyRhythmAndEffectEventsSurvivesItsTextForm()
	{
		var clip = new KorgRecorder.RecordClip { audioName = "take" };
		foreach (var (val, time) in new[] { ((byte)7, 0.5f), ((byte)57, 0.75f), ((byte)102, 1.25f), ((byte)178, 2f) })
		{
			clip.events.Add(new KorgRecorder.Record_event { val = val, time = time });
		}
		var back = new KorgRecorder.RecordClip();
		back.LoadByAssci(clip.GetAssci());
		Assert.Equal("take", back.audioName);
		Assert.Equal(new byte[] { 7, 57, 102, 178 }, back.events.ConvertAll(e => e.val).ToArray());
		Assert.Equal(new[] { 0.5f, 0.75f, 1.25f, 2f }, back.events.ConvertAll(e => e.time).ToArray());
	}

	[Fact]
	public void TheRecorderRecordsATakeAndPlaysItBackOnTheKeyboard()
	{
		Start();
		Panel("RECORDER");
		Assert.True(Active("GUI/Recorder"));
		Assert.Equal("rec_stop", Tex(Rec + "REC:BTN/Icon"));
		Assert.False(Active(Rec + "REC:SHARE"));
		Host.Wait(0.5f);
		Tap(Key);
		Host.Wait(0.3f);
		Tap("GUI/Ritm/RITM:2");
		Host.Wait(0.5f);
		// Stopping the take shows the timer at 00:01 after about a second of recording, switches
		// the icon to play, shows the share button and stops the rhythm that was started during
		// the take.
		Tap(Rec + "REC:BTN");
		Assert.Equal("00:01", Text(Rec + "Timer"));
		Assert.Equal("rec_play", Tex(Rec + "REC:BTN/Icon"));
		Assert.True(Active(Rec + "REC:SHARE"));
		Assert.False(Playing("Keyboard/RitmAudio"));
		Host.Wait(1);
		// A second tap on the same button now plays the take back, as the rec_play icon shows.
		Tap(Rec + "REC:BTN");
		Assert.True(Seen(0.3f, () => Playing(Key)));
		Assert.True(Seen(0.5f, () => Playing("Keyboard/RitmAudio", "rhythm2")));
		Assert.Equal(1, Go(Rec + "Progress").transform.localScale.x);
		// Half a second later playback has ended: the rhythm it started is silent and
		// KorgRecorder.P no longer reports playing.
		Host.Wait(0.5f);
		Assert.False(Playing("Keyboard/RitmAudio"));
		Assert.False(KorgRecorder.P.isPlaying);
		Tap(Rec + "CANCEL");
		Assert.False(Active("GUI/Recorder"));
	}

	[Fact]
	public void EachSoundIsRecordedByItsEventCodeAndReplayedFromIt()
	{
		Start();
		Panel("RECORDER");
		Tap(Key, "Keyboard/Key_4-9/Key", "GUI/Ritm/RITM:2", "GUI/Ritm/RITM_STOP", "GUI/String/STRING:2", "GUI/String/STRING_STOP", "GUI/Lead/LEAD:2", "GUI/Effect/EFFECT:1", Rec + "REC:BTN");
		// Pins the exact codes, in tap order, so any change to how a sound is coded breaks this
		// line.
		Assert.Equal(new byte[] { 0, 50, 35, 85, 101, 255, 127, 254, 152, 177 }, KorgRecorder.P.tempClip.events.Select(e => e.val).ToArray());
		// Tapping LEAD:2 during the take still leaves key 1-1 with its santoor sample. The take
		// switches it to tar_key1 only while it plays, and afterwards restores santoor_key1.
		Assert.Equal("santoor_key1", Go(Key).audio.clip.name);
		Host.Wait(1);
		Assert.False(Playing("Keyboard/EffectAudio"));
		Tap(Rec + "REC:BTN");
		// SeenEach needs each condition to hold in some frame of the 1.2 s, not all of them in the
		// same frame. An angle above 5 on key 4-9's spin shows that key was replayed.
		Assert.All(SeenEach(1.2f, () => Go("Keyboard/Key_4-9/Key/spin").transform.eulerAngles.z > 5, () => Playing("Keyboard/RitmAudio", "rhythm2"),
			() => Playing("Keyboard/StringAudio", "strings2"), () => Go(Key).audio.clip.name == "tar_key1", () => Playing("Keyboard/EffectAudio")), Assert.True);
		Assert.Equal("santoor_key1", Go(Key).audio.clip.name);
	}

	[Fact]
	public void TheOlderRecorderRecordsKeysByIdAndReplaysThemAtTheirTimes()
	{
		Start(wait: 2);
		// Play with nothing recorded leaves the timer hidden and the button without a texture.
		Tap("GUI/OldRecorder/Rec_Play");
		Assert.False(Go("GUI/OldRecorder/Timer").renderer.enabled);
		Assert.Null(Tex("GUI/OldRecorder/Rec_Play"));
		Tap("GUI/OldRecorder/Rec_Rec");
		Assert.Equal("rec_on", Tex("GUI/OldRecorder/Rec_Rec"));
		Assert.Equal(Color.red, Get<TextMesh>("GUI/OldRecorder/Timer").color);
		// Each Seen runs its full second, so roughly two seconds pass here, and the light must be
		// both on and off within them.
		Assert.True(Seen(1, () => Go("GUI/OldRecorder/RecLight").renderer.enabled));
		Assert.True(Seen(1, () => !Go("GUI/OldRecorder/RecLight").renderer.enabled));
		Tap("Keyboard/Key_2-2/Key");
		// After those two one-second windows, the timer reads 00:02.
		Assert.Equal("00:02", Text("GUI/OldRecorder/Timer"));
		Host.Wait(0.5f);
		Tap("Keyboard/Key_2-3/Key", "GUI/OldRecorder/Rec_Pause");
		Assert.Equal(new[] { "2-2", "2-3" }, Get<Recorder>("Keyboard").lastRecord.Select(k => k.idKey).ToArray());
		Assert.False(Go("GUI/OldRecorder/Timer").renderer.enabled);
		Assert.Equal("pause_on", Tex("GUI/OldRecorder/Rec_Pause"));
		Tap("GUI/OldRecorder/Rec_Play");
		Assert.Equal("play_on", Tex("GUI/OldRecorder/Rec_Play"));
		Assert.True(Go("GUI/OldRecorder/Timer").renderer.enabled);
		// Playback keeps the recorded times. Key 2-2 came about 2 s after recording began, so it
		// must stay silent for the first 1.8 s and sound in the next 0.5 s. Key 2-3 followed half
		// a second later.
		Assert.Equal("00:02", Text("GUI/OldRecorder/Timer"));
		Assert.False(Seen(1.8f, () => Playing("Keyboard/Key_2-2/Key")));
		Assert.True(Seen(0.5f, () => Playing("Keyboard/Key_2-2/Key")));
		Assert.True(Seen(0.6f, () => Playing("Keyboard/Key_2-3/Key")));
		Host.Wait(0.3f);
		// Once the last key has played, the timer is hidden again and the play icon goes back to
		// idle.
		Assert.False(Go("GUI/OldRecorder/Timer").renderer.enabled);
		Assert.Equal("play_idle", Tex("GUI/OldRecorder/Rec_Play"));
	}

	[Fact]
	public void EachTrialRunsOutIntoTheTimeOutMessageAndStaysOutAfterARestart()
	{
		Start();
		// Each page opens for its number of uses (3, 3 and 8), and the next opening is refused
		// with message 2. Until waits out the Media page's loading, and it returns at once for
		// pages without one.
		foreach (var (item, uses, page) in new[] { ("RECORDER", 3, "GUI/Recorder"), ("Media", 3, "GUI/Windows/Media"), ("Setting", 8, "GUI/Windows/Setting") })
		{
			for (int i = 0; i < uses; i++)
			{
				Panel(item);
				Assert.True(Active(page));
				Until(() => !Active("GUI/Windows/Media/Loading"));
			}
			if (item == "RECORDER")
			{
				// The recorder page stays active after its last use, so it is closed here.
				// Otherwise Active(page) would still be true after the refused opening.
				Tap(Rec + "CANCEL");
			}
			Panel(item);
			Assert.False(Active(page));
			Assert.Equal(2, Message());
		}
		// The counts live in PlayerPrefs, so after a restart every page is still refused on the
		// first try.
		Restart();
		foreach (var (item, page) in new[] { ("RECORDER", "GUI/Recorder"), ("Media", "GUI/Windows/Media"), ("Setting", "GUI/Windows/Setting") })
		{
			Panel(item);
			Assert.False(Active(page));
			Assert.Equal(2, Message());
		}
	}
}
