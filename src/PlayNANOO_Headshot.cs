/*
 * Wraps a plugin component and its event handler, both taken from the same persistent GameObject,
 * to drive forum, help, receipt, coupon and postbox features. Each public request first points the
 * matching handler delegate at a private callback and then calls the plugin, so a new request of
 * the same kind replaces the earlier delegate. Callbacks compare the response's "status" entry
 * against Configure's success, error and internet codes, then fill MgrNetwork lists, grant items
 * or open panels. The receipt and coupon callbacks also end LobbyController's loading progress.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using PlayNANOO;
using System;
using System.Collections.Generic;

using I2.Loc;



public class PlayNANOO_Headshot : MonoBehaviour
{
    public MgrNetwork mgrNetwork;

	public Plugin _playNANOO;
	public PlayNANOO.EventHandler _playNANOOHandler;
	
	/// <summary>
	/// Keeps this object alive across scene loads. Both components must sit on this same
	/// GameObject, or the later calls that use them will hit null fields.
	/// </summary>
	void Awake () {
		DontDestroyOnLoad (gameObject);
		
		_playNANOO = GetComponent<PlayNANOO.Plugin>();
		_playNANOOHandler = GetComponent<PlayNANOO.EventHandler>();
	}

    public void SetInfo(string _id, string _name, int _version)
    {
        Debug.Log("SetInfo _id " + _id);
        // When the plugin component is missing, the info is not passed on and nothing else reports
        // it.
        if (_playNANOO != null) {
			_playNANOO.SetInfo (_id, _name, _version);
		}   
        
    }

	public void OpenForum ()
    {    
        _playNANOO.OpenForum();
    }

    public void OpenForumView (string _url)
    {   
        _playNANOO.OpenForumView(_url);
    }

    public void OpenScreenshot ()
    {   
        _playNANOO.OpenScreenshot();
    }

    public void OpenHelp ()
    {
        string _itemKeyOptionalMessage = "Please enter item key value.";
        string _itemValueOptionalMessage = "Please enter item value.";
        // The two prompt texts are handed to the plugin before the help screen opens, so that they
        // apply to that screen.
        _playNANOO.SetHelpOptional (_itemKeyOptionalMessage, _itemValueOptionalMessage);
        _playNANOO.OpenHelp();
    }

    public void Init()
    {
        // The delegate is assigned before Init so that the init result reaches OnInit.
        _playNANOOHandler.OnInitDelegate = OnInit;
        _playNANOO.Init(true);
    }

    void OnInit(Dictionary<string, object> dic)
    {
        if (dic ["status"].Equals (Configure.MSG_SUCCESS)) {

		} else if (dic ["status"].Equals (Configure.MSG_ERROR)) {

        } else if (dic ["status"].Equals (Configure.MSG_INTERNET)) {

		}
    }

    public void ForumThread()
    {
        // Maps the localization language name to a locale code for the forum query; any name not
        // listed here, such as an unexpected language, keeps the default ko_KR. For example,
        // "Taiwan" yields zh_TW.
        string _language = LocalizationManager.CurrentLanguage;

        string _language_code = "ko_KR";

        if (_language == "Korean")
        {
            _language_code = "ko_KR";
        }
        else
        if (_language == "English")
        {
            _language_code = "en_US";
        }
        else
        if (_language == "Chinese")
        {
            _language_code = "zh_CN";
        }
        else
        if (_language == "Taiwan")
        {
            _language_code = "zh_TW";
        }
        else
        if (_language == "Japanese")
        {
            _language_code = "ja_JP";
        }
        else
        if (_language == "Spanish")
        {
            _language_code = "es-ES";
        }
        else
        if (_language == "Portuguese")
        {
            _language_code = "pt-PT";
        }
        else
        if (_language == "German")
        {
            _language_code = "de-DE";
        }
        else
        if (_language == "French")
        {
            _language_code = "fr-FR";
        }
        else
        if (_language == "Russian")
        {
            _language_code = "ru-RU";
        }

        string _id = "sticky";
        // Passes "sticky" as the thread id and 3 as the size to the forum request.
        short nsize = 3;

        Debug.Log("_language_code " + _language_code);

        _playNANOOHandler.OnForumThreadDelegate = OnForumThread;
        _playNANOO.ForumThread(_language_code, _id, nsize);
    }

    void OnForumThread(Dictionary<string, object> dic)
    {
        Debug.Log("OnForumThread ");

        if (dic["status"].Equals(Configure.MSG_SUCCESS))
        {
            Debug.Log("OnForumThread PlayNANOO.Configure.MSG_SUCCESS");

            // The thread list arrives as a SimpleJSON array, unlike the postbox response, which
            // arrives as an ArrayList of dictionaries.
            JSONArray jsonArray = (JSONArray)dic["thread"];

            Debug.Log("OnForumThread jsonArray.Count " + jsonArray.Count);

            // An empty array leaves the previous news list untouched, yet the news panel still
            // opens below.
            if (jsonArray.Count > 0)
            {
                mgrNetwork.listNewsItem.Clear();

                for (int _i = 0; _i < jsonArray.Count; _i++)
                {
                    JSONNode data = jsonArray[_i];

                    string _title = data["title"].Value;
                    string _url = data["url"].Value;

                    Debug.Log(_title);
                    Debug.Log(_url);

                    PostData _postData = new PostData();
                    _postData.title = _title;
                    _postData.url = _url;
                    mgrNetwork.listNewsItem.Add(_postData);
                }



            }

            mgrNetwork.OpenPanelNews();

        }
        else if (dic["status"].Equals(Configure.MSG_ERROR))
        {
            // On error, the lobby canvas is shown again and its data is reloaded instead of
            // opening news.
            LobbyController.instance.canvasLobby.SetActive(true);
            LobbyController.instance.InitData();
        }

        Debug.Log("OnForumThread End");
    }

    public void ReceiptVerificationAOS(string productID, string receipt, string signature, string sku)
    {
        Debug.Log("sku " + sku);

        // The callback is set before the request so the verification result arrives at
        // OnReceiptVerification.
        _playNANOOHandler.OnReceiptDelegate = OnReceiptVerification;
        _playNANOO.ReceiptVerification(productID, receipt, signature, sku);
    }



    void OnReceiptVerification(Dictionary<string, object> dic)
    {
        if (dic["status"].Equals(Configure.MSG_SUCCESS))
        {

            Debug.Log("PlayNANOO.Configure.MSG_ERROR " + Configure.MSG_SUCCESS);
            Debug.Log(string.Format("package=>{0}", dic["package"].ToString()));
            Debug.Log(string.Format("product_id=>{0}", dic["product_id"].ToString()));
            Debug.Log(string.Format("order_id=>{0}", dic["order_id"].ToString()));

            
            // The product is granted through the MgrNetwork singleton rather than the mgrNetwork
            // field.
            Singleton<MgrNetwork>.Instance.SetProductItem(dic["product_id"].ToString());

            // Each of the three known statuses ends the loading progress; a status outside these
            // three leaves it running.
            if (LobbyController.instance != null)
            {
                LobbyController.instance.loadingProcess.EndLoadingProgress();
            }
        }
        else if (dic["status"].Equals(Configure.MSG_ERROR))
        {
            Debug.Log("PlayNANOO.Configure.MSG_ERROR " + Configure.MSG_ERROR);
            if (LobbyController.instance != null)
            {
                LobbyController.instance.loadingProcess.EndLoadingProgress();
            }
        }
        else if (dic["status"].Equals(Configure.MSG_INTERNET))
        {
            Debug.Log("PlayNANOO.Configure.MSG_INTERNET " + Configure.MSG_INTERNET);
            if (LobbyController.instance != null)
            {
                LobbyController.instance.loadingProcess.EndLoadingProgress();
            }
        }
    }



    public void CouponCheck(string _code)
    {
        Debug.Log("CouponCheck " + _code);

        // Routes the coupon result to OnCouponCheck; only the latest assignment receives
        // responses.
        _playNANOOHandler.OnCouponCheckDelegate = OnCouponCheck;
        _playNANOO.CouponCheck(_code);
    }

    void OnCouponCheck(Dictionary<string, object> dic)
    {
        Debug.Log("OnCouponCheck ");
        if (dic["status"].Equals(Configure.MSG_SUCCESS))
        {


            Singleton<SoundManager>.Instance.PlayEffect("common_sfx_tooltip");

            Debug.Log(string.Format("item_code=>{0}", dic["item_code"].ToString()));
            Debug.Log(string.Format("item_count=>{0}", dic["item_count"].ToString()));

            // Known pack codes trigger their own gift sequences and toasts; any other code is
            // granted directly with its item_count at the final else.
            if (dic["item_code"].ToString() == "PRE_ORDER_PACK")
            {
                Singleton<GameManager>.Instance.MiddleToast(ScriptLocalization.Get("깜짝 이벤트 선물이 선물함에 도착!"));
                StartCoroutine(CoSendEventPack01());
            }
			else if (dic["item_code"].ToString() == "FIRST_PURCHASE_PACK") {
				// The value 1000 fills the toast's placeholder and matches the 1000 bullets sent
				// on the next line.
				Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 선물함으로 보냈습니다.", "1000");
				mgrNetwork.SendGiftItem("S_BULLET", 1000, 10, "첫 구매 패키지");
			} else if (dic ["item_code"].ToString () == "STARTER_PACK") {
				Singleton<GameManager>.Instance.MiddleToast(ScriptLocalization.Get("스타터 패키지 구매 완료"));
				mgrNetwork.StartSendPack01 ();
			} else if (dic ["item_code"].ToString () == "SURVIVOR_PACK") {
				Singleton<GameManager>.Instance.MiddleToast(ScriptLocalization.Get("생존자 패키지 구매 완료"));
				mgrNetwork.StartSendPack02 ();
			} else if (dic ["item_code"].ToString () == "SPECIAL_SUPPLY_PACK") {
				Singleton<GameManager>.Instance.MiddleToast(ScriptLocalization.Get("스페셜보급품 구매 완료"));
				mgrNetwork.StartSendPack03 ();
			} else {
                // The unboxing cast needs item_count to be a boxed int; a boxed value of any other
                // numeric type throws InvalidCastException.
                mgrNetwork.GetGiftItem(dic["item_code"].ToString(), (int)dic["item_count"]);
            }
        }
        else if (dic["status"].Equals(Configure.MSG_ERROR))
        {

            Singleton<SoundManager>.Instance.PlayEffect("common_sfx_tooltip_warning");

            Singleton<GameManager>.Instance.BottomWarringToast(ScriptLocalization.Get("존재하지 않는 쿠폰 코드입니다."));
        }
        else if (dic["status"].Equals(Configure.MSG_INTERNET))
        {

        }

        // Runs after every status, so the loading progress ends whether the coupon succeeded or
        // not.
        if (LobbyController.instance != null)
        {
            LobbyController.instance.loadingProcess.EndLoadingProgress();
        }

    }

    /// <summary>
    /// Sends four event gifts half a second apart. Stopping this object's coroutines partway
    /// through leaves the later gifts unsent.
    /// </summary>
    IEnumerator CoSendEventPack01()
    {
        mgrNetwork.SendGiftItem("S_BULLET", 3000, 10, "이벤트 보상");
        yield return new WaitForSeconds(0.5f);

        mgrNetwork.SendGiftItem("MATERIALS", 3000, 10, "이벤트 보상");
        yield return new WaitForSeconds(0.5f);

        mgrNetwork.SendGiftItem("BOTTLE_CAPS", 300, 10, "이벤트 보상");
        yield return new WaitForSeconds(0.5f);

        mgrNetwork.SendGiftItem("SURVIVOR_EVENT_SS", 1, 10, "이벤트 보상");
    }


    public void PostboxItem()
    {
        Debug.Log("PostboxItem");

        _playNANOOHandler.OnPostboxItemDelegate = OnPostboxItem;
        _playNANOO.PostboxItem();
    }

    void OnPostboxItem(Dictionary<string, object> dic)
    {
        Debug.Log("OnPostboxItem");
        if (dic["status"].Equals(Configure.MSG_SUCCESS))
        {
            // Without an "item" key, the previous gift list is kept, but the gift box still opens
            // below.
            if (dic.ContainsKey("item"))
			{
				mgrNetwork.listGiftItem.Clear();

				// Each entry is a dictionary. The casts require uid and item_code to be strings
				// and item_count and expire_sec to be boxed ints.
				ArrayList jsonArray = (ArrayList)dic["item"];
				foreach (Dictionary<string, object> itemObj in jsonArray) {

					GiftBoxData giftBoxData = new GiftBoxData ();
					giftBoxData.uid = (string)itemObj ["uid"];
					giftBoxData.item_code = (string)itemObj ["item_code"];
					giftBoxData.item_count = (int)itemObj ["item_count"];
					giftBoxData.expire_sec = (int)itemObj ["expire_sec"];

					// The indexer is called directly, so the "message" key has to be present even
					// when its value is null; a missing key throws KeyNotFoundException.
					if (itemObj ["message"] != null) {
						giftBoxData.message = (string)itemObj ["message"];
					}
                    else
                    {
                        giftBoxData.message = null;
                    }

					mgrNetwork.listGiftItem.Add (giftBoxData);

					Debug.Log (string.Format ("item_uid=>{0}", itemObj ["uid"].ToString ()));
					Debug.Log (string.Format ("item_code=>{0}", itemObj ["item_code"].ToString ()));
					Debug.Log (string.Format ("item_count=>{0}", itemObj ["item_count"].ToString ()));
					Debug.Log (string.Format ("expire_sec=>{0}", itemObj ["expire_sec"].ToString ()));
					if(itemObj["message"] != null){
						Debug.Log (string.Format ("message=>{0}", itemObj ["message"].ToString ()));
					}

				}

                if(MgrNewItems.Instance != null)
                {
                    // The forced flag is cleared before the check, so the hidden gift box state
                    // comes only from the freshly loaded list.
                    MgrNewItems.Instance.bForceGiftBox = false;
                    MgrNewItems.Instance.Check_Hidden_GiftBox();
                }
            }
            
            mgrNetwork.OpenGiftBox();
            
        }
        else if (dic["status"].Equals(Configure.MSG_ERROR))
        {

        }
        else if (dic["status"].Equals(Configure.MSG_INTERNET))
        {
        }
    }

    public void PostboxItemUse(string _itemUID)
    {
        _playNANOOHandler.OnPostboxItemUseDelegate = OnPostboxItemUse;
        // Consumes the postbox item with this uid; the grant happens in OnPostboxItemUse.
        _playNANOO.PostboxItemUse(_itemUID);
    }


    void OnPostboxItemUse(Dictionary<string, object> dic)
    {
        if (dic["status"].Equals(Configure.MSG_SUCCESS))
        {           
            mgrNetwork.GetGiftItem(dic["item_code"].ToString(), (int)dic["item_count"]);
        }
        else if (dic["status"].Equals(Configure.MSG_ERROR))
        {

        }
        else if (dic["status"].Equals(Configure.MSG_INTERNET))
        {
        }

        // Whatever the status, the gift box reward button is re-enabled and its in-progress flag
        // is cleared, so the player can claim again.
        if (Singleton<MgrNetwork>.Instance.popup_GiftBox != null)
        {
            Singleton<MgrNetwork>.Instance.popup_GiftBox.EnableRewardButton(true);
            Singleton<MgrNetwork>.Instance.popup_GiftBox.bProcessUseItem = false;
        }
    }


    public void PostboxItemSend(string _itemCode, int _itemCount, short _itemExpireDay, string _message = null)
    {
        Debug.Log("PostboxItemSend itemCode " + _itemCode);

        // The delegate is assigned even when the plugin is missing; in that case the send is
        // skipped and only a log line records it.
        _playNANOOHandler.OnPostboxItemSendDelegate = OnPostboxItemSend;

        if (_playNANOO != null)
        {
            Debug.Log("PlayNANOO.Plugin  != null ");
            _playNANOO.PostboxItemSend(_itemCode, _itemCount, _itemExpireDay, _message);
        }
        else
        {
            Debug.Log("PlayNANOO.Plugin null");
        }
    }


    void OnPostboxItemSend(Dictionary<string, object> dic)
    {
        if (dic["status"].Equals(Configure.MSG_SUCCESS))
        {
            Debug.Log("success");

            if (MgrNewItems.Instance != null)
            {
                // After a successful send, the gift box is flagged so the new gift shows up.
                MgrNewItems.Instance.ForceGiftBox();
            }

        }
        else if (dic["status"].Equals(Configure.MSG_ERROR))
        {

        }
        else if (dic["status"].Equals(Configure.MSG_INTERNET))
        {
        }
    }





    public void PostboxFriendItemSend(string _friendUUID, string _itemCode, int _itemCount, short _itemExpireDay, string _message = null)
    {
        _playNANOOHandler.OnPostboxFriendItemSendDelegate = OnPostboxFriendItemSend;
        // Sends an item into the postbox of the friend identified by _friendUUID, with the same
        // count, expiry-day and optional message arguments as PostboxItemSend.
        _playNANOO.PostboxFriendItemSend(_friendUUID, _itemCode, _itemCount, _itemExpireDay, _message);
    }


    void OnPostboxFriendItemSend(Dictionary<string, object> dic)
    {
        // Only a success is logged; no game state changes for any status.
        if (dic["status"].Equals(Configure.MSG_SUCCESS))
        {
            Debug.Log("success");
        }
        else if (dic["status"].Equals(Configure.MSG_ERROR))
        {
        }
        else if (dic["status"].Equals(Configure.MSG_INTERNET))
        {
        }
    }
}
