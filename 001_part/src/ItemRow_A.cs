/// <summary>
/// Serializable row of one clip's id, like count, artist and note name strings.
/// </summary>
[System.Serializable]
public class ItemRow_A
{
	public string id;
	public string likeCount;
	public string artist;
	public string noteName;
}
