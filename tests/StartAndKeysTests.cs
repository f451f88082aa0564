/*
 * Checks start-up, key touches, the rhythm, string, lead and effect buttons, the Menu and Escape
 * keys, the left panel and the moving scene, each from a new Start. Time moves on only through
 * Host.Wait and Host.Frame, so every interval here is game time, and the asserted values are those
 * at exact points in it.
 */
using UnityEngine;
using Xunit;
using static Harness;

public class StartAndKeysTests
{
	const string Key = "Keyboard/Key_1-1/Key";

	[Fact]
	public void StartLoadsMainPlaysTheIntroReachesTheMainCameraAndShowsTheAd()
	{
		// After two seconds the Loader scene is gone, the intro plays, and the panel is not yet
		// shown.
		Start(wait: 2);
		Assert.Null(Go("Loader"));
		Assert.Equal("StartCutScene", Get<Animation>("World/Intro").playing);
		Assert.False(Active("GUI/LeftScroll"));
		Assert.True(Pos("MainCamera").z < -16.5f); // on its way to the cutscene point
		// The menu button appears within two more seconds. By about eight seconds in, the camera
		// sits at Main3, the ad is shown and the Premiume2 banner is active.
		Host.Wait(2);
		Assert.True(Active("GUI/LeftScroll/Menu"));
		Host.Wait(4);
		Assert.True(Close(Pos("Cams/Main3"), Pos("MainCamera")));
		Assert.True(AdadPlugin.IsShown);
		Assert.True(Active("GUI/Premiume2"));
	}

	[Fact]
	public void TouchingAKeyTiltsRecoloursAndPlaysItsSampleAndShakesAndLightsItsWire()
	{
		Start(wait: 2);
		// While the finger is held, the key tilts to 6 degrees, takes the orange colour and shows
		// its tutorial.
		Host.TouchDown(0, ScreenOf(Key));
		Host.Wait(0.2f);
		Assert.Equal(6, Go(Key + "/spin").transform.eulerAngles.z, 3);
		Assert.Equal(new Color(1, 0.7f, 0.2f), Colour(Key + "/spin"));
		Assert.Equal("Show", Get<Animation>("Keyboard/Key_1-1/Tutorial").playing);
		// Just after release the key is still tilted and coloured, its sample plays, and its wire
		// is shaken and lit.
		Host.TouchUp(0, ScreenOf(Key));
		Host.Wait(0.1f);
		Assert.True(Go(Key + "/spin").transform.eulerAngles.z > 1);
		Assert.NotEqual(Color.white, Colour(Key + "/spin"));
		Assert.True(Playing(Key, "santoor_key1"));
		Assert.NotEqual(Vector3.zero, Go("Keyboard/Key_1-1/Wire").transform.localEulerAngles);
		Assert.True(Go("Keyboard/Key_1-1/Glow").renderer.enabled);
		Tap("Keyboard/Key_1-2/Key");
		Assert.True(Go(Key).audio.priority > Go("Keyboard/Key_1-2/Key").audio.priority); // the older note gives way first
		// About 1.3 s after release everything is back: no tilt, white colour, silence, glow off
		// and the tutorial hidden.
		Host.Wait(1.2f);
		Assert.Equal(0, Go(Key + "/spin").transform.eulerAngles.z);
		Assert.Equal(Color.white, Colour(Key + "/spin"));
		Assert.False(Playing(Key));
		Assert.False(Go("Keyboard/Key_1-1/Glow").renderer.enabled);
		Assert.Equal("Hide", Get<Animation>("Keyboard/Key_1-1/Tutorial").playing);
	}

	[Fact]
	public void ARhythmButtonPlaysItsRhythmAndLightsOnlyItself()
	{
		Start(wait: 2);
		Tap("GUI/Ritm/RITM:2");
		Assert.True(Playing("Keyboard/RitmAudio", "rhythm2"));
		// Only the chosen rhythm's face takes the on colour, and the others keep the grey off
		// colour.
		Assert.Equal(new Color(0.2f, 0.8f, 1), Colour("GUI/Ritm/RITM:2/Face"));
		Assert.Equal(new Color(0.55f, 0.55f, 0.55f), Colour("GUI/Ritm/RITM:1/Face"));
	}

	[Fact]
	public void StringsStopsLeadVoiceAndEffectsEachDoTheirPart()
	{
		// The same on and off colours as in the rhythm test.
		Color on = new Color(0.2f, 0.8f, 1), off = new Color(0.55f, 0.55f, 0.55f);
		Start(wait: 2);
		// RITM_STOP silences the rhythm and dims RITM:3, and STRING:2 then starts strings2.
		Tap("GUI/Ritm/RITM:3", "GUI/Ritm/RITM_STOP", "GUI/String/STRING:2");
		Assert.False(Playing("Keyboard/RitmAudio"));
		Assert.Equal(off, Colour("GUI/Ritm/RITM:3/Face"));
		Assert.True(Playing("Keyboard/StringAudio", "strings2"));
		Assert.Equal(on, Colour("GUI/String/STRING:2/Face"));
		Tap("GUI/String/STRING_STOP");
		Assert.False(Playing("Keyboard/StringAudio"));
		Assert.Equal(off, Colour("GUI/String/STRING:2/Face"));
		// LEAD:1 is lit at start without being tapped.
		Assert.Equal(on, Colour("GUI/Lead/LEAD:1/Face"));
		// LEAD:2 changes the samples of every key, so both key 1-1 and key 4-9 take tar samples.
		Tap("GUI/Lead/LEAD:2", Key);
		Assert.Equal(on, Colour("GUI/Lead/LEAD:2/Face"));
		Assert.Equal(off, Colour("GUI/Lead/LEAD:1/Face"));
		Assert.True(Playing(Key, "tar_key1"));
		Assert.Equal("tar_key36", Go("Keyboard/Key_4-9/Key").audio.clip.name);
		Assert.False(Playing("Keyboard/EffectAudio"));
		Tap("GUI/Effect/EFFECT:1");
		Assert.True(Playing("Keyboard/EffectAudio"));
		Host.Wait(1);
		Assert.False(Playing("Keyboard/EffectAudio"));
	}

	[Fact]
	public void MenuAndEscapeOpenAndCloseThePanelThenEscapeAsksToExit()
	{
		Start();
		// The Menu key opens the panel, enables KeyBlocker so taps no longer reach the keys, and
		// lowers the ambient sound to 0.2.
		Key("Menu");
		Assert.Equal("Open", Get<Animation>("GUI/LeftScroll/LeftPanel").playing);
		Assert.True(Get<BoxCollider>("Keyboard/KeyBlocker").enabled);
		Assert.Equal(0.2f, Go("World/Ambient").audio.volume);
		Tap(Key);
		Assert.False(Playing(Key));
		// Escape with the panel open closes the panel rather than asking to exit, and undoes both
		// changes.
		Key("Escape");
		Assert.Equal("Close", Get<Animation>("GUI/LeftScroll/LeftPanel").playing);
		Assert.False(Get<BoxCollider>("Keyboard/KeyBlocker").enabled);
		Assert.Equal(1, Go("World/Ambient").audio.volume);
		Tap(Key);
		Assert.True(Playing(Key));
		Assert.False(Active("GUI/Windows/ExitWindow"));
		// Escape with nothing open shows the exit window. NO closes it and leaves Host.quit false,
		// while YES sets it.
		Key("Escape");
		Assert.True(Active("GUI/Windows/ExitWindow"));
		Tap("GUI/Windows/ExitWindow/NO");
		Assert.False(Active("GUI/Windows/ExitWindow"));
		Assert.False(Host.quit);
		Key("Escape");
		Tap("GUI/Windows/ExitWindow/YES");
		Assert.True(Host.quit);
	}

	[Fact]
	public void ThePanelButtonBlursCloseAllClosesEverythingAndContactUsShowsItsNotes()
	{
		Start();
		// The menu button turns the blur on. A second tap closes the panel, and the blur is gone
		// two seconds later.
		Tap("GUI/LeftScroll/Menu");
		Host.Wait(1);
		Assert.True(Go("GUI/Blur").renderer.enabled);
		Tap("GUI/LeftScroll/Menu");
		Host.Wait(2);
		Assert.False(Go("GUI/Blur").renderer.enabled);
		Assert.Equal("Close", Get<Animation>("GUI/LeftScroll/LeftPanel").playing);
		Panel("ContactUs");
		Assert.True(Active("GUI/Windows/ContactUs"));
		Assert.Contains("support@santoor.example", Text("GUI/Windows/ContactUs/Notes"));
		Key("Escape");
		Assert.False(Active("GUI/Windows/ContactUs"));
		Panel("Setting");
		// CLOSEALL closes the open settings window and the panel together, and restores the
		// blocker and the ambient volume.
		Tap("GUI/LeftScroll/Menu", "GUI/LeftScroll/LeftPanel/ACT:CLOSEALL");
		Assert.False(Active("GUI/Windows/Setting"));
		Assert.Equal("Close", Get<Animation>("GUI/LeftScroll/LeftPanel").playing);
		Assert.False(Get<BoxCollider>("Keyboard/KeyBlocker").enabled);
		Assert.Equal(1, Go("World/Ambient").audio.volume);
	}

	[Fact]
	public void TheSceneLivesShopEffectsMessagesForFourSecondsAndMovingDecorations()
	{
		// The older recorder's demo press of key 1-7, a second in, plays the shop effects in turn.
		Start(wait: 1);
		// The bird is playing a second in and is gone a second later.
		Assert.True(Playing("World/Bird"));
		float coin = 0, gem = 0;
		// The condition always returns false; it is only used to record the first frame time at
		// which each shop animation plays Effect2, with 0 meaning not yet seen.
		Seen(1, () =>
		{
			coin = coin == 0 && Get<Animation>("Keyboard/Key_1-7/Shop/Coin").playing == "Effect2" ? Time.time : coin;
			gem = gem == 0 && Get<Animation>("Keyboard/Key_1-7/Shop/Gem").playing == "Effect2" ? Time.time : gem;
			return false;
		});
		Assert.True(coin > 0);
		// The gem's effect starts 0.19 to 0.22 s after the coin's.
		Assert.InRange(gem - coin, 0.19f, 0.22f);
		Assert.Null(Go("World/Bird"));
		Vector3 tree = Go("World/Tree").transform.localEulerAngles, spine = Go("World/Window/Spine").transform.localEulerAngles, fan = Go("World/Fan").transform.eulerAngles;
		float river = Go("World/River").renderer.material.mainTextureOffset.x;
		Run("tilt 0 1 0");
		// The message is still shown at 3.8 s and gone at 4.1 s.
		MessageLog.P.Show(1);
		Host.Wait(3.8f);
		Assert.Equal(1, Message());
		Host.Wait(0.3f);
		Assert.Equal(-1, Message());
		Assert.NotEqual(tree, Go("World/Tree").transform.localEulerAngles);
		Assert.NotEqual(spine, Go("World/Window/Spine").transform.localEulerAngles);
		Assert.NotEqual(fan, Go("World/Fan").transform.eulerAngles);
		Assert.NotEqual(river, Go("World/River").renderer.material.mainTextureOffset.x);
		float x = Go("World/Head").transform.localEulerAngles.x;
		// localEulerAngles gives 0 to 360, so a value such as 358 is turned into -2 before the
		// range check. The tilt must lean the head by 2 to 4 degrees.
		Assert.InRange(x > 180 ? x - 360 : x, 2f, 4f);
		// The menu button is pinned 5% across and 92% up the screen, as seen through HUDCAM. Only
		// x and y are compared.
		Vector3 corner = Get<Camera>("HUDCAM").ScreenToWorldPoint(new Vector2(Screen.width * 0.05f, Screen.height * 0.92f));
		Assert.Equal(new Vector2(corner.x, corner.y), (Vector2)Pos("GUI/LeftScroll/Menu"));
	}
}
