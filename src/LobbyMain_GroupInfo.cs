/*
 * Fills the lobby group panel from the shared World singleton: it refreshes the current player's
 * info and skin, then writes the group name, level, a localized day count and an experience bar.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LobbyMain_GroupInfo : MonoBehaviour
{
    public CtrPlayerUI ctrplayerUI;
    public TextMeshProUGUI textLevel;
    public TextMeshProUGUI textCountDay;
    public TextMeshProUGUI textGroupName;
    public Slider sliderExp;

    public void SetData()
    {
        Singleton<World>.Instance.SetPlayerInfo(Singleton<World>.Instance.indexPlayer);
        ctrplayerUI.SetPlaySkin(Singleton<World>.Instance.GetCurrentPlayerID());

        textGroupName.text = Singleton<World>.Instance.groupInfo.groupName;
        textLevel.text = Singleton<World>.Instance.groupInfo.level.ToString();

        textCountDay.GetComponent<I2.Loc.LocalizationParamsManager>().SetParameterValue("leftday",  Singleton<World>.Instance.countDay.ToString());

		// A zero target would divide by zero, so the bar is shown full instead.
		if(Singleton<World>.Instance.groupInfo.totalCount_Nextlevel ==0)
		{
            sliderExp.value =1;
		}
		else
		{
            // Fraction of the next level reached, e.g. 30 of 120 gives 0.25.
            sliderExp.value = (float)Singleton<World>.Instance.groupInfo.count_Nextlevel / (float)Singleton<World>.Instance.groupInfo.totalCount_Nextlevel;
        }
    }
}
