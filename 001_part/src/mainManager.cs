/*
 * Runs the startup cutscene and routes string commands from the GUI through MSG. Settings, camera
 * choice and premium state are kept in PlayerPrefs. Awake publishes the instance as P, and Start
 * restores saved state and sends ACT:START. The left panel flag is shared by the Escape and Menu
 * key handling in Update and by the MSG commands. Opening or closing the panel also switches the
 * camera, ambient volume and Korg touch input. Setting toggles write PlayerPrefs, then call
 * RefreshSetting to resync flags, GUI and audio.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class mainManager : MonoBehaviour
{
	/// <summary>
	/// Singleton reference assigned in Awake; MSG itself calls through it.
	/// </summary>
	[NonSerialized]
	public static mainManager P;

	public SGUIBase guiRoot;

	public string urlServer;

	public Animation startCutSceneAnimation;

	public CamPoint _cp_startCutscene;

	public CamPoint _cp_Kook;

	public GameObject startPanel;

	public GameObject leftScroll;

	public Korg korg;

	private bool isStart;

	private bool isEndCutScene;

	public AudioSource environmentAudio;

	private bool toogleLeftPanel;

	public CamPoint[] mainCams;

	public int currentCamId;

	public GameObject wait;

	public bool isShakeWire;

	public bool isColorWire;

	public bool isAmbientSound;

	public GameObject _premiume;

	public bool prem;

	public void Awake()
	{
		P = this;
	}

	public void Start()
	{
		Application.targetFrameRate = 60;
		// -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on.
		Screen.sleepTimeout = -1;
		currentCamId = PlayerPrefs.GetInt("MainCam_ID", 0);
		// The premium offer is shown only when neither the prem flag nor a stored PREM key exists.
		_premiume.SetActive(!prem && !PlayerPrefs.HasKey("PREM"));
		leftScroll.SetActive(false);
		guiRoot.SetChildDataWithTagBroadcast("Alpha11", 1);
		RefreshSetting();
		MSG("ACT:START");
		AdadPlugin.Show();
		CameraCollection.P.SetViewPortH(0.13f);
	}

	public virtual void RefreshSetting()
	{
		// Missing keys default to 1, so every setting starts enabled.
		isShakeWire = PlayerPrefs.GetInt("SETTING_SHAKE", 1) == 1;
		isColorWire = PlayerPrefs.GetInt("SETTING_COLOR", 1) == 1;
		isAmbientSound = PlayerPrefs.GetInt("SETTING_AUDIO", 1) == 1;
		// The GUI receives the inverse, where 1 means the setting is off.
		guiRoot.SetChildDataWithTagBroadcast("SETTING_SHAKE", (!isShakeWire) ? 1 : 0);
		guiRoot.SetChildDataWithTagBroadcast("SETTING_COLOR", (!isColorWire) ? 1 : 0);
		guiRoot.SetChildDataWithTagBroadcast("SETTING_AUDIO", (!isAmbientSound) ? 1 : 0);
		Korg.P._RefreshBtnColor();
		if (isAmbientSound)
		{
			if ((bool)environmentAudio && !environmentAudio.isPlaying)
			{
				environmentAudio.Play();
			}
		}
		else if (environmentAudio.isPlaying)
		{
			environmentAudio.Stop();
		}
	}

	public void Update()
	{
		// Escape while the panel is open closes it and restores touch input, full ambient volume
		// and the main camera. Every branch requires a started game, no active wait overlay and
		// PopupMenu allowing escape.
		if (toogleLeftPanel && Input.GetKeyDown(KeyCode.Escape) && isStart && !wait.active && PopupMenu.P._isEscape)
		{
			CloseLeftPanel();
			korg.Set_WorkTouch(true);
			environmentAudio.volume = 1f;
			SetMainCam();
		}
		else if (!toogleLeftPanel && Input.GetKeyDown(KeyCode.Escape) && !WindowsManager.P.isOpenWindow && !wait.active && isStart && PopupMenu.P._isEscape)
		{
			WindowsManager.P.Show("ExitWindow");
		}
		else if (!toogleLeftPanel && Input.GetKeyDown(KeyCode.Menu) && !WindowsManager.P.isOpenWindow && !wait.active && isStart && isEndCutScene && PopupMenu.P._isEscape)
		{
			OpenLeftPanel();
		}
	}

	/// <summary>
	/// Timeline: a 0.5 s delay, then the cutscene; 3 s later the left scroll appears, and 1 s after
	/// that the main camera is set, 4.5 s in total.
	/// </summary>
	public virtual IEnumerator StartGame()
	{
		yield return new WaitForSeconds(0.5f);
		startCutSceneAnimation.Play();
		_cp_startCutscene.Set();
		yield return new WaitForSeconds(3f);
		leftScroll.SetActive(true);
		isEndCutScene = true;
		yield return new WaitForSeconds(1f);
		SetMainCam();
	}

	public virtual void CloseLeftPanel()
	{
		toogleLeftPanel = false;
		guiRoot.SetChildDataWithTagBroadcast("LeftPanel", "Close");
	}

	public virtual void OpenLeftPanel()
	{
		toogleLeftPanel = true;
		guiRoot.SetChildDataWithTagBroadcast("LeftPanel", "Open");
		SetMainCam();
		environmentAudio.volume = 0.2f;
		korg.Set_WorkTouch(false);
	}

	public virtual void MSG(string str)
	{
		// isStart makes ACT:START launch StartGame only once.
		if (str == "ACT:START" && !isStart)
		{
			isStart = true;
			StartCoroutine_Auto(StartGame());
		}
		else if (str == "ACT:TOOGLE_LEFT_PANEL")
		{
			WindowsManager.P.HideAll();
			toogleLeftPanel = !toogleLeftPanel;
			guiRoot.SetChildDataWithTagBroadcast("LeftPanel", (!toogleLeftPanel) ? "Close" : "Open");
			if (toogleLeftPanel)
			{
				SetMainCam();
				BlurCam(true);
				korg.Set_WorkTouch(false);
			}
			else
			{
				SetMainCam();
				BlurCam(false);
				korg.Set_WorkTouch(true);
			}
		}
		else if (str == "ACT:CHANGE_CAM")
		{
			if (prem || PlayerPrefs.HasKey("PREM"))
			{
				// Wraps around the camera array; with 3 cameras, id 2 advances to 0.
				currentCamId = (int)Mathf.Repeat(currentCamId + 1, mainCams.Length);
				PlayerPrefs.SetInt("MainCam_ID", currentCamId);
				PlayerPrefs.Save();
				SetMainCam();
			}
			else
			{
				TimeOutApp();
			}
		}
		else if (str == "ACT:CLOSEALL")
		{
			WindowsManager.P.HideAll();
			if (toogleLeftPanel)
			{
				toogleLeftPanel = false;
				guiRoot.SetChildDataWithTagBroadcast("LeftPanel", "Close");
			}
			if ((bool)environmentAudio)
			{
				environmentAudio.volume = 1f;
			}
			korg.Set_WorkTouch(true);
			SetMainCam();
		}
		else if (str == "SETTING_AUDIO")
		{
			isAmbientSound = !isAmbientSound;
			PlayerPrefs.SetInt("SETTING_AUDIO", (!isAmbientSound) ? 0 : 1);
			PlayerPrefs.Save();
			RefreshSetting();
		}
		else if (str == "SETTING_COLOR")
		{
			isColorWire = !isColorWire;
			PlayerPrefs.SetInt("SETTING_COLOR", (!isColorWire) ? 0 : 1);
			PlayerPrefs.Save();
			RefreshSetting();
		}
		else if (str == "SETTING_SHAKE")
		{
			isShakeWire = !isShakeWire;
			PlayerPrefs.SetInt("SETTING_SHAKE", (!isShakeWire) ? 0 : 1);
			PlayerPrefs.Save();
			RefreshSetting();
		}
		else if (str == "RECORDER")
		{
			// Without premium, REC_TIME_OUT free recordings are allowed, 3 by default. The counter
			// drops by one per recording, for premium users too, and at 0 TimeOutApp runs instead.
			if (prem || PlayerPrefs.HasKey("PREM") || PlayerPrefs.GetInt("REC_TIME_OUT", 3) > 0)
			{
				Korg.P.Set_WorkTouch(true);
				KorgRecorder.P.ShowRecorder();
				KorgRecorder.P.Record();
				PlayerPrefs.SetInt("REC_TIME_OUT", PlayerPrefs.GetInt("REC_TIME_OUT", 3) - 1);
			}
			else
			{
				TimeOutApp();
			}
			P.CloseLeftPanel();
		}
		else if (str == "APP:RATE")
		{
			MyPluginInAppBilling.P.OpenCommentApp();
		}
		else if (str == "APP:OTHER")
		{
			MyPluginInAppBilling.P.OpenOtherApp();
		}
		else if (str == "Premiume2")
		{
			MyPluginInAppBilling.P.ConsumePurchases();
		}
	}

	public virtual void TimeOutApp()
	{
		Debug.Log("Time Out");
		MessageLog.P.Show(2);
	}

	public virtual void BlurCam(bool state)
	{
		// Both branches broadcast to the tag Blur_cam1, with 1 to enable and 0 to disable.
		if (state)
		{
			guiRoot.SetChildDataWithTagBroadcast("Blur_cam" + 1, 1);
		}
		else
		{
			guiRoot.SetChildDataWithTagBroadcast("Blur_cam" + 1, 0);
		}
	}

	public virtual void SetMainCam()
	{
		// Reads the saved id rather than currentCamId, and uses 3 when no key is stored.
		int i = PlayerPrefs.GetInt("MainCam_ID", 3);
		mainCams[i].Set();
	}

	public virtual void ON_PURCHASE_MSG(string str)
	{
		// Any stored value counts as premium, since the other checks only test HasKey.
		PlayerPrefs.SetString("PREM", str);
		PlayerPrefs.Save();
		MessageLog.P.Show(3);
		_premiume.SetActive(false);
		AdadPlugin.Hide();
		// Resets the viewport height from the 0.13 set in Start to 0.
		CameraCollection.P.SetViewPortH(0f);
	}
}
