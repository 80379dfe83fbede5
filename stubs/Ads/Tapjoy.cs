// Stands in for the Tapjoy SDK (TapjoyUnity.Tapjoy): remembers the connection and user id it was given.
using UnityEngine;

namespace TapjoyUnity
{
    public sealed class Tapjoy
    {
        static string _userId;

        public static bool IsConnected { get; private set; }

        public static void Connect()
        {
            IsConnected = true;
            Debug.Log("Tapjoy: connected");
        }

        public static void SetUserID(string userId)
        {
            _userId = userId;
            Debug.Log("Tapjoy: user id " + _userId);
        }
    }
}
