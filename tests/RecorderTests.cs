using UnityEngine;
using Xunit;

public class RecorderTests
{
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
}
