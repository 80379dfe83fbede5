/*
 * Turns tutorial steps into lobby changes: each step action looks up its guide text by
 * localization term and shows the guide panel. The four unlock steps first set a button's state
 * and enable flag on MgrTutorial, then go through UnlockGuide, which saves the tutorial, re-reads
 * every flag onto the buttons and shows the guide. SetLobbyButton only mirrors MgrTutorial's
 * flags, so other code can call it or SetData at any time to bring the buttons in line.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// The lobby's tutorial link: shows the guide of each tutorial step and enables the lobby buttons
/// that the tutorial has unlocked (survivor at step 29, store at 31, friends at 34, arcade at 35).
/// </summary>
public class Lobby_ResourceDataLink : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it stays null until an instance in the scene has woken, and the last
    /// instance to wake replaces any earlier one.
    /// </summary>
    public static Lobby_ResourceDataLink Instance;

    public GameObject objCanvas;
    public GameObject objGuide;
    public TextMeshProUGUI textGuide;

    public GameObject buttonSurvivor;
    public GameObject buttonStore;
    public GameObject buttonFriend;
    public GameObject buttonArcade;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Each button takes its flag as it is, so a false flag hides a button that was showing before.
    /// </summary>
    public void SetLobbyButton()
    {
        buttonSurvivor.SetActive(Singleton<MgrTutorial>.Instance.bEnableButton_Survivor);
        buttonStore.SetActive(Singleton<MgrTutorial>.Instance.bEnableButton_Store);
        buttonFriend.SetActive(Singleton<MgrTutorial>.Instance.bEnableButton_Friend);
        buttonArcade.SetActive(Singleton<MgrTutorial>.Instance.bEnableButton_Arcade);
    }

    /// <summary>
    /// Refreshes the buttons; once the tutorial is over (index 35) the guide is put away.
    /// </summary>
    public void SetData()
    {
        SetLobbyButton();

        // The buttons are refreshed whether or not the guide is hidden; at index 34 the guide
        // stays, and at 35 or above it is hidden.
        if (Singleton<MgrTutorial>.Instance.indexTutorial >= 35)
            ClearAction();
    }

    public void ClearAction()
    {
        objGuide.SetActive(false);
    }

    public void Action_Step01() { ShowGuide("Tutorial_Step_01"); }
    public void Action_Step02() { ShowGuide("Tutorial_Step_02"); }
    public void Action_Step03() { ShowGuide("Tutorial_Step_03"); }
    public void Action_Step04() { ShowGuide("Tutorial_Step_04"); }
    public void Action_Step05() { ShowGuide("Tutorial_Step_05"); }
    public void Action_Step07() { ShowGuide("Tutorial_Step_07"); }
    public void Action_Step08() { ShowGuide("Tutorial_Step_08"); }
    public void Action_Step09() { ShowGuide("Tutorial_Step_09"); }
    public void Action_Step10() { ShowGuide("Tutorial_Step_10"); }
    public void Action_Step12() { ShowGuide("Tutorial_Step_12"); }
    public void Action_Step13() { ShowGuide("Tutorial_Step_13"); }
    public void Action_Step14() { ShowGuide("Tutorial_Step_14"); }
    public void Action_Step15() { ShowGuide("Tutorial_Step_15"); }
    public void Action_Step17() { ShowGuide("Tutorial_Step_17"); }
    public void Action_Step18() { ShowGuide("Tutorial_Step_18"); }
    public void Action_Step19() { ShowGuide("Tutorial_Step_19"); }
    public void Action_Step20() { ShowGuide("Tutorial_Step_20"); }
    public void Action_Step22() { ShowGuide("Tutorial_Step_22"); }
    public void Action_Step23() { ShowGuide("Tutorial_Step_23"); }
    public void Action_Step24() { ShowGuide("Tutorial_Step_24"); }
    public void Action_Step25() { ShowGuide("Tutorial_Step_25"); }
    public void Action_Step26() { ShowGuide("Tutorial_Step_26"); }
    public void Action_Step27() { ShowGuide("Tutorial_Step_27"); }
    public void Action_Step28() { ShowGuide("Tutorial_Step_28"); }
    public void Action_Step30() { ShowGuide("Tutorial_Step_30"); }
    public void Action_Step33() { ShowGuide("Tutorial_Step_33"); }

    /// <summary>
    /// The flags are set before UnlockGuide because it saves and then reads them back; in the other
    /// order the old values would be saved and the survivor button would stay hidden.
    /// </summary>
    public void Action_Step29()
    {
        Singleton<MgrTutorial>.Instance.stateButton_Survivor = 1;
        Singleton<MgrTutorial>.Instance.bEnableButton_Survivor = true;
        UnlockGuide("Tutorial_Step_29");
    }

    public void Action_Step31()
    {
        Singleton<MgrTutorial>.Instance.stateButton_Store = 1;
        Singleton<MgrTutorial>.Instance.bEnableButton_Store = true;
        UnlockGuide("Tutorial_Step_31");
    }

    public void Action_Step34()
    {
        Singleton<MgrTutorial>.Instance.stateButton_Friend = 1;
        Singleton<MgrTutorial>.Instance.bEnableButton_Friend = true;
        UnlockGuide("Tutorial_Step_34");
    }

    public void Action_Step35()
    {
        Singleton<MgrTutorial>.Instance.stateButton_Arcade = 1;
        Singleton<MgrTutorial>.Instance.bEnableButton_Arcade = true;
        UnlockGuide("Tutorial_Step_35");
    }

    public void Action_Upgrade_Step01() { ShowGuide("Tutorial_Upgrade_Step_01"); }
    public void Action_Upgrade_Step02() { ShowGuide("Tutorial_Upgrade_Step_02"); }
    public void Action_Upgrade_Step03() { ShowGuide("Tutorial_Upgrade_Step_03"); }
    public void Action_Upgrade_Step04() { ShowGuide("Tutorial_Upgrade_Step_04"); }
    public void Action_Upgrade_Step05() { ShowGuide("Tutorial_Upgrade_Step_05"); }

    /// <summary>
    /// A step that unlocks a button keeps the unlock, shows the button and then its guide.
    /// </summary>
    private void UnlockGuide(string _term)
    {
        // Saving first keeps the unlock the calling step just set, and SetLobbyButton then shows
        // that button with the other three.
        Singleton<MgrTutorial>.Instance.SaveData_Tutorial();
        SetLobbyButton();
        ShowGuide(_term);
    }

    private void ShowGuide(string _term)
    {
        // The term is looked up on every call, so the text follows the language in use at that
        // moment; setting it before activating the panel keeps the previous step's text from
        // showing.
        textGuide.text = I2.Loc.ScriptLocalization.Get(_term);
        objGuide.SetActive(true);
    }
}
