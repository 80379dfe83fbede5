using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

/// <summary>
/// Holds the loading overlay and the toast texts, kept across scenes with this manager. Either
/// panel may be wired from outside; one that is not is built here as a child.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public PanelLoading _PanelLoading;
    public PanelTextAlram _PanelTextAlram;

    void Awake()
    {
        if (_PanelLoading == null)
        {
            _PanelLoading = CreatePanelLoading();
        }

        if (_PanelTextAlram == null)
        {
            _PanelTextAlram = CreatePanelTextAlram();
        }
    }

    // Callers pass only false for b and never say what it does, so it changes nothing here.
    public void MiddleToast(string _text, bool b = true)
    {
        _PanelTextAlram.ShowText(_PanelTextAlram.textMiddle, _text);
    }

    /// <summary>
    /// Localizes the term and puts the value in place of {[value01]}.
    /// </summary>
    public void MiddleToastWithVaule(string _term, string _value, bool b = true)
    {
        string _text = ScriptLocalization.Get(_term).Replace("{[value01]}", _value);

        _PanelTextAlram.ShowText(_PanelTextAlram.textMiddle, _text);
    }

    public void MiddleToast_Tutorial(string _text)
    {
        _PanelTextAlram.ShowText(_PanelTextAlram.textMiddle_Tutorial, _text);
    }

    public void BottomToast(string _text)
    {
        _PanelTextAlram.ShowText(_PanelTextAlram.textBottom, _text);
    }

    public void BottomWarringToast(string _text)
    {
        _PanelTextAlram.ShowText(_PanelTextAlram.textBottomWarring, _text);
    }

    /// <summary>
    /// The overlay's objects, wired before the root is activated: the dim, and the panel with the
    /// progress text, the tip text (localized by term), the picture and the bar.
    /// </summary>
    private PanelLoading CreatePanelLoading()
    {
        GameObject _root = CreateChild(transform, "PanelLoading");
        _root.SetActive(false);

        PanelLoading _panel = _root.AddComponent<PanelLoading>();
        _panel.blackdim = CreateChild(_root.transform, "blackdim").AddComponent<Image>();

        _panel.loadingPanel = CreateChild(_root.transform, "loadingPanel");
        _panel.loadingPanel.SetActive(false);

        _panel.textLoading = CreateChild(_panel.loadingPanel.transform, "textLoading").AddComponent<TextMeshProUGUI>();
        _panel.textLoading.text = "Loading...0%";
        _panel.textInfo = CreateChild(_panel.loadingPanel.transform, "textInfo").AddComponent<TextMeshProUGUI>();
        _panel.textInfo.gameObject.AddComponent<Localize>();
        _panel.loadingImage = CreateChild(_panel.loadingPanel.transform, "loadingImage").AddComponent<Image>();
        _panel.loadingBar = CreateChild(_panel.loadingPanel.transform, "loadingBar").AddComponent<Slider>();

        _root.SetActive(true);

        return _panel;
    }

    private PanelTextAlram CreatePanelTextAlram()
    {
        GameObject _root = CreateChild(transform, "PanelTextAlram");
        _root.SetActive(false);

        PanelTextAlram _panel = _root.AddComponent<PanelTextAlram>();
        _panel.textMiddle = CreateToastText(_root.transform, "textMiddle");
        _panel.textMiddle_Tutorial = CreateToastText(_root.transform, "textMiddle_Tutorial");
        _panel.textBottom = CreateToastText(_root.transform, "textBottom");
        _panel.textBottomWarring = CreateToastText(_root.transform, "textBottomWarring");

        _root.SetActive(true);

        return _panel;
    }

    private TextMeshProUGUI CreateToastText(Transform _parent, string _name)
    {
        GameObject _obj = CreateChild(_parent, _name);
        _obj.SetActive(false);

        return _obj.AddComponent<TextMeshProUGUI>();
    }

    private GameObject CreateChild(Transform _parent, string _name)
    {
        GameObject _obj = new GameObject(_name);
        _obj.transform.SetParent(_parent, false);

        return _obj;
    }
}
