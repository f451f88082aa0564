/*
 * Runs the online clip browser. Awake publishes the instance as P, and MSG with "BEST" or "NEW"
 * picks the tab and starts ShowClips. ShowClips reuses the PlayerPrefs copy if it is under four
 * minutes old; otherwise it posts to mainManager.P.urlServer and caches the reply with its time.
 * LoadBestClip parses that JSON and adds one row per entry, giving each its data and this object
 * as delegate, so likes come back through OnSetLike into the SetLike request.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Santoor_Online : UnityEngine.MonoBehaviour
{
	 /// <summary>
	 /// Set in Awake; with several instances, the last one to wake wins.
	 /// </summary>
	 [System.NonSerialized]
	 public static Santoor_Online P;
	 
	 public SGUIBase itemPerfab;
	 public SGUIBase mediaUI;
	
	public List_SGUI list_bestClips;
	public List_SGUI list_newClips;
	
	public Scroll_SGUI list_bestClipsS;
	public Scroll_SGUI list_newClipsS;
	
	public List<ItemRow_A> bestClips = new List<ItemRow_A>();
	
	public Lable_SGUI PleaseWait;
	
	public KorgRecorder recorder;
	
	public UnityEngine.GameObject page_best;
	public UnityEngine.GameObject page_new;
	
	 public string uploadName ;
	 
	 public string currentPageName ;
	 
	 public UnityEngine.GameObject waitPage;

	 public bool isShowPage ;
	
	 public virtual void Awake()
	 {
		 P = this;
	 }
	 
	 public virtual void Start()
	 {
		 currentPageName = "BEST";
	 }
	 
	 public virtual void LoadCurrentPage()
	 {
		 // currentPageName is "BEST" after Start, so the first load shows that tab.
		 MSG(currentPageName);
	 }
	 
	 public virtual void MSG( string str )
	 {
		 if(str == "BEST")
		 {
			 currentPageName = "BEST";
			 StartCoroutine(ShowClips(currentPageName));
			 mediaUI.SetChildDataWithTagBroadcast("Selector",0);
		 }	 
		 else if(str == "NEW")
		 {
			 currentPageName = "NEW";
			 mediaUI.SetChildDataWithTagBroadcast("Selector",1);

				 StartCoroutine(ShowClips(currentPageName));
		 }
	 }
	 
	 public virtual void OnShowPage()
	 {
		 isShowPage = true;
		if( KorgRecorder.P != null )   KorgRecorder.P.SetActiveDownPlayer(false);
	 }
	 
	 public virtual void OnHidePage()
	 {
		 list_bestClips.Clear();
		 isShowPage = false;
	 }
	 
	public virtual void Update()
	{
		 if(isShowPage)
		 {
		 // Escape is ignored while waitPage is shown, so the page cannot close mid-load.
		 if(UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) && !waitPage.active)
		 {
			 gameObject.SetActive(false);
			 OnHidePage();
			 mainManager.P.SetMainCam();
		 }
		 }
	}

	public virtual IEnumerator GetClipData(string id)
	{
		// The bool cast uses Unity object truthiness, which is false when the label is missing or
		// destroyed.
		if( (bool)PleaseWait) PleaseWait.SetData("Please Wait...");
		
		var frm =new UnityEngine.WWWForm();
		frm.AddField("p","GetClipData");
		frm.AddField("p2",id);
		var www = new UnityEngine.WWW(mainManager.P.urlServer,frm);
	 
		yield return www;
		if(www.error!=null)
		{
			if( (bool)PleaseWait)  PleaseWait.SetData("Error Connection");
			UnityEngine.Debug.Log(www.error);
			MessageLog.P.Show(0);
			yield break;
		}
		
		// The reply is trimmed before playback, matching how rows trim their cached clip text.
		recorder.PlayClipByData(www.data.Trim());
		UnityEngine.Debug.Log("SSS");
		UnityEngine.Debug.Log(www.data);
	}

	public virtual IEnumerator SetLike(string id)
	{
		if( (bool)PleaseWait)  PleaseWait.SetData("Please Wait...");
		
		var frm =new UnityEngine.WWWForm();
		frm.AddField("p","SetLike");
		frm.AddField("p2",id);
		var www = new UnityEngine.WWW(mainManager.P.urlServer,frm);
	 
		yield return www;
		if(www.error!=null)
		{
			if( (bool)PleaseWait)  PleaseWait.SetData("Error Connection");
			UnityEngine.Debug.Log(www.error);
			MessageLog.P.Show(0);
			yield break;
		}
		
	}
	
	public virtual IEnumerator ShowClips(string str )
	{
		list_bestClipsS._reset();
		list_newClipsS._reset();
		waitPage.SetActive(true);
		page_best.SetActive(false);
		page_new.SetActive(false);
		
		try{
		   // The cache is used only when both keys exist and the stored time is under four minutes
		   // old: saved 3 minutes ago means no request, while 5 minutes ago means a refetch. A
		   // malformed stored time makes DateTime.Parse throw, and the empty catch falls through
		   // to the network.
		   if(UnityEngine.PlayerPrefs.HasKey(str+"_CLIPS") && UnityEngine.PlayerPrefs.HasKey("LAST_UPDATE_TIME_"+str))
				if((System.DateTime.Now-System.DateTime.Parse(UnityEngine.PlayerPrefs.GetString("LAST_UPDATE_TIME_"+str,System.DateTime.Now.ToString()))).TotalMinutes<4)
				{
				 // If either list is empty the cached text is parsed again; otherwise the existing
				 // rows are simply shown.
				 if(list_bestClips.GetLength()<1 || list_newClips.GetLength()<1)
					LoadBestClip(UnityEngine.PlayerPrefs.GetString(str+"_CLIPS",string.Empty),str);
				 else if(str == "BEST") page_best.SetActive(true);
				 else page_new.SetActive(true);

				 waitPage.SetActive(false);
				 yield break;
				}
		}
		catch(System.Exception )
		{
			
		}
		
		if( (bool)PleaseWait)  PleaseWait.SetData("Please Wait...");
		
		var frm =new UnityEngine.WWWForm();
		if(str == "BEST")frm.AddField("p","GetBestClips");
		else frm.AddField("p","GetNewClips");
		var www = new UnityEngine.WWW(mainManager.P.urlServer,frm);
 
		yield return www;
		if(www.error!=null)
		{
			if( (bool)PleaseWait)  PleaseWait.SetData("Error Connection");
			MessageLog.P.Show(0);
			
			// On failure, any cached copy is shown regardless of its age.
			if(UnityEngine.PlayerPrefs.HasKey(str+"_CLIPS"))
				LoadBestClip(UnityEngine.PlayerPrefs.GetString(str+"_CLIPS",string.Empty),str);
			
			waitPage.SetActive(false);
			UnityEngine.Debug.Log(www.error);
			yield break;
		}
		
	 	// DateTime.Now.ToString uses the current culture, which is also what DateTime.Parse reads
	 	// back above.
	 	UnityEngine.PlayerPrefs.SetString(str+"_CLIPS",www.text);
	 	UnityEngine.PlayerPrefs.SetString("LAST_UPDATE_TIME_"+str,System.DateTime.Now.ToString());
		
	 	UnityEngine.PlayerPrefs.Save();
		
		LoadBestClip(www.text,str);
		
		waitPage.SetActive(false);
	}
	
	public virtual void LoadBestClip(string data,string str ) 
	{
		// Empty text leaves the lists and pages untouched.
		if(data==string.Empty) return;
		
		var json =SimpleJSON.JSON.Parse(data);
		bestClips.Clear();
		
		if(str == "BEST")
		{
			page_best.SetActive(true); list_bestClips.Clear();
		}
		else
		{
			page_new.SetActive(true); list_newClips.Clear();
		}
		
		try{
		// Each child node is read for its id, like, nameArtist and name fields; a null from
		// AddItem skips that entry.
		foreach(SimpleJSON.JSONNode i in json.Childs)
		{
			SGUIBase temp = null;
			if(str == "BEST") temp =list_bestClips.AddItem (itemPerfab);
			else temp =list_newClips.AddItem (itemPerfab);
			
			if(temp!=null)
			{
				var _newItem= new ItemRow_A();
				_newItem.id= i["id"].Value;
				_newItem.likeCount= i["like"].Value;
				_newItem.artist= i["nameArtist"].Value;
				_newItem.noteName= i["name"].Value;
				
				// Any script on the new row with SetData and SetDeligate gets the parsed data and
				// this object, through which likes reach OnSetLike.
				temp.SendMessage("SetData",_newItem, UnityEngine.SendMessageOptions.DontRequireReceiver);
				temp.SendMessage("SetDeligate",gameObject, UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
		}
		}
		catch(System.Exception e)
		{
		// A failure mid-loop returns without GUIRefresh and leaves the rows added so far.
		UnityEngine.Debug.Log(e.Message);
			return;
		}
		
		if(str == "BEST") list_bestClips.GUIRefresh();
		else list_newClips.GUIRefresh();
	}
	 
	 public virtual void OnSetLike(ItemRow_A item)
	 {
		 StartCoroutine(SetLike(item.id));
	 }
	 
}
