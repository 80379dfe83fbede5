/// <summary>
/// One news thread: its title and the page it opens.
/// </summary>
[System.Serializable]
public class PostData
{
    public string title;
    public string url;
}
