// Stands in for the game's Unity scene files and prefabs: builders that make each scene's objects and wire their inspector fields.
using System.Reflection;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene builder makes a root that stays inactive until its last line, so every public field
/// is wired before the root becomes active; the Resources builders return their root still
/// inactive.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Resources paths for the gift box popup and its list item; LobbyMain loads the popup and
    /// GiftBoxPopup loads the item through these same constants.
    /// </summary>
    public const string GiftBoxPath = "Popups/Popup_GiftBox";
    public const string GiftItemPath = "Popups/GiftBox_Item";

    public static void Register()
    {
        // Names must match the text given to LoadScene exactly, spaces included, e.g. `Lobby
        // Main`.
        Engine.RegisterScene("StartScene", StartScene);
        Engine.RegisterScene("Lobby Main", LobbyMain);
        Engine.RegisterScene("Lobby Arcade", LobbyArcade);
        Engine.RegisterScene("Result Search", ResultSearch);
        Engine.RegisterScene("Play Search", PlaySearch);
        Engine.RegisterScene("TestMap", TestMap);
        // Prefab builders fetched by path through Resources.Load, as LobbyMain and GiftBoxPopup
        // do.
        Resources.Register("PlayNANOO", PlayNanoo);
        Resources.Register(GiftBoxPath, GiftBoxPopup);
        Resources.Register(GiftItemPath, GiftBoxItem);
    }

    static void StartScene()
    {
        GameObject root = Root("StartScene");
        CtrTitle title = Child<CtrTitle>("CtrTitle", root);
        // Built hidden with its text already inside, so activating objUpdateCheck shows the
        // message.
        title.objUpdateCheck = Obj("objUpdateCheck", root, false);
        Text("textUpdateCheck", title.objUpdateCheck, "A new version is out: please update the game.");
        root.SetActive(true);
    }

    static void LobbyMain()
    {
        GameObject root = Root("Lobby Main");
        // The controller sits on a child of the root; MgrPopupObject beside it is created but not
        // wired to any field.
        LobbyController lobby = Child<LobbyController>("LobbyController", root);
        Child<MgrPopupObject>("MgrPopupObject", root);
        lobby.canvasLobby = Obj("canvasLobby", root);
        lobby.canvasPanels = Obj("canvasPanels", root);

        // Top menu: group, resources, survival stock and buffs.
        lobby.menuTop = Child<RectTransform>("UI_Top", lobby.canvasLobby);
        // The top menu is offset by -70 on y from its anchor, and the bottom menu below by +75.
        lobby.menuTop.anchoredPosition = new Vector2(0f, -70f);
        // menuTop and UI_Top refer to the same object, one as its RectTransform and one as its
        // GameObject.
        lobby.UI_Top = lobby.menuTop.gameObject;
        LobbyMain_GroupInfo group = Child<LobbyMain_GroupInfo>("GroupInfo", lobby.UI_Top);
        group.ctrplayerUI = Child<CtrPlayerUI>("PlayerUI", group.gameObject);
        group.ctrplayerUI.imgSkin = Child<Image>("imgSkin", group.ctrplayerUI.gameObject);
        // Texts fills only fields still null, so on the group, textCountDay is set first and keeps
        // its `{[leftday]}` template instead of receiving a blank label.
        Texts(group.ctrplayerUI, group.ctrplayerUI.gameObject);
        group.textCountDay = Text("textCountDay", group.gameObject, "{[leftday]} days left");
        // Added beside the text whose template holds the `{[leftday]}` parameter.
        group.textCountDay.gameObject.AddComponent<LocalizationParamsManager>();
        Texts(group, group.gameObject);
        group.sliderExp = Child<Slider>("sliderExp", group.gameObject);
        lobby.lobbyGroupInfo = group;
        lobby.lobbyResourceInfo = Child<LobbyMain_ResourceInfo>("ResourceInfo", lobby.UI_Top);
        Texts(lobby.lobbyResourceInfo, lobby.lobbyResourceInfo.gameObject);
        lobby.lobbySurvivalInfo = Child<LobbyMain_SurvivalInfo>("SurvivalInfo", lobby.UI_Top);
        Texts(lobby.lobbySurvivalInfo, lobby.lobbySurvivalInfo.gameObject);
        lobby.ctrExpBuff = Child<CtrExpBuff>("ExpBuff", lobby.UI_Top);
        lobby.ctrExpBuff.objBuff = Obj("objBuff", lobby.ctrExpBuff.gameObject, false);
        // The buff's labels go under objBuff, which starts hidden, so they show only once objBuff
        // is active.
        Texts(lobby.ctrExpBuff, lobby.ctrExpBuff.objBuff);
        lobby.ctrBulletBuff = Child<CtrBulletBuff>("BulletBuff", lobby.UI_Top);
        Texts(lobby.ctrBulletBuff, lobby.ctrBulletBuff.gameObject);

        // Centre: the map picture and the map strip.
        lobby.menuCenter = Child<CanvasGroup>("UI_Center", lobby.canvasLobby);
        lobby.UI_Center = lobby.menuCenter.gameObject;
        CtrLobbyMapImage mapImage = Child<CtrLobbyMapImage>("CtrLobbyMapImage", lobby.UI_Center);
        mapImage.imgMap = Child<Image>("imgMap", mapImage.gameObject);
        // Loads Maps/map01 to Maps/map03: first index 1, three sprites.
        mapImage.spriteMaps = Sprites("Maps/map0", 1, 3);
        lobby.ctrMoveMap = Child<LobbySwipeMap>("LobbySwipeMap", lobby.UI_Center);
        lobby.ctrMoveMap.mapContent = Obj("mapContent", lobby.ctrMoveMap.gameObject).transform;
        // Each page is one screen wide, with two pages in all.
        lobby.ctrMoveMap.widthPage = Screen.width;
        lobby.ctrMoveMap.countPage = 2;

        // Bottom menu: the buttons the tutorial unlocks and the "new" markers.
        lobby.menuBottom = Child<RectTransform>("UI_Bottom", lobby.canvasLobby);
        lobby.menuBottom.anchoredPosition = new Vector2(0f, 75f);
        lobby.UI_Bottom = lobby.menuBottom.gameObject;
        // The tutorial link is its own child of the root and refers to the bottom buttons by
        // object.
        Lobby_ResourceDataLink link = Child<Lobby_ResourceDataLink>("Lobby_ResourceDataLink", root);
        link.buttonSurvivor = Obj("buttonSurvivor", lobby.UI_Bottom);
        link.buttonStore = Obj("buttonStore", lobby.UI_Bottom);
        link.buttonFriend = Obj("buttonFriend", lobby.UI_Bottom);
        link.buttonArcade = Obj("buttonArcade", lobby.UI_Bottom);
        // objCanvas is a child of the link object itself, and the guide under it starts hidden.
        link.objCanvas = Obj("canvasTutorial", link.gameObject);
        link.objGuide = Obj("objGuide", link.objCanvas, false);
        link.textGuide = Text("textGuide", link.objGuide);
        MgrNewItems newItems = Child<MgrNewItems>("MgrNewItems", root);
        // buttonMenu is kept in no field; it only holds three of the new-item markers, which all
        // start hidden.
        GameObject buttonMenu = Obj("buttonMenu", lobby.UI_Bottom);
        newItems.objHidden_Menu = Obj("newMenu", buttonMenu, false);
        newItems.objHidden_GiftBox = Obj("newGiftBox", buttonMenu, false);
        newItems.objHidden_Setting_Save = Obj("newSettingSave", buttonMenu, false);
        newItems.objUpgradeBuilding = Obj("newUpgradeBuilding", lobby.UI_Bottom, false);

        // Panels, all closed: store (tab 3 sells bullets), friends, camp, squad, map, popups.
        PanelStore store = Child<PanelStore>("PanelStore", lobby.canvasPanels, false);
        // Four tabs, StoreTab0 to StoreTab3, left active inside a panel that is itself inactive.
        store.objTabs = new GameObject[4];
        for (int i = 0; i < store.objTabs.Length; i++)
        {
            store.objTabs[i] = Obj("StoreTab" + i, store.gameObject);
        }
        // One price per product of PanelStore's list.
        store.textPrices = new TextMeshProUGUI[19];
        // Labels textPrice0 to textPrice18, all blank until something fills them.
        for (int i = 0; i < store.textPrices.Length; i++)
        {
            store.textPrices[i] = Text("textPrice" + i, store.gameObject);
        }
        lobby.panelStore = store.gameObject;
        PanelFriends friends = Child<PanelFriends>("PanelFriends", lobby.canvasPanels, false);
        Texts(friends, friends.gameObject);
        lobby.panelFriends = friends.gameObject;
        CtrCampManages camp = Child<CtrCampManages>("PanelCampMgr", lobby.canvasPanels, false);
        // Index 0 is CampTabAgit and 1 CampTabSurvivor, the order SeletTap's index selects by.
        camp.objTabs = new GameObject[] { Obj("CampTabAgit", camp.gameObject), Obj("CampTabSurvivor", camp.gameObject) };
        lobby.panelCampMgr = camp.gameObject;
        lobby.panelSurvivorGroup = Obj("PanelSurvivorGroup", lobby.canvasPanels, false);
        lobby.maps = Obj("Maps", lobby.canvasPanels, false);
        lobby.panelDayWarning = Obj("PanelDayWarning", lobby.canvasPanels, false);
        // The wheels' slots: plain gift-box items (inspector data the code does not fix).
        lobby.objSpinFree = Spin("PanelSpinFree", lobby.canvasPanels, new string[] { "S_BULLET", "BOTTLE_CAPS", "FOOD", "WATER" }, new int[] { 10, 5, 10, 10 });
        lobby.objSpinSpecail = Spin("PanelSpinSpecial", lobby.canvasPanels, new string[] { "S_BULLET", "VACCINE", "BOTTLE_CAPS", "MATERIALS" }, new int[] { 30, 3, 20, 10 });
        lobby.objNews = Obj("PanelNews", lobby.canvasPanels, false);
        lobby.objCross = Obj("PanelCross", lobby.canvasPanels, false);
        // The fade image is built inactive as well.
        lobby.blackFade = Child<Image>("blackFade", lobby.canvasPanels, false);

        lobby.tapjoyOverwall = Child<PlacementExample>("TapjoyOfferwall", root);
        // Loading returns a LoadingProgress with its overlay hidden; the lobby keeps both the
        // component and the overlay object.
        lobby.loadingProcess = Loading(root);
        lobby.objLoading = lobby.loadingProcess.objLoading;
        // Built at once through the builder registered under GiftBoxPath.
        lobby.prefab_GiftBox = (GameObject)Resources.Load(GiftBoxPath);
        root.SetActive(true);
    }

    // The arcade lobby's reward panels: each shows its claim button while ready and its received mark once claimed.
    static void LobbyArcade()
    {
        GameObject root = Root("Lobby Arcade");
        PanelArcadeLobby_RewardInfo_Day day = Child<PanelArcadeLobby_RewardInfo_Day>("PanelArcadeLobby_RewardInfo_Day", root);
        // Claim buttons start shown and the completed marks hidden, for both the daily and the
        // season panel.
        day.objButtonReceive = Obj("buttonReceiveDay", day.gameObject);
        day.objComplete = Obj("objCompleteDay", day.gameObject, false);
        PanelArcadeLobby_RewardInfo_Season season = Child<PanelArcadeLobby_RewardInfo_Season>("PanelArcadeLobby_RewardInfo_Season", root);
        season.objButtonReceive = Obj("buttonReceiveSeason", season.gameObject);
        season.objComplete = Obj("objCompleteSeason", season.gameObject, false);
        root.SetActive(true);
    }

    static void ResultSearch()
    {
        GameObject root = Root("Result Search");
        PanelSearchVictory panel = Child<PanelSearchVictory>("PanelSearchVictory", root);
        GameObject go = panel.gameObject;
        // The victory text is stored as its GameObject, not as the label.
        panel.textVictory = Text("textVictory", go, "Victory").gameObject;
        panel.fxFirstBoom = Obj("fxFirstBoom", go, false);
        panel.fxLastBoom = Obj("fxLastBoom", go, false);
        panel.textExp = Text("textExp", go);
        panel.textTotalCount_Bullet = Text("textTotalCount_Bullet", go);

        panel.objRewardInfo = Obj("RewardInfo", go);
        GameObject row = Obj("RewardRow", panel.objRewardInfo);
        panel.textCount = Text("textCount", row);
        panel.textTotalCount = Text("textTotalCount", row);
        // rewardNormalObject holds only the normal reward row.
        panel.rewardNormalObject = new GameObject[] { row };
        panel.objButtonAd = Obj("buttonAd", panel.objRewardInfo);

        panel.objRewardInfoGift = Obj("RewardInfoGift", go);
        GameObject giftRow = Obj("GiftRow", panel.objRewardInfoGift);
        panel.textCount_Gift = Text("textCount_Gift", giftRow);
        panel.textTotalCount_Gift = Text("textTotalCount_Gift", giftRow);
        GameObject giftItemRow = Obj("GiftItemRow", panel.objRewardInfoGift);
        panel.imgGiftItem = Child<Image>("imgGiftItem", giftItemRow);
        panel.textGiftItemName = LocalizedText("textGiftItemName", giftItemRow);
        panel.objButtonAd_GiftItem = Obj("buttonAd_GiftItem", giftItemRow);
        // rewardGiftObject holds both gift rows, the counters first and the item row second.
        panel.rewardGiftObject = new GameObject[] { giftRow, giftItemRow };
        panel.objButtonAd_Gift = Obj("buttonAd_Gift", panel.objRewardInfoGift);
        // Loads Gifts/gift0 to Gifts/gift5: first index 0, six sprites.
        panel.spriteGifts = Sprites("Gifts/gift", 0, 6);

        // The end panel starts hidden.
        panel.objRewardInfoEnd = Obj("RewardInfoEnd", go, false);
        panel.objButtonHome = Obj("buttonHome", go);
        // Shrunk until the box quota is reached (ShowRewardInfoEnd scales it up).
        panel.objButtonHome.transform.localScale = Vector3.zero;
        // RewardObjects starts hidden and carries the shuffle controller on the same object rather
        // than on a child.
        panel.rewardObjects = Obj("RewardObjects", go, false);
        panel.ctrSuffleBox = panel.rewardObjects.AddComponent<CtrSuffleBox>();
        // One box per Constants.COUNT_MAP_REWARDITEM, named Box0, Box1 and so on, each with its
        // text, a hidden item object and a link back to the panel.
        panel.ctrSuffleBox.itemBox = new SuffleItemBox[Constants.COUNT_MAP_REWARDITEM];
        for (int i = 0; i < panel.ctrSuffleBox.itemBox.Length; i++)
        {
            SuffleItemBox box = Child<SuffleItemBox>("Box" + i, panel.rewardObjects);
            box.panelVictory = panel;
            box.textItem = Text("Box" + i + "Text", box.gameObject);
            box.objItem = Obj("Box" + i + "Item", box.gameObject, false);
            panel.ctrSuffleBox.itemBox[i] = box;
        }
        // The loading overlay sits under the panel, not under the root.
        panel.loading = Loading(go);

        Result_ResourceDataLink link = Child<Result_ResourceDataLink>("Result_ResourceDataLink", root);
        link.objGuide = Obj("objGuide", link.gameObject, false);
        link.textGuide = Text("textGuide", link.objGuide);
        // The ads helper is created but not stored in a field.
        Child<UnityAdsHelper>("UnityAdsHelper", root);
        root.SetActive(true);
    }

    static void PlaySearch()
    {
        GameObject root = Root("Play Search");
        CtrGame game = Child<CtrGame>("CtrGame", root);
        // The pause overlay starts hidden; the timer and fade image are children of CtrGame's
        // object.
        game.objPause = Obj("objPause", game.gameObject, false);
        game.timer = Child<CtrGameTimer>("CtrGameTimer", game.gameObject);
        game.timer.textTime = Text("textTime", game.timer.gameObject);
        game.imgFadeInOut = Child<Image>("imgFadeInOut", game.gameObject);
        // The enemy manager is created but not stored in a field.
        Child<MgrEnermy>("MgrEnermy", root);

        PanelSearchFail fail = Child<PanelSearchFail>("PanelSearchFail", root);
        GameObject go = fail.gameObject;
        fail.objFailMode = Obj("FailMode", go);
        fail.textCountSerum = Text("textCountSerum", fail.objFailMode);
        // The serum price is a legacy UI Text, while the other labels here are TextMeshPro.
        fail.textSerumPrice = Child<Text>("textSerumPrice", fail.objFailMode);
        // Both the fail group and the time-out group are built visible.
        fail.objTimeOutMode = Obj("TimeOutMode", go);
        fail.textCountBullet_TimeOut = Text("textCountBullet_TimeOut", fail.objTimeOutMode);
        fail.textExp = Text("textExp", go);
        fail.objRewardInfoGift = Obj("RewardInfoGift", go);
        fail.imgGiftItem = Child<Image>("imgGiftItem", fail.objRewardInfoGift);
        fail.textGiftItemName = LocalizedText("textGiftItemName", fail.objRewardInfoGift);
        fail.spriteGifts = Sprites("Gifts/gift", 0, 6);
        fail.loading = Loading(go);
        Child<UnityAdsHelper>("UnityAdsHelper", root);
        root.SetActive(true);
    }

    static void TestMap()
    {
        GameObject root = Root("TestMap");
        // Tagged MainCamera and placed at z = -10, so the z = 0 plane where the agents are placed
        // lies ahead of it.
        GameObject cam = Obj("MainCamera", root);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0f, 0f, -10f);
        PolyNav2D map = Child<PolyNav2D>("PolyNav2D", root);
        // Obstacles are axis-aligned rectangles: the first spans x -1 to 1 and y -3 to 3, between
        // the left starting agents and the right side.
        map.obstacles.Add(Box(-1f, -3f, 1f, 3f));
        map.obstacles.Add(Box(3f, 1f, 4f, 4f));

        // Agent parents each agent to the map's parent, so the agents are siblings of the map
        // under the root.
        Agent<ClickToMove>("AgentClickToMove", map, -6f, 0f);
        // The third point lies inside the second obstacle, so the patrol has to skip it.
        Agent<PatrolWaypoints>("AgentPatrol", map, -4f, -2f).WPoints.AddRange(new Vector2[]
            { new Vector2(-4f, 2f), new Vector2(4f, -2f), new Vector2(3.5f, 2.5f), new Vector2(-4f, -2f) });
        Agent<PatrolRandomWaypoints>("AgentRandomPatrol", map, 0f, 4.5f).WPoints.AddRange(new Vector2[]
            { new Vector2(-6f, 4f), new Vector2(6f, -4f), new Vector2(-6f, -4f), new Vector2(6f, 4f) });
        // minY and maxY match the ends of the up-and-down patrol added below, at y = -4 and y = 4.
        ChangeSpeedOnDepth depth = Agent<ChangeSpeedOnDepth>("AgentSpeedOnDepth", map, 7f, -4f);
        depth.minY = -4f;
        depth.maxY = 4f;
        // It walks up and down, so its speed is seen to change with its height.
        depth.gameObject.AddComponent<PatrolWaypoints>().WPoints.AddRange(new Vector2[] { new Vector2(7f, 4f), new Vector2(7f, -4f) });
        root.SetActive(true);
    }

    // The backend prefab: Plugin and EventHandler sit on it before PlayNANOO_Headshot's Awake looks for them.
    static GameObject PlayNanoo()
    {
        GameObject go = Root("PlayNANOO");
        go.AddComponent<PlayNANOO.Plugin>();
        go.AddComponent<PlayNANOO.EventHandler>();
        go.AddComponent<NANOOStorageBox>();
        go.AddComponent<PlayNANOO_Headshot>();
        return go;
    }

    static GameObject GiftBoxPopup()
    {
        GameObject go = Root("Popup_GiftBox");
        Popup_GiftBox popup = go.AddComponent<Popup_GiftBox>();
        // listContent is the transform the popup keeps for its list.
        popup.listContent = Obj("listContent", go).transform;
        popup.prefabItem = (GameObject)Resources.Load(GiftItemPath);
        // The empty marker starts hidden.
        popup.objEmpty = Obj("objEmpty", go, false);
        return go;
    }

    static GameObject GiftBoxItem()
    {
        GameObject go = Root("GiftBox_Item");
        GiftBox_Item item = go.AddComponent<GiftBox_Item>();
        // Creates a label directly under the item's root for each of the item's TMP fields that is
        // still unset.
        Texts(item, go);
        item.objRewardButton = Obj("buttonReward", go);
        return go;
    }

    static GameObject Root(string name)
    {
        // Created and at once made inactive, so nothing under it is active until the builder turns
        // it on.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false the new child keeps its zero local position under the
        // parent.
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static T Child<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        // The component goes on the new child, not on the parent.
        return Obj(name, parent, active).AddComponent<T>();
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        TextMeshProUGUI label = Child<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    static TextMeshProUGUI LocalizedText(string name, GameObject parent)
    {
        TextMeshProUGUI label = Text(name, parent);
        // Localize and LocalizationParamsManager sit on the same object as the label.
        label.gameObject.AddComponent<Localize>();
        label.gameObject.AddComponent<LocalizationParamsManager>();
        return label;
    }

    // Gives every public text field of owner that is still unset a text object under parent, named after the field.
    static void Texts(MonoBehaviour owner, GameObject parent)
    {
        // Only public instance fields of exactly TextMeshProUGUI type; a field typed TMP_Text or a
        // private one is left null.
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields already set are kept, so calling Texts after wiring some labels by hand never
            // replaces them.
            if (field.FieldType == typeof(TextMeshProUGUI) && field.GetValue(owner) == null)
            {
                field.SetValue(owner, Text(field.Name, parent));
            }
        }
    }

    static LoadingProgress Loading(GameObject parent)
    {
        LoadingProgress loading = Child<LoadingProgress>("LoadingProgress", parent);
        // The overlay starts hidden and holds a fixed waiting text.
        loading.objLoading = Obj("objLoading", loading.gameObject, false);
        Text("textWaiting", loading.objLoading, "Waiting...");
        return loading;
    }

    static GameObject Spin(string name, GameObject parent, string[] codes, int[] counts)
    {
        PanelSpin spin = Child<PanelSpin>(name, parent, false);
        spin.itemCodes = codes;
        spin.itemCounts = counts;
        // The label name takes the part after `PanelSpin`, e.g. PanelSpinFree gives
        // textResultFree, so the name must start with that prefix.
        spin.textResult = Text("textResult" + name.Substring("PanelSpin".Length), spin.gameObject);
        return spin.gameObject;
    }

    // Missing art: blank sprites named after their Resources paths.
    static Sprite[] Sprites(string path, int first, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            // The index is appended without padding, e.g. path `Gifts/gift` and first 0 give
            // `Gifts/gift0`.
            sprites[i] = Resources.Load<Sprite>(path + (first + i));
        }
        return sprites;
    }

    static Vector2[] Box(float xMin, float yMin, float xMax, float yMax)
    {
        // Corners run counter-clockwise from the bottom-left when y points up.
        return new Vector2[] { new Vector2(xMin, yMin), new Vector2(xMax, yMin), new Vector2(xMax, yMax), new Vector2(xMin, yMax) };
    }

    static T Agent<T>(string name, PolyNav2D map, float x, float y) where T : Component
    {
        // The map must already have a parent, as the agent is placed under it.
        GameObject go = Obj(name, map.transform.parent.gameObject);
        // Set after parenting, in world units.
        go.transform.position = new Vector3(x, y, 0f);
        // Each agent's PolyNavAgent is pointed at the map before the behaviour T is added on the
        // same object.
        go.AddComponent<PolyNavAgent>().map = map;
        return go.AddComponent<T>();
    }
}
