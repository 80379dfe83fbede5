/// <summary>
/// One postbox item as listed by the backend; message may be null.
/// </summary>
[System.Serializable]
public class GiftBoxData
{
    public string uid;
    public string item_code;
    public int item_count;
    public int expire_sec;
    public string message;
}
