/// <summary>
/// Spins its object each frame by axsis degrees per second, scaled by frame time.
/// </summary>
[System.Serializable]
public class Rotator : UnityEngine.MonoBehaviour
{
	public UnityEngine.Vector3 axsis;
	
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(axsis*UnityEngine.Time.deltaTime);
	}
}
