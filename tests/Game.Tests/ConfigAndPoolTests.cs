/*
 * Checks the bullet and skill-icon tables read through ConfigManager, and bullet reuse in
 * LanObjectPoolManager. The first test pins chosen table entries and the valid id ranges. The
 * second boots the game, fires an Axe, parks it in the pool and fires again to get the same object
 * back.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConfigAndPoolTests
{
    [Fact]
    public void TablesHoldBulletIdsOneToEightAndIconIdsOneToEighteen()
    {
        var config = ConfigManager.getInstance;
        Assert.Equal(new[] { "Arrow", "Axe", "Dumbbell", "Hammer", "OMAHAWK", "ShockWave", "TheTorch", "Boomerang" },
            Enumerable.Range(1, 8).Select(id => config.GetConfigBulletId(id).bulletName));
        Assert.Equal(0.4f, config.GetConfigBulletId(6).flyDistance);
        Assert.Equal(16, config.GetConfigBulletId(2).maxDamage);
        Assert.Equal("Muzzle", config.GetConfigSkillIconId(16).iconName);
        Assert.Equal(18, config.GetConfigSkillIconId(18).iconID);
        // Both ends throw IndexOutOfRangeException, so bullet ids run from 1 to 8 and icon ids
        // stop at 18.
        Assert.Throws<IndexOutOfRangeException>(() => config.GetConfigBulletId(9));
        Assert.Throws<IndexOutOfRangeException>(() => config.GetConfigBulletId(0));
        Assert.Throws<IndexOutOfRangeException>(() => config.GetConfigSkillIconId(19));
    }

    [Fact]
    public void PoolMakesParksAndReusesBulletsByCloneName()
    {
        Play.Boot();
        var pool = LanObjectPoolManager.getInstance;
        var shooter = new GameObject("Shooter");
        pool.CreatBullet(2, new Vector3(1, 0, 0), Quaternion.identity, PlayerType.My, shooter, BulletType.DirectFlight, false, 0.5f, 3, false, 7, Model.Standard);
        var axe = Play.Find("Axe(Clone)");
        var bullet = axe.GetComponent<Bullet>();
        // The expected 19 is three above id 2's table maxDamage of 16, and 3 is the value passed
        // to CreatBullet above.
        Assert.Equal(19, bullet.damage);
        Assert.Equal(2f, bullet.flyTime);
        Assert.Equal(7, bullet.playerID);
        Assert.Equal(Bullet.Who.Lan, bullet.who);

        pool.SetObjectToPool(axe);
        Assert.False(axe.activeInHierarchy);
        Assert.Single(pool.pool["Axe(Clone)"]);

        // A second shot of the same id reuses the parked clone. It comes back active at the new
        // position, the pool list empties, and only one Axe(Clone) exists.
        pool.CreatBullet(2, new Vector3(0, 0, 5), Quaternion.identity, PlayerType.My, shooter, BulletType.DirectFlight, false, 0, 0, false, 7, Model.Standard);
        Assert.True(axe.activeInHierarchy);
        Assert.Equal(5, axe.transform.position.z);
        Assert.Empty(pool.pool["Axe(Clone)"]);
        Assert.Single(Play.All("Axe(Clone)"));

        // Id 0 is out of range, and the expected line carries the "error: " prefix that the stub's
        // Debug.LogError adds.
        pool.CreatBullet(0, Vector3.zero, Quaternion.identity, PlayerType.My, shooter, BulletType.DirectFlight, false, 0, 0, false, 7, Model.Standard);
        Assert.Contains("error: ID出错", Play.Log);
    }
}
