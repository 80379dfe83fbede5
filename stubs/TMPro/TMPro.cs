// Stand-in for TextMeshPro's text components: they hold their text and colour for the host to print.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;

        public float alpha
        {
            get { return color.a; }
            set { color = new Color(color.r, color.g, color.b, value); }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
