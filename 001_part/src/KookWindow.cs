/*
 * Lets the user pick one of six named options, storing the chosen index 0–5 under the "Kook_Id"
 * preference and showing it on the "Selector"-tagged GUI children. Showing the page restores the
 * saved index, and Escape hides the page and switches back to the main camera.
 */
using UnityEngine;
using System.Collections;

public class KookWindow : MonoBehaviour {

	public  Group_SGUI gui;

	public virtual void Start () {
	
	}
	
	public virtual void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
				gameObject.SetActive(false);
				OnHidePage();
				mainManager.P.SetMainCam();
		}
	}

	public virtual void OnEnbale () {
		
	}

	public virtual void OnShowPage () {
		StartCoroutine_Auto(A());
	}

	public virtual void OnHidePage () {
		
	}
	
	/// <summary>
	/// Yields twice, so the selector is set two frames after the page is shown; with no saved value
	/// the index defaults to 0.
	/// </summary>
	public virtual IEnumerator A () {
		yield return null;
		yield return null;

		gui.SetChildDataWithTag("Selector", PlayerPrefs.GetInt("Kook_Id", 0));
	}

	public virtual void MSG (string  str) {
		SS(str);
	}
	
	/// <summary>
	/// Maps the six names to indices 0 to 5. An unknown string changes neither the selector nor the
	/// preference, but the save and BlurCam(false) still run.
	/// </summary>
	public virtual void SS (string  str) {
		if (str == "shoor") {
			gui.SetChildDataWithTag("Selector", 0);
			PlayerPrefs.SetInt("Kook_Id", 0);
		} else {
			if (str == "homayooni") {
				gui.SetChildDataWithTag("Selector", 1);
				PlayerPrefs.SetInt("Kook_Id", 1);
			} else {
				if (str == "bayat") {
					gui.SetChildDataWithTag("Selector", 2);
					PlayerPrefs.SetInt("Kook_Id", 2);
				} else {
					if (str == "mahoor") {
						gui.SetChildDataWithTag("Selector", 3);
						PlayerPrefs.SetInt("Kook_Id", 3);
					} else {
						if (str == "sega") {
							gui.SetChildDataWithTag("Selector", 4);
							PlayerPrefs.SetInt("Kook_Id", 4);
						} else {
							if (str == "4ga") {
								gui.SetChildDataWithTag("Selector", 5);
								PlayerPrefs.SetInt("Kook_Id", 5);
							}
						}
					}
				}
			}
		}
		
		PlayerPrefs.Save();
		mainManager.P.BlurCam(false);
	}
	
	public virtual void Main () {
	}
}
