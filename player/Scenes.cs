// The Loader and Main scenes, built in code as the engine's scene files would hold them: blank
// placeholder art, silent sounds, and the touchable things in front of the orthographic HUDCAM.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Register gives Host a builder for each scene name. BuildMain creates every object of Main and
/// sets the fields through which its components refer to each other. It assigns mainManager's roots
/// last.
/// </summary>
public static class Scenes
{
	// Label texts (English keys) with their Persian and Turkish texts.
	private static readonly Dictionary<string, string[]> words = new Dictionary<string, string[]>
	{
		["Please Wait..."] = new[] { "لطفا صبر کنید...", "Lütfen bekleyin..." },
		["Error Connection"] = new[] { "خطا در اتصال", "Bağlantı hatası" },
		["Clip uploaded"] = new[] { "کلیپ ارسال شد", "Klip yüklendi" },
		["Time out: get the full version"] = new[] { "مهلت تمام شد: نسخه کامل را بگیرید", "Süre doldu: tam sürümü alın" },
		["Thank you for your purchase"] = new[] { "از خرید شما سپاسگزاریم", "Satın aldığınız için teşekkürler" },
		["Best"] = new[] { "بهترین‌ها", "En iyiler" },
		["New"] = new[] { "جدیدترین‌ها", "Yeniler" },
		["Settings"] = new[] { "تنظیمات", "Ayarlar" },
		["Wire shake"] = new[] { "لرزش سیم", "Tel titreşimi" },
		["Wire colour"] = new[] { "رنگ سیم", "Tel rengi" },
		["Ambient sound"] = new[] { "صدای محیط", "Ortam sesi" },
		["Contact us"] = new[] { "تماس با ما", "Bize ulaşın" },
		["Exit?"] = new[] { "خروج؟", "Çıkış?" },
		["Tuning"] = new[] { "کوک", "Akort" },
		["Clip name"] = new[] { "نام کلیپ", "Klip adı" },
		["Your name"] = new[] { "نام شما", "Adınız" },
	};

	/// <summary>
	/// Register must run before Host.LoadScene is asked for either name; Program.Main calls it
	/// first.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene("Loader", () => new GameObject("Loader").AddComponent<Loader>());
		Host.RegisterScene("Main", BuildMain);
	}

	/// <summary>
	/// localPosition is set after parenting, so x, y and z are offsets from the parent. With a null
	/// parent the object is a root.
	/// </summary>
	private static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// An object with a renderer.
	private static GameObject Look(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = Obj(name, parent, x, y, z);
		go.AddComponent<Renderer>();
		return go;
	}

	/// <summary>
	/// The collider is 0.1 deep and centred cy above the object. Commands.ScreenPoint aims at that
	/// centre, so cy moves where taps land. The same object is returned for chaining.
	/// </summary>
	private static GameObject Box(GameObject go, float w, float h, float cy = 0)
	{
		var b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(w, h, 0.1f);
		b.center = new Vector3(0, cy, 0);
		return go;
	}

	/// <summary>
	/// Each texture is a blank 4×4 with the given name, which is what Show reports as the texture.
	/// </summary>
	private static Texture2D Tex(string name)
	{
		return new Texture2D(4, 4) { name = name };
	}

	/// <summary>
	/// Mono at 48000 Hz with 48000 × seconds samples, so Clip(n, 4) holds 192000 samples, four
	/// seconds.
	/// </summary>
	private static AudioClip Clip(string name, int seconds = 1)
	{
		return AudioClip.Create(name, 48000 * seconds, 1, 48000, false);
	}

	/// <summary>
	/// A button is a renderer, a w×h collider and a BTN that sends msg to `to`. The defaults make a
	/// 1.6 square at z -0.1, just in front of its parent.
	/// </summary>
	private static BTN Btn(string name, GameObject parent, string msg, GameObject to, float x, float y, float z = -0.1f, float w = 1.6f, float h = 1.6f)
	{
		var b = Box(Look(name, parent, x, y, z), w, h).AddComponent<BTN>();
		b.messageText = msg;
		b.resiverMessage = to;
		return b;
	}

	/// <summary>
	/// The text goes to both the TextMesh and the Lable_SGUI. It is an English key from words when
	/// translate is true. Row fields pass false together with a tag.
	/// </summary>
	private static Lable_SGUI Label(string name, GameObject parent, string text, float x, float y, string tag = "", bool translate = true)
	{
		GameObject go = Obj(name, parent, x, y, -0.05f);
		go.AddComponent<TextMesh>().text = text;
		var l = go.AddComponent<Lable_SGUI>();
		l.text = text;
		l.guiTag = tag;
		l.useTranslate = translate;
		return l;
	}

	/// <summary>
	/// The first picture becomes the main texture. The object therefore needs a renderer and at
	/// least one picture name, or this line throws.
	/// </summary>
	private static ImageIndex_SGUI Pics(GameObject go, string tag, params string[] pics)
	{
		var i = go.AddComponent<ImageIndex_SGUI>();
		i.guiTag = tag;
		i.pics = pics.Select(Tex).ToArray();
		go.renderer.material.mainTexture = i.pics[0];
		return i;
	}

	private static ImageIndex_SGUI Icon(Component parent, string tag, params string[] pics)
	{
		// The icon is a child named Icon placed 0.05 in front of the parent component's object.
		return Pics(Look("Icon", parent.gameObject, 0, 0, -0.05f), tag, pics);
	}

	private static Transform Bar(string name, GameObject parent, float x, float y)
	{
		Transform t = Look(name, parent, x, y).transform;
		// The bar starts with x scale 0, so it has no width until scaled.
		t.localScale = new Vector3(0, 0.3f, 1);
		return t;
	}

	// A window: inactive, with a background collider that blocks what lies behind it.
	private static GameObject Win(string name, GameObject parent, string title)
	{
		// A window sits at z -3, in front of the GUI, with a 28×18 box. It starts inactive, and
		// the title label is skipped when title is null.
		GameObject w = Box(Look(name, parent, 0, 0, -3), 28, 18);
		w.SetActive(false);
		if (title != null)
		{
			Label("Title", w, title, 0, 7.8f);
		}
		return w;
	}

	// A row of sound buttons for Korg; each carries a MeshColor_SGUI tagged with its number.
	private static Group_SGUI Sounds(string name, GameObject parent, GameObject kb, float x, float y, string prefix, int first, int count, string stop)
	{
		var g = Obj(name, parent, x, y).AddComponent<Group_SGUI>();
		for (int i = 0; i < count; i++)
		{
			// Buttons are 2 × 1.3 and spaced 2.2 apart, and each message equals its name. "RITM:",
			// 1, 11 gives RITM:1 to RITM:11 at x 0 to 22, and RITM_STOP at 24.2. The Face guiTag
			// counts from 1 whatever `first` is, so EFFECT:0 has tag "1".
			BTN b = Btn(prefix + (first + i), g.gameObject, prefix + (first + i), kb, 2.2f * i, 0, 0, 2, 1.3f);
			Look("Face", b.gameObject, 0, 0, -0.05f).AddComponent<MeshColor_SGUI>().guiTag = (i + 1).ToString();
		}
		if (stop != null)
		{
			Btn(stop, g.gameObject, stop, kb, 2.2f * count, 0, 0, 2, 1.3f);
		}
		return g;
	}

	private static Saz Voice(string name, bool oneShot, float fadeIn, float fadeOut)
	{
		// Each voice holds 36 clips, name_key1 to name_key36, one for each key of the 4×9 grid
		// built below.
		return new Saz { name = name, isOneShot = oneShot, fadeInSound = fadeIn, fadeOutSound = fadeOut, volume = 1, audio = Enumerable.Range(1, 36).Select(i => Clip(name + "_key" + i)).ToArray() };
	}

	private static void BuildMain()
	{
		GameObject hud = Obj("HUDCAM", null, 0, 0, -10);
		var hudCam = hud.AddComponent<Camera>();
		hudCam.orthographic = true;
		// The orthographic size is half the view height, so the HUD shows y from -10 to 10. The
		// GUI positions below stay inside that range.
		hudCam.orthographicSize = 10;

		var tr = Obj("Translate", null).AddComponent<Translate>();
		string language = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
		// The variable must match a Language member name exactly, such as "fa"; an unset or
		// unmatched value gives en.
		tr.language = language != null && Enum.IsDefined(typeof(Language), language) ? (Language)Enum.Parse(typeof(Language), language) : Language.en;
		// In each entry, Value[0] is used as the fa text and Value[1] as the tr text.
		tr.texts = words.Select(w => new Translate_text { key_en_text = w.Key, fa_Text = w.Value[0], tr_Text = w.Value[1] }).ToArray();
		tr.pics = new[] { new Translate_Pic { key = "media_title", en_pic = Tex("media_title_en"), fa_pic = Tex("media_title_fa"), tr_pic = Tex("media_title_tr") } };

		GameObject main = Obj("Main", null);
		var mm = main.AddComponent<mainManager>();
		main.AddComponent<MyPluginInAppBilling>();
		string url = Environment.GetEnvironmentVariable("CLIP_SERVER_URL");
		// An unset or empty CLIP_SERVER_URL gives loopback port 8642, the port ClipServer.Main
		// listens on by default.
		mm.urlServer = string.IsNullOrEmpty(url) ? "http://127.0.0.1:8642/" : url;
		mm.prem = false;

		// The 3D camera gliding between camera points.
		GameObject mc = Obj("MainCamera", null, 0, 6, -16);
		var mainCam = mc.AddComponent<Camera>();
		mc.AddComponent<CamPoint>().cam = mainCam;
		mc.AddComponent<CameraCollection>().cam = mainCam;
		GameObject cams = Obj("Cams", null);
		// Each point is a disabled camera that only holds a position, a pitch rx and a field of
		// view, with a lerpSpeed of 1.2.
		Func<string, float, float, float, float, float, CamPoint> point = (n, x, y, z, rx, fov) =>
		{
			GameObject go = Obj(n, cams, x, y, z);
			go.transform.localRotation = Quaternion.Euler(rx, 0, 0);
			var c = go.AddComponent<Camera>();
			c.fieldOfView = fov;
			c.enabled = false;
			var p = go.AddComponent<CamPoint>();
			p.cam = c;
			p.lerpSpeed = 1.2f;
			return p;
		};
		mm._cp_startCutscene = point("StartCutscene", 0, 14, -30, 25, 40);
		mm._cp_Kook = point("Kook", 0, 3, -6, 10, 45);
		mm.mainCams = new[] { point("Main0", 0, 6, -16, 20, 60), point("Main1", -8, 8, -14, 30, 55), point("Main2", 8, 8, -14, 30, 55), point("Main3", 0, 10, -12, 40, 50) };

		// The room around the instrument.
		GameObject world = Obj("World", null, 0, 0, 50);
		var intro = Obj("Intro", world).AddComponent<Animation>();
		intro.defaultClip = "StartCutScene";
		mm.startCutSceneAnimation = intro;
		var tree = Look("Tree", world, -20, 0).AddComponent<Tree>();
		tree.pow = 1.5f;
		tree.Speed = 1;
		tree.m1 = 1;
		GameObject window = Obj("Window", world, 20, 5);
		window.AddComponent<Window>().spine = Look("Spine", window).transform;
		Look("River", world, 0, -10).AddComponent<Hashor>().speed = 0.1f;
		Look("Fan", world, 10, 10).AddComponent<Rotator>().axsis = new Vector3(0, 0, 45);
		Look("Head", world, 0, 5).AddComponent<head>().idleWeight = 1;
		GameObject bird = Obj("Bird", world, -10, 10);
		bird.AddComponent<AudioSource>().clip = Clip("bird_song");
		bird.audio.Play(); // the scene's source plays on awake
		bird.AddComponent<sampleAudio>();
		var ambient = Obj("Ambient", world).AddComponent<AudioSource>();
		ambient.clip = Clip("ambient_night", 4);
		ambient.loop = true;
		Obj("ASD", world).AddComponent<ASD>();

		// The keyboard: Korg, KorgRecorder and Recorder broadcast to the key groups below them.
		GameObject kb = Obj("Keyboard", null);
		var korg = kb.AddComponent<Korg>();
		var krec = kb.AddComponent<KorgRecorder>();
		var orec = kb.AddComponent<Recorder>();
		var keys = new List<BTN_Over>();
		// The grid has 4 rows and 9 columns, 36 keys in all. x = 3c - 15 runs from -12 to 12, and
		// y = 5.8 - 3r gives 2.8, -0.2, -3.2 and -6.2.
		for (int r = 1; r <= 4; r++)
		{
			for (int c = 1; c <= 9; c++)
			{
				// The id is "row-column". Key "2-5" is added fourteenth, so keys.Count - 1 gives
				// it index 13 for KeyAudio and KeyRec, the same as its place in orec.btns.
				string id = r + "-" + c;
				GameObject g = Obj("Key_" + id, kb, 3 * c - 15, 5.8f - 3 * r);
				GameObject wire = Look("Wire", g, 0, 0, 0.5f);
				wire.AddComponent<Sim>();
				GameObject glow = Look("Glow", g, 0, 0, 0.4f);
				glow.AddComponent<Glow_Wire>().render = glow.renderer;
				GameObject tut = Obj("Tutorial", g, 0, 0, -0.2f);
				tut.AddComponent<tutorialKey>().anim = tut.AddComponent<Animation>();
				// The touch collider is a 2.6 square on a Key object without a renderer. Its child
				// spin is the renderer that KORG_BTN_W colours.
				GameObject key = Box(Obj("Key", g), 2.6f, 2.6f);
				GameObject spin = Look("spin", key);
				var over = key.AddComponent<BTN_Over>();
				over.messageText = id;
				// The key's id goes both to its Wire and to the keyboard object.
				over.resiverMessage = wire;
				over.resiverMessage2 = kb;
				keys.Add(over);
				var look = key.AddComponent<KORG_BTN_W>();
				look.meshR = spin.renderer;
				look.c1 = Color.white;
				look.c2 = new Color(1, 0.7f, 0.2f);
				key.AddComponent<KeyAudio>().audioId = keys.Count - 1;
				key.AddComponent<AudioSource>();
				key.AddComponent<KeyRec>().id = keys.Count - 1;
				// Only key 1-7 carries the Shop, with two items at x 0 and 1.
				if (id == "1-7")
				{
					// Reached by the key's ShowEffect broadcast to its group.
					GameObject shop = Obj("Shop", g, 0, 1.9f, -0.3f);
					shop.AddComponent<ShopHUD>().items = new[] { "Coin", "Gem" }.Select((n, i) =>
					{
						GameObject item = Look(n, shop, i, 0);
						item.AddComponent<Animation>();
						return new Shop_items_hud { name = n, anim = item.AddComponent<Animation_SGUI>() };
					}).ToArray();
				}
			}
		}
		// KeyBlocker's box is 27.5 × 12 centred at y -1.7, which spans x ±13.75 and y 4.3 to -7.7.
		// That encloses every key box (x -13.3 to 13.3, y 4.1 to -7.5) at z -1 in front of them.
		// It starts disabled and is handed to Korg as IgnorekeyCollider.
		var blocker = Box(Obj("KeyBlocker", kb, 0, -1.7f, -1), 27.5f, 12).GetComponent<BoxCollider>();
		blocker.enabled = false;
		Func<string, bool, AudioSource> source = (n, loop) =>
		{
			var a = Obj(n, kb).AddComponent<AudioSource>();
			a.loop = loop;
			return a;
		};
		korg.ritm_audioSource = source("RitmAudio", true);
		korg.string_audioSource = source("StringAudio", true);
		korg.effect_audioSource = source("EffectAudio", false);
		// The 11 rhythms, 3 strings and 4 effects match the RITM:1-11, STRING:1-3 and EFFECT:0-3
		// buttons built under GUI. The two voices match LEAD:1-2.
		korg.sazha = new[] { Voice("santoor", false, 0.05f, 0.3f), Voice("tar", true, 0, 0) };
		korg.ritmha = Enumerable.Range(1, 11).Select(i => new Ritm { name = "Rhythm " + i, audio = Clip("rhythm" + i, 4) }).ToArray();
		korg.stringha = Enumerable.Range(1, 3).Select(i => new StringClass { name = "Strings " + i, audio = Clip("strings" + i, 4) }).ToArray();
		korg.effectHa = new[] { "applause", "bell", "drum_roll", "cymbal" }.Select(n => new StringClass { name = n, audio = Clip(n) }).ToArray();
		korg.color_btn1 = new Color(0.55f, 0.55f, 0.55f);
		korg.color_btn2 = new Color(0.2f, 0.8f, 1);
		korg.recorder = krec;
		korg.IgnorekeyCollider = blocker;
		orec.btns = keys.ToArray();

		// The touch GUI: every tagged widget mainManager addresses lies under GUI.
		GameObject gui = Obj("GUI", null);
		var guiRoot = gui.AddComponent<Group_SGUI>();
		GameObject fade = Look("Fade", gui, 0, 0, -0.2f);
		// Fade and Blur are reached only by their guiTags, Alpha11 and Blur_cam1.
		fade.AddComponent<LerpAlpha_SGUI>().guiTag = "Alpha11";
		GameObject blur = Look("Blur", gui, 0, 0, -1.5f);
		blur.AddComponent<LerpAlpha_SGUI>().guiTag = "Blur_cam1";
		GameObject startPanel = Look("StartPanel", gui, 0, 0, -0.3f);
		BTN premium = Btn("Premiume2", gui, "Premiume2", main, 16, 8.4f, 0, 2.4f, 1.4f);

		korg.group_ritm = Sounds("Ritm", gui, kb, -12.1f, 7, "RITM:", 1, 11, "RITM_STOP");
		korg.group_saz = Sounds("Lead", gui, kb, -12.1f, 5.2f, "LEAD:", 1, 2, null);
		korg.group_string = Sounds("String", gui, kb, -7.7f, 5.2f, "STRING:", 1, 3, "STRING_STOP");
		Sounds("Effect", gui, kb, 1.1f, 5.2f, "EFFECT:", 0, 4, null);

		GameObject wins = Obj("Windows", gui);
		var wm = wins.AddComponent<WindowsManager>();

		// Wait's 36×20 box covers the whole HUD height at z -5, in front of the windows at -3.
		// mainManager and KorgRecorder are both given this same object.
		GameObject wait = Box(Look("Wait", gui, 0, 0, -5), 36, 20);
		Label("Text", wait, "Please Wait...", 0, 0);
		wait.SetActive(false);

		// The left panel and the menu button, shown after the intro.
		GameObject left = Obj("LeftScroll", gui);
		BTN menu = Btn("Menu", left, "ACT:TOOGLE_LEFT_PANEL", main, -16, 8.4f, -2.1f, 2, 1.4f);
		var clamp = menu.gameObject.AddComponent<ScreenClamper>();
		clamp.cam = hudCam;
		clamp.offset = new Vector2(0.05f, 0.92f);
		GameObject panel = Box(Look("LeftPanel", left, -16, -1.1f, -2), 3.4f, 16.8f);
		panel.AddComponent<Animation>();
		panel.AddComponent<Animation_SGUI>().guiTag = "LeftPanel";
		// The buttons are spaced 1.85 apart from y 7.4 down to -7.4, inside the panel's ±8.4
		// height. The first four are named like windows below and go to WindowsManager; the rest
		// go to Main.
		string[] panelBtns = { "Media", "Setting", "ContactUs", "Kook", "RECORDER", "ACT:CHANGE_CAM", "APP:RATE", "APP:OTHER", "ACT:CLOSEALL" };
		for (int i = 0; i < panelBtns.Length; i++)
		{
			Btn(panelBtns[i], panel, panelBtns[i], i < 4 ? wins : main, 0, 7.4f - 1.85f * i, -0.1f, 3, 1.5f);
		}

		// The older recorder's buttons, timer and recording light.
		GameObject old = Obj("OldRecorder", gui, -10, -8.6f);
		orec.recordingMesh = Look("RecLight", old, -3.5f, 0).renderer;
		orec.recBtnMesh = Btn("Rec_Rec", old, "Rec_Rec", kb, -2, 0, 0).renderer;
		orec.playBtnMesh = Btn("Rec_Play", old, "Rec_Play", kb, 0, 0, 0).renderer;
		orec.pauseBtnMesh = Btn("Rec_Pause", old, "Rec_Pause", kb, 2, 0, 0).renderer;
		orec.recordTimer = Look("Timer", old, 4, 0).AddComponent<TextMesh>();
		orec.recordTimer.text = "00:00";
		// Each old-recorder button has a pair of textures, the first for idle and the second for
		// active.
		orec.recBtn_tex1 = Tex("rec_idle");
		orec.recBtn_tex2 = Tex("rec_on");
		orec.playBtn_tex1 = Tex("play_idle");
		orec.playBtn_tex2 = Tex("play_on");
		orec.pauseBtn_tex1 = Tex("pause_idle");
		orec.pauseBtn_tex2 = Tex("pause_on");

		// KorgRecorder's panel and the down player.
		GameObject rec = Obj("Recorder", gui, 3, -8.6f, -0.5f);
		krec.recRoot = rec;
		krec.recRootGUI = rec.AddComponent<Group_SGUI>();
		// REC:BTN and PLAYER:BTN both carry icons tagged BTN, but under different Group_SGUI
		// roots, recRootGUI and playerRootGUI.
		Icon(Btn("REC:BTN", rec, "REC:BTN", kb, 0, 0), "BTN", "rec_stop", "rec_play");
		BTN share = Btn("REC:SHARE", rec, "REC:SHARE", kb, 2, 0);
		Icon(share, "SHARE_STATE", "share", "sharing");
		krec.uploadBTN = share.gameObject;
		Btn("CANCEL", rec, "CANCEL", kb, 4, 0);
		krec.recTimerText = Obj("Timer", rec, 6, 0).AddComponent<TextMesh>();
		krec.recTimerText.text = "00:00";
		krec.recLogo = Look("RecLogo", rec, -1.5f, 0.5f).renderer;
		krec.recLogo2 = Look("RecLogo2", rec, -1.5f, -0.3f).renderer;
		GameObject progress = Look("ShareProgress", rec, 2, 1.3f);
		progress.AddComponent<ProgressBar_SGUI>();
		Look("Ring", progress).AddComponent<CircleClip_SGUI>();
		krec.shareProgressBar = progress;
		krec.playProgressBarSpine2 = Bar("Progress", rec, 2, -1.1f);
		GameObject down = Obj("DownPlayer", gui, 15.5f, -8.6f, -0.5f);
		krec.downPlayer = down;
		GameObject player = Obj("PlayerGUI", down);
		krec.playerRootGUI_G = player;
		krec.playerRootGUI = player.AddComponent<Group_SGUI>();
		Icon(Btn("PLAYER:BTN", player, "PLAYER:BTN", kb, 0, 0), "BTN", "player_play", "player_stop");
		krec.downPlayerNoteText = Obj("NoteName", down, 0, 1.2f).AddComponent<TextMesh>();
		krec.playProgressBarSpine = Bar("Progress", down, 0, -1.1f);
		krec.wait = wait;
		krec.speed = 1;

		// The pitch meter and the remaining widgets, right of the windows.
		GameObject meter = Obj("PitchMeter", gui, 16.2f, -4);
		var nd = meter.AddComponent<NoteDetecttion>();
		nd.debug = true;
		nd.pitchTrans = Look("Pitch", meter, -0.4f, 0).transform;
		nd.volumeTrans = Look("Volume", meter, 0.4f, 0).transform;
		GameObject widgets = Obj("Widgets", gui, 16.2f, 1.5f);
		var option = Obj("Option", widgets, 0, 3).AddComponent<Option_SGUI>();
		// Options A and B send "0" and "1" to the Option object itself, from x -0.8 and 0.8.
		option.items = new[] { "A", "B" }.Select((n, i) => Icon(Btn(n, option.gameObject, i.ToString(), option.gameObject, 1.6f * i - 0.8f, 0, -0.1f, 1.4f, 1.4f), "", "option_off", "option_on")).ToArray();
		var touch = Box(Look("TouchBTN", widgets, 0, 1), 1.6f, 1.6f).AddComponent<TouchBTN>();
		touch.resiver = main;
		touch.btnName = "TouchBTN";
		// -1 sets every layer bit.
		touch._layers = -1;
		GameObject number = Look("Number", widgets, 0, -1);
		var digits = number.AddComponent<MeshNumber_SGUI>();
		digits.guiTag = "NUMBER";
		digits.meshFilter = number.AddComponent<MeshFilter>();
		// Mesh and texture i are named digit i, so an array index is the digit it shows.
		digits.mesh = Enumerable.Range(0, 10).Select(i => new Mesh { name = "digit" + i }).ToArray();
		digits.textures = Enumerable.Range(0, 10).Select(i => Tex("digit" + i)).ToArray();
		GameObject sparks = Obj("Sparks", widgets, 0, -2.5f);
		sparks.AddComponent<ParticleSystem>();
		sparks.AddComponent<Particle_SGUI>().guiTag = "SPARKS";

		// The clip row template: under an inactive root so only its clones wake.
		GameObject prefabs = Obj("Prefabs", null);
		// Because the root is inactive, Row and all its parts stay asleep until Santoor_Online
		// clones it through itemPerfab.
		prefabs.SetActive(false);
		GameObject row = Obj("Row", prefabs);
		var rowGui = row.AddComponent<Group_SGUI>();
		var rowItem = row.AddComponent<RowItem_a_mb>();
		rowItem.gui = rowGui;
		// Row labels are untranslated and tagged, so they are addressed through the row's
		// Group_SGUI.
		Label("Artist", row, "", -11, 0, "Artist", false);
		Label("NoteName", row, "", -5, 0, "NoteName", false);
		Label("LikeCount", row, "0", 2, 0, "LikeCount", false);
		GameObject likeAnim = Obj("LikeAnim", row, 11, 1);
		likeAnim.AddComponent<Animation>();
		likeAnim.AddComponent<Animation_SGUI>().guiTag = "LikeAnim";
		// The Play icon has four pictures, in state order: play, loading, download, stop.
		Icon(Btn("Play", row, "Play", row, 8, 0, -0.05f), "BTN_STATE", "btn_play", "btn_loading", "btn_download", "btn_stop");
		Icon(Btn("SetLike", row, "SetLike", row, 11, 0, -0.05f), "LIKE_STATE", "like_off", "like_on");
		rowItem.wait = Look("Wait", row, 8, 0, -0.1f);
		rowItem.del = Obj("Del", row, 13.5f, 0);
		rowItem.playEffect = Look("PlayEffect", row, 0, 0, 0.05f);
		rowItem.wait.SetActive(false);
		rowItem.del.SetActive(false);
		rowItem.playEffect.SetActive(false);

		// The windows.
		GameObject media = Win("Media", wins, null);
		var mediaGui = media.AddComponent<Group_SGUI>();
		var online = media.AddComponent<Santoor_Online>();
		// The Media window has no text title; its title picture uses the key media_title, which
		// matches tr.pics.
		Look("Title", media, 0, 7.8f, -0.05f).AddComponent<ImageTranslate_SGUI>()._name = "media_title";
		Label("Text", Btn("BEST", media, "BEST", media, -4, 6.2f, -0.1f, 4, 1.4f).gameObject, "Best", 0, 0);
		Label("Text", Btn("NEW", media, "NEW", media, 4, 6.2f, -0.1f, 4, 1.4f).gameObject, "New", 0, 0);
		var selector = Look("Selector", media, -4, 5.2f, -0.05f).AddComponent<TransformAnim_SGUI>();
		selector.guiTag = "Selector";
		// The two selector states sit under the BEST and NEW buttons at x -4 and 4.
		selector.state = new[] { new Vector3(-4, 5.2f, -0.05f), new Vector3(4, 5.2f, -0.05f) };
		Func<string, Scroll_SGUI> page = n =>
		{
			GameObject p = Obj(n, media);
			p.SetActive(false);
			// The Scroll sits at y 4 with its box centred 6.5 lower, so it covers y 4.25 to -9.25
			// of the page. The List inside spaces its items 2 apart.
			var s = Box(Obj("Scroll", p, 0, 4, -0.05f), 26, 13.5f, -6.5f).AddComponent<Scroll_SGUI>();
			var l = Obj("List", s.gameObject).AddComponent<List_SGUI>();
			l.distanceItem = 2;
			s.child = l;
			return s;
		};
		online.list_bestClipsS = page("BestPage");
		online.list_newClipsS = page("NewPage");
		// These casts rely on page having set child to the List_SGUI it created.
		online.list_bestClips = (List_SGUI)online.list_bestClipsS.child;
		online.list_newClips = (List_SGUI)online.list_newClipsS.child;
		// Each page object is the parent of its Scroll, so this recovers the inactive page made in
		// page.
		online.page_best = online.list_bestClipsS.transform.parent.gameObject;
		online.page_new = online.list_newClipsS.transform.parent.gameObject;
		GameObject loading = Box(Look("Loading", media, 0, 0, -0.5f), 28, 18);
		online.PleaseWait = Label("Text", loading, "Please Wait...", 0, 0);
		loading.SetActive(false);
		online.waitPage = loading;
		online.itemPerfab = rowGui;
		online.mediaUI = mediaGui;
		online.recorder = krec;
		online.currentPageName = "BEST";

		GameObject setting = Win("Setting", wins, "Settings");
		setting.AddComponent<Setting>();
		string[] setKeys = { "SHAKE", "COLOR", "AUDIO" }, setNames = { "Shake", "Color", "Ambient" }, setTexts = { "Wire shake", "Wire colour", "Ambient sound" };
		for (int i = 0; i < 3; i++)
		{
			// The rows sit at y 3, 0 and -3. Each message, such as SETTING_SHAKE, equals the
			// toggle's guiTag, and the toggle's pictures put on before off.
			BTN b = Btn(setNames[i], setting, "SETTING_" + setKeys[i], main, -2, 3 - 3 * i, -0.1f, 10, 2);
			Label("Text", b.gameObject, setTexts[i], -1, 0);
			GameObject state = Look("State", b.gameObject, 3.5f, 0, -0.05f);
			var toggle = state.AddComponent<Toggle_SGUI>();
			toggle.guiTag = "SETTING_" + setKeys[i];
			toggle.count = 2;
			toggle.indexer = Pics(state, "", "toggle_on", "toggle_off");
		}

		GameObject contact = Win("ContactUs", wins, "Contact us");
		var cu = contact.AddComponent<ContactUs>();
		cu.notes = new[] { "Email: support@santoor.example", "Web: santoor.example" };
		Obj("Notes", contact, 0, 2, -0.05f).AddComponent<TextMesh>().text = string.Join("\n", cu.notes);

		GameObject exit = Win("ExitWindow", wins, "Exit?");
		exit.AddComponent<ExitWindow>();
		Btn("YES", exit, "YES", exit, -3, -2, -0.1f, 3, 2);
		Btn("NO", exit, "NO", exit, 3, -2, -0.1f, 3, 2);

		GameObject kook = Win("Kook", wins, "Tuning");
		var kookGui = kook.AddComponent<Group_SGUI>();
		kook.AddComponent<KookWindow>().gui = kookGui;
		string[] tunings = { "shoor", "homayooni", "bayat", "mahoor", "sega", "4ga" };
		var kookSel = Look("Selector", kook, -10, -1.6f, -0.05f).AddComponent<TransformAnim_SGUI>();
		kookSel.guiTag = "Selector";
		// The six selector states, x = 4i - 10 (-10 to 10), match the x of the tuning buttons made
		// below. Those buttons send their names to Kook.
		kookSel.state = tunings.Select((t, i) => new Vector3(4 * i - 10, -1.6f, -0.05f)).ToArray();
		for (int i = 0; i < tunings.Length; i++)
		{
			Btn(tunings[i], kook, tunings[i], kook, 4 * i - 10, 0, -0.1f, 3.2f, 2);
		}
		// This order (media, setting, contact, exit, kook) is the order of WindowsManager.windows.
		wm.windows = new[] { media, setting, contact, exit, kook };

		// The popup asking for the clip's and the user's name.
		GameObject pop = Obj("Popup", gui, 0, 0, -4);
		var popup = pop.AddComponent<PopupMenu>();
		popup._isEscape = true;
		Func<string, string, string, GameObject> ask = (n, title, hint) =>
		{
			// Each prompt has a 16×8 box, a 12×1.6 Field showing a hint and accepting 20
			// characters, and a SEND button to the popup. It starts inactive.
			GameObject item = Box(Look(n, pop), 16, 8);
			Label("Title", item, title, 0, 2.5f);
			GameObject f = Box(Obj("Field", item, 0, 0.5f, -0.1f), 12, 1.6f);
			var field = f.AddComponent<TextField_SGUI>();
			field._textMesh = f.AddComponent<TextMesh>();
			field._textMesh.text = hint;
			field.length = 20;
			Btn("SEND", item, "SEND", pop, 0, -2.5f, -0.1f, 4, 1.5f);
			item.SetActive(false);
			return item;
		};
		popup.items = new[] { ask("ClipName", "Clip name", "name of the clip"), ask("UserName", "Your name", "your name") };
		// Find returns the Field made inside ask, so text1 and text2 are the same TextMeshes the
		// fields write to.
		popup.text1 = popup.items[0].transform.Find("Field").GetComponent<TextMesh>();
		popup.text2 = popup.items[1].transform.Find("Field").GetComponent<TextMesh>();

		// Messages shown for 4 s.
		GameObject log = Obj("MessageLog", gui, 0, 4, -6);
		var messages = log.AddComponent<MessageLog>();
		GameObject logBox = Look("Box", log);
		messages.root = logBox;
		messages.gui = logBox.AddComponent<Group_SGUI>();
		var item4 = Obj("ITEM", logBox).AddComponent<ItemIndex_SGUI>();
		item4.guiTag = "ITEM";
		// Message i is the i-th label under ITEM, and its text is a key in words.
		item4.items = new[] { "Error Connection", "Clip uploaded", "Time out: get the full version", "Thank you for your purchase" }.Select((m, i) => Label("Msg" + i, item4.gameObject, m, 0, 0).gameObject).ToArray();
		logBox.SetActive(false);

		// This is the TouchManager Commands.ScreenPoint finds to convert touches with hudCam.
		var tm = Obj("TouchManager", null).AddComponent<TouchManager>();
		tm._root = gui;
		tm._camera = hudCam;
		tm._layers = -1;

		mm.guiRoot = guiRoot;
		mm.startPanel = startPanel;
		mm.leftScroll = left;
		mm.korg = korg;
		mm.environmentAudio = ambient;
		mm.wait = wait;
		mm._premiume = premium.gameObject;
	}
}
