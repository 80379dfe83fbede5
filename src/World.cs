using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;

/// <summary>
/// The player's whole state: the squad and the current survivor, every count and level, the day
/// and the flags the lobby reads. It is saved as one JSON object under PlayerPrefs "jsonString".
/// </summary>
public class World : Singleton<World>
{
    public bool bStart;
    public bool bLoadData;

    public bool bDefeat;
    public bool bLevelUp;
    public bool bFromArcade;
    public bool bFromSearch;
    public bool bStoreBullet;

    // Squad
    public PlayerGroupInfo groupInfo = new PlayerGroupInfo();
    public List<PlayerInfo> listPlayer = new List<PlayerInfo>();
    public PlayerInfo currentPlayerInfo;
    public int indexPlayer;
    public int indexFavoriteWeapon;

    public ArcadeInfo arcadeInfo = new ArcadeInfo();

    // Battle
    public BattleMode_Type battleType;
    public int mapID;
    public int countEnermyKill;

    public int countDay = 1;
    public int exp;
    public int pointVip;

    // Resources
    public int countBullet;
    public int countSerum;
    public int countCap;
    public int countFence;
    public int countFuel;
    public int countFood;
    public int totalCountFood;
    public int countWater;
    public int totalCountWater;
    public int countWood;
    public int countParts;

    // Items
    public int countArmor;
    public int countBomb;
    public int countKnife;
    public int countCan;
    public int countCompensator;
    public int countGrip;
    public int countMagazine;
    public int countScope;
    public int countBattleBook;

    // Upgrades
    public int levelArmor;
    public int levelBomb;
    public int levelKnife;
    public int levelCan;
    public int levelCompensator;
    public int levelGrip;
    public int levelMagazine;
    public int levelBestWeapon;
    public int levelBrain;
    public int levelCar;
    public int levelFindFood;
    public int levelFindWater;
    public int levelFindWood;
    public int levelFindParts;

    public void LoadScene(string _scene, bool _bLoading = false)
    {
        // The overlay lives on GameManager, so it stays up across the load until the next scene
        // turns it off.
        if (_bLoading)
        {
            Singleton<GameManager>.Instance._PanelLoading.LoadingOn();
            StartCoroutine(LoadSceneBehindOverlay(_scene));
            return;
        }

        Engine.LoadScene(_scene);
    }

    /// <summary>
    /// Loads once LoadingOn's fade has covered the screen and shown the panel, then shows the
    /// load finished on the overlay.
    /// </summary>
    private IEnumerator LoadSceneBehindOverlay(string _scene)
    {
        PanelLoading _loading = Singleton<GameManager>.Instance._PanelLoading;
        while (!_loading.loadingPanel.activeSelf)
        {
            yield return null;
        }

        Engine.LoadScene(_scene);
        yield return null;

        _loading.loadingBar.value = 1f;
        _loading.textLoading.text = "Loading...100%";
        _loading.LoadingDone();
    }

    public void SaveData()
    {
        WorldSaveData _save = new WorldSaveData();
        CopySaveData(_save, true);

        PlayerPrefs.SetString("jsonString", JsonMapper.ToJson(_save));
    }

    /// <summary>
    /// Loads once: bLoadData is cleared first to load again. With nothing stored yet a new save is
    /// made.
    /// </summary>
    public void LoadData()
    {
        if (bLoadData)
        {
            return;
        }
        bLoadData = true;

        string _json = PlayerPrefs.GetString("jsonString", "empty");
        if (_json == "empty")
        {
            InitSaveData();
            return;
        }

        WorldSaveData _save = JsonMapper.ToObject<WorldSaveData>(_json.Replace("&quot;", "\""));
        CopySaveData(_save, false);
    }

    /// <summary>
    /// Sets up what follows from the loaded save: the current survivor and the squad's skills.
    /// </summary>
    public void InitData()
    {
        CheckIndexPlayer();
        SetPlayerInfo(indexPlayer);

        Singleton<MgrSkill>.Instance.SetSkillData();
    }

    /// <summary>
    /// Starts over from the defaults of WorldSaveData with a starting squad of one random tier-1
    /// survivor of each weapon type (0..3), and saves.
    /// </summary>
    public void InitSaveData()
    {
        CopySaveData(new WorldSaveData(), false);

        for (int _weaponType = 0; _weaponType <= 3; _weaponType++)
        {
            List<int> _listID = new List<int>();

            for (int i = 0; i < Google2u.character.Instance.Rows.Count; i++)
            {
                Google2u.characterRow _row = Google2u.character.Instance.Rows[i];

                if (_row._tier == 1 && _row._weapon_type == _weaponType)
                {
                    _listID.Add(_row._id);
                }
            }

            AddNewPlayer(_listID[Random.Range(0, _listID.Count)], 1, 0);
        }

        InitData();
        SaveData();
    }

    public void CheckIndexPlayer()
    {
        if (indexPlayer < 0 || indexPlayer >= listPlayer.Count)
        {
            indexPlayer = 0;
        }
    }

    public void SetPlayerInfo(int _index)
    {
        indexPlayer = _index;
        currentPlayerInfo = listPlayer[_index];
    }

    public int GetCurrentPlayerID()
    {
        return currentPlayerInfo.playerID;
    }

    /// <summary>
    /// A new survivor rolled from the tables for its id, joined to the squad.
    /// </summary>
    public void AddNewPlayer(int _playerID, int _tier, int _grade)
    {
        PlayerInfo _player = new PlayerInfo();
        _player.index = listPlayer.Count;
        _player.playerID = _playerID;
        _player.playerTier = _tier;
        _player.playerGrade = _grade;
        _player.SetRandomValue();
        _player.SetSkillList();

        listPlayer.Add(_player);

        Singleton<MgrSkill>.Instance.SetSkillData();
        SaveData();
    }

    /// <summary>
    /// Passes one day. The squad eats and drinks; when a need is more than what is left, the stock
    /// ends at 0 and the group is defeated. Level n of the group lasts n days (count_Nextlevel of
    /// totalCount_Nextlevel), and countDay is the days left in it.
    /// </summary>
    public void IncreaseSurvialDay()
    {
        bDefeat = false;
        bLevelUp = false;

        for (int i = 0; i < listPlayer.Count; i++)
        {
            countFood -= listPlayer[i].GetWasteFood();
            countWater -= listPlayer[i].GetWasteWater();
        }

        if (countFood < 0 || countWater < 0)
        {
            bDefeat = true;
            countFood = System.Math.Max(countFood, 0);
            countWater = System.Math.Max(countWater, 0);
        }

        groupInfo.totalCount_Day++;
        if (groupInfo.totalCount_Day > groupInfo.maximumDay)
        {
            groupInfo.maximumDay = groupInfo.totalCount_Day;
        }

        groupInfo.count_Nextlevel++;
        if (groupInfo.count_Nextlevel > groupInfo.totalCount_Nextlevel)
        {
            groupInfo.level++;
            groupInfo.count_Nextlevel = 1;
            groupInfo.totalCount_Nextlevel = groupInfo.level;
            bLevelUp = true;
        }

        countDay = groupInfo.totalCount_Nextlevel - groupInfo.count_Nextlevel + 1;

        SaveData();
    }

    public void IncreaseSurvialDayTest(int _day)
    {
        for (int i = 0; i < _day; i++)
        {
            IncreaseSurvialDay();
        }
    }

    /// <summary>
    /// One exp per kill, raised by the group's exp rate (a percent, capped) and multiplied by a
    /// running exp buff.
    /// </summary>
    public int GetAddExp()
    {
        int _rate = System.Math.Min(groupInfo.addRate_Exp, Constants.MAX_ADD_EXP_RATE);
        float _exp = countEnermyKill * (1f + _rate * 0.01f);

        if (Singleton<MgrTime>.Instance.effectExpBuff != 0)
        {
            _exp *= Singleton<MgrTime>.Instance.effectExpBuff;
        }

        return (int)_exp;
    }

    /// <summary>
    /// The car's resource bonus in percent: ten per car level, like the find levels' tenth per
    /// level, capped at Constants.MAX_ADD_RESOURCE_RATE.
    /// </summary>
    public int GetAddResourceRate()
    {
        return System.Math.Min(levelCar * 10, Constants.MAX_ADD_RESOURCE_RATE);
    }

    public void SetKillEnermy(int _kills)
    {
        countEnermyKill = _kills;
    }

    // totalCountFood and totalCountWater are the store capacities.
    public void AddFood(int _count)
    {
        countFood = System.Math.Min(countFood + _count, totalCountFood);
    }

    public void AddWater(int _count)
    {
        countWater = System.Math.Min(countWater + _count, totalCountWater);
    }

    public void UpgradeFindFood(int _level)
    {
        levelFindFood += _level;
    }

    public void UpgradeFindWater(int _level)
    {
        levelFindWater += _level;
    }

    public void UpgradeFindWood(int _level)
    {
        levelFindWood += _level;
    }

    public void UpgradeFindParts(int _level)
    {
        levelFindParts += _level;
    }

    /// <summary>
    /// Copies every field of the save to or from World's field of the same name.
    /// </summary>
    private void CopySaveData(WorldSaveData _save, bool _toSave)
    {
        foreach (FieldInfo _field in typeof(WorldSaveData).GetFields())
        {
            FieldInfo _worldField = typeof(World).GetField(_field.Name);

            if (_toSave)
            {
                _field.SetValue(_save, _worldField.GetValue(this));
            }
            else
            {
                _worldField.SetValue(this, _field.GetValue(_save));
            }
        }
    }
}

/// <summary>
/// World's saved fields with a new save's values; bStart, bLoadData and currentPlayerInfo are not
/// saved (currentPlayerInfo is listPlayer[indexPlayer]).
/// </summary>
public class WorldSaveData
{
    public bool bDefeat;
    public bool bLevelUp;
    public bool bFromArcade;
    public bool bFromSearch;
    public bool bStoreBullet;

    public PlayerGroupInfo groupInfo = new PlayerGroupInfo();
    public List<PlayerInfo> listPlayer = new List<PlayerInfo>();
    public int indexPlayer;
    public int indexFavoriteWeapon;

    public ArcadeInfo arcadeInfo = new ArcadeInfo();

    public BattleMode_Type battleType;
    // A new save starts on the first map of the reward tables.
    public int mapID = 101;
    public int countEnermyKill;

    public int countDay = 1;
    public int exp;
    public int pointVip;

    public int countBullet;
    public int countSerum;
    public int countCap;
    public int countFence;
    public int countFuel;
    public int countFood = 200;
    public int totalCountFood = 200;
    public int countWater = 200;
    public int totalCountWater = 200;
    public int countWood;
    public int countParts;

    public int countArmor;
    public int countBomb;
    public int countKnife;
    public int countCan;
    public int countCompensator;
    public int countGrip;
    public int countMagazine;
    public int countScope;
    public int countBattleBook;

    public int levelArmor;
    public int levelBomb;
    public int levelKnife;
    public int levelCan;
    public int levelCompensator;
    public int levelGrip;
    public int levelMagazine;
    public int levelBestWeapon;
    public int levelBrain;
    public int levelCar;
    public int levelFindFood;
    public int levelFindWater;
    public int levelFindWood;
    public int levelFindParts;
}
