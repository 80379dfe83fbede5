// Stands in for the PlayNANOO SDK's Plugin component and its service: postbox, coupons, forum threads and receipt verification, in process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;

namespace PlayNANOO
{
    public class Plugin : MonoBehaviour
    {
        class PostItem
        {
            public string Uid;
            public string ItemCode;
            public int ItemCount;
            public DateTime Expire;
            public string Message;
        }

        // The service's state, shared by every Plugin: postboxes by player UUID, and coupons used as "UUID\ncode".
        static readonly Dictionary<string, List<PostItem>> _postboxes = new Dictionary<string, List<PostItem>>();
        static readonly HashSet<string> _usedCoupons = new HashSet<string>();

        string _uuid;
        string _nickname;
        string _helpKey;
        string _helpValue;

        public void SetInfo(string uuid, string nickname, int versionCode)
        {
            _uuid = uuid;
            _nickname = nickname;
            Debug.Log("PlayNANOO: player " + uuid + " '" + nickname + "' version " + versionCode);
        }

        // Succeeds once SetInfo has named the player.
        public void Init(bool isSaveID)
        {
            Debug.Log("PlayNANOO: init (save id " + isSaveID + ")");
            Reply((EventHandler h) => { return h.OnInitDelegate; }, Status(_uuid == null ? Configure.MSG_ERROR : Configure.MSG_SUCCESS));
        }

        /// <summary>
        /// OpenForum, OpenForumView, OpenScreenshot and OpenHelp only write a log line here, where
        /// the PlayNANOO SDK opens its own screens.
        /// </summary>
        public void OpenForum()
        {
            Debug.Log("PlayNANOO: would open the forum for '" + _nickname + "'");
        }

        public void OpenForumView(string url)
        {
            Debug.Log("PlayNANOO: would open the forum page " + url);
        }

        public void OpenScreenshot()
        {
            Debug.Log("PlayNANOO: would open the screenshot share");
        }

        public void SetHelpOptional(string key, string value)
        {
            _helpKey = key;
            _helpValue = value;
        }

        public void OpenHelp()
        {
            Debug.Log("PlayNANOO: would open help for " + _uuid + " with prompts '" + _helpKey + "' / '" + _helpValue + "'");
        }

        // Answers "thread": up to limit threads of that section and language from PlayNANOO/nanoo_forum.json.
        public void ForumThread(string language, string section, short limit)
        {
            JSONNode all = JSONNode.Parse(ReadData("nanoo_forum.json"));
            JSONNode sectionNode = all[section];
            JSONNode source = sectionNode == null ? null : sectionNode[language];
            JSONArray thread = new JSONArray();
            for (int i = 0; source != null && i < source.Count && i < limit; i++)
            {
                thread.Add(source[i]);
            }
            Dictionary<string, object> dic = Status(Configure.MSG_SUCCESS);
            dic["thread"] = thread;
            Reply((EventHandler h) => { return h.OnForumThreadDelegate; }, dic);
        }

        // Succeeds once for the receipt of a purchase the store completed as paid, with that product and signature.
        public void ReceiptVerification(string productID, string purchase, string signature, string sku)
        {
            Dictionary<string, object> dic = Status(Configure.MSG_ERROR);
            Dictionary<string, object> receipt = Json.Deserialize(purchase) as Dictionary<string, object>;
            Dictionary<string, object> payload = Json.Deserialize(Field(receipt, "Payload") as string) as Dictionary<string, object>;
            Dictionary<string, object> google = Json.Deserialize(Field(payload, "json") as string) as Dictionary<string, object>;
            if (google != null && productID == Field(google, "productId") as string && signature == Field(payload, "signature") as string
                && UnityPurchasing.RedeemPaidReceipt(purchase))
            {
                dic = Status(Configure.MSG_SUCCESS);
                dic["package"] = google["packageName"];
                dic["product_id"] = google["productId"];
                dic["order_id"] = google["orderId"];
            }
            Debug.Log("PlayNANOO: receipt for " + productID + ": " + dic["status"]);
            Reply((EventHandler h) => { return h.OnReceiptDelegate; }, dic);
        }

        // Coupons come from PlayNANOO/nanoo_coupons.json; each is usable once per player.
        public void CouponCheck(string code)
        {
            Dictionary<string, object> coupons = (Dictionary<string, object>)Json.Deserialize(ReadData("nanoo_coupons.json"));
            Dictionary<string, object> dic = Status(Configure.MSG_ERROR);
            object coupon;
            if (_uuid != null && code != null && coupons.TryGetValue(code, out coupon) && _usedCoupons.Add(_uuid + "\n" + code))
            {
                Dictionary<string, object> item = (Dictionary<string, object>)coupon;
                dic = Status(Configure.MSG_SUCCESS);
                dic["item_code"] = item["item_code"];
                dic["item_count"] = (int)(long)item["item_count"];
            }
            Reply((EventHandler h) => { return h.OnCouponCheckDelegate; }, dic);
        }

        public void PostboxItem()
        {
            Dictionary<string, object> dic = Status(_uuid == null ? Configure.MSG_ERROR : Configure.MSG_SUCCESS);
            if (_uuid != null)
            {
                ArrayList items = new ArrayList();
                foreach (PostItem post in Box(_uuid))
                {
                    Dictionary<string, object> item = new Dictionary<string, object>();
                    item["uid"] = post.Uid;
                    item["item_code"] = post.ItemCode;
                    item["item_count"] = post.ItemCount;
                    item["expire_sec"] = (int)(post.Expire - DateTime.UtcNow).TotalSeconds;
                    item["message"] = post.Message;
                    items.Add(item);
                }
                dic["item"] = items;
            }
            Reply((EventHandler h) => { return h.OnPostboxItemDelegate; }, dic);
        }

        // Takes the item out of the player's box and answers its code and count; an unknown uid is an error.
        public void PostboxItemUse(string itemID)
        {
            Dictionary<string, object> dic = Status(Configure.MSG_ERROR);
            PostItem post = _uuid == null ? null : Box(_uuid).Find((PostItem p) => { return p.Uid == itemID; });
            if (post != null)
            {
                Box(_uuid).Remove(post);
                dic = Status(Configure.MSG_SUCCESS);
                dic["item_code"] = post.ItemCode;
                dic["item_count"] = post.ItemCount;
            }
            Reply((EventHandler h) => { return h.OnPostboxItemUseDelegate; }, dic);
        }

        public void PostboxItemSend(string itemCode, int itemCount, short itemExpireDay, string itemMessage)
        {
            Reply((EventHandler h) => { return h.OnPostboxItemSendDelegate; }, Send(_uuid, itemCode, itemCount, itemExpireDay, itemMessage));
        }

        public void PostboxFriendItemSend(string friendUUID, string itemCode, int itemCount, short itemExpireDay, string itemMessage)
        {
            Reply((EventHandler h) => { return h.OnPostboxFriendItemSendDelegate; }, Send(friendUUID, itemCode, itemCount, itemExpireDay, itemMessage));
        }

        static Dictionary<string, object> Send(string uuid, string itemCode, int itemCount, short itemExpireDay, string itemMessage)
        {
            if (string.IsNullOrEmpty(uuid))
            {
                return Status(Configure.MSG_ERROR);
            }
            PostItem post = new PostItem();
            post.Uid = Guid.NewGuid().ToString("N");
            post.ItemCode = itemCode;
            post.ItemCount = itemCount;
            post.Expire = DateTime.UtcNow.AddDays(itemExpireDay);
            post.Message = itemMessage;
            Box(uuid).Add(post);
            Debug.Log("PlayNANOO: postbox of " + uuid + " gets " + itemCount + " " + itemCode);
            return Status(Configure.MSG_SUCCESS);
        }

        // The player's postbox, without expired items.
        static List<PostItem> Box(string uuid)
        {
            List<PostItem> box;
            if (!_postboxes.TryGetValue(uuid, out box))
            {
                box = new List<PostItem>();
                _postboxes[uuid] = box;
            }
            box.RemoveAll((PostItem p) => { return p.Expire <= DateTime.UtcNow; });
            return box;
        }

        static object Field(Dictionary<string, object> dic, string key)
        {
            object value;
            return dic != null && dic.TryGetValue(key, out value) ? value : null;
        }

        static Dictionary<string, object> Status(string status)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["status"] = status;
            return dic;
        }

        static string ReadData(string fileName)
        {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayNANOO", fileName));
        }

        // The reply arrives on a later frame, through the handler's delegate as assigned at that moment.
        void Reply(Func<EventHandler, PlayNANOODelegate> pick, Dictionary<string, object> dic)
        {
            StartCoroutine(Deliver(pick, dic));
        }

        IEnumerator Deliver(Func<EventHandler, PlayNANOODelegate> pick, Dictionary<string, object> dic)
        {
            yield return null;
            EventHandler handler = GetComponent<EventHandler>();
            PlayNANOODelegate callback = handler == null ? null : pick(handler);
            if (callback != null)
            {
                callback(dic);
            }
        }
    }
}
