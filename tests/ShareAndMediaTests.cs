/*
 * Runs the share flow and the media window against a local ClipServer from Harness.Server. The
 * tests also call the server's form endpoints directly through Post, to seed clips and to read
 * back what the program sent. Share tests record a take, answer the UserName and ClipName popups,
 * and check the stored token and clip. Media tests check the listed rows, downloading and playing
 * a clip, likes, and the list cache. Where a test has a try block it stops its server in finally,
 * so a failed assertion does not leave it running.
 */
using System;
using UnityEngine;
using Xunit;
using static Harness;

public class ShareAndMediaTests
{
	/// <summary>
	/// Best is the list of the best page, and its rows are named #0, #1 and so on in list order.
	/// </summary>
	const string Rec = "GUI/Recorder/", Best = "GUI/Windows/Media/BestPage/Scroll/List";

	// Records a take of one key and ends it.
	static void Take(string key = "Keyboard/Key_1-1/Key")
	{
		Panel("RECORDER");
		Tap(key, Rec + "REC:BTN");
	}

	/// <summary>
	/// Type taps the field first, which opens the on-screen keyboard, and SEND then submits the
	/// popup.
	/// </summary>
	static void Ask(string item, string text)
	{
		Until(() => Active("GUI/Popup/" + item));
		Type("GUI/Popup/" + item + "/Field", text);
		Tap("GUI/Popup/" + item + "/SEND");
	}

	/// <summary>
	/// Post names its fields p, p2, p3 and so on. This call therefore sends p=UploadClip, p2 = the
	/// reply to Register, p3 = data and p4 = name.
	/// </summary>
	static string Upload(ClipServer s, string artist, string name, string data = "")
	{
		return Post(s, "UploadClip", Post(s, "Register", artist), data, name);
	}

	static void OpenMedia()
	{
		Panel("Media");
		Until(() => !Active("GUI/Windows/Media/Loading"));
		Host.Frame();
	}

	[Fact]
	public void ShareAsksTheNamesRegistersAndUploadsTheTake()
	{
		ClipServer s = Server();
		try
		{
			Start(url: s.Url);
			Take();
			Tap(Rec + "REC:SHARE");
			Assert.Equal("sharing", Tex(Rec + "REC:SHARE/Icon"));
			Ask("UserName", "Ali");
			Ask("ClipName", "Morning Song");
			// Message 1 is what this flow shows once the upload succeeds; the test with an
			// unreachable server waits for message 0 instead.
			Until(() => Message() == 1);
			Assert.False(Active(Rec + "REC:SHARE"));
			Assert.Equal("Ali", PlayerPrefs.GetString("USER_NAME"));
			Assert.Contains("\"nameArtist\":\"Ali\",\"name\":\"Morning Song\"", Post(s, "GetNewClips"));
			// The first clip on a new server has id 1. Its stored data must equal the take's text
			// form exactly.
			Assert.Equal(KorgRecorder.P.tempClip.GetAssci(), Post(s, "GetClipData", "1"));
		}
		finally
		{
			s.Stop();
		}
	}

	[Fact]
	public void ASecondShareAsksOnlyTheClipNameKeepsTheTokenAndEscapeCancels()
	{
		ClipServer s = Server();
		try
		{
			Start(url: s.Url);
			Take();
			Tap(Rec + "REC:SHARE");
			Ask("UserName", "Ali");
			Host.Wait(0.2f);
			// Escape on the ClipName popup cancels the share without opening the exit window. The
			// button and icon return, and the server has received no clip ("[]").
			Key("Escape");
			Assert.False(Active("GUI/Popup/ClipName"));
			Assert.True(Active(Rec + "REC:SHARE"));
			Assert.Equal("share", Tex(Rec + "REC:SHARE/Icon"));
			Assert.False(Active("GUI/Windows/ExitWindow"));
			Assert.Equal("[]", Post(s, "GetNewClips"));
			Tap(Rec + "REC:SHARE");
			Ask("ClipName", "First");
			Until(() => Message() == 1);
			// The token is saved with the first upload, and the second share must reuse it, not
			// register again.
			string token = PlayerPrefs.GetString("MY_TOKEN");
			Tap(Rec + "CANCEL");
			Take("Keyboard/Key_2-2/Key");
			Tap(Rec + "REC:SHARE");
			// The wait gives a UserName popup time to appear, so the next assertion shows that
			// none was asked for.
			Host.Wait(1.1f);
			Assert.False(Active("GUI/Popup/UserName"));
			Ask("ClipName", "Second");
			// The Wait overlay going away marks the end of the upload request.
			Until(() => !Active("GUI/Wait"));
			Assert.Equal(token, PlayerPrefs.GetString("MY_TOKEN"));
			Assert.Contains("\"nameArtist\":\"Ali\",\"name\":\"Second\"", Post(s, "GetNewClips"));
		}
		finally
		{
			s.Stop();
		}
	}

	[Fact]
	public void SharingWithTheServerUnreachableShowsMessage0AndKeepsTheUploadButton()
	{
		Start();
		Take();
		Tap(Rec + "REC:SHARE");
		Ask("UserName", "Ali");
		Ask("ClipName", "Lost");
		Until(() => Message() == 0);
		Assert.False(Active("GUI/Wait"));
		Assert.True(Active(Rec + "REC:SHARE"));
		Assert.Equal("share", Tex(Rec + "REC:SHARE/Icon"));
		// With no server, registering fails, so no token is stored and the share can be tried
		// again.
		Assert.False(PlayerPrefs.HasKey("MY_TOKEN"));
	}

	// A clip of key 2-2 pressed for half a second, then rhythm 2.
	static readonly string clip = Clip();

	/// <summary>
	/// Three events at 0, 0.5 and 1 s, turned into text by the program's own GetAssci, so the
	/// uploaded data is in the form the program reads back.
	/// </summary>
	static string Clip()
	{
		var c = new KorgRecorder.RecordClip();
		foreach (var (val, time) in new[] { ((byte)10, 0f), ((byte)60, 0.5f), ((byte)101, 1f) })
		{
			c.events.Add(new KorgRecorder.Record_event { val = val, time = time });
		}
		return c.GetAssci();
	}

	[Fact]
	public void MediaListsTheClipsPlaysADownloadedOneWithTheDownPlayerAndReopeningHidesIt()
	{
		ClipServer s = Server();
		try
		{
			// The clips are seeded before Start, so the first fetch already lists them. SetLike
			// gives clip 1 one like.
			Upload(s, "Sara", "Morning Song", clip);
			Upload(s, "Reza", "Dawn", clip);
			Post(s, "SetLike", "1");
			Start(url: s.Url);
			OpenMedia();
			Assert.True(Active("GUI/Windows/Media/BestPage"));
			Assert.Equal(new[] { "Sara", "Morning Song", "1" }, new[] { Text(Best + "/#0/Artist"), Text(Best + "/#0/NoteName"), Text(Best + "/#0/LikeCount") });
			Assert.Equal("Reza", Text(Best + "/#1/Artist"));
			// Rows are laid out 2 units apart going down, checked to three decimal places.
			Assert.Equal(-2, Pos(Best + "/#1").y - Pos(Best + "/#0").y, 3);
			Assert.Equal("btn_download", Tex(Best + "/#0/Play/Icon"));
			// A clip that has not been downloaded shows btn_download. Tapping it fetches the data,
			// and the DOWNLOAD_ID key is stored when that is done. One more frame lets the icon
			// change.
			Tap(Best + "/#0/Play");
			Until(() => PlayerPrefs.HasKey("DOWNLOAD_ID_1"));
			Host.Frame();
			Assert.Equal("btn_play", Tex(Best + "/#0/Play/Icon"));
			Assert.False(KorgRecorder.P.isPlaying);
			Tap(Best + "/#0/Play");
			Assert.True(Active("GUI/DownPlayer"));
			// The longer name is shortened ("Morning Song" becomes "Morning..."), while "Dawn" is
			// shown whole.
			Assert.Equal("Morning...", Text("GUI/DownPlayer/NoteName"));
			Assert.Equal("btn_stop", Tex(Best + "/#0/Play/Icon"));
			Assert.True(Seen(0.5f, () => Playing("Keyboard/Key_2-2/Key")));
			Tap(Best + "/#0/Play");
			Assert.False(Active("GUI/DownPlayer"));
			Assert.False(KorgRecorder.P.isPlaying);
			// Row #0 starts playing and row #1 starts downloading. Once #1 plays, #0 goes back to
			// btn_play, so only one clip plays at a time.
			Tap(Best + "/#0/Play", Best + "/#1/Play");
			Until(() => PlayerPrefs.HasKey("DOWNLOAD_ID_2"));
			Tap(Best + "/#1/Play");
			Assert.Equal("Dawn", Text("GUI/DownPlayer/NoteName"));
			Assert.Equal(new[] { "btn_play", "btn_stop" }, new[] { Tex(Best + "/#0/Play/Icon"), Tex(Best + "/#1/Play/Icon") });
			Assert.False(Active(Best + "/#0/PlayEffect"));
			// Escape closes the media window but the player keeps going. Opening Media again hides
			// the player and stops playback.
			Key("Escape");
			Assert.False(Active("GUI/Windows/Media"));
			Assert.True(Active("GUI/DownPlayer"));
			Panel("Media");
			Assert.False(Active("GUI/DownPlayer"));
			Assert.False(KorgRecorder.P.isPlaying);
		}
		finally
		{
			s.Stop();
		}
	}

	[Fact]
	public void ALikeIsSentOncePerClipEvenAfterARestart()
	{
		ClipServer s = Server();
		try
		{
			Upload(s, "Sara", "Morning Song");
			Start(url: s.Url);
			OpenMedia();
			// A second tap on the same like counts nothing: the count stays 1.
			Tap(Best + "/#0/SetLike", Best + "/#0/SetLike");
			Assert.Equal("1", Text(Best + "/#0/LikeCount"));
			Assert.Equal("like_on", Tex(Best + "/#0/SetLike/Icon"));
			Assert.Equal("Like", Get<Animation>(Best + "/#0/LikeAnim").playing);
			// The like reaches the server asynchronously, so the test polls the server and does
			// not read it at once.
			Until(() => Post(s, "GetBestClips").Contains("\"like\":1"));
			Restart();
			OpenMedia();
			Assert.Equal("like_on", Tex(Best + "/#0/SetLike/Icon"));
			// After the restart the like is still shown, and a further tap sends nothing. The
			// half-second wait plus 200 ms of real time gives a stray request time to arrive.
			Tap(Best + "/#0/SetLike");
			Host.Wait(0.5f);
			System.Threading.Thread.Sleep(200);
			Assert.Contains("\"like\":1", Post(s, "GetBestClips"));
		}
		finally
		{
			s.Stop();
		}
	}

	[Fact]
	public void TheListComesFromTheCacheWithinFourMinutesPerPageAndFromTheStaleCacheOnANetworkError()
	{
		const string New = "GUI/Windows/Media/NewPage/Scroll/List";
		// This test has no finally block, because it stops the server itself partway through to
		// make the network fail.
		ClipServer s = Server();
		Upload(s, "Sara", "Morning Song", clip);
		Start(url: s.Url);
		OpenMedia();
		Assert.Equal(1, Go(Best).transform.childCount);
		// The new clip is uploaded within the cache time, so reopening the best page still shows
		// one row.
		Upload(s, "Reza", "Dawn", clip);
		OpenMedia();
		Assert.Equal(1, Go(Best).transform.childCount);
		// The new page keeps its own cache time, so it fetches now and shows both clips.
		Tap("GUI/Windows/Media/NEW");
		Until(() => Active("GUI/Windows/Media/NewPage"));
		Assert.Equal(2, Go(New).transform.childCount);
		Host.Wait(1);
		Assert.Equal(4, Go("GUI/Windows/Media/Selector").transform.localPosition.x, 2);
		Tap("GUI/Windows/Media/BEST");
		Assert.True(Active("GUI/Windows/Media/BestPage"));
		Assert.Equal(1, Go(Best).transform.childCount);
		// Sets the best page's last update five minutes back, past the four-minute window. Harness
		// made the current culture invariant, so this string is written in the same format the
		// program reads. Stopping the server then makes the refresh fail.
		PlayerPrefs.SetString("LAST_UPDATE_TIME_BEST", DateTime.Now.AddMinutes(-5).ToString());
		s.Stop();
		OpenMedia();
		// The failed refresh shows message 0 and the error text, and the list keeps its stale row.
		Assert.Equal(0, Message());
		Assert.Equal("Error Connection", Text("GUI/Windows/Media/Loading/Text"));
		Assert.Equal(1, Go(Best).transform.childCount);
		Assert.Equal("Sara", Text(Best + "/#0/Artist"));
		// Downloading also fails: the row's wait sign goes away, the icon stays btn_download and
		// no DOWNLOAD_ID key is saved.
		Tap(Best + "/#0/Play");
		Until(() => !Active(Best + "/#0/Wait"));
		Assert.Equal("btn_download", Tex(Best + "/#0/Play/Icon"));
		Assert.False(PlayerPrefs.HasKey("DOWNLOAD_ID_1"));
	}
}
