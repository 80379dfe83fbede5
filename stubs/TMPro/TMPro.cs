// Stand-in for TextMeshPro's text components: they hold their text and alpha for the host to print.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; } = "";

        public float alpha { get; set; } = 1f;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
