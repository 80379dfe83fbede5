/*
 * Serializable progress record for the whole group of characters. The aggregate getters walk
 * Singleton<World>.Instance.listPlayer and combine each PlayerInfo's part rate, damage rate or
 * levels. PlayerInfo.GetPlayerDamage reads GetAddDamageRate, so one character's damage depends on
 * the whole roster. Each AddCount method increments one counter and then passes the new total to
 * MgrMission.UpdateMissionData, so missions receive running totals rather than deltas.
 */
using UnityEngine;

[System.Serializable]
public class PlayerGroupInfo
{
    public string groupName = "None";

    public int level = 1;

    public int addRate_Exp;
    public int addRate_Part;

    //Misson
    public int totalCount_Kill;
    public int totalCount_HeadShot;
    public int totalCount_SavePlayer;
    public int totalCount_GameOver;
    public int totalCount_UseBullet;
    public int totalCount_UseBattleItem;
    public int totalCount_UpgradePlayer;
    public int totalCount_Nextlevel = 1;
    public int totalCount_PlayArcadeMode;
    public int totalCount_PlayHellMode;
    public int totalCount_Ad;
    public int totalCount_UseSerum;
    public int totalCount_ExilePlayer;
    public int totalCount_PlayerSearch;

    //Stage
    public int arcadeBestScore;
    public int count_Nextlevel = 1;

    //MaximumDay
    public int maximumDay = 1;

    public int totalCount_Day = 1;

    /// <summary>
    /// Sums GetAddPartRate over the roster, caps the sum at Constants.MAX_ADD_PARTS_RATE and also
    /// stores it in addRate_Part. Players of grade 2, 3 and 4 give 100 + 200 + 300 = 600 before the
    /// cap.
    /// </summary>
    public int GetAddPartsRate()
    {
        addRate_Part = 0;

        for (int i = 0; i < Singleton<World>.Instance.listPlayer.Count; i++)
        {
            addRate_Part += Singleton<World>.Instance.listPlayer[i].GetAddPartRate();
        }

        if (addRate_Part >= Constants.MAX_ADD_PARTS_RATE)
        {
            addRate_Part = Constants.MAX_ADD_PARTS_RATE;
        }

        return addRate_Part;
    }

    public int GetTotalPlayerLevel()
    {
        int _totalPlayerLv = 0;

        for (int i = 0; i < Singleton<World>.Instance.listPlayer.Count; i++)
        {
            // Subtracting 1 counts only levels gained, since levels start at 1. Players at levels
            // 1 and 5 give 0 + 4 = 4.
            _totalPlayerLv += Singleton<World>.Instance.listPlayer[i].playerLevel - 1;
        }

        return _totalPlayerLv;
    }

    public int GetTotalWeaponLevel()
    {
        int _totalWeaponLv = 0;

        for (int i = 0; i < Singleton<World>.Instance.listPlayer.Count; i++)
        {
            _totalWeaponLv += Singleton<World>.Instance.listPlayer[i].playerWeaponLevel - 1;
        }

        return _totalWeaponLv;
    }

    /// <summary>
    /// Uncapped sum of each player's GetAddDmgRate. PlayerInfo.GetPlayerDamage multiplies its
    /// damage by 1 plus this total.
    /// </summary>
    public float GetAddDamageRate()
    {
        float _total = 0f;

        for (int i = 0; i < Singleton<World>.Instance.listPlayer.Count; i++)
        {
            _total += Singleton<World>.Instance.listPlayer[i].GetAddDmgRate();
        }

        return _total;
    }

    public void AddCountAd()
    {
        // Incrementing first means the mission system receives a count that includes this event.
        totalCount_Ad++;

        Singleton<MgrMission>.Instance.UpdateMissionData(MissionType.Ad, totalCount_Ad);
    }

    public void AddCountUseSerum()
    {
        totalCount_UseSerum++;

        Singleton<MgrMission>.Instance.UpdateMissionData(MissionType.Serum, totalCount_UseSerum);
    }

    public void AddCountExilePlayer()
    {
        totalCount_ExilePlayer++;

        Singleton<MgrMission>.Instance.UpdateMissionData(MissionType.ExilePlayer, totalCount_ExilePlayer);
    }

    public void AddCountPlayHellMode()
    {
        totalCount_PlayHellMode++;

        Singleton<MgrMission>.Instance.UpdateMissionData(MissionType.PlayHell, totalCount_PlayHellMode);
    }

    public void AddCountPlayerSearch()
    {
        totalCount_PlayerSearch++;

        Singleton<MgrMission>.Instance.UpdateMissionData(MissionType.PlayerSearch, totalCount_PlayerSearch);
    }
}
