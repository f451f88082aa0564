/*
 * Records button presses as time-stamped events, replays them and uploads them to a server. While
 * recording, SetEvent turns a row-column id such as "2-5" into a byte from 1 to 36 and stores it
 * with the elapsed time. Update replays the clip by advancing playingTime and broadcasting the id
 * of each event whose time has passed, while driving two progress bars. Clips travel as Base64
 * text through GetAssci and LoadByAssci, and Share runs the name prompts, registration and upload
 * as one coroutine.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
 [Serializable]
public class Santoor_recorder:MonoBehaviour  {
		/// <summary>
		/// Static handle, assigned in Awake.
		/// </summary>
		[NonSerialized]
		static public Santoor_recorder P;

		/// <summary>
		/// The clip that Record fills, Play replays and Share uploads; PlayClipByData overwrites
		/// it.
		/// </summary>
		public  RecordClip tempClip;

		public  bool isRecording;
		public  bool isPlaying;
		public  float speed;
		/// <summary>
		/// Playback position in clip time. It starts at the first event's time rather than 0, so
		/// any silence before the first press is skipped.
		/// </summary>
		float playingTime;
		/// <summary>
		/// Seconds since Record was called; each new event takes this as its time.
		/// </summary>
		float recordingTime;
		/// <summary>
		/// Playback progress from 0 to 1, copied to the x scale of both progress bars.
		/// </summary>
		public  float duration;

		public  TextMesh recTimerText;
		public  Renderer recLogo;
		public  Renderer recLogo2;
		public  GameObject recRoot;
		public  GameObject uploadBTN;
		public  GameObject shareProgressBar;
		public  SGUIBase recRootGUI;
		public  GameObject playerRootGUI_G;
		public  SGUIBase playerRootGUI;

		/// <summary>
		/// Makes repeated ShowRecorder calls do nothing until Close clears it.
		/// </summary>
		bool isShowRecorder;
		public  GameObject wait;

		public  Transform playProgressBarSpine;
		public  Transform playProgressBarSpine2;
		public  GameObject downPlayer;
		public  TextMesh downPlayerNoteText;
		
 [Serializable]
public		class RecordClip
		{
				public string  audioName;

				public List<Record_event> events;

				public RecordClip()
				{
						events = new List<Record_event>();
				}

				/// <summary>
				/// Reads the layout that GetAssci writes: Base64 of a name string, an int count,
				/// then count pairs of byte value and float time. A failure is only logged: one
				/// before events.Clear leaves the old events in place, and a later one keeps the
				/// events read so far.
				/// </summary>
				public virtual void LoadByAssci(string str)
				{
						try {
								var bytes = new BitSerializer(Convert.FromBase64String(str));
								audioName = bytes.ReadString();
								var count = bytes.ReadInt();
								events.Clear();
								for (; count > 0; count--) {
										var e = new Record_event();
										e.val = bytes.ReadByte();
										e.time = bytes.ReadFloat();
										events.Add(e);
								}
								for (int i = 0; i < events.Count; i++) {
										events[i].isUse = false;
								}
						} catch (Exception ex) {
								Debug.Log(ex.Message);
						}
				}

				public virtual void Clear()
				{
						events.Clear();
				}

				/// <summary>
				/// Needed before replaying a clip that has already played, because Update fires
				/// only events whose isUse is false.
				/// </summary>
				public virtual void Reset_event()
				{
						for (int i = 0; i  <  events.Count; i++) {
								events[i].isUse = false;
						}
				}

				/// <summary>
				/// Writes the same fields in the same order that LoadByAssci reads; isUse is not
				/// stored.
				/// </summary>
				public virtual string GetAssci()
				{
						var bytes = new BitSerializer();
						bytes.Write(audioName);
						var v = events.Count;
						bytes.Write(v);
						for (var i = 0; i < events.Count; i++) {
								bytes.Write(events[i].val);
								bytes.Write(events[i].time);
						}
						var data = bytes.ToBytes();
						return Convert.ToBase64String(data);
				}

		}
		
 [Serializable]
public		class Record_event
		{
				public  byte val;
				public  float time;
				public  bool isUse;
		}
		
		/// <summary>
		/// Gives speed its default of 1; a value set in the Inspector replaces it.
		/// </summary>
		public Santoor_recorder()
		{
				speed = 1;
		}		
		
		public virtual void Awake()
		{
				P = this;
		}

		/// <summary>
		/// Starts with the down player and the recorder panel hidden and both the recording and
		/// playing flags cleared.
		/// </summary>
		public virtual void Start()
		{
				SetActiveDownPlayer(false);
				Close();
		}

		public virtual void SetActiveDownPlayer(bool b)
		{
				downPlayer.SetActive(b);
				// Broadcasts 1 to "BTN"-tagged children, the same state that OnPlay sets.
				if (b) playerRootGUI.SetChildDataWithTagBroadcast("BTN", 1);
		}

		public virtual void SetCurrentNoteName(string str)
		{
				downPlayerNoteText.text = str;
		}
		


		/// <summary>
		/// Loads a clip from Base64 text and plays it from its first event's time; unlike Play, it
		/// does not call OnPlay. If loading fails, whatever events remain are played.
		/// </summary>
		public virtual void PlayClipByData(string str)
		{
				tempClip.LoadByAssci(str);
				if (tempClip.events.Count > 0) {
						playingTime = tempClip.events[0].time;
				} else {
						playingTime = 0;
				}
				isRecording = false;
				isPlaying = true;
		}


		
		public virtual void ShowRecorder()
		{
				if (isShowRecorder) return;
				isShowRecorder = true;
				recRoot.SetActive(true);
				SetActiveDownPlayer(false);
		}
		
		
		/// <summary>
		/// Clears all three flags and hides the recorder root; OnStop is not called, so the player
		/// button keeps its state.
		/// </summary>
		public virtual void Close()
		{
				isShowRecorder = false;
				isRecording = false;
				isPlaying = false;
				recRoot.SetActive(false);
		}
		
		/// <summary>
		/// Clears every isUse flag, restarts from the first event's time and sets the player button
		/// through OnPlay.
		/// </summary>
		public virtual void Play()
		{
				if (tempClip.events.Count > 0) {
						playingTime = tempClip.events[0].time;
				} else {
						playingTime = 0;
				}
				tempClip.Reset_event();
				isPlaying = true;
				OnPlay();
		}
		

		public virtual void Stop()
		{
				isPlaying = false;
				OnStop();
		}

		
		/// <summary>
		/// Ignored while already recording. Empties the clip, resets the timer and resets the share
		/// and button GUI; audioName is left unchanged.
		/// </summary>
		public virtual void Record()
		{
				if (isRecording) return;
				tempClip.Clear();
				isRecording = true;
				isPlaying = false;
				recordingTime = 0;
				recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);
				uploadBTN.SetActive(false);
				shareProgressBar.SetActive(false);
				recRootGUI.SetChildDataWithTagBroadcast("BTN", 0);
		}
		
		/// <summary>
		/// "REC:BTN" ends a recording and shows the upload button, or plays the clip if no
		/// recording is running; "PLAYER:BTN" toggles between play and stop; "REC:SHARE" starts
		/// Share; "CANCEL" closes the recorder. Any other string is ignored.
		/// </summary>
		public virtual void MSG(string  str)
		{
				if (str == "REC:BTN") {
						if (isRecording) {
								isRecording = false;
								recRootGUI.SetChildDataWithTagBroadcast("BTN", 1);
								uploadBTN.SetActive(true);
								recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);
						} else {
								Play();
						} 
				} else {
						if (str == "REC:SHARE") {
								StartCoroutine_Auto(Share());
						} else {
								if (str == "CANCEL") {
										Close();
								} else {
										if (str == "PLAYER:BTN") {
												if (isPlaying) {
														Stop();
												} else {
														Play();
												}
										}
								}
						}
				}
		}

		public virtual void OnStop()
		{
				playerRootGUI.SetChildDataWithTagBroadcast("BTN", 0);
		}

		public virtual void OnPlay()
		{
				playerRootGUI.SetChildDataWithTagBroadcast("BTN", 1);
		}
		

		/// <summary>
		/// After a one-second progress display, asks for a user name with PopupMenu mode 1 if none
		/// is stored, then for a note name with mode 0. Both prompts are checked once per frame
		/// through _isEnd and _isEscape, and Escape at either prompt leaves before any request is
		/// sent.
		/// </summary>
		public virtual IEnumerator Share()
		{
				WWWForm frm = null;
				WWW www = null;
				uploadBTN.SetActive(true);
				shareProgressBar.SetActive(true);
				recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 1);
				yield return new WaitForSeconds(1);
				shareProgressBar.SetActive(false);
				if (!PlayerPrefs.HasKey("USER_NAME")) {
						PopupMenu.P.Show(1);
						while (true) {
								if (PopupMenu.P._isEnd) {
										PlayerPrefs.SetString("USER_NAME", PopupMenu.P._textVal);
										PlayerPrefs.Save();
										PopupMenu.P.Close();
										break;
								}
								if (PopupMenu.P._isEscape) {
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
				while (true) {
						if (PopupMenu.P._isEnd) {
						    noteName = PopupMenu.P._textVal;
								PlayerPrefs.Save();
								PopupMenu.P.Close();
								break;
						}
						if (PopupMenu.P._isEscape) {
								Debug.Log("Cancel");
								uploadBTN.SetActive(true);
								// Cancelling the note-name prompt also resets both progress bars
								// to zero width.
								var spineScale = playProgressBarSpine.localScale;
								spineScale.x = 0;
								playProgressBarSpine.localScale = spineScale;
								var spineScale2 = playProgressBarSpine2.localScale;
								spineScale2.x = 0;
								playProgressBarSpine2.localScale = spineScale2;
								recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);
								yield break;
						}
						yield return null;
				}
				wait.SetActive(true);
				// On the first share, registers the stored user name and keeps the trimmed server
				// reply as MY_TOKEN for later uploads.
				if (!PlayerPrefs.HasKey("MY_TOKEN")) {
						frm = new WWWForm();
						frm.AddField("p", "Register");
						frm.AddField("p2", PlayerPrefs.GetString("USER_NAME", string.Empty));
						// If creating the request throws or the reply has an error, the wait
						// overlay is hidden, the share state is reset and message 0 is shown.
						try	{
								www = new WWW(mainManager.P.urlServer, frm);
						} catch (Exception ) {
								recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);
								wait.SetActive(false);
								MessageLog.P.Show(0);
								yield break;
						}
						yield return www;				
						if (www.error != null) {
								Debug.Log(www.error);
								recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);
								wait.SetActive(false);
								MessageLog.P.Show(0);
								yield break;
						}
						PlayerPrefs.SetString("MY_TOKEN", www.text.Trim());
						Debug.Log("Register is Sucsess");
				}
				// Sends the token, the clip from GetAssci and the note name. Message 1 reports
				// success and message 0 failure, and the upload button is hidden only on success,
				// so a failed clip can be shared again.
				var isSend = false;
				frm = new WWWForm();
				frm.AddField("p", "UploadClip");
				frm.AddField("p2", PlayerPrefs.GetString("MY_TOKEN", string.Empty));
				frm.AddField("p3", tempClip.GetAssci());
				frm.AddField("p4", noteName);
				try	{
						www = new WWW(mainManager.P.urlServer, frm);
				} catch (Exception ) {
						recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);
						wait.SetActive(false);
						MessageLog.P.Show(0);
						yield break;
				}
				yield return www;
				if (www.error != null) {
						Debug.Log(www.error);
						MessageLog.P.Show(0);
				} else {
						isSend = true;
						Debug.Log("UpLoaded");	
						MessageLog.P.Show(1);	
				}
				if (isSend) uploadBTN.SetActive(false);
				recRootGUI.SetChildDataWithTagBroadcast("SHARE_STATE", 0);
				wait.SetActive(false);
		}
		
		public virtual void Update()
		{
				// Playback time advances first, so the end check, the progress bars and event
				// dispatch all see this frame's time.
				if (isPlaying) playingTime += Time.deltaTime * speed;

				if (isRecording) {
						recordingTime += Time.deltaTime;
						// Shows the recording time as minutes:seconds; for example, 125.7 s gives
						// Floor(2.095)=2 and Floor(5.7)=5, so the text reads "02:05".
						recTimerText.text = Mathf.Floor(recordingTime / 60).ToString("00") + ":" + Mathf.Floor(recordingTime % 60).ToString("00");
						// Blinks the logo: (Time.time*2.1) % 2 is above 1 for half of each cycle
						// of about 0.95 s; for example, Time.time 0.6 gives 1.26, so the logo is
						// on.
						recLogo.enabled = ((Time.time * 2.1f) % 2  >  1);
						recLogo2.enabled = recLogo.enabled;
				} else {
						recLogo.enabled = false;
						recLogo2.enabled = true;
				}
				// Ends playback once playingTime passes the last event's time plus 0.3 s; for
				// example, a last event at 4.0 stops after 4.3. The check runs before dispatch,
				// and the margin gives the last event earlier frames in which to fire.
				if (isPlaying && tempClip.events.Count > 0 && tempClip.events[tempClip.events.Count - 1].time + 0.3f  <  playingTime) {
						isPlaying = false;
						OnStop();
			}
				if (isPlaying && tempClip.events.Count > 0) {
						// Progress is playingTime divided by the last event's time, clamped to
						// 0–1; for example, 2 s into a clip whose last event is at 4 s gives 0.5.
						duration = Mathf.Clamp01(playingTime / tempClip.events[tempClip.events.Count-1].time);
						var spineScale = playProgressBarSpine.localScale;
						spineScale.x = duration;
						playProgressBarSpine.localScale = spineScale;
						var spineScale2 = playProgressBarSpine2.localScale;
						spineScale2.x = duration;
						playProgressBarSpine2.localScale = spineScale2;
						// Fires each event at most once per play because isUse is set before the
						// broadcast; several events can fire in one frame if their times have all
						// passed.
						for (var i = 0; i < tempClip.events.Count; i++) {
								if (!tempClip.events[i].isUse && tempClip.events[i].time  <=  playingTime) {
										tempClip.events[i].isUse = true;
										var strID = string.Empty;

										// Reverses SetEvent: values 1–9, 10–18, 19–27 and 28–36
										// become rows 1 to 4 with columns 1 to 9, so 22 = 19 + 3
										// gives "3-4". Any other value leaves strID empty, and the
										// broadcast still happens.
										if (tempClip.events[i].val == 1) {
												strID = "1-1";
										} else {
												if (tempClip.events[i].val == 2) {
													strID = "1-2";
												} else {
														if (tempClip.events[i].val == 3) {
																strID = "1-3";
														} else {
																if (tempClip.events[i].val == 4) {
																		strID = "1-4";
																} else {
																		if (tempClip.events[i].val == 5) {
																				strID = "1-5";
																		} else {
																				if (tempClip.events[i].val == 6) {
																						strID = "1-6";
																				} else {
																						if (tempClip.events[i].val == 7) {
																								strID = "1-7";
																						} else {
																								if (tempClip.events[i].val == 8) {
																										strID = "1-8";
																								} else {
																										if (tempClip.events[i].val == 9) 
																												strID = "1-9";
																								}
																						}
																				}
																		}
																}
														}
												}
										}

										if (tempClip.events[i].val == 10) {
												strID = "2-1";
										} else {
												if (tempClip.events[i].val == 11) {
													strID = "2-2";
												} else {
														if (tempClip.events[i].val == 12) {
																strID = "2-3";
														} else {
																if (tempClip.events[i].val == 13) {
																		strID = "2-4";
																} else {
																		if (tempClip.events[i].val == 14) {
																				strID = "2-5";
																		} else {
																				if (tempClip.events[i].val == 15) {
																						strID = "2-6";
																				} else {
																						if (tempClip.events[i].val == 16) {
																								strID = "2-7";
																						} else {
																								if (tempClip.events[i].val == 17) {
																										strID = "2-8";
																								} else {
																										if (tempClip.events[i].val == 18) 
																												strID = "2-9";
																								}
																						}
																				}
																		}
																}
														}
												}
										}

										if (tempClip.events[i].val == 19) {
												strID = "3-1";
										} else {
												if (tempClip.events[i].val == 20) {
													strID = "3-2";
												} else {
														if (tempClip.events[i].val == 21) {
																strID = "3-3";
														} else {
																if (tempClip.events[i].val == 22) {
																		strID = "3-4";
																} else {
																		if (tempClip.events[i].val == 23) {
																				strID = "3-5";
																		} else {
																				if (tempClip.events[i].val == 24) {
																						strID = "3-6";
																				} else {
																						if (tempClip.events[i].val == 25) {
																								strID = "3-7";
																						} else {
																								if (tempClip.events[i].val == 26) {
																										strID = "3-8";
																								} else {
																										if (tempClip.events[i].val == 27) 
																												strID = "3-9";
																								}
																						}
																				}
																		}
																}
														}
												}
										}

										if (tempClip.events[i].val == 28) {
												strID = "4-1";
										} else {
												if (tempClip.events[i].val == 29) {
													strID = "4-2";
												} else {
														if (tempClip.events[i].val == 30) {
																strID = "4-3";
														} else {
																if (tempClip.events[i].val == 31) {
																		strID = "4-4";
																} else {
																		if (tempClip.events[i].val == 32) {
																				strID = "4-5";
																		} else {
																				if (tempClip.events[i].val == 33) {
																						strID = "4-6";
																				} else {
																						if (tempClip.events[i].val == 34) {
																								strID = "4-7";
																						} else {
																								if (tempClip.events[i].val == 35) {
																										strID = "4-8";
																								} else {
																										if (tempClip.events[i].val == 36) 
																												strID = "4-9";
																								}
																						}
																				}
																		}
																}
														}
												}
										}
										// Sends the id to this object and all its children;
										// DontRequireReceiver keeps objects without
										// CallWithMessageName from raising an error.
										BroadcastMessage("CallWithMessageName", strID, SendMessageOptions.DontRequireReceiver);
								}
						}
				}
		}
		
		/// <summary>
		/// Drops the press unless recording is on. An id "r-c" becomes (r-1)*9 + c, so "2-5" gives
		/// 9 + 5 = 14; an unrecognised id still adds an event with val 0.
		/// </summary>
		public virtual void SetEvent(string  id)
		{
				if (!isRecording) return;
				
				var d = new Record_event();

				if (id == "1-1") {d.val = 1;} else {
						if (id == "1-2") {d.val = 2;} else {
								if (id == "1-3") {d.val = 3;} else {
										if (id == "1-4") {d.val = 4;} else {
												if (id == "1-5") {d.val = 5;} else {
														if (id == "1-6") {d.val = 6;} else {
																if (id == "1-7") {d.val = 7;} else {
																		if (id == "1-8") {d.val = 8;} else {
																				if (id == "1-9") 
																						d.val = 9;
																		}
																}
														}
												}
										}
								}
						}
				}

				if (id == "2-1") {d.val = 10;} else {
						if (id == "2-2") {d.val = 11;} else {
								if (id == "2-3") {d.val = 12;} else {
										if (id == "2-4") {d.val = 13;} else {
												if (id == "2-5") {d.val = 14;} else {
														if (id == "2-6") {d.val = 15;} else {
																if (id == "2-7") {d.val = 16;} else {
																		if (id == "2-8") {d.val = 17;} else {
																				if (id == "2-9") 
																						d.val = 18;
																		}
																}
														}
												}
										}
								}
						}
				}

				if (id == "3-1") {d.val = 19;} else {
						if (id == "3-2") {d.val = 20;} else {
								if (id == "3-3") {d.val = 21;} else {
										if (id == "3-4") {d.val = 22;} else {
												if (id == "3-5") {d.val = 23;} else {
														if (id == "3-6") {d.val = 24;} else {
																if (id == "3-7") {d.val = 25;} else {
																		if (id == "3-8") {d.val = 26;} else {
																				if (id == "3-9") 
																						d.val = 27;
																		}
																}
														}
												}
										}
								}
						}
				}

				if (id == "4-1") {d.val = 28;} else {
						if (id == "4-2") {d.val = 29;} else {
								if (id == "4-3") {d.val = 30;} else {
										if (id == "4-4") {d.val = 31;} else {
												if (id == "4-5") {d.val = 32;} else {
														if (id == "4-6") {d.val = 33;} else {
																if (id == "4-7") {d.val = 34;} else {
																		if (id == "4-8") {d.val = 35;} else {
																				if (id == "4-9") 
																						d.val = 36;
																		}
																}
														}
												}
										}
								}
						}
				}

				// Stamps come from recordingTime, so appended events have non-decreasing times and
				// the last one marks the clip's length.
				d.time = recordingTime;
				
				tempClip.events.Add(d);

		}
}
