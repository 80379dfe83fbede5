/*
 * Ties the game to its online services: device identity and sign-in, the server-side gift box, the
 * signed arcade and service HTTP calls, in-app product delivery, and cloud save and load. Awake
 * fixes the platform string, creates the PlayNANOO object and loads or creates the UUID. Start
 * then initialises the sign-in and ad SDKs and fires the service-init request and authentication
 * in parallel. Gift-box calls share the bReceiveData busy flag with a five-second coroutine and
 * the single objGiftItem slot, so a second claim is ignored until the first reply reaches
 * GetGiftItem. Purchases and server rewards are mostly turned into gift-box items through
 * SendGiftItem rather than granted directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.Networking;
using System.Security.Cryptography;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using Google2u;
using System;
using System.Text;
using MiniJSON;
using LitJson;
using Sust.GUIAnimator;
using TapjoyUnity;

/// <summary>
/// Reached by other code through Singleton&lt;MgrNetwork&gt;.Instance, so only one instance is
/// expected to own the PlayNANOO object created in Awake.
/// </summary>
public class MgrNetwork : Singleton<MgrNetwork>
{
	/// <summary>
	/// Keeps "None" only until Awake runs; after that it holds the persisted upper-case GUID. It is
	/// replaced by the stored value when a cloud load succeeds.
	/// </summary>
	public string UUID = "None";
	/// <summary>
	/// Overwritten in Awake by Constants.BUILD_NUMBER, so the initialiser here never reaches a
	/// request.
	/// </summary>
	public int versionCode = 7;
	public string strNickname = string.Empty;
	public string strPlatform;

	/// <summary>
	/// Holds the whole parsed service-init reply. The fields of serviceInfo are copied out of it.
	/// </summary>
	private LitJson.JsonData serviceInfoJson;

	/// <summary>
	/// Positions must match GiftBox_Item.indexItem, because GetGiftItem removes the claimed entry
	/// with RemoveAt on that index.
	/// </summary>
	public List<GiftBoxData> listGiftItem = new List<GiftBoxData>();	
	public List<PostData> listNewsItem = new List<PostData>();

	public ServiceInfoData serviceInfo = new ServiceInfoData();	
	public string productID_BuyItem = string.Empty;

	/// <summary>
	/// The service key goes out in clear in every request and starts every signed message. The
	/// secret key is used only as the HMAC key in CreateToken and is not added to any form.
	/// </summary>
	public const string API_SERVICE_KEY = "YOUR_API_SERVICE_KEY";
	public const string API_SECRET_KEY = "YOUR_API_SECRET_KEY";
	public bool bStart = false;
	/// <summary>
	/// Set only by a successful Social.localUser.Authenticate callback. Nanoo_SaveData and
	/// Nanoo_LoadData read it to decide whether to sign in first, and the service-init reply reads
	/// it to decide whether to try authentication again.
	/// </summary>
	public bool loginSuccessful = false;
	/// <summary>
	/// A one-shot suppressor: when false, the next OpenGiftBox skips creating the popup and sets it
	/// back to true.
	/// </summary>
	public bool bOpenGiftBox = true;
	public PlayNANOO_Headshot playNanoo;
	public NANOOStorageBox storageBox;
	private static GooglePlayGames.BasicApi.PlayGamesClientConfiguration _GPGConfig;
	public bool bProcessBuyItem = false;
	/// <summary>
	/// Busy flag for gift-box traffic. While true, PostboxItem and UseGiftItem return at once.
	/// CoSendPacket clears it after five seconds, and SetReceiveData(false) clears it earlier.
	/// </summary>
	public bool bReceiveData = false;
	/// <summary>
	/// Filled from the service-init reply; each banner entry there appends one BannerData.
	/// </summary>
	public List<BannerData> listBanner = new List<BannerData>();

	/// <summary>
	/// Handle to the running CoSendPacket, so that StartSendData can stop it before starting a
	/// fresh one.
	/// </summary>
	private Coroutine coroutineData;
	[NonSerialized] public Popup_GiftBox popup_GiftBox;
	/// <summary>
	/// The gift row currently being claimed. While it is non-null, UseGiftItem sends no further use
	/// request. It is destroyed in GetGiftItem, and Unity's overloaded null check then treats it as
	/// null again.
	/// </summary>
	private GameObject objGiftItem;
	[NonSerialized] public PopupGet popupEvent;

	/// <summary>
	/// Every platform other than iPhone, editor included, reports "AOS". That string is later sent
	/// as the platform parameter.
	/// </summary>
	void Awake()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			strPlatform = "IOS";
		else
			strPlatform = "AOS";

		versionCode = Constants.BUILD_NUMBER;

		// The prefab carries both PlayNANOO_Headshot and NANOOStorageBox. The back-reference lets
		// the PlayNANOO component call into this manager.
		GameObject playNanooObj = (GameObject)MonoBehaviour.Instantiate(Resources.Load("PlayNANOO"));
		playNanooObj.name = "PlayNANOO";
		playNanoo = playNanooObj.GetComponent<PlayNANOO_Headshot>();
		playNanoo.mgrNetwork = this;
		storageBox = playNanooObj.GetComponent<NANOOStorageBox>();
		
		// An empty stored value counts as missing, so a new upper-case GUID is created and
		// persisted once. Later launches reuse it.
		if(PlayerPrefs.GetString("UUID", string.Empty) == string.Empty){
			UUID = Guid.NewGuid().ToString().ToUpper();
			PlayerPrefs.SetString("UUID", UUID);
		}else
			UUID = PlayerPrefs.GetString("UUID", string.Empty);
		
		Debug.Log("UUID " + UUID);
	}

	/// <summary>
	/// The service-init request and authentication start together. GameAPIGet_Service calls
	/// AuthenticateUser again after its reply if sign-in has not yet succeeded, so authentication
	/// can be in flight twice.
	/// </summary>
	void Start () 
	{			
		_GPGConfig = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
		Debug.Log("Init PlayGamesPlatform " + _GPGConfig.AccountName);
		PlayGamesPlatform.InitializeInstance(_GPGConfig);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();

		AppLovin.InitializeSdk();
		AppLovin.LoadRewardedInterstitial();

		SendServiceInit();
		AuthenticateUser();
	}
	
	/// <summary>
	/// Both outcomes of the callback end the same way: register UUID, nickname and build with
	/// PlayNANOO, run its Init, request arcade settings, and pass the UUID to Tapjoy and AppLovin.
	/// They differ only in where the nickname comes from.
	/// </summary>
	public void AuthenticateUser()
	{
		Debug.Log("AuthenticateUser ");
		Social.localUser.Authenticate((bool success) => {
			if (success) 
			{
				loginSuccessful = true;
				Debug.Log("success");
				string logMesg = "Username: " + Social.localUser.userName +
					"\nUser ID: " + Social.localUser.id +
					"\nIsUnderage: " + Social.localUser.underage;
				Debug.Log(logMesg);
				Debug.Log("userName " + Social.localUser.userName);
				Debug.Log("id " + Social.localUser.id);
				Debug.Log("success"); 
				
				strNickname = Social.localUser.userName;
				// A stored group name wins over the platform user name. Only a "None" or empty
				// group name is replaced, and it is saved at once so later launches keep it.
				if(Singleton<World>.Instance.groupInfo.groupName == "None" || Singleton<World>.Instance.groupInfo.groupName == string.Empty)
				{
					Singleton<World>.Instance.groupInfo.groupName = strNickname;
					Singleton<World>.Instance.SaveData();
				}else
					strNickname = Singleton<World>.Instance.groupInfo.groupName;
				
				Debug.Log("playNanoo.SetInfo ");
				playNanoo.SetInfo(UUID, strNickname, versionCode);
				Debug.Log("playNanoo.Init ");
				playNanoo.Init();
				SendArcadeInit();					

				Tapjoy.SetUserID(UUID);
				AppLovin.SetRewardedVideoUsername(UUID);
			} 
			else 
			{
				Debug.Log("unsuccessful");
				// On failed sign-in, a fixed default nickname takes the place of the platform user
				// name and follows the same group-name rule.
				strNickname = "James";
				if(Singleton<World>.Instance.groupInfo.groupName == "None" || Singleton<World>.Instance.groupInfo.groupName == string.Empty)
				{
					Singleton<World>.Instance.groupInfo.groupName = strNickname;
					Singleton<World>.Instance.SaveData();
				}else
					strNickname = Singleton<World>.Instance.groupInfo.groupName;

				playNanoo.SetInfo(UUID, strNickname, versionCode);
				playNanoo.Init();
				SendArcadeInit();

				Tapjoy.SetUserID(UUID);
				AppLovin.SetRewardedVideoUsername(UUID);
			}
		});
		
		// Runs right away, before the authentication callback, so Tapjoy connects whether or not
		// sign-in succeeds.
		if(!Tapjoy.IsConnected)
			Tapjoy.Connect();
	}

	/// <summary>
	/// Waits two seconds, then runs the whole AuthenticateUser sequence again.
	/// </summary>
	private IEnumerator RetryLoginCo()
	{
		yield return new WaitForSeconds(2f);
		AuthenticateUser();
	}

	/// <summary>
	/// Re-sends identity to PlayNANOO, Tapjoy and AppLovin without signing in. LoadDelegate relies
	/// on it after it swaps in the cloud UUID.
	/// </summary>
	public void SetInfo()
	{
		Debug.Log("SetInfo");
		playNanoo.SetInfo(UUID, strNickname, versionCode);
		Tapjoy.SetUserID(UUID);
		AppLovin.SetRewardedVideoUsername(UUID);
	}

	/// <summary>
	/// Acts as a timeout. It marks the manager busy and shows the lobby loading bar, then after
	/// five seconds clears the flag and hides the bar, whether or not a reply came.
	/// </summary>
	private IEnumerator CoSendPacket()
	{
		bReceiveData = true;
		if(LobbyController.instance != null)
			LobbyController.instance.loadingProcess.StartLoadingProgress(10f);
		yield return new WaitForSeconds(5f);

		bReceiveData = false;
		if(LobbyController.instance != null)
			LobbyController.instance.loadingProcess.EndLoadingProgress();
	}

	/// <summary>
	/// Passing false hides the loading bar but does not stop CoSendPacket. The running timer will
	/// still clear the flag and hide the bar again when it ends.
	/// </summary>
	private void SetReceiveData(bool _receiveData)
	{
		bReceiveData = _receiveData;
		if(_receiveData)
		{
			StartSendData();
		}
		else
		{
			if(LobbyController.instance != null)
				LobbyController.instance.loadingProcess.EndLoadingProgress();
		}
	}

	/// <summary>
	/// When a handle exists it stops that coroutine, nulls the handle and calls itself once. The
	/// second pass then starts a new timer, so the five seconds always restart from now. The handle
	/// is not cleared when the coroutine finishes, so later calls take the stop branch too.
	/// </summary>
	private void StartSendData()
	{
		if (coroutineData != null) 
		{
			StopCoroutine(coroutineData);
			coroutineData = null;
			StartSendData();
		}
		else
			coroutineData = StartCoroutine(CoSendPacket());
	}
	
	/// <summary>
	/// Shows the loading bar with the same 10 value CoSendPacket uses. The forum reply is expected
	/// to end it, as OpenPanelNews does.
	/// </summary>
	public void RequestNewsData()
	{
		if(LobbyController.instance != null)
			LobbyController.instance.loadingProcess.StartLoadingProgress(10f);

		playNanoo.ForumThread();
	}

	/// <summary>
	/// Swaps the lobby canvas for the news panel and registers that panel with MgrPopupObject so
	/// popup handling can close it.
	/// </summary>
	public void OpenPanelNews()
	{
		Debug.Log("OpenPanelNews");
		if(LobbyController.instance != null)
		{
			LobbyController.instance.canvasLobby.SetActive(false);
			LobbyController.instance.objNews.SetActive(true);
			MgrPopupObject.Instance.objPopups.Add(LobbyController.instance.objNews);
			LobbyController.instance.loadingProcess.EndLoadingProgress();
		}

		Debug.Log("OpenPanelNews End");
	}

	/// <summary>
	/// Requests the gift list without the busy check or the timeout, for callers that must not be
	/// blocked by, or show, the loading bar.
	/// </summary>
	public void PostboxItem_NoLoadingBar()
	{
		playNanoo.PostboxItem();
	}

	/// <summary>
	/// Ignored while busy, so repeated taps during an outstanding request do not queue duplicate
	/// list fetches.
	/// </summary>
	public void PostboxItem()
	{
		if (bReceiveData)
			return;

		StartSendData();
		playNanoo.PostboxItem();
	}

	/// <summary>
	/// Ends the busy state in every case, even when no lobby exists, so the gift box can be asked
	/// for again at once.
	/// </summary>
	public void OpenGiftBox()
	{
		if(LobbyController.instance != null)
		{
			if (bOpenGiftBox)
			{
				GameObject objCanvas = (GameObject)Instantiate(LobbyController.instance.prefab_GiftBox);
				objCanvas.transform.SetParent(LobbyController.instance.canvasPanels.transform, false);
				objCanvas.transform.localPosition = Vector3.zero;
				objCanvas.transform.localScale = Vector3.one;
				MgrPopupObject.Instance.objPopupClone = objCanvas;
			}else
				bOpenGiftBox = true;
		}

		SetReceiveData(false);
	}

	/// <summary>
	/// Sends to another player's UUID. When PlayNANOO is missing the gift is only logged and
	/// dropped.
	/// </summary>
	public void SendGiftItem_Friend(string _friendUUID, string _itemCode, int _itemCount, short _itemExpireDay, string _message = null)
	{
		Debug.Log("SendGiftItem_Friend itemCode " + _itemCode);
		if (playNanoo != null)
		{
			Debug.Log("playNanoo != null");
			playNanoo.PostboxFriendItemSend(_friendUUID, _itemCode, _itemCount, _itemExpireDay, _message);
		}
		else
		{
			Debug.Log("playNanoo null");
		}
	}
		
	/// <summary>
	/// Every purchase and server reward in this class goes through here. The item arrives later as
	/// a gift-box entry, and MgrNewItems is told at once so its gift-box indicator can update.
	/// </summary>
	public void SendGiftItem(string _itemCode, int _itemCount, short _itemExpireDay, string _message = null)
	{
		Debug.Log("SendGiftItem itemCode " + _itemCode);
		if (playNanoo != null)
		{
			Debug.Log("playNanoo != null");
			playNanoo.PostboxItemSend(_itemCode, _itemCount, _itemExpireDay, _message);

			if(MgrNewItems.Instance != null)
				MgrNewItems.Instance.ForceGiftBox();
		}
		else
		{
			Debug.Log("playNanoo null");
		}
	}

	/// <summary>
	/// Both guards must pass: the busy flag, then an empty objGiftItem slot. The busy timer is
	/// restarted even when the slot is taken, in which case no request goes out.
	/// </summary>
	public void UseGiftItem(string _uid, GameObject _objItem)
	{
		if (bReceiveData)
			return;

		StartSendData();
		
		if(objGiftItem == null)
		{
			objGiftItem = _objItem;
			playNanoo.PostboxItemUse(_uid);
		}
	}

	/// <summary>
	/// Handles the reply to a gift-use request. It clears the busy state, removes and destroys the
	/// claimed row, grants the item by code, and then refreshes the lobby, indicators and open gift
	/// popup.
	/// </summary>
	public void GetGiftItem(string _item_code, int _itemCount)
	{
		Debug.Log("GetGiftItem _item_code " + _item_code + " _itemCount " + _itemCount);

		SetReceiveData(false);

		// RemoveAt runs only when the stored index is inside the list. For example, index 3 with 3
		// entries left skips the removal, yet the row object is still destroyed.
		if(objGiftItem != null)
		{		
			int index = objGiftItem.GetComponent<GiftBox_Item>().indexItem;
			if(index < listGiftItem.Count)
			{
				listGiftItem.RemoveAt(index);
				if(MgrNewItems.Instance != null)
					MgrNewItems.Instance.Check_Hidden_GiftBox();
			}
			Destroy(objGiftItem);
		}

		// Lengthens the alert display time before the grant toasts below are raised.
		Singleton<GameManager>.Instance._PanelTextAlram.dealyTime = 5f;

		// Each code is matched exactly and only the first match runs. An unknown code grants
		// nothing, but the refresh steps after the chain still run.
		if(_item_code == "S_BULLET")
		{
			Singleton<World>.Instance.countBullet += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "BOTTLE_CAPS")
		{
			Singleton<World>.Instance.countCap += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("병뚜껑 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "VACCINE")
		{
			Singleton<World>.Instance.countSerum += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("백신 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "FOOD")
		{
			Singleton<World>.Instance.AddFood(_itemCount);
			Singleton<GameManager>.Instance.MiddleToastWithVaule("식량 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "WATER")
		{
			Singleton<World>.Instance.AddWater(_itemCount);
			Singleton<GameManager>.Instance.MiddleToastWithVaule("식수 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "MATERIALS")
		{
			Singleton<World>.Instance.countWood += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("자재 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);

			if(MgrNewItems.Instance != null)
				MgrNewItems.Instance.Check_UpgradeBuilding();
		}
		else if(_item_code == "PARTS")
		{
			Singleton<World>.Instance.countParts += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("파츠 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}				
		else if(_item_code == "BARBED_WIRE")
		{
			Singleton<World>.Instance.countFence += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("철조망 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);

			if(MgrNewItems.Instance != null)
				MgrNewItems.Instance.Check_UpgradeBuilding();
		}	
		else if(_item_code == "EXP")
		{
			Singleton<World>.Instance.exp += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("생존자 경험치 {[value01]} Exp를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "COMBAT_GEAR")
		{
			Singleton<World>.Instance.countArmor += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("전투복 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "GRENADE")
		{
			Singleton<World>.Instance.countBomb += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("수류탄 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "KNIFE")
		{
			Singleton<World>.Instance.countKnife += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("나이프 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "STIMULANT")
		{
			Singleton<World>.Instance.countCan += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("각성제 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "MUZZLE_BRAKE")
		{
			Singleton<World>.Instance.countCompensator += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("보정기 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "CUSTOM_GRIP")
		{
			Singleton<World>.Instance.countGrip += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("수직 손잡이 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "LARGE_MAGAZINE")
		{
			Singleton<World>.Instance.countMagazine += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("대형 탄창 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "LASER_SCOPE")
		{
			Singleton<World>.Instance.countScope += _itemCount;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("레이져 스코프 {[value01]}개를 획득했습니다.", _itemCount.ToString(), false);
		}
		else if(_item_code == "UPGRADE_SEARCH_FOOD")
		{
			// The four search upgrades go through World methods. The codes after them add the
			// count straight onto a level or book counter, with no toast.
			Singleton<World>.Instance.UpgradeFindFood(_itemCount);
		}
		else if(_item_code == "UPGRADE_SEARCH_WATER")
		{
			Singleton<World>.Instance.UpgradeFindWater(_itemCount);
		}
		else if(_item_code == "UPGRADE_SEARCH_MATERIALS")
		{
			Singleton<World>.Instance.UpgradeFindWood(_itemCount);
		}
		else if(_item_code == "UPGRADE_SEARCH_PARTS")
		{
			Singleton<World>.Instance.UpgradeFindParts(_itemCount);
		}
		else if(_item_code == "UPGRADE_COMBAT_SKILL")
		{
			Singleton<World>.Instance.countBattleBook += _itemCount;
		}
		else if(_item_code == "UPGRADE_FIELD_MANUAL")
		{
			Singleton<World>.Instance.levelArmor += _itemCount;
		}
		else if(_item_code == "UPGRADE_GRENADE")
		{
			Singleton<World>.Instance.levelBomb += _itemCount;
		}
		else if(_item_code == "UPGRADE_KNIFE")
		{
			Singleton<World>.Instance.levelKnife += _itemCount;
		}
		else if(_item_code == "UPGRADE_STIMULANT")
		{
			Singleton<World>.Instance.levelCan += _itemCount;
		}
		else if(_item_code == "UPGRADE_MUZZLE_BRAKE")
		{
			Singleton<World>.Instance.levelCompensator += _itemCount;
		}
		else if(_item_code == "UPGRADE_CUSTOM_GRIP")
		{
			Singleton<World>.Instance.levelGrip += _itemCount;
		}
		else if(_item_code == "UPGRADE_LARGE_MAGAZINE")
		{
			Singleton<World>.Instance.levelMagazine += _itemCount;
		}		
		else if(_item_code == "UPGRADE_EFFECTIVE_COMBAT")
		{
			Singleton<World>.Instance.levelBestWeapon += _itemCount;
		}
		else if(_item_code == "UPGRADE_MEMORY")
		{
			Singleton<World>.Instance.levelBrain += _itemCount;
		}
		else if(_item_code == "UPGRADE_CAR")
		{
			Singleton<World>.Instance.levelCar += _itemCount;
		}
		else if(_item_code == "EXP_X2")
		{
			// The multiplier is fixed by the code. _itemCount is passed through as the second
			// StartExpBuff argument, and the lobby buff display is refreshed only when a lobby
			// exists.
			Singleton<GameManager>.Instance.MiddleToastWithVaule("생존자 경험치 Exp {[value01]}배가 적용됩니다.", "2", false);
			Singleton<MgrTime>.Instance.StartExpBuff(2, _itemCount);
			if(LobbyController.instance != null)
				LobbyController.instance.ctrExpBuff.SetData();
		}
		else if(_item_code == "EXP_X3")
		{
			Singleton<GameManager>.Instance.MiddleToastWithVaule("생존자 경험치 Exp {[value01]}배가 적용됩니다.", "3", false);
			Singleton<MgrTime>.Instance.StartExpBuff(3, _itemCount);
			if(LobbyController.instance != null)
				LobbyController.instance.ctrExpBuff.SetData();
		}
		else if(_item_code == "EXP_X5")
		{
			Singleton<GameManager>.Instance.MiddleToastWithVaule("생존자 경험치 Exp {[value01]}배가 적용됩니다.", "5", false);
			Singleton<MgrTime>.Instance.StartExpBuff(5, _itemCount);
			if(LobbyController.instance != null)
				LobbyController.instance.ctrExpBuff.SetData();
		}
		else if(_item_code == "FOOD_MAX")
		{
			// Adds the full total to the current count rather than setting it to the total. For
			// example, 40 of 100 food becomes 140.
			Singleton<World>.Instance.countFood += Singleton<World>.Instance.totalCountFood;
		}
		else if(_item_code == "WATER_MAX")
		{
			Singleton<World>.Instance.countWater += Singleton<World>.Instance.totalCountWater;
		}
		else if(_item_code == "SURVIVOR_EVENT_SS")
		{
			// Grants one fixed character id at grade 5 and does not consult the character table.
			int grade = 5;
			int idDynamite = 41;

			Singleton<World>.Instance.AddNewPlayer(idDynamite, grade, 0);
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("새로운 생존자를 획득했습니다."), false);												
		}
		else if(_item_code == "SURVIVOR_RANDOM_SS")
		{
			int grade = 5; //ss
			// Keeps only character-table rows whose tier equals the grade and whose weapon type
			// matches the favourite weapon index. One of their ids is then picked at random.
			int weaponType = Singleton<World>.Instance.indexFavoriteWeapon;
			List<int> listID = new List<int>();
			int _count = Google2u.character.Instance.Rows.Count;
			for (int i = 0; i < _count; i++)
			{
				var info = Google2u.character.Instance.Rows[i];
				if(grade == info._tier)
				{
					if(weaponType == info._weapon_type)
						listID.Add(info._id);
				}
			}

			// The int overload of Random.Range excludes its upper bound, so any index from 0 to
			// Count - 1 can be chosen.
			int idPlayer = listID[UnityEngine.Random.Range(0, listID.Count)];
			Singleton<World>.Instance.AddNewPlayer(idPlayer, grade, 0);
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("새로운 생존자를 획득했습니다."), false);
		}
		else if(_item_code == "SURVIVOR_RANDOM_S")
		{
			int grade = 4; //s
			int weaponType = Singleton<World>.Instance.indexFavoriteWeapon;
			List<int> listID = new List<int>();
			int _count = Google2u.character.Instance.Rows.Count;
			for (int i = 0; i < _count; i++)
			{
				var info = Google2u.character.Instance.Rows[i];
				if(grade == info._tier)
				{
					if(weaponType == info._weapon_type)
						listID.Add(info._id);
				}
			}

			int idPlayer = listID[UnityEngine.Random.Range(0, listID.Count)];
			Singleton<World>.Instance.AddNewPlayer(idPlayer, grade, 0);
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("새로운 생존자를 획득했습니다."), false);
		}
		else if(_item_code == "SURVIVOR_RANDOM_A")
		{
			int grade = 3; //a
			int weaponType = Singleton<World>.Instance.indexFavoriteWeapon;
			List<int> listID = new List<int>();
			int _count = Google2u.character.Instance.Rows.Count;
			for (int i = 0; i < _count; i++)
			{
				var info = Google2u.character.Instance.Rows[i];
				if(grade == info._tier)
				{
					if(weaponType == info._weapon_type)
						listID.Add(info._id);
				}
			}

			int idPlayer = listID[UnityEngine.Random.Range(0, listID.Count)];
			Singleton<World>.Instance.AddNewPlayer(idPlayer, grade, 0);
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("새로운 생존자를 획득했습니다."), false);
		}
		else if(_item_code == "SURVIVOR_RANDOM_B")
		{
			int grade = 2; //b
			int weaponType = Singleton<World>.Instance.indexFavoriteWeapon;
			List<int> listID = new List<int>();
			int _count = Google2u.character.Instance.Rows.Count;
			for (int i = 0; i < _count; i++)
			{
				var info = Google2u.character.Instance.Rows[i];
				if(grade == info._tier)
				{
					if(weaponType == info._weapon_type)
						listID.Add(info._id);
				}
			}

			int idPlayer = listID[UnityEngine.Random.Range(0, listID.Count)];
			Singleton<World>.Instance.AddNewPlayer(idPlayer, grade, 0);
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("새로운 생존자를 획득했습니다."), false);
		}
		else if(_item_code == "SURVIVOR_RANDOM_C")
		{
			int grade = 1; //c
			int weaponType = Singleton<World>.Instance.indexFavoriteWeapon;
			List<int> listID = new List<int>();
			int _count = Google2u.character.Instance.Rows.Count;
			for (int i = 0; i < _count; i++)
			{
				var info = Google2u.character.Instance.Rows[i];
				if(grade == info._tier)
				{
					if(weaponType == info._weapon_type)
						listID.Add(info._id);
				}
			}

			int idPlayer = listID[UnityEngine.Random.Range(0, listID.Count)];
			Singleton<World>.Instance.AddNewPlayer(idPlayer, grade, 0);
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("새로운 생존자를 획득했습니다."), false);
		}												
		else if(_item_code == "NORMAL_SPIN")
		{
			// Shows the matching spin panel and hides the other. The spin starts one second later,
			// and only when a lobby exists.
			if(LobbyController.instance != null)
			{
				LobbyController.instance.objSpinSpecail.SetActive(false);
				LobbyController.instance.objSpinFree.SetActive(true);
				StartCoroutine(StartSpinCo_Normal());
			}
		}
		else if(_item_code == "PREMIUM_SPIN")
		{
			if(LobbyController.instance != null)
			{
				LobbyController.instance.objSpinFree.SetActive(false);
				LobbyController.instance.objSpinSpecail.SetActive(true);
				StartCoroutine(StartSpinCo_Special());
			}
		}

		// Runs after every grant so that lobby counters, the gift-box indicator and an open gift
		// popup all show the new state.
		if(LobbyController.instance != null)
			LobbyController.instance.InitLobbyData();

		if(MgrNewItems.Instance != null)
			MgrNewItems.Instance.Check_Hidden_GiftBox();
		
		if(popup_GiftBox != null)
			popup_GiftBox.CheckGiftItem();
	}

	/// <summary>
	/// The one-second wait lets the panel that was just activated become active before
	/// StartSpinFromPurchase is called on it.
	/// </summary>
	private IEnumerator StartSpinCo_Normal()
	{
		yield return new WaitForSeconds(1f);
		LobbyController.instance.objSpinFree.GetComponent<PanelSpin>().StartSpinFromPurchase();
	}

	private IEnumerator StartSpinCo_Special()
	{
		yield return new WaitForSeconds(1f);
		LobbyController.instance.objSpinSpecail.GetComponent<PanelSpin>().StartSpinFromPurchase();
	}

	/// <summary>
	/// Local time minus UTC in whole seconds. For example, a device at UTC+9 returns "32400" and
	/// one at UTC-5 returns "-18000".
	/// </summary>
	public string GetOffset()
	{
		int seconds = (int)DateTime.Now.Subtract(DateTime.UtcNow).TotalSeconds;
		return seconds.ToString();
	}

	/// <summary>
	/// HMAC-SHA256 of the ASCII bytes of message, keyed by the ASCII secret, returned as Base64. A
	/// 32-byte digest always gives 44 characters. A null secret becomes an empty key.
	/// </summary>
	private string CreateToken(string message, string secret)
	{
		secret = secret ?? string.Empty;
		var encoding = new System.Text.ASCIIEncoding();
		byte[] keyByte = encoding.GetBytes(secret);
		byte[] messageBytes = encoding.GetBytes(message);
		using (var hmacsha256 = new HMACSHA256(keyByte))
		{
			byte[] hashmessage = hmacsha256.ComputeHash(messageBytes);
			return Convert.ToBase64String(hashmessage);
		}
	}

	/// <summary>
	/// Only the id, grade and weapon type of the player info are sent.
	/// </summary>
	public void SendData_ArcadePlayRecord(int _score, PlayerInfo _playerInfo)
	{
		StartCoroutine(GameAPIPost_ArcadePlayRecord(_score, _playerInfo.playerID, _playerInfo.playerGrade, _playerInfo.playerWeaponType));
	}

	// score 아케이드 결과
	// 아케이드 결과를 전송합니다. 
	// url: /v1/arcade/record
	private IEnumerator GameAPIPost_ArcadePlayRecord(int _score, int _playerID, int _playerGrade, int _weaponType)
	{
		// Unix seconds from the UTC clock. It is both sent and signed, so the form value and the
		// hash carry the same instant.
		int timestamp = (int)System.DateTime.UtcNow.Subtract(new DateTime(1970,1,1)).TotalSeconds;
		// The fields are joined with no separators. Key "K", UUID "U", score 1200 and timestamp
		// 1000 give "KU12001000", and the server must rebuild this exact string to check the hash.
		String message = String.Format("{0}{1}{2}{3}", API_SERVICE_KEY, UUID, _score, timestamp);
		String hash = CreateToken(message, API_SECRET_KEY);
		Debug.Log(message);

		WWWForm form = new WWWForm();
		form.AddField("key", API_SERVICE_KEY);
		form.AddField("uuid", UUID);
		form.AddField("nickname", strNickname);
		form.AddField("offset", GetOffset());
		form.AddField("character", _playerID.ToString());
		form.AddField("grade", _playerGrade.ToString());
		form.AddField("weapon", _weaponType.ToString());
		form.AddField("score", _score);
		form.AddField("timestamp", timestamp);
		form.AddField("hash", hash);

		// A network error is only logged and leaves countPlay unchanged. On success the returned
		// play count replaces the local one.
		using (UnityWebRequest www = UnityWebRequest.Post("https://game-api.nanoo.so/headshot/v1/arcade/record", form))
		{
			yield return www.Send();

			if (www.isError)
			{
				Debug.Log(www.error);
			}
			else
			{
				string result = www.downloadHandler.text;
				Debug.Log(result);

				IDictionary dicData = (IDictionary)Json.Deserialize(result);
				// MiniJSON parses JSON integers as long, so the boxed value is unboxed to long
				// before it is narrowed to int.
				Singleton<World>.Instance.arcadeInfo.countPlay = (int)((long)dicData["play_count"]);

				Debug.Log("play_count " + Singleton<World>.Instance.arcadeInfo.countPlay);
			}
		}
	}

	// 시즌 랭킹 보상을 수령합니다. 

	/// POST https://game-api.nanoo.so/headshot/v1/arcade/season_reward

	// 파라미터

	// 파라미터명 설명 설명
	// key SERVICE_KEY
	// uuid 유저 인증 키 UUID
	// offset UTC 시간과의 초 단위 차이값

	// 결과 데이터

	// 필드 설명
	// status OK 성공. ERROR 에러
	// item 획득 아이템
	// item_count 획득 아이템 갯수
	// description 획득 아이템 설명
	public void SendData_Reward_Season()
	{
		StartCoroutine(GameAPIPost_Reward_Season());
	}

	/// <summary>
	/// Signs only key, UUID and timestamp. Platform, version and offset are sent unsigned.
	/// </summary>
	private IEnumerator GameAPIPost_Reward_Season()
	{
		int timestamp = (int)System.DateTime.UtcNow.Subtract(new DateTime(1970,1,1)).TotalSeconds;
		String message = String.Format("{0}{1}{2}", API_SERVICE_KEY, UUID, timestamp);
		String hash = CreateToken(message, API_SECRET_KEY);
		Debug.Log(message);

		WWWForm form = new WWWForm();
		form.AddField("key", API_SERVICE_KEY);
		form.AddField("uuid", UUID);
		form.AddField("offset", GetOffset());
		form.AddField("platform", strPlatform);
		form.AddField("version", versionCode);
		form.AddField("timestamp", timestamp);
		form.AddField("hash", hash);

		using (UnityWebRequest www = UnityWebRequest.Post("https://game-api.nanoo.so/headshot/v1/arcade/season_reward", form))
		{
			yield return www.Send();

			if (www.isError)
			{
				Debug.Log(www.error);
			}
			else
			{
				string result = www.downloadHandler.text;
				Debug.Log(result);

				IDictionary dicData = (IDictionary)Json.Deserialize(result);
				string status = (string)dicData["status"];
				// Only "ok" triggers the reward. Any other status, or a network error, changes
				// nothing locally.
				if(status == "ok")
				{
					if(PanelArcadeLobby_RewardInfo_Season.Instance != null)
						PanelArcadeLobby_RewardInfo_Season.Instance.RecieveReward_Season();

					string _item_code = (string)dicData["item"];
					int _itemCount = (int)((long)dicData["item_count"]);
					// The returned item is delivered as a gift-box entry with expiry argument 10
					// rather than granted directly. The toast shows the returned count.
					SendGiftItem(_item_code, _itemCount, 10, "아케이드");
					Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", _itemCount.ToString(), false);
				}
			}
		}
	}

	public void SendData_Reward_Day()
	{
		StartCoroutine(GameAPIPost_Reward_Day());
	}

	/// <summary>
	/// Sends the same signed form as the season reward. On "ok" it only tells the daily reward
	/// panel; no item is sent from here.
	/// </summary>
	private IEnumerator GameAPIPost_Reward_Day()
	{
		int timestamp = (int)System.DateTime.UtcNow.Subtract(new DateTime(1970,1,1)).TotalSeconds;
		String message = String.Format("{0}{1}{2}", API_SERVICE_KEY, UUID, timestamp);
		String hash = CreateToken(message, API_SECRET_KEY);
		Debug.Log(message);

		WWWForm form = new WWWForm();
		form.AddField("key", API_SERVICE_KEY);
		form.AddField("uuid", UUID);
		form.AddField("offset", GetOffset());
		form.AddField("platform", strPlatform);
		form.AddField("version", versionCode);
		form.AddField("timestamp", timestamp);
		form.AddField("hash", hash);

		using (UnityWebRequest www = UnityWebRequest.Post("https://game-api.nanoo.so/headshot/v1/arcade/day_reward", form))
		{
			yield return www.Send();

			if (www.isError)
			{
				Debug.Log(www.error);
			}
			else
			{
				string result = www.downloadHandler.text;
				Debug.Log(result);

				IDictionary dicData = (IDictionary)Json.Deserialize(result);
				string status = (string)dicData["status"];
				if(status == "ok")
				{
					if(PanelArcadeLobby_RewardInfo_Day.Instance != null)
						PanelArcadeLobby_RewardInfo_Day.Instance.RecieveReward_Day();
				}
			}
		}
	}

	// 아케이드릴 진행시 호출합니다. 
	// 일부 설정정보를 받아옵니다. 
	public void SendArcadeInit()
	{
		StartCoroutine(ArcadeInitAPIGet());
	}

	/// <summary>
	/// An unsigned GET. It copies season round, seconds remaining, both reward states, the play
	/// count and the arcade weapon type into World.arcadeInfo.
	/// </summary>
	private IEnumerator ArcadeInitAPIGet()
	{
		String url = string.Format("https://game-api.nanoo.so/headshot/v1/arcade/init?key={0}&uuid={1}&offset={2}&platform={3}&version={4}", API_SERVICE_KEY, UUID, GetOffset(), strPlatform, versionCode);
		Debug.Log(url);

		using (UnityWebRequest www = UnityWebRequest.Get(url))
		{
			yield return www.Send();

			if (www.isError) {
				Debug.Log(www.error);
			}
			else {
				string result = www.downloadHandler.text;
				Debug.Log(result);

				IDictionary dicData = (IDictionary)Json.Deserialize(result);

				string status = (string)dicData["status"];
				Debug.Log("status " + status);

				IDictionary seasonData = (IDictionary)dicData["season"];
				int seasonRound = (int)((long)seasonData["round"]);
				Singleton<World>.Instance.arcadeInfo.seasonLeftTime = (int)((long)seasonData["second"]);

				Singleton<World>.Instance.arcadeInfo.countSeason = seasonRound;

				IDictionary sesonRewardData = (IDictionary)dicData["reward_season"];
				string stateSeasonReward = (string)sesonRewardData["status"];
				// Maps "none", "ready" and "complete" to 0, 1 and 2. Any other string leaves the
				// previous state as it was.
				if(stateSeasonReward == "none")
					Singleton<World>.Instance.arcadeInfo.stateReceiveSeasonReward = 0;
				else if(stateSeasonReward == "ready")
					Singleton<World>.Instance.arcadeInfo.stateReceiveSeasonReward = 1;
				else if(stateSeasonReward == "complete")
					Singleton<World>.Instance.arcadeInfo.stateReceiveSeasonReward = 2;

				IDictionary dayRewardData = (IDictionary)dicData["reward_day"];
				// The same local variable is reused for the daily reward status, and the same
				// three-way mapping is applied to it.
				stateSeasonReward = (string)dayRewardData["status"];
				if(stateSeasonReward == "none")
					Singleton<World>.Instance.arcadeInfo.stateReceiveDailyReward = 0;
				else if(stateSeasonReward == "ready")
					Singleton<World>.Instance.arcadeInfo.stateReceiveDailyReward = 1;
				else if(stateSeasonReward == "complete")
					Singleton<World>.Instance.arcadeInfo.stateReceiveDailyReward = 2;
				// The daily block's count replaces countPlay, the same field that the play-record
				// reply updates.
				Singleton<World>.Instance.arcadeInfo.countPlay = (int)((long)dayRewardData["count"]);

				Singleton<World>.Instance.arcadeInfo.weaponType = (int)((long)dicData["weapon"]);
			}
		}
	}

	public void SendServiceInit()
	{
		Debug.Log("SendServiceInit");
		StartCoroutine(GameAPIGet_Service());
	}

	/// <summary>
	/// Called from Start. It configures the update gate, service block, ad networks,
	/// cross-promotion and banners, and then makes sure authentication has been attempted.
	/// </summary>
	private IEnumerator GameAPIGet_Service()
	{	
		string _language = I2.Loc.LocalizationManager.CurrentLanguage;
		// Used when the current localisation language matches none of the names below. For
		// example, "Italian" is sent as "ko_KR".
		string _language_code = "ko_KR";
		if(_language == "Korean")
			_language_code = "ko_KR";
		else if(_language == "English")
			_language_code = "en_US";
		else if(_language == "Chinese")
			_language_code = "zh_CN";
		else if(_language == "Taiwan")
			_language_code = "zh_TW";
		else if(_language == "Japanese")
			_language_code = "ja_JP";
		else if(_language == "Spanish")
			_language_code = "es-ES";
		else if(_language == "Portuguese")
			_language_code = "pt-PT";
		else if(_language == "German")
			_language_code = "de-DE";
		else if(_language == "French")
			_language_code = "fr-FR";
		else if(_language == "Russian")
			_language_code = "ru-RU";


		// Unsigned GET. The language code and build number let the server choose localised content
		// and decide whether an update is forced.
		String url = string.Format("https://game-api.nanoo.so/headshot/v1/service/init?key={0}&language={1}&platform={2}&build_number={3}", API_SERVICE_KEY, _language_code, strPlatform, versionCode);
		Debug.Log(url);
		using (UnityWebRequest www = UnityWebRequest.Get(url))
		{
			yield return www.Send();

			if (www.isError)
			{
				Debug.Log(www.error);
			}
			else
			{
				string result = www.downloadHandler.text;
				serviceInfoJson = JsonMapper.ToObject(result);
				Debug.Log(result);

				// Any status other than "ok" leaves serviceInfo and listBanner untouched, but the
				// login check at the end still runs.
				if((string)serviceInfoJson["status"] == "ok")
				{				
					serviceInfo.bForceUpdate = (bool)serviceInfoJson["update"];
					if(serviceInfo.bForceUpdate)
					{
						if(CtrTitle.instance != null)
							CtrTitle.instance.objUpdateCheck.SetActive(true);
					}

					serviceInfo.bBlockService = (bool)serviceInfoJson["block"];

					LitJson.JsonData adData = serviceInfoJson["ad"];
					LitJson.JsonData unityads = adData["unityads"];
					Debug.Log(unityads["service"].ToString());
					serviceInfo.bEnableAds_01 = (bool)unityads["service"];
					serviceInfo.rateAds_01 = (int)unityads["percent"];
					// A percent of 0 turns the network off even when its service flag is true. The
					// same rule holds for all three ad networks.
					if(serviceInfo.rateAds_01 == 0)
						serviceInfo.bEnableAds_01 = false;

					LitJson.JsonData adcolony = adData["adcolony"];
					serviceInfo.bEnableAds_02 = (bool)adcolony["service"];
					serviceInfo.rateAds_02 = (int)adcolony["percent"];
					if(serviceInfo.rateAds_02 == 0)
						serviceInfo.bEnableAds_02 = false;

					LitJson.JsonData applovin = adData["applovin"];
					serviceInfo.bEnableAds_03 = (bool)applovin["service"];
					serviceInfo.rateAds_03 = (int)applovin["percent"];
					if(serviceInfo.rateAds_03 == 0)
						serviceInfo.bEnableAds_03 = false;

					LitJson.JsonData crosspromotion = serviceInfoJson["crosspromotion"];
					// A null cross-promotion entry turns the feature off. Otherwise both store
					// links, the image URL and the image size are copied.
					if(crosspromotion == null)
					{
						Debug.Log("crosspromotion = null");
						serviceInfo.bCrossProm = false;
					}
					else
					{
						serviceInfo.bCrossProm = true;
						serviceInfo.cross_Link_aos = (string)crosspromotion["aos_link"];
						serviceInfo.cross_Link_ios = (string)crosspromotion["ios_link"];
						serviceInfo.url = (string)crosspromotion["image"];
						serviceInfo.width = (int)crosspromotion["image_width"];
						serviceInfo.height = (int)crosspromotion["image_height"];

						Debug.Log("crosspromotion success");
					}

					LitJson.JsonData banner = serviceInfoJson["banner"];
					// Each banner entry becomes one BannerData appended to listBanner, which is
					// not cleared here.
					int bannerCount = banner.Count;
					for(int i = 0; i < bannerCount; i++)
					{
						listBanner.Add(new BannerData(banner[i]["title"].ToString(), banner[i]["url"].ToString(), banner[i]["image"].ToString(),
							(int)banner[i]["image_width"], (int)banner[i]["image_height"]));
					}
				}
			}

			// Placed outside the error check, so authentication is retried after a failed request
			// as well as after a successful one.
			if(!loginSuccessful)
				AuthenticateUser();
		}
	}

	/// <summary>
	/// Sets the flag before sending, so this reward goes out at most once while the flag stays set.
	/// </summary>
	public void SendReward_DailyMsg()
	{
		if(PlayerPrefs2.GetBool("bInviteMsg_Daily"))
			return;

		PlayerPrefs2.SetBool("bInviteMsg_Daily", true);
		Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "30", false);
		Singleton<MgrNetwork>.Instance.SendGiftItem("S_BULLET", 30, 10, "미션 보상 아이템");			
	}
		
	public void StartSendPack01()
	{
		StartCoroutine(CoSendPack01());
	}

	/// <summary>
	/// Each pack sends three separate gifts, 0.5 seconds apart, so they arrive as three gift-box
	/// entries.
	/// </summary>
	private IEnumerator CoSendPack01()
	{
		SendGiftItem("S_BULLET", 1000, 10, "스타터 패키지");						
		yield return new WaitForSeconds(0.5f);
		SendGiftItem("MATERIALS", 5000, 10, "스타터 패키지");						
		yield return new WaitForSeconds(0.5f);
		SendGiftItem("BOTTLE_CAPS", 500, 10, "스타터 패키지");
	}

	public void StartSendPack02()
	{
		StartCoroutine(CoSendPack02());
	}

	private IEnumerator CoSendPack02()
	{
		SendGiftItem("SURVIVOR_RANDOM_SS", 1, 10, "생존자 패키지");
		yield return new WaitForSeconds(0.5f);
		SendGiftItem("S_BULLET", 2000, 10, "생존자 패키지");
		yield return new WaitForSeconds(0.5f);
		SendGiftItem("MATERIALS", 10000, 10, "생존자 패키지");
	}

	public void StartSendPack03()
	{
		StartCoroutine(CoSendPack03());
	}

	private IEnumerator CoSendPack03()
	{
		SendGiftItem("MATERIALS", 1000, 10, "스페셜 보급품");
		yield return new WaitForSeconds(0.5f);
		SendGiftItem("BOTTLE_CAPS", 50, 10, "스페셜 보급품");
		yield return new WaitForSeconds(0.5f);
		SendGiftItem("BARBED_WIRE", 30, 10, "스페셜 보급품");
	}

	/// <summary>
	/// Delivers a completed in-app purchase by product id. It adds VIP points, records the purchase
	/// state, sends or grants the items, saves, and then reopens the store view chosen by bStore,
	/// unless a spin was started.
	/// </summary>
	public void SetProductItem(string _product_id)
	{
		bool bStore = false;
		bool bSpin = false;

		// Products that set bStore reopen the default store. The rest reopen store page 3 through
		// OpenStore(3, false).
		if(_product_id == "first_purchase_pack_2_tier2")
		{
			Singleton<World>.Instance.pointVip += 20;
			bStore = true;
			Singleton<MgrData>.Instance.stateProductId1 = 1;
					
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "1000", false);
			SendGiftItem("S_BULLET", 1000, 10, "첫 구매 패키지");
		}
		else if(_product_id == "starter_pack_tier10")
		{
			Singleton<World>.Instance.pointVip += 100;
			bStore = true;
			Singleton<MgrData>.Instance.stateProductId2 = 1;
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("스타터 패키지 구매 완료"), false);
			StartCoroutine(CoSendPack01());

			if(popupEvent != null)
				popupEvent.SetData();
		}
		else if(_product_id == "survivor_pack_tier25")
		{
			Singleton<World>.Instance.pointVip += 250;
			bStore = true;
			Singleton<MgrData>.Instance.stateProductId3 = 1;
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("생존자 패키지 구매 완료"), false);
			StartCoroutine(CoSendPack02());
			
			if(popupEvent != null)
				popupEvent.SetData();
		}
		else if(_product_id == "special_supply_pack_tier1")
		{
			Singleton<World>.Instance.pointVip += 10;
			bStore = true;
			Singleton<MgrData>.Instance.stateProductId5 = 1;
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("스페셜보급품 구매 완료"), false);
			StartCoroutine(CoSendPack03());
		}
		else if(_product_id == "s_bullet_pack_tier60")
		{
			// Bullet packs with a stateProductId set it to 1. The plain bullet products below
			// grant points and bullets but record no per-product state.
			Singleton<World>.Instance.pointVip += 1000;
			Singleton<MgrData>.Instance.stateProductId6 = 1;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "20000", false);
			SendGiftItem("S_BULLET", 20000, 10, "상점");
		}
		else if(_product_id == "s_bullet_pack_tier50")
		{
			Singleton<World>.Instance.pointVip += 500;
			Singleton<MgrData>.Instance.stateProductId7 = 1;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "10000", false);
			SendGiftItem("S_BULLET", 10000, 10, "상점");
		}
		else if(_product_id == "s_bullet_pack_tier20")
		{
			Singleton<World>.Instance.pointVip += 400;
			Singleton<MgrData>.Instance.stateProductId8 = 1;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "4000", false);
			SendGiftItem("S_BULLET", 4000, 10, "상점");
		}
		else if(_product_id == "s_bullet_pack_tier10")
		{
			Singleton<World>.Instance.pointVip += 100;
			Singleton<MgrData>.Instance.stateProductId9 = 1;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "2000", false);
			SendGiftItem("S_BULLET", 2000, 10, "상점");
		}
		else if(_product_id == "s_bullet_pack_tier5")
		{
			Singleton<World>.Instance.pointVip += 50;
			Singleton<MgrData>.Instance.stateProductId10 = 1;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "1000", false);
			SendGiftItem("S_BULLET", 1000, 10, "상점");
		}
		else if(_product_id == "s_bullet_pack_tier2")
		{
			Singleton<World>.Instance.pointVip += 20;
			Singleton<MgrData>.Instance.stateProductId11 = 1;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "400", false);
			SendGiftItem("S_BULLET", 400, 10, "상점");
		}
		else if(_product_id == "s_bullet_tier60")
		{
			Singleton<World>.Instance.pointVip += 1000;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "12500", false);
			SendGiftItem("S_BULLET", 12500, 10, "상점");
		}
		else if(_product_id == "s_bullet_tier50")
		{
			Singleton<World>.Instance.pointVip += 500;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "6000", false);
			SendGiftItem("S_BULLET", 6000, 10, "상점");
		}
		else if(_product_id == "s_bullet_tier20")
		{
			Singleton<World>.Instance.pointVip += 200;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "2300", false);
			SendGiftItem("S_BULLET", 2300, 10, "상점");
		}
		else if(_product_id == "s_bullet_tier10")
		{
			Singleton<World>.Instance.pointVip += 100;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "1100", false);
			SendGiftItem("S_BULLET", 1100, 10, "상점");
		}
		else if(_product_id == "s_bullet_tier5")
		{
			Singleton<World>.Instance.pointVip += 50;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "525", false);
			SendGiftItem("S_BULLET", 525, 10, "상점");
		}
		else if(_product_id == "s_bullet_tier2")
		{
			Singleton<World>.Instance.pointVip += 20;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "200", false);
			SendGiftItem("S_BULLET", 200, 10, "상점");
		}
		else if(_product_id == "premium_spin_tier2")
		{
			// Calls LobbyController.instance without a null check and starts the spin at once.
			// bSpin then keeps the tail from reopening the store over it.
			Singleton<World>.Instance.pointVip += 20;
			LobbyController.instance.objSpinFree.SetActive(false);
			LobbyController.instance.objSpinSpecail.SetActive(true);
			LobbyController.instance.objSpinSpecail.GetComponent<PanelSpin>().StartSpinFromPurchase();
			bSpin = true;
		}
		else if(_product_id == "exp_x5_tier1")
		{
			Singleton<World>.Instance.pointVip += 10;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("생존자 경험치 Exp {[value01]}배를 선물함으로 보냈습니다.", "5", false);
			SendGiftItem("EXP_X5", 20, 10, "상점");
		}
		else if(_product_id == "s_bullet_30days_tier10")
		{
			// Grants only VIP points and a toast here; no gift is sent for this product in this
			// method.
			Singleton<World>.Instance.pointVip += 100;
			bStore = true;
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("30일 보급 패키지 구매 완료"), false);
		}
		else if(_product_id == "vaccine_10_tier1")
		{
			// Adds 10 serums and at once spends 1 to cure the current survivor, so the net gain is
			// 9. It then advances the survival day and reloads the lobby scene.
			Singleton<World>.Instance.pointVip += 10;

			Singleton<SoundManager>.Instance.PlayEffect("sfx_swap");
			Singleton<World>.Instance.countSerum += 10;
			Singleton<World>.Instance.countSerum--;
			Singleton<World>.Instance.groupInfo.AddCountUseSerum(); 
			Singleton<World>.Instance.currentPlayerInfo.stateSerum = 0;

			Singleton<GameManager>.Instance.BottomToast(I2.Loc.ScriptLocalization.Get("생존자가 치료되었습니다."));
			Singleton<World>.Instance.IncreaseSurvialDay();
			Singleton<World>.Instance.LoadScene("Lobby Main");
		}

		// Runs for every product id, unknown ones included. The purchase flag and both save files
		// are written before any UI change.
		Singleton<MgrData>.Instance.stateBuyProduct = 1;
		Singleton<World>.Instance.SaveData();
		Singleton<MgrData>.Instance.SaveData_InAppPurchase();

		// A spin purchase has already opened the spin panel, so the store is reopened only for
		// other products.
		if(!bSpin)
		{	
			if(LobbyController.instance != null)
			{
				LobbyController.instance.loadingProcess.EndLoadingProgress();
				if(bStore)
					LobbyController.instance.OpenStore();
				else
					LobbyController.instance.OpenStore(3, false);
			}
		}
	}

	/// <summary>
	/// If sign-in has not succeeded, authenticates first and re-enters this method from the
	/// callback. On failure the user sees the save-failure toast.
	/// </summary>
	public void Nanoo_SaveData()
	{
		if(!loginSuccessful)
		{
			AuthenticateUser_StorageData(true);
			return;			
		}

		// Cloud storage is keyed by the platform account id, not by the local UUID. That UUID is
		// stored inside the payload instead.
		storageBox.SetUUID(Social.localUser.id);

		if(LobbyController.instance != null)
			LobbyController.instance.loadingProcess.StartLoadingProgress(10f);

		// Every manager writes its JSON to PlayerPrefs first, so the reads below pick up the
		// current state. A missing key yields the literal "empty".
		Singleton<World>.Instance.SaveData();
		Singleton<MgrData>.Instance.SaveData_Map();
		Singleton<MgrData>.Instance.SaveData_InAppPurchase();
		Singleton<MgrData>.Instance.SaveData_Friend();
		Singleton<MgrMission>.Instance.SaveData_Mission();
		Singleton<MgrTutorial>.Instance.SaveData_Tutorial();

		string jsonString = PlayerPrefs.GetString("jsonString", "empty");
		string jsonString_InAppPurchase = PlayerPrefs.GetString("jsonString_InAppPurchase", "empty");
		string jsonString_Map = PlayerPrefs.GetString("jsonString_Map", "empty");
		string jsonString_Mission = PlayerPrefs.GetString("jsonString_Mission", "empty");
		string jsonString_Tutorial = PlayerPrefs.GetString("jsonString_Tutorial", "empty");
		string jsonString_Friend = PlayerPrefs.GetString("jsonString_Friend", "empty");
		
		// Turns every "&quot;" entity back into a literal double quote before upload, so the
		// stored strings are plain JSON text.
		jsonString = jsonString.Replace("&quot;" , "\"");
		jsonString_InAppPurchase = jsonString_InAppPurchase.Replace("&quot;" , "\"");
		jsonString_Map = jsonString_Map.Replace("&quot;" , "\"");
		jsonString_Mission = jsonString_Mission.Replace("&quot;" , "\"");
		jsonString_Tutorial = jsonString_Tutorial.Replace("&quot;" , "\"");
		jsonString_Friend = jsonString_Friend.Replace("&quot;" , "\"");

		// Clearing first means the upload holds exactly these seven keys.
		storageBox.ClearData();
		storageBox.SetData("jsonString", jsonString);
		Debug.Log("jsonString Main " + jsonString);
		storageBox.SetData("jsonString_InAppPurchase", jsonString_InAppPurchase);
		storageBox.SetData("jsonString_Map", jsonString_Map);
		storageBox.SetData("jsonString_Mission", jsonString_Mission);
		storageBox.SetData("jsonString_Tutorial", jsonString_Tutorial);
		storageBox.SetData("jsonString_Friend", jsonString_Friend);
		storageBox.SetData("UUID", UUID);

		// The delegate is reassigned on every save or load, so only the most recent request's
		// handler receives the storage reply.
		storageBox.OnReceiveDelegate = SaveDelegate;
		storageBox.Save();
	}

	/// <summary>
	/// On "success" it records that a save exists and hides the save reminder. Either way the
	/// loading bar is closed.
	/// </summary>
	void SaveDelegate(Dictionary<string, object> dic) 
	{
		Debug.Log(dic["status"]);

		string status = (string)dic["status"];
		if (status == "success") 			
		{
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("저장 완료"), false);
			PlayerPrefs2.SetBool("bSaveData", true);
			if(MgrNewItems.Instance != null)
				MgrNewItems.Instance.objHidden_Setting_Save.SetActive(false);
		}
		else
		{
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("저장 실패 안내"), false);
		}
		
		if(LobbyController.instance != null)
			LobbyController.instance.loadingProcess.EndLoadingProgress();
	}

	/// <summary>
	/// Mirrors Nanoo_SaveData: it signs in first if needed and uses the same account-id storage
	/// key.
	/// </summary>
	public void Nanoo_LoadData()
	{
		if(!loginSuccessful)
		{
			AuthenticateUser_StorageData(false);
			return;			
		}
		
		storageBox.SetUUID(Social.localUser.id);

		if(LobbyController.instance != null)
			LobbyController.instance.loadingProcess.StartLoadingProgress(10f);

		storageBox.OnReceiveDelegate = LoadDelegate;
		storageBox.Load();
	}

	/// <summary>
	/// On success it restores every section and then restarts from StartScene. On failure local
	/// data is left untouched and only a toast is shown.
	/// </summary>
	void LoadDelegate(Dictionary<string, object> dic) 
	{
		Debug.Log(dic["status"]);		

		string status = (string)dic["status"];
		if (status == "success") 			
		{
			string jsonString = (string)dic["jsonString"];
			Debug.Log("jsonString Main " + jsonString);

			string jsonString_InAppPurchase = (string)dic["jsonString_InAppPurchase"];
			Debug.Log("jsonString_InAppPurchase  " + jsonString_InAppPurchase);

			string jsonString_Map = (string)dic["jsonString_Map"];

			string jsonString_Mission = (string)dic["jsonString_Mission"];
			Debug.Log("jsonString_Mission  " + jsonString_Mission);

			string jsonString_Tutorial = (string)dic["jsonString_Tutorial"];
			Debug.Log("jsonString_Tutorial  " + jsonString_Tutorial);

			string jsonString_Friend = (string)dic["jsonString_Friend"];
			Debug.Log("jsonString_Friend  " + jsonString_Friend);

			// The stored UUID replaces the local one and is persisted, so gift-box and arcade
			// calls use the saved player's identity. SetInfo and Init pass it to the services.
			UUID = (string)dic["UUID"];
			PlayerPrefs.SetString("UUID", UUID);
			Debug.Log("UUID  " + UUID);

			SetInfo();
			playNanoo.Init();

			// Each section is written to the same PlayerPrefs key the save path read from,
			// immediately before its manager's load call. Missions are re-initialised before their
			// saved data is loaded.
			PlayerPrefs.SetString("jsonString", jsonString);
			Singleton<World>.Instance.bLoadData = false;
			Singleton<World>.Instance.LoadData();
			
			PlayerPrefs.SetString("jsonString_InAppPurchase", jsonString_InAppPurchase);
			Singleton<MgrData>.Instance.LoadData_InAppPurchase();

			PlayerPrefs.SetString("jsonString_Map", jsonString_Map);
			Singleton<MgrData>.Instance.LoadData_Map();

			PlayerPrefs.SetString("jsonString_Mission", jsonString_Mission);
			Singleton<MgrMission>.Instance.InitMissionInfo();
			Singleton<MgrMission>.Instance.LoadData_Mission();

			PlayerPrefs.SetString("jsonString_Tutorial", jsonString_Tutorial);
			Singleton<MgrTutorial>.Instance.LoadData_Tutorial();

			PlayerPrefs.SetString("jsonString_Friend", jsonString_Friend);
			Singleton<MgrData>.Instance.LoadData_Friend();

			// Re-initialises World and MgrTime and clears World.bStart before StartScene is
			// reloaded.
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("불러오기 성공! 게임을 재실행합니다."), false);
			Singleton<World>.Instance.InitData();
			Singleton<MgrTime>.Instance.InitData();
			
			Singleton<World>.Instance.bStart = false;
			StartCoroutine(LoadStartSceneCo());
		}
		else
		{
			Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("불러오기를 실패했습니다. 고객센터에 문의해 주세요."), false);
		}
		
		if(LobbyController.instance != null)
			LobbyController.instance.loadingProcess.EndLoadingProgress();
	}

	/// <summary>
	/// The one-second delay leaves the success toast on screen before the scene changes.
	/// </summary>
	private IEnumerator LoadStartSceneCo()
	{
		yield return new WaitForSeconds(1);
		Singleton<World>.Instance.LoadScene("StartScene");
	}

	/// <summary>
	/// Used only when a save or load is requested while signed out. The flag decides which of the
	/// two operations the success callback retries.
	/// </summary>
	private void AuthenticateUser_StorageData(bool _bSaveData)
	{
		Debug.Log("AuthenticateUser_StorageData ");
		Social.localUser.Authenticate((bool success) => {
			if (success) 
			{
				loginSuccessful = true;
				Debug.Log("success");
				string logMesg = "Username: " + Social.localUser.userName +
					"\nUser ID: " + Social.localUser.id +
					"\nIsUnderage: " + Social.localUser.underage;
				Debug.Log(logMesg);
				Debug.Log("userName " + Social.localUser.userName);
				Debug.Log("id " + Social.localUser.id);
				Debug.Log("success"); 

				// loginSuccessful is already true here, so the re-entered method goes straight to
				// the storage call and cannot loop back into this one.
				if(_bSaveData)
					Nanoo_SaveData();
				else
					Nanoo_LoadData();
				
			} 
			else 
			{
				Debug.Log("unsuccessful");

				if(_bSaveData)
				{
					Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("저장 실패 안내"), false);
				}
				else
				{
					Singleton<GameManager>.Instance.MiddleToast(I2.Loc.ScriptLocalization.Get("불러오기를 실패했습니다. 고객센터에 문의해 주세요."), false);
				}
			}
		});
	}
}
