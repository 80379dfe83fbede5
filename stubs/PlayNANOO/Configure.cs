// Stands in for the PlayNANOO SDK's status strings, reply delegate and reply handler component.
using System.Collections.Generic;
using UnityEngine;

namespace PlayNANOO
{
    public delegate void PlayNANOODelegate(Dictionary<string, object> dictionary);

    public static class Configure
    {
        public static readonly string MSG_SUCCESS = "success";
        public static readonly string MSG_ERROR = "error";
        public static readonly string MSG_INTERNET = "Please check your internet connection";
    }

    // Each reply goes to the delegate assigned here at the moment the reply arrives.
    public class EventHandler : MonoBehaviour
    {
        public PlayNANOODelegate OnInitDelegate;
        public PlayNANOODelegate OnForumThreadDelegate;
        public PlayNANOODelegate OnReceiptDelegate;
        public PlayNANOODelegate OnCouponCheckDelegate;
        public PlayNANOODelegate OnPostboxItemDelegate;
        public PlayNANOODelegate OnPostboxItemUseDelegate;
        public PlayNANOODelegate OnPostboxItemSendDelegate;
        public PlayNANOODelegate OnPostboxFriendItemSendDelegate;
    }
}
