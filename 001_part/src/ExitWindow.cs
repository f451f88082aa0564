/*
 * Answers an exit prompt: "NO" hides every window through WindowsManager, "YES" quits the
 * application, and anything else is ignored.
 */
using UnityEngine;

public class ExitWindow : MonoBehaviour {

	public virtual void Start () {
	
	}

	public virtual void Update () {
	
	}

	public virtual void MSG (string  str) {
		if (str == "NO") {
			WindowsManager.P.HideAll();
		} else {
			if (str == "YES") {
				Application.Quit();
			}
		}
	}
	

	public virtual void Main () {
	}
}
