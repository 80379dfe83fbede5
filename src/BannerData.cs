/// <summary>
/// One banner of the service/init answer.
/// </summary>
[System.Serializable]
public class BannerData
{
    /// <summary>
    /// Public fields; the constructor below sets all five from its arguments.
    /// </summary>
    public string title;
    public string url;
    public string image;
    public int imageWidth;
    public int imageHeight;

    /// <summary>
    /// Copies each argument into the field of the same name; imageWidth and imageHeight take any
    /// int without a check.
    /// </summary>
    public BannerData(string _title, string _url, string _image, int _imageWidth, int _imageHeight)
    {
        title = _title;
        url = _url;
        image = _image;
        imageWidth = _imageWidth;
        imageHeight = _imageHeight;
    }
}
