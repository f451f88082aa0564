/*
 * Keeps the screen from sleeping, then waits 0.3 seconds and starts loading the scene named Main
 * asynchronously; Update and Main are empty.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Loader : MonoBehaviour
{
    public Loader()
    {
    }

    public virtual void Start()
    {
        Screen.sleepTimeout = -1;
        StartCoroutine(Process());


    }
    public virtual void Update()
    {
    }
    public virtual IEnumerator Process()
    {
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevelAsync("Main");
    }
    public virtual void Main()
    {
    }
}
