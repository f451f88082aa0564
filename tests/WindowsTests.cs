/*
 * Checks the settings window, the camera changer, the Kook window, store and purchase handling,
 * and translation. Most tests read PlayerPrefs keys and then call Restart, which saves them and
 * starts a new scene on the same file. After MyPluginInAppBilling.P.TestPurchase, PREM holds the
 * given token and the program behaves as paid.
 */
using UnityEngine;
using UnityPersianPatcher;
using Xunit;
using static Harness;

public class WindowsTests
{
	const string Set = "GUI/Windows/Setting/", Kook = "GUI/Windows/Kook";

	static bool Near(string a, string b)
	{
		return Close(Pos(a), Pos(b));
	}

	[Fact]
	public void TheAmbientSettingStopsTheSoundAndIsKeptAfterARestart()
	{
		Start();
		Assert.True(Playing("World/Ambient"));
		Panel("Setting");
		Assert.True(Active("GUI/Windows/Setting"));
		Assert.Equal("toggle_on", Tex(Set + "Ambient/State"));
		// Turning the toggle off stops the ambient sound at once.
		Tap(Set + "Ambient");
		Assert.False(Playing("World/Ambient"));
		Assert.Equal("toggle_off", Tex(Set + "Ambient/State"));
		Key("Escape");
		Assert.False(Active("GUI/Windows/Setting"));
		// The setting survives the restart, and turning it back on saves SETTING_AUDIO as 1.
		Restart();
		Assert.False(Playing("World/Ambient"));
		Panel("Setting");
		Assert.Equal("toggle_off", Tex(Set + "Ambient/State"));
		Tap(Set + "Ambient");
		Assert.True(Playing("World/Ambient"));
		Assert.Equal(1, PlayerPrefs.GetInt("SETTING_AUDIO"));
	}

	[Fact]
	public void WithShakeAndColourOffAKeysWireStaysStillAndDark()
	{
		Start();
		Panel("Setting");
		Tap(Set + "Shake", Set + "Color");
		Assert.Equal("toggle_off", Tex(Set + "Shake/State"));
		Assert.Equal("toggle_off", Tex(Set + "Color/State"));
		// Both keys are read with a default of 1, so the sum is 0 only if both were saved as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("SETTING_SHAKE", 1) + PlayerPrefs.GetInt("SETTING_COLOR", 1));
		Panel("ACT:CLOSEALL");
		Tap("Keyboard/Key_1-1/Key");
		Assert.True(Playing("Keyboard/Key_1-1/Key"));
		// For half a second the wire never turns and the glow never lights, even though the sample
		// plays.
		Assert.False(Seen(0.5f, () => Go("Keyboard/Key_1-1/Wire").transform.localEulerAngles != Vector3.zero || Go("Keyboard/Key_1-1/Glow").renderer.enabled));
	}

	[Fact]
	public void ChangeCamIsTimedOutUnpaidAndGlidesToTheNextCameraWhenPremium()
	{
		// Eight seconds let the intro finish, so the camera has reached Main3.
		Start(wait: 8);
		// Unpaid, the change is refused with message 2: no MainCam_ID is saved and the camera
		// stays put.
		Tap("GUI/LeftScroll/Menu", "GUI/LeftScroll/LeftPanel/ACT:CHANGE_CAM");
		Assert.Equal(2, Message());
		Assert.False(PlayerPrefs.HasKey("MainCam_ID"));
		Assert.True(Near("MainCamera", "Cams/Main3"));
		MyPluginInAppBilling.P.TestPurchase("token");
		// Once paid, the first change saves id 1. The camera is between cameras at 0.5 s and at
		// Main1 with a field of view of 55 by 3.5 s. The next change goes on to Main2.
		Tap("GUI/LeftScroll/LeftPanel/ACT:CHANGE_CAM");
		Assert.Equal(1, PlayerPrefs.GetInt("MainCam_ID"));
		Host.Wait(0.5f);
		Assert.False(Near("MainCamera", "Cams/Main3") || Near("MainCamera", "Cams/Main1"));
		Host.Wait(3);
		Assert.True(Near("MainCamera", "Cams/Main1"));
		Assert.Equal(55, Get<Camera>("MainCamera").fieldOfView, 2);
		Tap("GUI/LeftScroll/LeftPanel/ACT:CHANGE_CAM");
		Host.Wait(3.5f);
		Assert.True(Near("MainCamera", "Cams/Main2"));
	}

	[Fact]
	public void KookOpensFromThePanelStoresMahoorMovesTheSelectorAndOpensAgainOnIt()
	{
		Start();
		// Opening Kook moves the camera to the Kook camera and turns the blur on.
		Panel("Kook");
		Assert.True(Active(Kook));
		Host.Wait(3.5f);
		Assert.True(Near("MainCamera", "Cams/Kook"));
		Assert.True(Go("GUI/Blur").renderer.enabled);
		// Choosing mahoor saves Kook_Id 3, moves the selector, and turns the blur off.
		Tap(Kook + "/mahoor");
		Host.Wait(2);
		Assert.Equal(3, PlayerPrefs.GetInt("Kook_Id"));
		Assert.True(Close(new Vector3(2, -1.6f, -0.05f), Go(Kook + "/Selector").transform.localPosition));
		Assert.False(Go("GUI/Blur").renderer.enabled);
		// Escape closes the window and glides the camera back to Main3.
		Key("Escape");
		Assert.False(Active(Kook));
		Host.Wait(3.5f);
		Assert.True(Near("MainCamera", "Cams/Main3"));
		Restart();
		Panel("Kook");
		Host.Wait(2);
		// After the restart the window opens with the selector on the saved choice.
		Assert.True(Close(new Vector3(2, -1.6f, -0.05f), Go(Kook + "/Selector").transform.localPosition));
	}

	[Fact]
	public void StorePagesOpenUnpaidConsumesNothingAndAPurchaseMakesItPremium()
	{
		Start();
		// The rate and other-apps items each write their store line to Host.log. The banner tap
		// finds no purchase, so PREM stays unset.
		Tap("GUI/LeftScroll/Menu", "GUI/LeftScroll/LeftPanel/APP:RATE", "GUI/LeftScroll/LeftPanel/APP:OTHER", "GUI/Premiume2");
		Assert.Contains("Billing: open store: comment page of this app", Host.log);
		Assert.Contains("Billing: open store: other apps of this developer", Host.log);
		Assert.Contains("Billing: no purchase found (unpaid)", Host.log);
		Assert.False(PlayerPrefs.HasKey("PREM"));
		Assert.True(Active("GUI/Premiume2"));
		// The main camera's viewport is raised by 0.13 while the banner shows. After the purchase
		// it drops to 0, the banner and ad go, and message 3 is shown.
		Assert.Equal(0.13f, Get<Camera>("MainCamera").rect.y);
		MyPluginInAppBilling.P.TestPurchase("token-1");
		Assert.Equal("token-1", PlayerPrefs.GetString("PREM"));
		Assert.Equal(3, Message());
		Assert.False(Active("GUI/Premiume2"));
		Assert.False(AdadPlugin.IsShown);
		Assert.Equal(0, Get<Camera>("MainCamera").rect.y);
		// With SET_TIME_OUT set to 0 and PREM saved, the restarted program shows no banner and
		// still opens the settings page.
		PlayerPrefs.SetInt("SET_TIME_OUT", 0);
		Restart();
		Assert.False(Active("GUI/Premiume2"));
		Panel("Setting");
		Assert.True(Active("GUI/Windows/Setting"));
	}

	[Fact]
	public void LabelsAndPicturesFollowTheLanguageAndUnknownKeysFallBack()
	{
		Start();
		// Setting language alone is enough for a page opened afterwards to show Persian text,
		// passed through PersianCharacterPatcher. Unknown text comes back patched but not
		// translated.
		Translate.P.language = Language.fa;
		Panel("Setting");
		Assert.Equal(PersianCharacterPatcher.Patch("تنظیمات"), Text(Set + "Title"));
		Assert.Equal(PersianCharacterPatcher.Patch("لرزش سیم"), Text(Set + "Shake/Text"));
		Assert.Equal(PersianCharacterPatcher.Patch("No such text"), Translate.P.Translate_Text("No such text"));
		// OnLoadData refreshes labels that are already shown. In Turkish, unknown text comes back
		// unchanged and an unknown picture gives null.
		Translate.P.language = Language.tr;
		Translate.P.OnLoadData();
		Assert.Equal("Ayarlar", Text(Set + "Title"));
		Assert.Equal("No such text", Translate.P.Translate_Text("No such text"));
		Assert.Null(Translate.P.Translate_Pic("no_such_picture"));
		Panel("Media");
		Host.Frame();
		Assert.Equal("media_title_tr", Tex("GUI/Windows/Media/Title"));
		Assert.Equal("En iyiler", Text("GUI/Windows/Media/BEST/Text"));
		Until(() => !Active("GUI/Windows/Media/Loading"));
		// The connection error text follows the language too.
		Assert.Equal("Bağlantı hatası", Text("GUI/Windows/Media/Loading/Text"));
		Translate.P.language = Language.en;
		Translate.P.OnLoadData();
		Assert.Equal("Best", Text("GUI/Windows/Media/BEST/Text"));
	}
}
