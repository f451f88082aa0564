/*
 * Checks the pitch meter, the list widget's scrolling and item operations, several small GUI
 * widgets, and the length limit of a text field. Label reads the pitch meter's numbers from
 * GUILayout.labels, which holds lines of the form name, space, colon, value.
 */
using System.Globalization;
using UnityEngine;
using Xunit;
using static Harness;

public class ToolkitTests
{
	/// <summary>
	/// Takes the first label that starts with the name plus " :", so "Pitch" would not match a
	/// "Pitch2 :" line. It then parses what follows those two characters; for "DB : 6.5" that is "
	/// 6.5", and the leading space parses. If there is no such label, l is null and the call
	/// throws.
	/// </summary>
	static float Label(string name)
	{
		string l = GUILayout.labels.Find(s => s.StartsWith(name + " :"));
		return float.Parse(l.Substring(name.Length + 2), CultureInfo.InvariantCulture);
	}

	[Fact]
	public void ThePitchMeterFindsATonesPitchLevelAndBandAndShowsItsLabels()
	{
		Start(wait: 1);
		// With no input the bar has zero height and DB reads negative infinity.
		Assert.Equal(0, Go("GUI/PitchMeter/Pitch").transform.localScale.y);
		Assert.Equal(float.NegativeInfinity, Label("DB"));
		Run("mic 440");
		Assert.InRange(Go("GUI/PitchMeter/Pitch").transform.localScale.y, 0.43f, 0.45f);
		Assert.InRange(Label("Rms"), 205, 220);
		Assert.InRange(Label("DB"), 6.2f, 6.9f);
		Assert.InRange(Label("Pitch2"), 17, 20.5f);
		Assert.InRange(Label("Volume"), 180, 200);
		float inBand = Label("Freq");
		// Moving to 2000 raises the bar to about 2 and drops Freq below a hundredth of its value
		// at 440.
		Run("mic 2000");
		Assert.InRange(Go("GUI/PitchMeter/Pitch").transform.localScale.y, 1.98f, 2.02f);
		Assert.True(Label("Freq") < inBand / 100);
		Run("mic 0");
		Assert.Equal(0, Go("GUI/PitchMeter/Pitch").transform.localScale.y);
		Assert.Equal(200, ASD.Rot(200));
	}

	[Fact]
	public void ListRowsSortRemoveAndClearAndTheScrollEasesToItsBounds()
	{
		const string Scroll = "GUI/Windows/Media/BestPage/Scroll";
		ClipServer s = Server();
		try
		{
			foreach (string n in new[] { "A", "B", "C" })
			{
				Post(s, "UploadClip", Post(s, "Register", "Sara"), "", n);
			}
			Start(url: s.Url);
			Panel("Media");
			Until(() => Active(Scroll));
			var list = Get<List_SGUI>(Scroll + "/List");
			Transform rows = list.transform;
			// With the three uploaded rows, the list's lower bound is 6.
			Assert.Equal(6, list.myBound.y);
			// The finger stops before it lifts: the list stays where it was left.
			Vector2 p = ScreenOf(Scroll);
			Host.TouchDown(0, p);
			// Four 30-pixel moves, then two frames with no move, so the finger is standing still
			// when it lifts.
			for (int i = 1; i <= 4; i++)
			{
				Host.Frame();
				Host.TouchMove(0, p + new Vector2(0, 30 * i));
			}
			Host.Frame();
			Host.Frame();
			Host.TouchUp(0, p + new Vector2(0, 120));
			Host.Frame();
			float y = rows.localPosition.y;
			Assert.True(y > 0.3f);
			Host.Wait(0.5f);
			Assert.Equal(y, rows.localPosition.y);
			// A flick: the finger lifts while still moving, and the list eases on.
			Run("drag " + Scroll + " 0 300");
			y = rows.localPosition.y;
			Host.Wait(0.3f);
			// After the flick the list keeps moving for at least another 0.3 units, and it settles
			// on the bound of 6.
			Assert.True(rows.localPosition.y > y + 0.3f);
			Host.Wait(5);
			Assert.Equal(6, rows.localPosition.y);
			// A long drag the other way leaves the list at 0 right away.
			Run("drag " + Scroll + " 0 -1500");
			Assert.Equal(0, rows.localPosition.y);
			// Sort brings the third row to index 0, and within two seconds it has eased to the
			// origin.
			SGUIBase last = list.SelectItem(2);
			list.Sort();
			Host.Wait(2);
			Assert.Same(last, list.SelectItem(0));
			Assert.True(Close(Vector3.zero, last.transform.localPosition));
			// Removal and Clear show in the child count only after the next frame.
			list.RemoveItem(last);
			Host.Frame();
			Assert.Equal(2, Go(Scroll + "/List").transform.childCount);
			list.Clear();
			Host.Frame();
			Assert.Equal(0, Go(Scroll + "/List").transform.childCount);
			Assert.Equal(0, list.GetLength());
		}
		finally
		{
			s.Stop();
		}
	}

	[Fact]
	public void OptionTouchButtonDigitsSparksAndCircleWidgetsTakeTheirData()
	{
		Start(wait: 2);
		// Choosing B clears A, and the group's data becomes 1, B's index.
		Tap("GUI/Widgets/Option/A", "GUI/Widgets/Option/B");
		Assert.Equal(new[] { "option_off", "option_on" }, new[] { Tex("GUI/Widgets/Option/A/Icon"), Tex("GUI/Widgets/Option/B/Icon") });
		Assert.Equal(1, Get<Option_SGUI>("GUI/Widgets/Option").GetData());
		var touch = Get<TouchBTN>("GUI/Widgets/TouchBTN");
		Assert.Same(Get<Camera>("HUDCAM"), touch._camera);
		Vector2 p = ScreenOf("GUI/Widgets/TouchBTN");
		Host.TouchDown(0, p);
		Host.Frame();
		Assert.True(touch.isDown1);
		Host.TouchUp(0, p);
		Host.Frame();
		Assert.False(touch.isDown1);
		// A press that starts on the button but lifts over option A does not leave the button
		// down.
		Vector2 a = ScreenOf("GUI/Widgets/Option/A");
		Host.TouchDown(0, p);
		Host.Frame();
		Host.TouchUp(0, a);
		Host.Frame();
		Assert.False(touch.isDown1);
		// With multiTouch on, a second finger on the button counts even while finger 0 rests
		// elsewhere.
		touch.multiTouch = true;
		Host.TouchDown(0, a);
		Host.TouchDown(1, p);
		Host.Frame();
		Assert.True(touch.isDown1);
		Host.TouchUp(0, a);
		Host.TouchUp(1, p);
		Host.Frame();
		// The tag broadcast reaches the number widget, which swaps both its mesh and its texture
		// to digit7.
		mainManager.P.guiRoot.SetChildDataWithTagBroadcast("NUMBER", 7);
		Assert.Equal("digit7", Get<MeshFilter>("GUI/Widgets/Number").mesh.name);
		Assert.Equal("digit7", Tex("GUI/Widgets/Number"));
		mainManager.P.guiRoot.SetChildDataWithTagBroadcast("SPARKS", 1);
		Assert.True(Get<ParticleSystem>("GUI/Widgets/Sparks").isPlaying);
		KorgRecorder.P.ShowRecorder();
		Go("GUI/Recorder/ShareProgress").SetActive(true);
		// After three seconds the ring's texture offset has reached the value 0.25, to two
		// decimals.
		Get<CircleClip_SGUI>("GUI/Recorder/ShareProgress/Ring").SetData(0.25f);
		Host.Wait(3);
		Assert.Equal(0.25f, Go("GUI/Recorder/ShareProgress/Ring").renderer.material.mainTextureOffset.x, 2);
	}

	[Fact]
	public void ATextFieldKeepsLengthPlusOneCharactersOfWhatIsTyped()
	{
		Start(wait: 2);
		// Show(0) opens the ClipName popup. Of the 26 letters typed, 21 are kept in both the field
		// and _textVal, and tapping the field again does not clear them.
		PopupMenu.P.Show(0);
		Type("GUI/Popup/ClipName/Field", "abcdefghijklmnopqrstuvwxyz");
		Assert.Equal("abcdefghijklmnopqrstu", Text("GUI/Popup/ClipName/Field"));
		Assert.Equal("abcdefghijklmnopqrstu", PopupMenu.P._textVal);
		Tap("GUI/Popup/ClipName/Field");
		Assert.Equal("abcdefghijklmnopqrstu", Text("GUI/Popup/ClipName/Field"));
	}
}
