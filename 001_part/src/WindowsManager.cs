/*
 * Singleton that holds the window objects, shows one by name while turning off the rest, and
 * routes menu messages. Opening Media or Setting is gated unless mainManager.P.prem is set or a
 * "PREM" key is stored. Each open spends one from a counter that starts at 3 for Media and 8 for
 * Setting, and once that counter reaches 0, mainManager.P.TimeOutApp runs instead.
 */
using System;
using UnityEngine;

public class WindowsManager : MonoBehaviour {

	public GameObject[] windows;
	[NonSerialized]
	public static WindowsManager P;
	public bool isOpenWindow;

	public virtual void Awake () {
		P = this;
	}

	public virtual void Start () {
	
	}
	
	public virtual void Update () {
	
	}
	
	/// <summary>
	/// OnShowPage is sent to every window in the array, not only the matched one, and
	/// Korg.P.recorder.Stop() runs once per window.
	/// </summary>
	public virtual void Show (string  str) {
		for (var i = 0; windows.Length > i; i++) {
				windows[i].SetActive(windows[i].name == str);
				windows[i].SendMessage("OnShowPage", SendMessageOptions.DontRequireReceiver);
				isOpenWindow = true;
				Korg.P.recorder.Stop();
		}
	}
	
	public virtual void HideAll () {
		for(var i = 0; windows.Length > i; i++) {
				// Only active windows get OnHidePage before being turned off.
				if (windows[i].active) {
						windows[i].SendMessage("OnHidePage", SendMessageOptions.DontRequireReceiver);
						windows[i].SetActive(false);
				}
		}
		isOpenWindow = false;
	}

	public virtual void MSG (string  str) {
		if (str == "Media") {
				if (mainManager.P.prem  ||  PlayerPrefs.HasKey("PREM")  || PlayerPrefs.GetInt("MEDIA_TIME_OUT", 3)  >  0) {
						
						Show("Media");
						
						if (KorgRecorder.P != null) {
								Santoor_Online.P.LoadCurrentPage();
						        KorgRecorder.P.Close();
						}
						// The counter is decremented even for premium opens, so it can drop below
						// 0. Starting from 3, a user without premium gets three opens, and the
						// fourth goes to TimeOutApp.
						PlayerPrefs.SetInt("MEDIA_TIME_OUT", PlayerPrefs.GetInt("MEDIA_TIME_OUT", 3) - 1);
				} else {
						mainManager.P.TimeOutApp();
				}
		      // The left panel closes whether or not the gate let Media open.
		      mainManager.P.CloseLeftPanel();
		} else {
				if (str == "Setting") {
						if (mainManager.P.prem || PlayerPrefs.HasKey("PREM") || PlayerPrefs.GetInt("SET_TIME_OUT", 8) > 0) {
								Show("Setting");
								if (KorgRecorder.P != null)
								KorgRecorder.P.Close();
								mainManager.P.RefreshSetting();
								PlayerPrefs.SetInt("SET_TIME_OUT", PlayerPrefs.GetInt("SET_TIME_OUT", 8) - 1);
						} else {
								mainManager.P.TimeOutApp();
						}

				mainManager.P.CloseLeftPanel();
				} else {
						// ContactUs and Kook open without any counter or premium check.
						if (str == "ContactUs") {
								if (KorgRecorder.P != null)
									KorgRecorder.P.Close();
								mainManager.P.CloseLeftPanel();
								Show("ContactUs");
						} else if (str == "Kook") {
								mainManager.P.CloseLeftPanel();
								Show("Kook");
								mainManager.P._cp_Kook.Set();
						}
				}
		}
	}

}
