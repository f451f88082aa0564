/*
 * Drives one row of the online clip list. Start reads PlayerPrefs to learn whether the clip is
 * cached or liked, then pushes the row data into tagged child widgets. The first Play message
 * downloads the clip through DOWNLOAD, which caches the server reply per id. Later Play presses
 * toggle playback of that cached text, and SetLike raises the shown count once and reports to
 * deligate.
 */
using System.Collections;

[System.Serializable]
public class RowItem_a_mb : UnityEngine.MonoBehaviour
{
	 public Group_SGUI gui;
	 public ItemRow_A data;
	 public UnityEngine.GameObject deligate;
	 public UnityEngine.GameObject wait;
	 public UnityEngine.GameObject del;
	 public UnityEngine.GameObject playEffect;
	 
	 private bool isSetLike;
	 private bool isDownloaded;
	 private bool isPlaying;
	 
	 public virtual void Start()
	 {
		// Both keys include the clip id, so download and like state persist per clip across
		// sessions; data must already hold the id when Start runs.
		isDownloaded = UnityEngine.PlayerPrefs.HasKey("DOWNLOAD_ID_"+data.id);
		isSetLike=UnityEngine.PlayerPrefs.HasKey("DOWNLOAD_LIKE_"+data.id);
		if(isSetLike) gui.SetChildDataWithTagBroadcast("LIKE_STATE",1);
		gui.SetChildDataWithTagBroadcast("LikeCount",data.likeCount);
		gui.SetChildDataWithTagBroadcast("Artist",data.artist);
		gui.SetChildDataWithTagBroadcast("NoteName",data.noteName);
		// BTN_STATE values as used here: 0 ready, 1 downloading, 2 not downloaded or failed, 3
		// playing.
		if(!isDownloaded)
			 gui.SetChildDataWithTagBroadcast("BTN_STATE",2);
	 }
	 
	 public virtual void MSG( string str )
	 {
		 if(str == "Play")
			if(!isDownloaded)
				StartCoroutine(DOWNLOAD());
			else
			{
				if(!isPlaying)
				{
					// Reset goes to every sibling, this row included, and clears their playing
					// flags and effects before this row starts.
					transform.parent.BroadcastMessage("Reset", UnityEngine.SendMessageOptions.DontRequireReceiver);
					Korg.P.recorder.PlayClipByData(UnityEngine.PlayerPrefs.GetString("DOWNLOAD_ID_"+data.id).Trim());
					isPlaying = true;
					gui.SetChildDataWithTagBroadcast("BTN_STATE",3);
					playEffect.SetActive( true);
				}
				else
				{
					isPlaying = false;
					Korg.P.recorder.Stop();
					gui.SetChildDataWithTagBroadcast("BTN_STATE",0);
				}
				
				KorgRecorder.P.SetActiveDownPlayer(isPlaying);
				string name = data.noteName;
				// Example: an 11-character name such as "MorningRaga" becomes "Morning...".
				if(name.Length>7)
					name = name.Substring(0,7)+"...";
				KorgRecorder.P.SetCurrentNoteName(name);
 
			}
		 else if(str == "SetLike")
		 {
			// Allows one like per clip per device; the shown count is likeCount plus one, and
			// int.Parse throws if likeCount is not an integer string.
			if(!isSetLike)
			{
				gui.SetChildDataWithTagBroadcast("LikeAnim","Like");
				gui.SetChildDataWithTagBroadcast("LikeCount",(int.Parse(data.likeCount)+1).ToString());
				deligate.SendMessage("OnSetLike",data, UnityEngine.SendMessageOptions.DontRequireReceiver);
				UnityEngine.PlayerPrefs.SetInt("DOWNLOAD_LIKE_"+data.id,1);
				 UnityEngine.PlayerPrefs.Save();
				 isSetLike = true;
				gui.SetChildDataWithTagBroadcast("LIKE_STATE",1);
			}
		 }
	 }

	 public virtual void Reset()
	{
		playEffect.SetActive( false);
		
		if(isDownloaded)
			gui.SetChildDataWithTagBroadcast("BTN_STATE",0);
		isPlaying = false;
	}
	
	public virtual IEnumerator DOWNLOAD()
	{
		gui.SetChildDataWithTagBroadcast("BTN_STATE",1);
		wait.SetActive(true);
		
		 var frm =new UnityEngine.WWWForm();
		 frm.AddField("p","GetClipData");
		 frm.AddField("p2",data.id);
		var www = new UnityEngine.WWW(mainManager.P.urlServer,frm);
	 
		yield return www;
		// On error the row goes back to state 2, so the next Play press retries the download.
		if(www.error!=null)
		{
			gui.SetChildDataWithTagBroadcast("BTN_STATE",2);
			wait.SetActive(false);
			UnityEngine.Debug.Log(www.error);
			yield break;
		}
		else gui.SetChildDataWithTagBroadcast("BTN_STATE",0);
		
		wait.SetActive(false);
		UnityEngine.PlayerPrefs.SetString("DOWNLOAD_ID_"+data.id,www.data);
		UnityEngine.PlayerPrefs.Save();
		isDownloaded = true;
	}

	/// <summary>
	/// Copies into the existing data object instead of replacing the reference.
	/// </summary>
	public virtual void SetData(ItemRow_A i)
	{
		data.id = i.id; 
		data.likeCount= i.likeCount; 
		data.artist= i.artist;
		data.noteName= i.noteName;
	}
	
	public virtual void SetDeligate(UnityEngine.GameObject d)
	{
		deligate = d;
	}
}
