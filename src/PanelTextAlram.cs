using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Toast texts: a text is shown for dealyTime seconds of real time, so toasts also end while the
/// game is paused. dealyTime goes back to its default once a toast has taken it, so a longer time
/// set just before a toast applies to that toast only.
/// </summary>
public class PanelTextAlram : MonoBehaviour
{
    public const float DEFAULT_DEALY_TIME = 2f;

    public float dealyTime = DEFAULT_DEALY_TIME;

    public TextMeshProUGUI textMiddle;
    public TextMeshProUGUI textMiddle_Tutorial;
    public TextMeshProUGUI textBottom;
    public TextMeshProUGUI textBottomWarring;

    private Dictionary<TextMeshProUGUI, Coroutine> coroutineTexts = new Dictionary<TextMeshProUGUI, Coroutine>();

    public void ShowText(TextMeshProUGUI _text, string _message)
    {
        Debug.Log("Toast " + _message);

        // A new toast on the same text restarts its time.
        if (coroutineTexts.ContainsKey(_text) && coroutineTexts[_text] != null)
        {
            StopCoroutine(coroutineTexts[_text]);
        }

        _text.text = _message;
        _text.gameObject.SetActive(true);
        coroutineTexts[_text] = StartCoroutine(HideTextCo(_text, dealyTime));

        dealyTime = DEFAULT_DEALY_TIME;
    }

    IEnumerator HideTextCo(TextMeshProUGUI _text, float _time)
    {
        yield return new WaitForSecondsRealtime(_time);

        _text.text = string.Empty;
        _text.gameObject.SetActive(false);
        coroutineTexts[_text] = null;
    }
}
