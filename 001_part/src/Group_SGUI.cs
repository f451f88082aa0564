/// <summary>
/// Adds nothing to SGUIBase and inherits all of its behaviour unchanged.
/// </summary>
[System.Serializable]
public class Group_SGUI : SGUIBase
{
}
