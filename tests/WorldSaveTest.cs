/*
 * Checks that a world created by InitSaveData keeps its squad size, bullet count and first
 * player's level and weapon damage through SaveData, an engine reset and LoadData.
 */
using UnityEngine;
using Xunit;

public class WorldSaveTest : GameTest
{
    [Fact]
    public void NewSaveKeepsSquadAndCountsThroughSaveAndLoad()
    {
        World _world = Singleton<World>.Instance;
        _world.InitSaveData();
        _world.countBullet = 123;
        _world.listPlayer[0].playerLevel = 7;
        _world.SaveData();
        int _squad = _world.listPlayer.Count;
        float _damage = _world.listPlayer[0].weaponDamage;

        Engine.Reset();
        World _loaded = Singleton<World>.Instance;
        _loaded.LoadData();

        // The reset must yield a new World instance, so the values below can only come from the
        // save.
        Assert.NotSame(_world, _loaded);
        Assert.True(_squad > 0);
        Assert.Equal(_squad, _loaded.listPlayer.Count);
        Assert.Equal(123, _loaded.countBullet);
        Assert.Equal(7, _loaded.listPlayer[0].playerLevel);
        Assert.Equal(_damage, _loaded.listPlayer[0].weaponDamage);
    }
}
