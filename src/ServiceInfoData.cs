/// <summary>
/// Service settings from the game server's service/init answer. rateAds_* are percents; 0 turns
/// that ad network off.
/// </summary>
[System.Serializable]
public class ServiceInfoData
{
    public bool bForceUpdate;
    public bool bBlockService;

    public bool bEnableAds_01;
    public bool bEnableAds_02;
    public bool bEnableAds_03;
    public int rateAds_01;
    public int rateAds_02;
    public int rateAds_03;

    // Cross promotion
    public bool bCrossProm;
    public string cross_Link_aos;
    public string cross_Link_ios;
    public string url;
    public int width;
    public int height;
}
