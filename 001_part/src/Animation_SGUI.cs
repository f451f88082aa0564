using UnityEngine;

[System.Serializable]
public class Animation_SGUI : SGUIBase
{
	public bool crossFade = false;
	public float syncToTimeScale = 0;
	
	public override void Play(string str)
	{
		// The flag cross-fades over 3.5 seconds; without it the clip plays at once.
		if (!crossFade)
		{
			animation.Play(str);
		}
		else
		{
			animation.CrossFade(str, 3.5f);
		}
	}
	
	/// <summary>
	/// obj must be a string clip name; any other type throws.
	/// </summary>
	public override void SetData(object obj)
	{
		string str = (string) obj;
		Play(str);
	}
}
