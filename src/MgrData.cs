using LitJson;
using UnityEngine;

/// <summary>
/// Lobby, map, store and friend state. Each group is saved as a JSON object of int fields under
/// its own PlayerPrefs key; stateStartLobby and stageMode_KillCount last one run only.
/// </summary>
public class MgrData : Singleton<MgrData>
{
    public int stateStartLobby;
    public int stageMode_KillCount;

    // Map
    public int mapIdBoss;

    // InAppPurchase: 1 once that product was bought
    public int stateProductId1;
    public int stateProductId2;
    public int stateProductId3;
    public int stateProductId5;
    public int stateProductId6;
    public int stateProductId7;
    public int stateProductId8;
    public int stateProductId9;
    public int stateProductId10;
    public int stateProductId11;
    public int stateBuyProduct;

    // Friend: gifts sent to friends, up to Constants.TOTALCOUNT_FRIEND_SENDGIFT
    public int countSendGift_Friend;

    private static readonly string[] FIELDS_INAPPPURCHASE = new string[]
    {
        "stateProductId1", "stateProductId2", "stateProductId3", "stateProductId5", "stateProductId6",
        "stateProductId7", "stateProductId8", "stateProductId9", "stateProductId10", "stateProductId11",
        "stateBuyProduct"
    };
    private static readonly string[] FIELDS_MAP = new string[] { "mapIdBoss" };
    private static readonly string[] FIELDS_FRIEND = new string[] { "countSendGift_Friend" };

    public void SaveData_InAppPurchase()
    {
        SaveFields("jsonString_InAppPurchase", FIELDS_INAPPPURCHASE);
    }

    public void LoadData_InAppPurchase()
    {
        LoadFields("jsonString_InAppPurchase", FIELDS_INAPPPURCHASE);
    }

    public void SaveData_Map()
    {
        SaveFields("jsonString_Map", FIELDS_MAP);
    }

    public void LoadData_Map()
    {
        LoadFields("jsonString_Map", FIELDS_MAP);
    }

    public void SaveData_Friend()
    {
        SaveFields("jsonString_Friend", FIELDS_FRIEND);
    }

    public void LoadData_Friend()
    {
        LoadFields("jsonString_Friend", FIELDS_FRIEND);
    }

    private void SaveFields(string _key, string[] _fields)
    {
        JsonData _data = new JsonData();
        _data.SetJsonType(JsonType.Object);

        for (int i = 0; i < _fields.Length; i++)
        {
            _data[_fields[i]] = (int)GetType().GetField(_fields[i]).GetValue(this);
        }

        PlayerPrefs.SetString(_key, _data.ToJson());
    }

    /// <summary>
    /// Nothing stored yet writes the current values, as MgrTutorial does; keys missing from the
    /// saved object keep their current values.
    /// </summary>
    private void LoadFields(string _key, string[] _fields)
    {
        string _json = PlayerPrefs.GetString(_key, "empty");
        if (_json == "empty")
        {
            SaveFields(_key, _fields);
            return;
        }

        JsonData _data = JsonMapper.ToObject(_json.Replace("&quot;", "\""));

        for (int i = 0; i < _fields.Length; i++)
        {
            if (_data.ContainsKey(_fields[i]))
            {
                GetType().GetField(_fields[i]).SetValue(this, (int)_data[_fields[i]]);
            }
        }
    }
}
