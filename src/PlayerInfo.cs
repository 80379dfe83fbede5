/*
 * Serializable record for one character: identity, grade, levels, food and water upkeep, rolled
 * weapon stats and skills. SetRandomValue rolls the stats from the Google2u character and weapon
 * tables. On the first upgrade, SetPlayerUpgrade rerolls them from the "_Upgrade" weapon row and
 * keeps the better of each old and new value. It then rebuilds the skill list, refreshes MgrSkill
 * and saves the World. Damage and level cap also read shared state from Singleton<World> and
 * MgrSkill, and the group totals call back into this class.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerInfo
{
    // Common
    public int index;
    public int playerID;
    public int playerGrade;

    /// <summary>
    /// Multiplier on the level-based damage bonus in GetAddDmgRate.
    /// </summary>
    public int playerTier = 1;

    // Level
    public int playerLevel = 1;
    public int playerWeaponLevel = 1;

    // Waste
    public int wasteFood = 1;
    public int wasteWater = 1;

    // Weapon
    public int playerWeaponType;

    // DATA
    public float weaponDamage = 1f;
    public float headshotDamage = 1f;
    public float attackRange = 7f;
    public float attackDelay = 1f;
    public float reload = 2f;
    public float moveSpeed = 2f;

    public int penetrationRate = 100;
    public int magazine = 10;

    // Item
    public int playerItemSlot01 = -1;
    public int playerItemSlot02 = -1;
    public int playerItemSlot03 = -1;

    public int count = 1;

    public float moaClick;
    public float moaPress;

    public int burstNum;

    public int stateSerum;
    public int stateBulletMode;

    // Skill
    public List<PlayerSkillInfo> listSkills = new List<PlayerSkillInfo>();

    public float GetPlayerDamage()
    {
        // playerLevel / 25 is integer division, so the power of two doubles damage at every 25
        // levels of character and of weapon. For weaponDamage 1.5, weapon level 11 and level 26:
        // 150 × 2.0 × 1.25 × 2^(1+0) = 750.
        float _damage =
            (100f * weaponDamage) *
            (1f + (0.1f * (playerWeaponLevel - 1))) *
            (1f + (0.01f * (playerLevel - 1))) *
            Mathf.Pow(2f, Mathf.FloorToInt(playerLevel / 25) + Mathf.FloorToInt(playerWeaponLevel / 25))
            ;

        // The group bonus is the sum of every player's GetAddDmgRate, including this one.
        _damage *= 1f + Singleton<World>.Instance.groupInfo.GetAddDamageRate();

        // Grade 0 leaves damage as it is. Grade 1 doubles it and grade 4 multiplies it by 5.
        if (playerGrade > 0)
        {
            _damage *= playerGrade + 1;
        }

        return _damage;
    }

    /// <summary>
    /// Reads the rate from row 0 of headshot_rate_table. The bonus is zero below level 25. At level
    /// 60 with rate 0.1 and tier 1 it is 2 × 0.1 = 0.2.
    /// </summary>
    public float GetAddDmgRate()
    {
        float _rate = Google2u.headshot_rate_table.Instance.Rows[0]._levelup_dmg_add_rate;

        return Mathf.FloorToInt(playerLevel / 25) * _rate * playerTier;
    }

    /// <summary>
    /// Only the step from grade 0 to 1 rerolls stats and skills. The grade must rise first, because
    /// SetRandomValue_Upgrade picks the "_Upgrade" weapon row and SetSkillList picks the upgraded
    /// values only when playerGrade is above 0.
    /// </summary>
    public void SetPlayerUpgrade()
    {
        if (playerGrade == 0)
        {
            playerGrade++;
            SetRandomValue_Upgrade();
            SetSkillList();

            Singleton<MgrSkill>.Instance.SetSkillData();

            Singleton<World>.Instance.SaveData();
        }
        else
        {
            playerGrade++;
        }

        // Caps the grade at 4. The counter and mission update below still run on every call, even
        // when the grade was already 4.
        if (playerGrade > 4)
        {
            playerGrade = 4;
        }

        Singleton<World>.Instance.groupInfo.totalCount_UpgradePlayer++;
        Singleton<MgrMission>.Instance.UpdateMissionData(MissionType.UpgradePlayer, Singleton<World>.Instance.groupInfo.totalCount_UpgradePlayer);
    }

    /// <summary>
    /// Grades 0 and 1 give no part bonus. Grades 2, 3 and 4 give 100, 200 and 300, which
    /// PlayerGroupInfo.GetAddPartsRate sums and caps.
    /// </summary>
    public int GetAddPartRate()
    {
        int _return = 0;

        if (playerGrade == 2)
        {
            _return = 100;
        }
        else if (playerGrade == 3)
        {
            _return += 200;
        }
        else if (playerGrade == 4)
        {
            _return += 300;
        }

        return _return;
    }

    /// <summary>
    /// The cap is built from Constants.INIT_PLAYERLEVEL plus 100 per grade up to 400, plus skill
    /// "9901"'s value_01 if MgrSkill holds it, plus the group level, plus 2 per battle book. Grade
    /// 2 with group level 3, 5 books and no skill gives INIT_PLAYERLEVEL + 213.
    /// </summary>
    public int GetPlayerMaxLevel()
    {
        int _maxLv = Constants.INIT_PLAYERLEVEL;

        if (playerGrade == 1)
        {
            _maxLv += 100;
        }
        else if (playerGrade == 2)
        {
            _maxLv += 200;
        }
        else if (playerGrade == 3)
        {
            _maxLv += 300;
        }
        else if (playerGrade == 4)
        {
            _maxLv += 400;
        }

        if (Singleton<MgrSkill>.Instance.skillDatas.ContainsKey("9901"))
        {
            _maxLv += (int)Singleton<MgrSkill>.Instance.skillDatas["9901"].value_01;
        }

        _maxLv += Singleton<World>.Instance.groupInfo.level;
        _maxLv += Singleton<World>.Instance.countBattleBook * 2;

        return _maxLv;
    }

    /// <summary>
    /// Grade cuts upkeep by 20, 30, 40 or 50 percent, with the cut truncated to an int. wasteFood 7
    /// at grade 2 gives a cut of 2 and a result of 5. wasteFood 3 at grade 1 gives a cut of 0 and a
    /// result of 3.
    /// </summary>
    public int GetWasteFood()
    {
        int _down = 0;

        if (playerGrade == 1)
        {
            _down = (int)(wasteFood * 0.2f);
        }
        else if (playerGrade == 2)
        {
            _down = (int)(wasteFood * 0.3f);
        }
        else if (playerGrade == 3)
        {
            _down = (int)(wasteFood * 0.4f);
        }
        else if (playerGrade == 4)
        {
            _down = (int)(wasteFood * 0.5f);
        }

        if (_down <= 0)
        {
            _down = 0;
        }

        int _result = wasteFood - _down;

        // Upkeep never drops below 1.
        if (_result <= 0)
        {
            _result = 1;
        }

        return _result;
    }

    /// <summary>
    /// Same grade-based reduction and floor of 1 as GetWasteFood, applied to water.
    /// </summary>
    public int GetWasteWater()
    {
        int _down = 0;

        if (playerGrade == 1)
        {
            _down = (int)(wasteWater * 0.2f);
        }
        else if (playerGrade == 2)
        {
            _down = (int)(wasteWater * 0.3f);
        }
        else if (playerGrade == 3)
        {
            _down = (int)(wasteWater * 0.4f);
        }
        else if (playerGrade == 4)
        {
            _down = (int)(wasteWater * 0.5f);
        }

        if (_down <= 0)
        {
            _down = 0;
        }

        int _result = wasteWater - _down;

        if (_result <= 0)
        {
            _result = 1;
        }

        return _result;
    }

    public int GetNeedLevepUpExp(int _level)
    {
        // _level / 25 is integer division, so the 1.1 growth factor steps up once per 25 levels.
        // Level 10 needs 100 and level 30 needs 300 × 1.1 = 330.
        return (int)((10f * _level) * Mathf.Pow(1.1f, _level / 25));
    }

    public int GetNeedWeaponLevepUpExp(int _level)
    {
        // The power term is truncated, so it stays 1 for low levels and the cost is almost linear.
        // Level 10 gives 10 × (10 + 1 − 1) = 100.
        return 10 * (_level + (int)Mathf.Pow(1.01f, _level) - 1);
    }

    public void SetRandomValue()
    {
        // playerID is used directly as an index into the character table's Rows.
        Google2u.characterRow _character = Google2u.character.Instance.Rows[playerID];

        //Waste
        wasteFood = GetWasteRangeValue(_character._min_waste_food, _character._max_waste_food);
        wasteWater = GetWasteRangeValue(_character._min_waste_water, _character._max_waste_water);

        //Weapon
        playerWeaponType = _character._weapon_type;

        // A graded character reads the "_Upgrade" variant of its weapon row, looked up by name.
        string _add = string.Empty;
        if(playerGrade > 0)
        {
            _add = "_Upgrade";
        }

        Google2u.weaponRow _weapon = Google2u.weapon.Instance.GetRow("Weapon_" + _character._weapon_id.ToString() + _add);

        // Each float stat is rolled between the row's min and max and rounded to two decimals.
        weaponDamage = Random.Range(_weapon._min_damage, _weapon._max_damage);
        weaponDamage = Mathf.Round(weaponDamage * 100f) * 0.01f;

        headshotDamage = Random.Range(_weapon._min_headshot_dmg, _weapon._max_headshot_dmg);
        headshotDamage = Mathf.Round(headshotDamage * 100f) * 0.01f;

        attackRange = Random.Range(_weapon._min_range, _weapon._max_range);
        attackRange = Mathf.Round(attackRange * 100f) * 0.01f;

        attackDelay = Random.Range(_weapon._min_attack_delay, _weapon._max_attack_delay);
        attackDelay = Mathf.Round(attackDelay * 100f) * 0.01f;

        reload = Random.Range(_weapon._min_reload, _weapon._max_reload);
        reload = Mathf.Round(reload * 100f) * 0.01f;

        moveSpeed = Random.Range(_weapon._min_move_speed, _weapon._max_move_speed);
        moveSpeed = Mathf.Round(moveSpeed * 100f) * 0.01f;

        moaClick = Random.Range(_weapon._min_moa_click, _weapon._max_moa_click);
        moaClick = Mathf.Round(moaClick * 100f) * 0.01f;

        moaPress = Random.Range(_weapon._min_moa_press, _weapon._max_moa_press);
        moaPress = Mathf.Round(moaPress * 100f) * 0.01f;

        // The int overload of Random.Range excludes its max, so the + 1 makes the table's max
        // reachable.
        magazine = Random.Range(_weapon._min_magazine, _weapon._max_magazine + 1);
        penetrationRate = Random.Range(_weapon._min_penetration_rate, _weapon._max_penetration_rate + 1);

        burstNum = Random.Range(_weapon._min_burst_num, _weapon._max_burst_num + 1);
    }

    /// <summary>
    /// Rerolls every weapon stat except weaponDamage, and does not touch upkeep. Each stat,
    /// including attackDelay and reload, keeps the larger of its old and new value, so no stat can
    /// fall.
    /// </summary>
    public void SetRandomValue_Upgrade()
    {
        Google2u.characterRow _character = Google2u.character.Instance.Rows[playerID];

        //Weapon
        playerWeaponType = _character._weapon_type;

        string _add = string.Empty;
        if (playerGrade > 0)
        {
            _add = "_Upgrade";
        }

        Google2u.weaponRow _weapon = Google2u.weapon.Instance.GetRow("Weapon_" + _character._weapon_id.ToString() + _add);

        float _before_headshotDamage = headshotDamage;

        headshotDamage = Random.Range(_weapon._min_headshot_dmg, _weapon._max_headshot_dmg);
        headshotDamage = Mathf.Round(headshotDamage * 100f) * 0.01f;

        if(_before_headshotDamage > headshotDamage)
        {
            headshotDamage = _before_headshotDamage;
        }

        float _before_range = attackRange;
        attackRange = Random.Range(_weapon._min_range, _weapon._max_range);
        attackRange = Mathf.Round(attackRange * 100f) * 0.01f;

        if (_before_range > attackRange)
        {
            attackRange = _before_range;
        }

        float _beforeAttackDelay = attackDelay;
        attackDelay = Random.Range(_weapon._min_attack_delay, _weapon._max_attack_delay);
        attackDelay = Mathf.Round(attackDelay * 100f) * 0.01f;

        if (_beforeAttackDelay > attackDelay)
        {
            attackDelay = _beforeAttackDelay;
        }

        float _beforeReload = reload;
        reload = Random.Range(_weapon._min_reload, _weapon._max_reload);
        reload = Mathf.Round(reload * 100f) * 0.01f;

        if (_beforeReload > reload)
        {
            reload = _beforeReload;
        }

        float _beforeMoveSpeed = moveSpeed;
        moveSpeed = Random.Range(_weapon._min_move_speed, _weapon._max_move_speed);
        moveSpeed = Mathf.Round(moveSpeed * 100f) * 0.01f;

        if (_beforeMoveSpeed > moveSpeed)
        {
            moveSpeed = _beforeMoveSpeed;
        }

        float _beforeMoaClick = moaClick;
        moaClick = Random.Range(_weapon._min_moa_click, _weapon._max_moa_click);
        moaClick = Mathf.Round(moaClick * 100f) * 0.01f;

        if (_beforeMoaClick > moaClick)
        {
            moaClick = _beforeMoaClick;
        }

        float _beforeMoaPress = moaPress;
        moaPress = Random.Range(_weapon._min_moa_press, _weapon._max_moa_press);
        moaPress = Mathf.Round(moaPress * 100f) * 0.01f;

        if (_beforeMoaPress > moaPress)
        {
            moaPress = _beforeMoaPress;
        }

        int _beforeMagazine = magazine;
        magazine = Random.Range(_weapon._min_magazine, _weapon._max_magazine + 1);

        if (_beforeMagazine > magazine)
        {
            magazine = _beforeMagazine;
        }

        int _beforePenetrationRate = penetrationRate;
        penetrationRate = Random.Range(_weapon._min_penetration_rate, _weapon._max_penetration_rate + 1);

        if (_beforePenetrationRate > penetrationRate)
        {
            penetrationRate = _beforePenetrationRate;
        }

        int _beforeBurstNum = burstNum;
        burstNum = Random.Range(_weapon._min_burst_num, _weapon._max_burst_num + 1);

        if (_beforeBurstNum > burstNum)
        {
            burstNum = _beforeBurstNum;
        }
    }

    /// <summary>
    /// Weighted pick in which each value v from _min to _max has weight v, so higher values are
    /// more likely. _maxValue is the sum of that range. For 1..3: gap 3, total 6, and a roll in
    /// 0..5 maps to 1, 2 or 3 with chances 1/6, 2/6 and 3/6.
    /// </summary>
    private int GetWasteRangeValue(int _min, int _max)
    {
        int _gap = (_max - _min) + 1;

        int _maxValue = _min * _gap + (int)(_gap * (_gap - 1) * 0.5f);

        int _rangeValue = Random.Range(0, _maxValue);

        int _wasteValue = 0;
        int _stackValue = 0;

        // The running sum ends at _maxValue, which the roll never reaches, so the loop always
        // breaks on some value in range.
        for (int i = 0; i < _gap; i++)
        {
            _wasteValue = _min + i;
            _stackValue += _wasteValue;

            if (_rangeValue < _stackValue)
            {
                break;
            }
        }

        return _wasteValue;
    }

    public void AddPlayerLevel()
    {
        playerLevel++;

        // Reports the whole group's gained levels, not this character's level.
        Singleton<MgrMission>.Instance.UpdateMissionData(MissionType.PlayerLevel, Singleton<World>.Instance.groupInfo.GetTotalPlayerLevel());
    }

    public void AddPlayerWeaponLevel()
    {
        playerWeaponLevel++;

        Singleton<MgrMission>.Instance.UpdateMissionData(MissionType.WeaponLevel, Singleton<World>.Instance.groupInfo.GetTotalWeaponLevel());
    }

    public void SetSkillList()
    {
        // Rebuilds the skill list from scratch by scanning every char_skill row whose char_id
        // matches playerID. Each matching row uses its "_up" values once the character has a
        // grade.
        listSkills.Clear();

        bool _upgrade = playerGrade != 0;

        //Skill       
        int _max = Google2u.char_skill.Instance.Rows.Count;

        for (int i = 0; i < _max; i++)
        {
            var _data = Google2u.char_skill.Instance.Rows[i];

            if (playerID == _data._char_id)
            {
                float _value_01 = _upgrade ? _data._value_1_up : _data._value_1;
                float _value_02 = _upgrade ? _data._value_2_up : _data._value_2;
                float _value_03 = _upgrade ? _data._value_3_up : _data._value_3;

                PlayerSkillInfo _skill = new PlayerSkillInfo();
                _skill.skillID = _data._skill_id;
                _skill.unlockLevel = _data._unlock_level;
                _skill.targetType = _data._target;
                _skill.value_01 = _value_01;
                _skill.value_02 = _value_02;
                _skill.value_03 = _value_03;

                listSkills.Add(_skill);
            }
        }
    }

    public string GetPlayerDamageString()
    {
        return CheckString(GetPlayerDamage());
    }

    /// <summary>
    /// Below 10,000 the number is shown whole with group separators. Above that it is scaled to one
    /// decimal with a suffix per factor of 1000, so 12,345 becomes "12.3K". Values of 1e36 or more
    /// return an empty string.
    /// </summary>
    private string CheckString(double _num)
    {
        string _unit = string.Empty;

        if (_num < 10000d)
        {
            _unit = _num.ToString("N0");
        }
        else if (_num < 1e+06)
        {
            _unit = (_num * 1e-03).ToString("N1") + "K";
        }
        else if (_num < 1e+09)
        {
            _unit = (_num * 1e-06).ToString("N1") + "M";
        }
        else if (_num < 1e+12)
        {
            _unit = (_num * 1e-09).ToString("N1") + "B";
        }
        else if (_num < 1e+15)
        {
            _unit = (_num * 1e-12).ToString("N1") + "T";
        }
        else if (_num < 1e+18)
        {
            _unit = (_num * 1e-15).ToString("N1") + "a";
        }
        else if (_num < 1e+21)
        {
            _unit = (_num * 1e-18).ToString("N1") + "b";
        }
        else if (_num < 1e+24)
        {
            _unit = (_num * 1e-21).ToString("N1") + "c";
        }
        else if (_num < 1e+27)
        {
            _unit = (_num * 1e-24).ToString("N1") + "d";
        }
        else if (_num < 1e+30)
        {
            _unit = (_num * 1e-27).ToString("N1") + "e";
        }
        else if (_num < 1e+33)
        {
            _unit = (_num * 1e-30).ToString("N1") + "f";
        }
        else if (_num < 1e+36)
        {
            _unit = (_num * 1e-33).ToString("N1") + "g";
        }

        return _unit;
    }

}

/// <summary>
/// One skill entry. PlayerInfo.SetSkillList copies it from a char_skill row and overwrites all six
/// fields with either the base or the upgraded values.
/// </summary>
[System.Serializable]
public class PlayerSkillInfo
{
    public int targetType;

    public int skillID = -1;
    public int unlockLevel = -1;
    public float value_01 = -1f;
    public float value_02 = -1f;
    public float value_03 = -1f;
}
