/*
 * Destroys its GameObject as soon as its attached audio stops playing.
 */
using UnityEngine;

[System.Serializable]
public class sampleAudio : MonoBehaviour
{
	public void Start()
	{
	}

	public void Update()
	{
		if (!audio.isPlaying)
		{
			Object.Destroy(gameObject);
		}
	}

	public void Main()
	{
	}
}
