using UnityEngine;
using TMPro;

/// <summary>
/// The result scene's tutorial link: shows the guide of the tutorial steps that end on a search
/// result.
/// </summary>
public class Result_ResourceDataLink : MonoBehaviour
{
    public static Result_ResourceDataLink Instance;

    public GameObject objGuide;
    public TextMeshProUGUI textGuide;

    void Awake()
    {
        Instance = this;
    }

    public void Action_Step06() { ShowGuide("Tutorial_Step_06"); }
    public void Action_Step11() { ShowGuide("Tutorial_Step_11"); }
    public void Action_Step16() { ShowGuide("Tutorial_Step_16"); }
    public void Action_Step21() { ShowGuide("Tutorial_Step_21"); }

    private void ShowGuide(string _term)
    {
        textGuide.text = I2.Loc.ScriptLocalization.Get(_term);
        objGuide.SetActive(true);
    }
}
