using System.Collections.Generic;
using LitJson;
using UnityEngine;

public enum MissionType
{
    Ad,
    Serum,
    ExilePlayer,
    PlayHell,
    PlayerSearch,
    UpgradePlayer,
    PlayerLevel,
    WeaponLevel
}

/// <summary>
/// Mission progress: the last total reported for each mission type, saved under
/// "jsonString_Mission" as an object keyed by the type's name.
/// </summary>
public class MgrMission : Singleton<MgrMission>
{
    public Dictionary<MissionType, int> missionDatas = new Dictionary<MissionType, int>();

    public void UpdateMissionData(MissionType _type, int _value)
    {
        missionDatas[_type] = _value;

        SaveData_Mission();
    }

    public void InitMissionInfo()
    {
        missionDatas.Clear();

        foreach (MissionType _type in System.Enum.GetValues(typeof(MissionType)))
        {
            missionDatas[_type] = 0;
        }
    }

    public void SaveData_Mission()
    {
        Dictionary<string, int> _save = new Dictionary<string, int>();

        foreach (KeyValuePair<MissionType, int> _pair in missionDatas)
        {
            _save[_pair.Key.ToString()] = _pair.Value;
        }

        PlayerPrefs.SetString("jsonString_Mission", JsonMapper.ToJson(_save));
    }

    /// <summary>
    /// Nothing stored yet writes the current progress; names that are not a mission type are
    /// skipped.
    /// </summary>
    public void LoadData_Mission()
    {
        string _json = PlayerPrefs.GetString("jsonString_Mission", "empty");
        if (_json == "empty")
        {
            SaveData_Mission();
            return;
        }

        Dictionary<string, int> _save = JsonMapper.ToObject<Dictionary<string, int>>(_json.Replace("&quot;", "\""));

        foreach (KeyValuePair<string, int> _pair in _save)
        {
            if (System.Enum.IsDefined(typeof(MissionType), _pair.Key))
            {
                missionDatas[(MissionType)System.Enum.Parse(typeof(MissionType), _pair.Key)] = _pair.Value;
            }
        }
    }
}
