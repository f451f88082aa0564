/*
 * Records and replays performances as a timed list of one-byte events, and uploads them. While
 * recording, Korg reports each action through the SetEvent_ methods, which append an event stamped
 * with recordingTime. While playing, Update advances playingTime and feeds each due event back
 * into Korg.MSG_DOWN or broadcasts a key message. Clips travel as Base64 text through GetAssci and
 * LoadByAssci. Share is a coroutine that collects names through PopupMenu, registers once for a
 * stored token, then posts the clip; isRecording and isPlaying gate both paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



[System.Serializable]
public class KorgRecorder : MonoBehaviour
{
    [System.NonSerialized]
    public static KorgRecorder P;

    public RecordClip tempClip;
    public bool isRecording;
    public bool isPlaying;
    /// <summary>
    /// Multiplies playback time, so 2 replays the clip twice as fast.
    /// </summary>
    public float speed = 1;


    float playingTime;
    float recordingTime;

    public float duration;
    public TextMesh recTimerText;
    public Renderer recLogo;
    public Renderer recLogo2;

    public GameObject recRoot;
    public GameObject uploadBTN;
    public GameObject shareProgressBar;

    public SGUIBase recRootGUI;

    public GameObject playerRootGUI_G;
    public SGUIBase playerRootGUI;


    bool isShowRecorder = false;

    public GameObject wait;

    public Transform playProgressBarSpine;
    public Transform playProgressBarSpine2;

    public GameObject downPlayer;
    public TextMesh downPlayerNoteText;

    [System.Serializable]
    public class RecordClip
    {
        public string audioName;
        public List<Record_event> events;

        public RecordClip()
        {
            events = new List<Record_event>();
        }

        /// <summary>
        /// Expects the layout written by GetAssci: a name, a count, then that many byte and float
        /// pairs. Failures are only logged. Bad Base64 leaves the old events in place, while a
        /// failure mid-read keeps the events read so far.
        /// </summary>
        public virtual void LoadByAssci(string str)
        {
            try
            {
                var bs = new BitSerializer(System.Convert.FromBase64String(str));

                audioName = bs.ReadString();
                var len = bs.ReadInt();

                events.Clear();
                // Counts down, so a zero or negative count reads no events.
                for (; len > 0; len--)
                {
                    var re = new Record_event();
                    re.val = bs.ReadByte();
                    re.time = bs.ReadFloat();
                    events.Add(re);
                }


                // Marks every event unplayed so a fresh playback fires each one.
                for (var i = 0; i < events.Count; i++)
                {
                    events[i].isUse = false;
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }


        }
        public virtual void Clear()
        {

            events.Clear();



        }


        public virtual void Reset_event()
        {
            for (var i = 0; i < events.Count; i++)
            {
                events[i].isUse = false;
            }
        }



        /// <summary>
        /// The write order must stay in step with the read order in LoadByAssci, or loaded clips
        /// will be misread.
        /// </summary>
        public virtual string GetAssci()
        {
            var bs = new BitSerializer();

            bs.Write(audioName);

            var len = events.Count;
            bs.Write(len);

            for (var i = 0; i < events.Count; i++)
            {
                bs.Write(events[i].val);
                bs.Write(events[i].time);
            }

            var bytes = bs.ToBytes();

            return System.Convert.ToBase64String(bytes);
        }

    }
    [System.Serializable]
    public class Record_event
    {
        /// <summary>
        /// Event code: below 50 is key down, 50 to 99 is key up (50 + key), 100 is rhythm, 125 is
        /// string, 150 is lead, 175 and above is effect, 254 is string stop and 255 is rhythm stop.
        /// These offsets are set by the SetEvent_ methods and decoded in Update.
        /// </summary>
        public byte val;
        public float time;
        /// <summary>
        /// Set once the event fires during playback, so each event plays at most once per run.
        /// </summary>
        public bool isUse;
    }
    public virtual void Awake()
    {
        P = this;
    }
    public virtual void Start()
    {
        SetActiveDownPlayer(false);


        // Hides the recorder panel and clears both flags, so nothing records or plays until asked.
        Close();

    }


    public virtual void SetActiveDownPlayer(bool b)
    {
        downPlayer.SetActive(b);

        if (b)
        {
            // Sets the player button to its playing state whenever the player is shown.
            playerRootGUI.SetChildDataWithTagBroadcast("BTN", 1);
        }
    }

    public virtual void SetCurrentNoteName(string str)
    {
        downPlayerNoteText.text = str;
    }


    public virtual bool IsPlaying()
    {
        return isPlaying;
    }

    /// <summary>
    /// LoadByAssci already clears isUse, so no Reset_event is needed. Unlike Play, this does not
    /// call OnPlay, so the player button is not updated here.
    /// </summary>
    public virtual void PlayClipByData(string str)
    {
        changeToDefualt();

        tempClip.LoadByAssci(str);
        // Playback starts at the first event's time, so leading silence in a clip is skipped.
        if (tempClip.events.Count > 0)
            playingTime = tempClip.events[0].time;
        else
            playingTime = 0;


        isRecording = false;
        isPlaying = true;



       
    }

    public virtual void ShowRecorder()
    {
        // Repeated calls while the panel is shown do nothing.
        if (isShowRecorder)
            return;

        isShowRecorder = true;
        
        recRoot.SetActive(true);

        SetActiveDownPlayer(false);
    }
    public virtual void Close()
    {
        isShowRecorder = false;

        isRecording = false;
        isPlaying = false;



        recRoot.SetActive(false);
    }
    public virtual void Play()
    {
        changeToDefualt();

        if (tempClip.events.Count > 0)
            playingTime = tempClip.events[0].time;
        else
            playingTime = 0;


        tempClip.Reset_event();


        isPlaying = true;
        OnPlay();

    }

    /// <summary>
    /// Events passed by the jump are still unused, so Update fires them all on the next frame.
    /// </summary>
    public virtual void MoveToForward()
    {
        playingTime += 0.3f;
    }

    public virtual void Stop()
    {
        isPlaying = false;
        isRecording = false;

        changeToDefualt();
        OnStop();

    }
    public virtual void Record()
    {
        if (isRecording)
            return;
        // The reset runs before isRecording is set, so its stop and lead messages are not recorded
        // into the new take.
        changeToDefualt();

        tempClip.Clear();
        isRecording = true;
        isPlaying = false;





        // The take's timestamps are measured from this point.
        recordingTime = 0;

        recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);


        uploadBTN.SetActive(false);
        shareProgressBar.SetActive(false);

        recRootGUI.SetChildDataWithTagBroadcast("BTN", 0);
    }

    /// <summary>
    /// Stops rhythm and strings, releases all keys and selects lead 1. Each MSG_DOWN also calls a
    /// SetEvent_ method, so callers clear isRecording first or call this before setting it. During
    /// playback those calls return at once.
    /// </summary>
    public virtual void changeToDefualt()
    {
        Korg.P.MSG_DOWN("RITM_STOP");
        Korg.P.MSG_DOWN("STRING_STOP");
        this.BroadcastMessage("SetKelavyBtn_Up_All", SendMessageOptions.RequireReceiver);


        Korg.P.MSG_DOWN("LEAD:1");

    }



    public virtual void MSG(string str)
    {
        if (str == "REC:BTN")
        {
            if (isRecording)
            {
                // isRecording is cleared before changeToDefualt so the reset is not appended to
                // the finished take.
                isRecording = false;



                recRootGUI.SetChildDataWithTagBroadcast("BTN", 1);
                uploadBTN.SetActive(true);
                recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);

                changeToDefualt();
            }
            else
                Play();



        }
        else if (str == "REC:SHARE")
        {
            changeToDefualt();
            StartCoroutine( Share());

        }

        else if (str == "CANCEL")
        {
            changeToDefualt();
            Close();
        }


        else if (str == "PLAYER:BTN")
        {


            if (isPlaying)
                Stop();
            else
                Play();


        }

    }
    public virtual void OnStop()
    {
         playerRootGUI.SetChildDataWithTagBroadcast("BTN", 0);

        changeToDefualt();
    }
    public virtual void OnPlay()
    {

        playerRootGUI.SetChildDataWithTagBroadcast("BTN", 1);


        changeToDefualt();
    }

    /// <summary>
    /// Shows the progress bar for one second, then asks for a user name once and a note name each
    /// time. It registers if no token is stored, then uploads the clip. Every failure path resets
    /// SHARE_STATE, and the network failures also hide the wait screen and show MessageLog item 0.
    /// </summary>
    public virtual IEnumerator Share()
    {

        WWWForm frm = null;
        WWW www = null;

        uploadBTN.SetActive(true);
        shareProgressBar.SetActive(true);

        recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 1);

        yield return new WaitForSeconds(1);

        shareProgressBar.SetActive( false);

        if (!PlayerPrefs.HasKey("USER_NAME"))
        {
            PopupMenu.P.Show(1);

            // Polls the popup each frame and checks _isEnd before _isEscape, because
            // PopupMenu.Close sets _isEscape even after a normal send.
            while (true)
            {
                if (PopupMenu.P._isEnd)
                {
                    PlayerPrefs.SetString("USER_NAME", PopupMenu.P._textVal);
                    PlayerPrefs.Save();
                    PopupMenu.P.Close();

                    break;
                }
                if (PopupMenu.P._isEscape)
                {
                    Debug.Log("Cancel");
                    uploadBTN.SetActive(true);
                    recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);
                    yield break;
                }

                yield return null;

            }

        }


        var noteName = string.Empty;
        PopupMenu.P.Show(0);

        while (true)
        {
            if (PopupMenu.P._isEnd)
            {
                noteName = PopupMenu.P._textVal;
                PlayerPrefs.Save();
                PopupMenu.P.Close();

                break;
            }
            if (PopupMenu.P._isEscape)
            {
                Debug.Log("Cancel");
                uploadBTN.SetActive(true);
                // Cancelling the note name also zeroes both playback progress bars.
                var scale = playProgressBarSpine.localScale;
                scale.x = 0.0f;
                playProgressBarSpine.localScale = scale;
                var scale2 = playProgressBarSpine2.localScale;
                scale2.x = 0.0f;
                playProgressBarSpine2.localScale = scale2;
                recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);
                yield break;
            }

            yield return null;

        }

        wait.SetActive(true);


        // Registration happens only while no token is stored, so after one success later shares go
        // straight to upload.
        if (!PlayerPrefs.HasKey("MY_TOKEN"))
        {
            frm = new WWWForm();
            frm.AddField("p", "Register");
            frm.AddField("p2", PlayerPrefs.GetString("USER_NAME", string.Empty));


            try
            {
                www = new WWW(mainManager.P.urlServer, frm);
            }
            catch (System.Exception)
            {
                recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);
                wait.SetActive(false);
                MessageLog.P.Show(0);
                yield break;
            }

            yield return www;


            if (www.error != null)
            {
                Debug.Log(www.error);
                recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);
                wait.SetActive(false);
                MessageLog.P.Show(0);
                yield break;
            }



            // The response text, trimmed of whitespace, becomes the stored token.
            PlayerPrefs.SetString("MY_TOKEN", www.text.Trim());
            Debug.Log("Register is Sucsess");
        }



        var isSend = false;

        frm = new WWWForm();
        frm.AddField("p", "UploadClip");
        frm.AddField("p2", PlayerPrefs.GetString("MY_TOKEN", string.Empty));
        frm.AddField("p3", tempClip.GetAssci());
        frm.AddField("p4", noteName);


        try
        {
            www = new WWW(mainManager.P.urlServer, frm);
        }
        catch (System.Exception)
        {
            recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);
            wait.SetActive(false);
            MessageLog.P.Show(0);
            yield break;
        }

        yield return www;


        if (www.error != null)
        {
            Debug.Log(www.error);
            MessageLog.P.Show(0);
        }
        else
        {
            isSend = true;
            Debug.Log("UpLoaded");

            MessageLog.P.Show(1);


        }


        // The upload button stays available after a failure so the user can retry.
        if (isSend)
            uploadBTN.SetActive(false);

        recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);
        wait.SetActive(false);


    }



    public virtual void Update()
    {

        if (isPlaying)
        {
            // Time runs only while playing, and is scaled by speed.
            playingTime += Time.deltaTime * speed;
        }

        if (isRecording)
        {
            recordingTime += Time.deltaTime;

            // Example: recordingTime 75.4 shows "01:15".
            recTimerText.text = (Mathf.FloorToInt(recordingTime / 60).ToString("00") + ":") + (Mathf.FloorToInt(recordingTime % 60).ToString("00"));

            // Blinks the logo: with a period of 2/2.1 seconds, it is on for the half where the
            // remainder exceeds 1.
            recLogo.enabled = ((Time.time * 2.1f) % 2) > 1;
            recLogo2.enabled = recLogo.enabled;
        }
        else
        {
            recLogo.enabled = false;
            recLogo2.enabled = true;
        }

        if (isPlaying)
        {
            if (tempClip.events.Count > 0)
                if (tempClip.events[(tempClip.events.Count - 1)].time + 0.3f < playingTime)
                {
                    isPlaying = false;
                    OnStop();
                }
        }


        if (isPlaying && tempClip.events.Count > 0)
        {
            // Progress is the fraction of the last event's time; for example, playingTime 5 of 10
            // gives 0.5. Clamp01 keeps the bars within full width.
            duration = Mathf.Clamp01(playingTime / tempClip.events[(tempClip.events.Count - 1)].time);

            var progress = duration;
            var scale = playProgressBarSpine.localScale;
            scale.x = progress;
            playProgressBarSpine.localScale = scale;


            var progress2 = duration;
            var scale2 = playProgressBarSpine2.localScale;
            scale2.x = progress2;
            playProgressBarSpine2.localScale = scale2;




            // Every event is scanned each frame, so fire order depends on time, not list position.
            for (var i = 0; i < tempClip.events.Count; i++)
            {
                if (!tempClip.events[i].isUse)
                {
                    if (tempClip.events[i].time <= playingTime)



                    {
                        tempClip.events[i].isUse = true;

                        // The order of checks matters: larger codes are tested first, so each
                        // range is only reached when the higher ones fail.
                        if (tempClip.events[i].val == 255)
                            Korg.P.MSG_DOWN("RITM_STOP");
                        else if (tempClip.events[i].val == 254)
                            Korg.P.MSG_DOWN("STRING_STOP");

                        else if (tempClip.events[i].val >= 175)
                            Korg.P.MSG_DOWN("EFFECT:" + (tempClip.events[i].val - 175 - 1));

                        else if (tempClip.events[i].val >= 150)
                            Korg.P.MSG_DOWN("LEAD:" + (tempClip.events[i].val - 150));


                        else if (tempClip.events[i].val >= 125)
                            Korg.P.MSG_DOWN("STRING:" + (tempClip.events[i].val - 125));

                        else if (tempClip.events[i].val >= 100)
                            Korg.P.MSG_DOWN("RITM:" + (tempClip.events[i].val - 100 + 1));

                        else if (tempClip.events[i].val >= 50)
                            this.BroadcastMessage("SetKelavyBtn_Up", (tempClip.events[i].val - 50), SendMessageOptions.RequireReceiver);


                        else
                            this.BroadcastMessage("SetKelavyBtn_Down", (int)tempClip.events[i].val, SendMessageOptions.RequireReceiver);

                    }
                }
            }

        }
        
    }



    public virtual void SetEvent_kelavy_Down(int id)
    {
        // Ignored during playback, so replayed keys are not appended to the clip being played.
        if (IsPlaying())
            return;


        if(isRecording)
        {
            
            var re = new Record_event();
            // The key id is cast to byte, so it must stay below 50 to decode as key down.
            re.val = (byte)id;
            re.time = recordingTime;

            tempClip.events.Add(re);
        }
    }    

    public virtual void SetEvent_kelavy_Up(int id)
    {
        if (IsPlaying())
            return;


        if(isRecording)
        {
            
            var re = new Record_event();
            re.val = (byte)(50 + id);
            re.time = recordingTime;

            tempClip.events.Add(re);
        }
    }


    public virtual void SetEvent_ritm(int id)
    {
        if (IsPlaying())
            return;


        if (isRecording)
        {

            var re = new Record_event();
            re.val = (byte)(100 + id);
            re.time = recordingTime;

            tempClip.events.Add(re);
            Debug.Log( "SetEvent_ritm" + " " + id);
        }
    }
    public virtual void SetEvent_string(int id)
    {
        if (IsPlaying())
            return;


        if (isRecording)
        {

            var re = new Record_event();
            re.val = (byte)(125 + id);
            re.time = recordingTime;

            tempClip.events.Add(re);
            Debug.Log("SetEvent_string" + " " + id);
        }
    }
    public virtual void SetEvent_saz(int id)
    {
        if (IsPlaying())
            return;


        if (isRecording)
        {

            var re = new Record_event();
            re.val = (byte)(150 + id);
            re.time = recordingTime;

            tempClip.events.Add(re);
            Debug.Log("SetEvent_saz" + " " + id);
        }
    }

    public virtual void SetEvent_effect(int id)
    {
        if (IsPlaying())
            return;


        if (isRecording)
        {

            var re = new Record_event();
            re.val = (byte)(175 + id);
            re.time = recordingTime;

            tempClip.events.Add(re);
            Debug.Log("SetEvent_effect" + " " + id);
        }
    }

    public virtual void SetEvent_StopString()
    {
        if (IsPlaying())
            return;


        if (isRecording)
        {

            var re = new Record_event();
            re.val = (byte)(254);
            re.time = recordingTime;

            tempClip.events.Add(re);
            Debug.Log("SetEvent_StopString");
        }
    }

    public virtual void SetEvent_StopRitm()
    {
        if (IsPlaying())
            return;


        if (isRecording)
        {

            var re = new Record_event();
            re.val = (byte)(255);
            re.time = recordingTime;

            tempClip.events.Add(re);
            Debug.Log("SetEvent_StopRitm");
        }
    }
}
