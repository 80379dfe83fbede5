// Stand-in for the Unity engine's UI components (Image, Slider, Text): they hold their values for the host to print.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : MonoBehaviour
    {
        float _value;

        // The default range 0..1 (no caller changes it).
        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp01(value); }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
