/*
 * Records and replays timed key events. Record clears the take and restarts the clock. While
 * recording, SetEvent (also reached through MSG_OVER) stores each id with its elapsed time. Play
 * restarts the clock so Update can broadcast each stored id through CallWithMessageName once its
 * time comes, and playback pauses when the take's length runs out. The string field state gates
 * every transition.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Recorder : UnityEngine.MonoBehaviour
{
	public List<Recored_Key> lastRecord;

	public UnityEngine.Renderer recordingMesh;

	public UnityEngine.Renderer recBtnMesh;
	public UnityEngine.Texture recBtn_tex1;
	public UnityEngine.Texture recBtn_tex2;

	public UnityEngine.Renderer pauseBtnMesh;
	public UnityEngine.Texture pauseBtn_tex1;
	public UnityEngine.Texture pauseBtn_tex2;

	public UnityEngine.Renderer playBtnMesh;
	public UnityEngine.Texture playBtn_tex1;
	public UnityEngine.Texture playBtn_tex2;

	public UnityEngine.TextMesh recordTimer;

	public BTN_Over[] btns;
	
	private float startTime;
	private float currentTime;
	private float lastRecordTime;
	/// <summary>
	/// Takes "Stop", "Rec", "Play" or "Pause"; starting at "Stop" means Play and Pause do nothing
	/// until Record has run once.
	/// </summary>
	private string state = "Stop";
	private bool isRecored;
	
	public virtual IEnumerator Start()
	{
		recordTimer.renderer.enabled = false;
		pauseBtnMesh.material.mainTexture = pauseBtn_tex2;
		recordingMesh.enabled = false;

		yield return new UnityEngine.WaitForSeconds(1);	
		
		BroadcastMessage("CallWithMessageName", "1-7", UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Update()
	{
		// Measured from startTime, which Record and Play reset, so it is either the elapsed take
		// time or the playback position.
		currentTime =(UnityEngine.Time.time-startTime);
		if(state == "Play")
		{
			// A key fires on the first frame where currentTime reaches its invoke_Time, for
			// example 2.5 s; setting isPlay first keeps it from firing again in this pass.
			for(var i=0; i<lastRecord.Count; i++)
				if(!lastRecord[i].isPlay)
					if(lastRecord[i].invoke_Time<=currentTime)
					{
						lastRecord[i].isPlay = true;
						BroadcastMessage("CallWithMessageName", lastRecord[i].idKey, UnityEngine.SendMessageOptions.DontRequireReceiver);
					}
			
			// Shows time remaining. For 75 s left, minutes give (int)(75/60) = 1, formatted "01",
			// and seconds 75 % 60 = 15.
			recordTimer.text = ((int)((lastRecordTime-currentTime)/60)).ToString("00")+":"+((int)((lastRecordTime-currentTime)%60)).ToString("00");
		   
			// lastRecordTime holds the take length, so playback pauses once it has run that long.
			if((lastRecordTime-currentTime)<=0) Pause();
		}
		
		if(state == "Rec")
		{
			recordTimer.text= ((int)(currentTime/60)).ToString("00")+":"+((int)(currentTime%60)).ToString("00");
			// The IsInvoking check keeps only one toggle pending, so the indicator blinks every
			// 0.5 s instead of queueing a call each frame.
			if(!IsInvoking("RecordShowHide"))
				Invoke("RecordShowHide",0.5f);
		}
	}

	private void RecordShowHide()
	{
		recordingMesh.enabled=!recordingMesh.enabled;
	}
	
	public virtual void MSG(string str)
	{
		if(str ==    "Rec_Rec") Record();
        else if(str ==    "Rec_Play")
		{
			Play();
			CancelInvoke("RecordShowHide");
			recordingMesh.enabled = false;
		}
		else if(str ==    "Rec_Pause")
		{
			Pause();
			CancelInvoke("RecordShowHide");
			recordingMesh.enabled = false;
		}
	}
	
	public virtual void Play()
	{
		if(state == "Play" || state == "Stop") return;
		// Going straight from Rec stores the elapsed time as the take length; coming from Pause
		// reuses the earlier length.
		if(state == "Rec") lastRecordTime = currentTime;
		recordTimer.renderer.enabled = true;
		playBtnMesh.material.mainTexture = playBtn_tex2;
		startTime =UnityEngine.Time.time;
		pauseBtnMesh.material.mainTexture = pauseBtn_tex1;
		state = "Play";
		
		recordTimer.color= UnityEngine.Color.black;
		
		// Clearing the flags lets every key fire again in the new pass.
		for(var i=0; i<lastRecord.Count; i++)
			lastRecord[i].isPlay = false;
		recBtnMesh.material.mainTexture = recBtn_tex1;
	}
	
	public virtual void Pause()
	{
		if(state == "Pause" || state == "Stop") return;
		if(state == "Rec") lastRecordTime = currentTime;
		isRecored=false;
		pauseBtnMesh.material.mainTexture = pauseBtn_tex2;
		playBtnMesh.material.mainTexture = playBtn_tex1;
		recordingMesh.enabled = false;
		recordTimer.renderer.enabled = false;
		state = "Pause";
	}
	
	public virtual void Record()
	{
		// Record from any other state, including Play, drops the previous take by replacing the
		// list.
		if(state == "Rec") return;
		isRecored = true;
		startTime =UnityEngine.Time.time;
		currentTime = 0;
		recordTimer.renderer.enabled = true;
		lastRecord = new List<Recored_Key>();
		recordTimer.color= UnityEngine.Color.red;
		state = "Rec";
		recBtnMesh.material.mainTexture = recBtn_tex2;
		playBtnMesh.material.mainTexture = playBtn_tex1;
		pauseBtnMesh.material.mainTexture = pauseBtn_tex1;
	}
	
	public virtual  void MSG_OVER( string str)
	{
		SetEvent(str);
	}
	
	public virtual void SetEvent( string id )
	{
		// Ids that arrive outside Rec are dropped.
		if( state == "Rec" )
			lastRecord.Add(new Recored_Key(currentTime, id));
	}
}
