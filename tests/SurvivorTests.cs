using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from state prepared by GameTest, and several call Engine.Reset so that later
/// reads come from saved data rather than from live objects.
/// </summary>
public class SurvivorTests : GameTest
{
    /// <summary>
    /// Sets only level, weapon level and grade, so the damage, cap and waste cases below vary just
    /// these three.
    /// </summary>
    private static PlayerInfo Survivor(int _level, int _weaponLevel, int _grade)
    {
        PlayerInfo _player = new PlayerInfo();
        _player.playerLevel = _level;
        _player.playerWeaponLevel = _weaponLevel;
        _player.playerGrade = _grade;
        return _player;
    }

    [Fact]
    public void NewSaveSquadHasStatsRolledFromItsRows()
    {
        // Seeding Unity's random makes the rolled stats repeat from run to run.
        UnityEngine.Random.InitState(9);
        World _world = Singleton<World>.Instance;
        _world.InitSaveData();

        Assert.Equal(4, _world.listPlayer.Count);
        Assert.Same(_world.listPlayer[0], _world.currentPlayerInfo);
        for (int i = 0; i < _world.listPlayer.Count; i++)
        {
            PlayerInfo _player = _world.listPlayer[i];
            Google2u.characterRow _row = Google2u.character.Instance.Rows[_player.playerID];
            Google2u.weaponRow _weapon = Google2u.weapon.Instance.GetRow("Weapon_" + _row._weapon_id);

            // Weapon type follows squad position, so the new squad is built in a fixed order.
            Assert.Equal(i, _player.playerWeaponType);
            Assert.InRange(_player.wasteFood, _row._min_waste_food, _row._max_waste_food);
            Assert.InRange(_player.wasteWater, _row._min_waste_water, _row._max_waste_water);
            Assert.InRange(_player.weaponDamage, _weapon._min_damage, _weapon._max_damage);
            Assert.InRange(_player.reload, _weapon._min_reload, _weapon._max_reload);
            Assert.InRange(_player.magazine, _weapon._min_magazine, _weapon._max_magazine);
            Assert.InRange(_player.penetrationRate, _weapon._min_penetration_rate, _weapon._max_penetration_rate);
            // Rolled damage sits on a 0.01 step: damage × 100 is whole to three places.
            Assert.Equal(Math.Round(_player.weaponDamage * 100.0), _player.weaponDamage * 100.0, 3);
            // A new survivor's shown damage is exactly 100 × weaponDamage.
            Assert.Equal(100.0 * _player.weaponDamage, _player.GetPlayerDamage(), 3);
        }
    }

    [Fact]
    public void SquadTotalsAndCountersReachMissionsAndSurviveReload()
    {
        World _world = Singleton<World>.Instance;
        _world.InitSaveData();
        _world.listPlayer[0].AddPlayerLevel();
        _world.listPlayer[3].AddPlayerLevel();
        _world.listPlayer[1].AddPlayerWeaponLevel();
        _world.groupInfo.AddCountAd();
        _world.groupInfo.AddCountAd();
        _world.groupInfo.AddCountUseSerum();
        _world.groupInfo.AddCountExilePlayer();
        _world.groupInfo.AddCountPlayHellMode();
        _world.groupInfo.AddCountPlayerSearch();

        // Two level-ups on different survivors total 2, so the totals count level-ups made since
        // the new save.
        Assert.Equal(2, _world.groupInfo.GetTotalPlayerLevel());
        Assert.Equal(1, _world.groupInfo.GetTotalWeaponLevel());

        // After the reset, mission counts can only come from what was saved.
        Engine.Reset();
        MgrMission _mission = Singleton<MgrMission>.Instance;
        _mission.InitMissionInfo();
        _mission.LoadData_Mission();

        Assert.Equal(2, _mission.missionDatas[MissionType.PlayerLevel]);
        Assert.Equal(1, _mission.missionDatas[MissionType.WeaponLevel]);
        Assert.Equal(2, _mission.missionDatas[MissionType.Ad]);
        Assert.Equal(1, _mission.missionDatas[MissionType.Serum]);
        Assert.Equal(1, _mission.missionDatas[MissionType.ExilePlayer]);
        Assert.Equal(1, _mission.missionDatas[MissionType.PlayHell]);
        Assert.Equal(1, _mission.missionDatas[MissionType.PlayerSearch]);
        // Nothing was upgraded, so this counter must not pick up the other counts.
        Assert.Equal(0, _mission.missionDatas[MissionType.UpgradePlayer]);
    }

    [Fact]
    public void HostCallsUpgradeAndLevelUpOnTheSurvivorAndSavesTheirMissions()
    {
        StartGame();
        PlayerInfo _player = Singleton<World>.Instance.currentPlayerInfo;
        Assert.Equal("PlayerInfo.SetPlayerUpgrade()", Run("World currentPlayerInfo.SetPlayerUpgrade"));
        Run("World currentPlayerInfo.AddPlayerLevel");
        Run("World groupInfo.AddCountPlayHellMode");

        Assert.Equal(1, _player.playerGrade);
        Assert.Equal("PlayerGroupInfo.GetTotalPlayerLevel() = 1", Run("World groupInfo.GetTotalPlayerLevel"));
        // The mission save is JSON keyed by mission name in this order; the upgrade and level-up
        // made through the host both land in it.
        Assert.Contains("\"PlayHell\":1,\"PlayerSearch\":0,\"UpgradePlayer\":1,\"PlayerLevel\":1", PlayerPrefs.GetString("jsonString_Mission"));
        // A path reaching the network manager grants no product either.
        Assert.StartsWith("error", Run("PlayNANOO mgrNetwork.SetProductItem vaccine_10_tier1"));
    }

    /// <summary>
    /// Grade scales damage linearly: grade 1 doubles it and grade 4 gives five times the grade-0
    /// value of 100. Crossing level 25 moves onto a new curve: 24/24 gives 405.9, but 25/1 gives
    /// 248.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 0, 100.0)]
    [InlineData(24, 24, 0, 405.9)]
    [InlineData(25, 1, 0, 248.0)]
    [InlineData(1, 25, 0, 680.0)]
    [InlineData(50, 50, 0, 14065.6)]
    [InlineData(1, 1, 1, 200.0)]
    [InlineData(1, 1, 4, 500.0)]
    public void DamageDoublesEvery25LevelsAndGrowsWithGrade(int _level, int _weaponLevel, int _grade, double _expected)
    {
        Assert.Equal(_expected, Survivor(_level, _weaponLevel, _grade).GetPlayerDamage(), 1);
    }

    /// <summary>
    /// Text shows 100 × weaponDamage. 99 shows as "9,900" with no unit, 100 becomes 10,000 and
    /// "10.0K", and 2.5e32 becomes 2.5e34 and "25.0g". Past the last unit, 1e35 gives an empty
    /// string.
    /// </summary>
    [Theory]
    [InlineData(99f, "9,900")]
    [InlineData(100f, "10.0K")]
    [InlineData(15000f, "1.5M")]
    [InlineData(2.5e7f, "2.5B")]
    [InlineData(3e10f, "3.0T")]
    [InlineData(2.5e32f, "25.0g")]
    [InlineData(1e35f, "")]
    public void DamageTextUsesNumberUnits(float _weaponDamage, string _expected)
    {
        CultureInfo _culture = CultureInfo.CurrentCulture;
        // The invariant culture fixes the "," and "." separators. The culture is restored before
        // the assert, so a failure still leaves it as it was.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerInfo _player = Survivor(1, 1, 0);
        _player.weaponDamage = _weaponDamage;

        string _text = _player.GetPlayerDamageString();
        CultureInfo.CurrentCulture = _culture;
        Assert.Equal(_expected, _text);
    }

    /// <summary>
    /// Grades 0 to 3 add 100 each to 500 plus the squad level. For example, grade 2 at squad level
    /// 3 gives 500 + 200 + 3 = 703.
    /// </summary>
    [Theory]
    [InlineData(0, 1, 0, 501)]
    [InlineData(1, 1, 0, 601)]
    [InlineData(2, 3, 0, 703)]
    [InlineData(3, 1, 0, 801)]
    [InlineData(4, 1, 5, 911)]
    public void MaxLevelAddsGradeSquadLevelAndBooks(int _grade, int _squadLevel, int _books, int _expected)
    {
        Singleton<World>.Instance.groupInfo.level = _squadLevel;
        Singleton<World>.Instance.countBattleBook = _books;

        Assert.Equal(_expected, Survivor(1, 1, _grade).GetPlayerMaxLevel());
    }

    /// <summary>
    /// With waste 15, the result falls from 15 to 8 across grades 0 to 4. Small values can stay
    /// put: 4 at grade 1 stays 4. A waste of 0 still comes back as 1.
    /// </summary>
    [Theory]
    [InlineData(0, 15, 15)]
    [InlineData(1, 15, 12)]
    [InlineData(2, 15, 11)]
    [InlineData(3, 15, 9)]
    [InlineData(4, 15, 8)]
    [InlineData(1, 4, 4)]
    [InlineData(4, 0, 1)]
    public void WasteFallsWithGradeButNeverBelowOne(int _grade, int _waste, int _expected)
    {
        PlayerInfo _player = Survivor(1, 1, _grade);
        _player.wasteFood = _waste;
        _player.wasteWater = _waste;

        Assert.Equal(_expected, _player.GetWasteFood());
        Assert.Equal(_expected, _player.GetWasteWater());
    }

    /// <summary>
    /// Weapon exp is 10 per level up to 69 and first departs at 70 (710, not 700). Player exp
    /// departs from 10 per level at 25 (275, not 250).
    /// </summary>
    [Theory]
    [InlineData(1, 10, 10)]
    [InlineData(24, 240, 240)]
    [InlineData(25, 275, 250)]
    [InlineData(50, 605, 500)]
    [InlineData(69, 834, 690)]
    [InlineData(70, 847, 710)]
    public void LevelUpExpFollowsItsFormulas(int _level, int _playerExp, int _weaponExp)
    {
        PlayerInfo _player = Survivor(1, 1, 0);

        Assert.Equal(_playerExp, _player.GetNeedLevepUpExp(_level));
        Assert.Equal(_weaponExp, _player.GetNeedWeaponLevepUpExp(_level));
    }

    /// <summary>
    /// The counts array is indexed by the rolled waste value, so it relies on the row's waste range
    /// being non-negative.
    /// </summary>
    [Fact]
    public void WasteRollIsWeightedWithinTheRowAndIntStatsReachTheirMaximum()
    {
        UnityEngine.Random.InitState(5);
        PlayerInfo _player = Survivor(1, 1, 0);
        _player.playerID = 18;
        Google2u.characterRow _row = Google2u.character.Instance.Rows[18];
        Google2u.weaponRow _weapon = Google2u.weapon.Instance.GetRow("Weapon_" + _row._weapon_id);
        int[] _counts = new int[_row._max_waste_food + 1];
        int _maxMagazine = 0;
        int _maxPenetration = 0;

        for (int i = 0; i < 2000; i++)
        {
            _player.SetRandomValue();
            Assert.InRange(_player.wasteFood, _row._min_waste_food, _row._max_waste_food);
            _counts[_player.wasteFood]++;
            _maxMagazine = Math.Max(_maxMagazine, _player.magazine);
            _maxPenetration = Math.Max(_maxPenetration, _player.penetrationRate);
        }

        Assert.True(_counts[_row._min_waste_food] > 0);
        // The top waste value must come up over 1.2 times as often as the bottom one, so the roll
        // is weighted toward the high end.
        Assert.True(_counts[_row._max_waste_food] > 1.2 * _counts[_row._min_waste_food]);
        // In 2000 seeded rolls the integer stats must hit the row maximum, so their upper bound is
        // inclusive.
        Assert.Equal(_weapon._max_magazine, _maxMagazine);
        Assert.Equal(_weapon._max_penetration_rate, _maxPenetration);
    }

    [Fact]
    public void UpgradeKeepsHigherStatsUsesUpgradedSkillsAndCapsGrade()
    {
        Google2u.char_skillRow _skill = Google2u.char_skill.Instance.Rows.Find(r => r._skill_id == 9901 && r._unlock_level == 1);
        Google2u.characterRow _row = Google2u.character.Instance.Rows[_skill._char_id];
        Google2u.weaponRow _upgrade = Google2u.weapon.Instance.GetRow("Weapon_" + _row._weapon_id + "_Upgrade");
        World _world = Singleton<World>.Instance;
        _world.AddNewPlayer(_row._id, _row._tier, 0);
        PlayerInfo _player = _world.listPlayer[0];
        // 99 is kept above any roll, and magazine 0 below any, so the upgrade must keep the higher
        // headshot value and replace the magazine from the upgrade row.
        _player.headshotDamage = 99f;
        _player.magazine = 0;
        // At grade 0 the cap uses the skill's base value; after upgrading it uses the upgraded
        // value on top of 601.
        Assert.Equal(501 + (int)_skill._value_1, _player.GetPlayerMaxLevel());

        _player.SetPlayerUpgrade();

        Assert.Equal(1, _player.playerGrade);
        Assert.Equal(99f, _player.headshotDamage);
        Assert.InRange(_player.magazine, _upgrade._min_magazine, _upgrade._max_magazine);
        Assert.Equal(601 + (int)_skill._value_1_up, _player.GetPlayerMaxLevel());

        // Four more upgrades make five calls. The grade stops at 4, but the mission counter counts
        // all five.
        for (int i = 0; i < 4; i++)
        {
            _player.SetPlayerUpgrade();
        }
        Assert.Equal(4, _player.playerGrade);
        Assert.Equal(5, Singleton<MgrMission>.Instance.missionDatas[MissionType.UpgradePlayer]);

        Engine.Reset();
        Singleton<World>.Instance.LoadData();
        Assert.Equal(99f, Singleton<World>.Instance.listPlayer[0].headshotDamage);
        Assert.NotEqual(0, Singleton<World>.Instance.listPlayer[0].playerGrade);
    }

    /// <summary>
    /// These levels, tier and grades add up to five steps of the first headshot row's rate. Grade 2
    /// multiplies damage by 3, and grades 2 and 3 give a parts rate of 300.
    /// </summary>
    [Fact]
    public void SquadRatesAreSummedAndPartsRateIsCapped()
    {
        World _world = Singleton<World>.Instance;
        _world.InitSaveData();
        _world.listPlayer[0].playerLevel = 25;
        _world.listPlayer[1].playerLevel = 50;
        _world.listPlayer[1].playerTier = 2;
        _world.listPlayer[2].playerGrade = 2;
        _world.listPlayer[3].playerGrade = 3;

        float _rate = 5f * Google2u.headshot_rate_table.Instance.Rows[0]._levelup_dmg_add_rate;
        Assert.Equal(_rate, _world.groupInfo.GetAddDamageRate(), 4);
        Assert.Equal(100.0 * (1 + _rate) * _world.listPlayer[2].weaponDamage * 3, _world.listPlayer[2].GetPlayerDamage(), 2);
        Assert.Equal(300, _world.groupInfo.GetAddPartsRate());

        for (int i = 0; i < 4; i++)
        {
            _world.listPlayer[i].playerGrade = 4;
        }
        // Four grade-4 survivors stop at the 1000 ceiling.
        Assert.Equal(1000, _world.groupInfo.GetAddPartsRate());
    }
}
