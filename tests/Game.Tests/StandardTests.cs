/*
 * Plays Standard mode from the stand-alone menu and checks its rules: joystick movement and
 * firing, pooled bullets and how they meet walls, damage between shooters, enemy chasing and
 * replacement, experience balls, levelling and the upgrade reels, healing, death and resurrection,
 * pause, pickup spawners and the results screen. The helpers at the top create bullets straight
 * through the pool manager and find the active ones by shooter id. This lets a test fire without
 * the stick and then pick out exactly the bullets one shooter owns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StandardTests
{
    /// <summary>
    /// Rotation given to every bullet made by Shoot; the wall test's bullets start at z = 6 and
    /// travel toward +z with it.
    /// </summary>
    static readonly Quaternion Ahead = Quaternion.Euler(90, 0, 0);

    /// <summary>
    /// Only active objects count, so bullets already returned to the pool and bullets of other
    /// shooters are left out; the id is compared as a float, like the shooterId that Shoot passes
    /// on.
    /// </summary>
    static List<Bullet> Flying(float shooterId) => Engine.objects
        .Where(g => g.activeInHierarchy && g.GetComponent<Bullet>() && g.GetComponent<Bullet>().playerID == shooterId)
        .Select(g => g.GetComponent<Bullet>()).ToList();

    /// <summary>
    /// Shots are made as PlayerType.Ohter, with 0 for the argument after pierce and false for crit
    /// (the crit test passes true there). bulletId picks the prefab: 1 gives an Arrow, 2 an Axe, 3
    /// a Dumbbell and 4 a Hammer, as the later Find calls show.
    /// </summary>
    static void Shoot(int bulletId, Vector3 at, GameObject shooter, float shooterId, BulletType type = BulletType.DirectFlight, bool pierce = false, float damage = 0) =>
        LanObjectPoolManager.getInstance.CreatBullet(bulletId, at, Ahead, PlayerType.Ohter, shooter, type, pierce, 0, damage, false, shooterId, Model.Standard);

    static GameObject Spawn(string prefab, Vector3 at) => (GameObject)Object.Instantiate(Resources.Load(prefab), at, Quaternion.identity);

    [Fact]
    public void SticksMoveAndAimReleaseFiresAPooledBulletAndTheCameraFollows()
    {
        // Thirty frames of the stick held right move the player 5 units, and the animator's Speed
        // is 1 while held and 0 after release; the camera's x follows to 5.
        var p = Play.Offline("StandaloneButton");
        Play.Stick("MoveJoystick", 1, 0, 30);
        Assert.Equal(5, p.transform.position.x, 2);
        Assert.Equal(1f, p.anim.parameters["Speed"]);
        Play.Release("MoveJoystick");
        Assert.Equal(0f, p.anim.parameters["Speed"]);
        Assert.Equal(5, Play.Find("Camera").transform.position.x, 2);

        // Firing right turns the player to face +x and leaves exactly one active bullet with its
        // id. That bullet moves about 1 unit per frame and is inactive 50 frames later. The next
        // shot then reuses one of the Arrow objects already made instead of a new one.
        Play.Fire(1, 0);
        Assert.Equal(1, p.transform.forward.x, 3);
        var arrow = Flying(p.id).Single();
        float x = arrow.transform.position.x;
        Play.Run(5);
        Assert.Equal(x + 5, arrow.transform.position.x, 1);
        Play.Run(45);
        Assert.False(arrow.gameObject.activeInHierarchy);
        var made = Engine.objects.Where(g => g.name == "Arrow(Clone)").ToList();
        Play.Fire(1, 0);
        Assert.Contains(Flying(p.id).Single().gameObject, made);
    }

    [Fact]
    public void BulletsStopAtWallsUnlessPiercingReboundTurnsAndRotateOrbitsItsShooter()
    {
        var p = Play.Offline("StandaloneButton");
        var wall = new GameObject("TestWall") { tag = "Wall" };
        wall.AddComponent<Collider>().size = new Vector3(4, 4, 1);
        wall.transform.position = new Vector3(-20, 0, 10);
        // All three bullets start 4 units short of a 4×4×1 wall at z = 10. The plain arrow stops
        // in front of it (z 9 to 10.5), the piercing axe passes beyond z = 13, and the rebound
        // dumbbell comes back to z 5 to 8. Both the axe and the dumbbell end up with up.y at -1.
        Shoot(1, new Vector3(-21, 0.5f, 6), p.gameObject, 50);
        Shoot(2, new Vector3(-20, 0.5f, 6), p.gameObject, 50, pierce: true);
        Shoot(3, new Vector3(-19, 0.5f, 6), p.gameObject, 50, BulletType.Rebound);
        Play.Run(8);
        var (arrow, axe, dumbbell) = (Play.Find("Arrow(Clone)").transform, Play.Find("Axe(Clone)").transform, Play.Find("Dumbbell(Clone)").transform);
        Assert.InRange(arrow.position.z, 9, 10.5f);
        Assert.Equal(0, arrow.GetComponent<Bullet>().damage);
        Assert.True(axe.position.z > 13);
        Assert.InRange(dumbbell.position.z, 5, 8);
        Assert.Equal((-1, -1), (System.MathF.Round(axe.up.y), System.MathF.Round(dumbbell.up.y)));

        // A Rotate bullet fired from the player's own position is parented to the player. It keeps
        // its distance from the player while its offset moves by more than 1 in three frames,
        // which means it circles the player.
        Shoot(4, p.transform.position, p.gameObject, p.id, BulletType.Rotate);
        Play.Run(2);
        var hammer = Play.Find("Hammer(Clone)").transform;
        var first = hammer.position - p.transform.position;
        Play.Run(3);
        var later = hammer.position - p.transform.position;
        Assert.Same(p.transform, hammer.parent);
        Assert.Equal(first.magnitude, later.magnitude, 2);
        Assert.True(Vector3.Distance(first, later) > 1);
    }

    [Fact]
    public void HitsDamageEnemiesAndPlayersButNotTheirShooter()
    {
        var p = Play.Offline("StandaloneButton");
        var enemy = Play.All("Enemy(Clone)")[0].GetComponent<EnemyAI>();
        enemy.transform.position = new Vector3(0, 0, 8);
        float hp = enemy.hp;
        // The player's arrow with damage 2 takes 10 hp from the enemy, and the enemy's own arrow
        // at its position takes none. No arrow is still active after that frame.
        Shoot(1, enemy.transform.position, p.gameObject, p.id, damage: 2);
        Shoot(2, enemy.transform.position, enemy.gameObject, enemy.id);
        Play.Run(1);
        Assert.Equal(hp - 10, enemy.hp);
        Assert.False(Play.Find("Arrow(Clone)"));

        // The enemy's arrow with damage 3 brings the player to 80, the player's own arrow adds
        // nothing, and the HpSlider shows the same value.
        Shoot(3, p.transform.position, enemy.gameObject, enemy.id, damage: 3);
        Shoot(4, p.transform.position, p.gameObject, p.id);
        Play.Run(1);
        Assert.Equal(80, p.hp);
        Assert.Equal(80, Play.Get<Slider>("HpSlider").value);
    }

    [Fact]
    public void EnemiesComeTwoASpawnerChaseStopAndFireAndAreReplaced()
    {
        var p = Play.Offline("StandaloneButton");
        Assert.Equal(4, Play.All("Enemy(Clone)").Count);
        var enemy = Play.All("Enemy(Clone)")[0].GetComponent<EnemyAI>();
        // An enemy moved 20 units behind the player chases for 100 frames and stops 9 to 10.2
        // units away. It holds that distance for another 30 frames while its bullets are out. A
        // crate placed midway on the line between them makes it move again.
        enemy.transform.position = new Vector3(0, 0, -20);
        Play.Run(100);
        float gap = Vector3.Distance(enemy.transform.position, p.transform.position);
        Assert.InRange(gap, 9, 10.2f);
        Play.Run(30);
        Assert.Equal(gap, Vector3.Distance(enemy.transform.position, p.transform.position), 3);
        Assert.Contains(Engine.objects, g => g.GetComponent<Bullet>() && g.GetComponent<Bullet>().playerID == enemy.id);
        var crate = new GameObject("Crate");
        crate.AddComponent<Collider>().size = new Vector3(10, 4, 1);
        crate.transform.position = (enemy.transform.position + p.transform.position) / 2;
        var stopped = enemy.transform.position;
        Play.Run(30);
        Assert.True(Vector3.Distance(stopped, enemy.transform.position) > 1);

        // After one enemy is destroyed, the count is still 3 at 590 frames and back to 4 by 610,
        // so the replacement arrives between those frames.
        Object.Destroy(enemy.gameObject);
        Play.Run(590);
        Assert.Equal(3, Play.All("Enemy(Clone)").Count);
        Play.Run(20);
        Assert.Equal(4, Play.All("Enemy(Clone)").Count);
    }

    [Fact]
    public void EnemyBehindAWallDoesNotChase()
    {
        var p = Play.Offline("StandaloneButton");
        var wall = new GameObject("TestWall") { tag = "Wall" };
        wall.AddComponent<Collider>().size = new Vector3(10, 4, 1);
        // The wall at z = -8 sits between the player at the origin and the enemy at z = -14, so
        // after 30 frames the enemy is still more than 14.5 units away.
        wall.transform.position = new Vector3(0, 0, -8);
        var enemy = Play.All("Enemy(Clone)")[0];
        enemy.transform.position = new Vector3(0, 0, -14);
        Play.Run(30);
        Assert.True(Vector3.Distance(enemy.transform.position, p.transform.position) > 14.5f);
    }

    [Fact]
    public void DyingEnemyDropsFiveExpBallsOnceAndBloodHealsAWoundedOne()
    {
        var p = Play.Offline("StandaloneButton");
        var enemies = Play.All("Enemy(Clone)").Select(g => g.GetComponent<EnemyAI>()).ToList();
        var balls = Play.All("ExpBall(Clone)");
        // A second lethal OnDamge call on the same enemy drops no more balls: exactly five appear
        // in total, and the enemy is gone one frame later. Standing on a dropped ball picks it up
        // and adds 15 to the ExpSlider.
        enemies[0].OnDamge(1000);
        enemies[0].OnDamge(1000);
        var dropped = Play.All("ExpBall(Clone)").Except(balls).ToList();
        Assert.Equal(5, dropped.Count);
        Play.Run(1);
        Assert.False(enemies[0]);
        float exp = Play.Value("ExpSlider");
        p.transform.position = new Vector3(dropped[0].transform.position.x, 0, dropped[0].transform.position.z);
        Play.Run(1);
        Assert.False(dropped[0]);
        Assert.Equal(exp + 15, Play.Value("ExpSlider"));

        // Blood raises a wounded enemy from 50 to 60 and is consumed; at maxHp a second Blood
        // leaves hp unchanged.
        var wounded = enemies[2];
        wounded.hp = 50;
        var blood = Spawn("OtherPrefabs/Blood", wounded.transform.position);
        Play.Run(1);
        Assert.Equal(60, wounded.hp);
        Assert.False(blood);
        wounded.hp = wounded.maxHp;
        Spawn("OtherPrefabs/Blood", wounded.transform.position);
        Play.Run(1);
        Assert.Equal(wounded.maxHp, wounded.hp);
    }

    [Fact]
    public void ExpBallsLevelThePlayerUpAndTheReelsSetTheBullet()
    {
        var p = Play.Offline("StandaloneButton");
        // The three reels start as Arrow, Axe and Dumbbell. Picking reel 2 sets bulletID to 2, and
        // the skill panel stays hidden because no level has been gained yet.
        Assert.Equal(new[] { "Arrow", "Axe", "Dumbbell" }, new[] { 1, 2, 3 }.Select(r => Play.Get<Image>("SkillButton" + r).sprite.name));
        Play.Click("SkillButton2");
        Assert.Equal(2, p.bulletID);
        Assert.False(Play.Shown("SkillImagePanel"));

        // Seven balls at 15 each make 105. Reaching LV2 with 5 left means the first level cost
        // 100, and the next needs 130. Levelling also sets speed 4.9, maxHP 110 and scale 1.2, and
        // it shows the skill panel.
        for (int i = 0; i < 7; i++) Spawn("OtherPrefabs/ExpBall", p.transform.position);
        Play.Run(2);
        Assert.Equal("LV2", Play.Text("LeveLText"));
        Assert.Equal(5, Play.Value("ExpSlider"));
        Assert.Equal(130, Play.Get<Slider>("ExpSlider").maxValue);
        Assert.Equal((4.9f, 110f, 1.2f), (p.speed, p.maxHP, p.transform.localScale.x));
        Assert.True(Play.Shown("SkillImagePanel"));
        var reel = Play.Find("SkillImage3").GetComponent<SkillRandom>();
        Play.Click("SkillButton3");
        Assert.Equal(reel.id, p.bulletID);

        // With skillShow forced on and the reel's id set to 16, the next pick adds one muzzle to
        // shootCount.
        p.skillShow = true;
        Play.Run(1);
        reel.id = 16;
        int muzzles = p.shootCount;
        Play.Click("SkillButton3");
        Assert.Equal(muzzles + 1, p.shootCount);
    }

    [Fact]
    public void UpgradesNineToEighteenApplyOncePerPick()
    {
        var p = Play.Offline("StandaloneButton");
        // Again waits 50 frames so the previous shot has ended, then fires once. Shot sets
        // bulletID first, so every Shot call counts as a new pick and every Again call only
        // repeats the last one.
        List<Bullet> Again()
        {
            Play.Run(50);
            Play.Fire();
            return Flying(p.id);
        }
        List<Bullet> Shot(int id)
        {
            p.bulletID = id;
            return Again();
        }
        // Id 13 gives damage 15, a repeat keeps 15, and a second pick makes 16. Id 12 sets flyTime
        // to 1.6 once. Id 11 makes bullets pierce, and ids 9 and 10 set Rebound and Rotate.
        Assert.Equal(15, Shot(13).Single().damage);
        Assert.Equal(15, Again().Single().damage);
        Assert.Equal(16, Shot(13).Single().damage);
        Assert.Equal(1.6f, Shot(12).Single().flyTime, 3);
        Assert.Equal(1.6f, Again().Single().flyTime, 3);
        Assert.True(Shot(11).Single().isPierceThrough);
        Assert.Equal(BulletType.Rebound, Shot(9).Single().bulletType);
        Assert.Equal(BulletType.Rotate, Shot(10).Single().bulletType);
        // bulletType is put back to DirectFlight so the later counts are not affected by Rotate.
        // Id 15 makes shots crit, 18 gives 2 bullets, 17 gives 4, and with shootCount forced to 9,
        // id 16 gives 8.
        p.bulletType = BulletType.DirectFlight;
        Assert.True(Shot(15).Single().isCrit);
        Assert.Equal(2, Shot(18).Count);
        Assert.Equal(4, Shot(17).Count);
        p.shootCount = 9;
        Assert.Equal(8, Shot(16).Count);
        // With hp at 80, picking 14 raises maxHP and hp by 10 each (to 110 and 90), and the slider
        // follows. The repeat adds nothing, and only a new pick reaches 120.
        p.hp = 80;
        Shot(14);
        Again();
        Assert.Equal((110f, 90f, 110f, 90f), (p.maxHP, p.hp, p.hpSlider.maxValue, p.hpSlider.value));
        Shot(14);
        Assert.Equal(120, p.maxHP);
    }

    [Fact]
    public void CritBulletsLoseTheirLightAndSometimesGainTenDamage()
    {
        var p = Play.Offline("StandaloneButton");
        // A crit arrow is returned to the pool and a second crit arrow is created. After one frame
        // the pooled arrow has no Light. Re-enabling it twenty times raises its damage at least
        // once, always by a multiple of 10.
        LanObjectPoolManager.getInstance.CreatBullet(1, Vector3.zero, Ahead, PlayerType.My, p.gameObject, BulletType.DirectFlight, false, 0, 0, true, p.id, Model.Standard);
        var arrow = Flying(p.id).Single();
        Assert.True(arrow.isCrit);
        LanObjectPoolManager.getInstance.SetObjectToPool(arrow.gameObject);
        LanObjectPoolManager.getInstance.CreatBullet(1, Vector3.zero, Ahead, PlayerType.My, p.gameObject, BulletType.DirectFlight, false, 0, 0, true, p.id, Model.Standard);
        Play.Run(1);
        Assert.False(arrow.GetComponent<Light>());
        float damage = arrow.damage;
        for (int i = 0; i < 20; i++)
        {
            arrow.gameObject.SetActive(false);
            arrow.gameObject.SetActive(true);
        }
        Assert.True(arrow.damage > damage);
        Assert.Equal(0, (arrow.damage - damage) % 10);
    }

    [Fact]
    public void BloodHealsDeathCountsDownAndSinksAndResurrectionRestores()
    {
        var p = Play.Offline("StandaloneButton");
        // A 30 hit followed by a Blood pickup leaves the player at 80, so Blood heals 10 here as
        // it does for enemies.
        p.OnDamage(30);
        Spawn("OtherPrefabs/Blood", p.transform.position);
        Play.Run(1);
        Assert.Equal(80, p.hp);

        p.hp = 120;
        p.OnDamage(30);
        Assert.Equal(70, p.hp);
        // Killing the player shows the game-over panel. After 35 frames the countdown text shows 7
        // and the player has sunk below y = -2, and the move stick no longer moves it.
        p.OnDamage(70);
        p.OnDamage(10);
        Assert.True(p.isDead);
        Assert.True(Play.Shown("Canvas/GameOverPanel"));
        Play.Run(35);
        Assert.Equal("复活还剩：7秒", Play.Text("ResurrectionText"));
        Assert.True(p.transform.position.y < -2);
        Play.Stick("MoveJoystick", 1, 0, 10);
        Assert.Equal(0, p.transform.position.x);
        Play.Release("MoveJoystick");

        // Resurrection restores hp to 100 and hides the panel. 210 frames later the countdown text
        // is hidden and every enemy stands at y = 0.
        Play.Click("ResurrectionButton");
        Assert.False(p.isDead);
        Assert.Equal(100, p.hp);
        Assert.False(Play.Shown("Canvas/GameOverPanel"));
        Play.Run(210);
        Assert.False(Play.Shown("ResurrectionText"));
        Assert.All(Play.All("Enemy(Clone)"), e => Assert.Equal(0, e.transform.position.y));
    }

    [Fact]
    public void PauseStopsTimeUntilResumed()
    {
        var p = Play.Offline("StandaloneButton");
        // While paused, the button shows the Resume sprite and ten frames of stick input do not
        // move the player. The stick is never released, so after resuming it keeps pushing and
        // moves the player past x = 1.
        Play.Click("PauseButton");
        Assert.Equal("Resume", Play.Get<Image>("PauseButton").sprite.name);
        Play.Stick("MoveJoystick", 1, 0, 10);
        Assert.Equal(0, p.transform.position.x);
        Play.Click("PauseButton");
        Assert.Equal("Pause", Play.Get<Image>("PauseButton").sprite.name);
        Play.Run(10);
        Assert.True(p.transform.position.x > 1);
    }

    [Fact]
    public void SpawnerStartsWithTenExpBallsAndOneBloodAndPickupsInAWallVanish()
    {
        Play.Offline("StandaloneButton");
        var spawner = Play.Find("NewCubeSpwan").transform;
        // The scene's spawner starts with 10 ExpBall children and 1 Blood child. A ball spawned at
        // (0, 1, 25), inside a wall as the test name says, is gone after a frame.
        var tags = Enumerable.Range(0, spawner.childCount).Select(i => spawner.GetChild(i).tag).ToList();
        Assert.Equal(10, tags.Count(t => t == "ExpBall"));
        Assert.Equal(1, tags.Count(t => t == "Blood"));
        var inWall = Spawn("OtherPrefabs/ExpBall", new Vector3(0, 1, 25));
        Play.Run(1);
        Assert.False(inWall);
    }

    [Fact]
    public void RefillTimersGrowWithEachMissingBallAndBloodWaitsSixtyFiveSeconds()
    {
        Play.Boot();
        // Both test spawners get both prefabs, so each fills with Blood and balls, and child 0
        // turns out to be the Blood. Removing children 1 to 3 takes three balls from the first
        // spawner, and removing child 0 takes the Blood from the second.
        NewCubeSpwan Spawner()
        {
            var s = new GameObject("TestSpawner").AddComponent<NewCubeSpwan>();
            (s.exp, s.blood) = ((GameObject)Resources.Load("OtherPrefabs/ExpBall"), (GameObject)Resources.Load("OtherPrefabs/Blood"));
            return s;
        }
        int Count(NewCubeSpwan s, string tag) => Enumerable.Range(0, s.transform.childCount).Count(i => s.transform.GetChild(i).tag == tag);
        var exp = Spawner();
        var blood = Spawner();
        Play.Run(3);
        for (int i = 1; i <= 3; i++) Object.Destroy(exp.transform.GetChild(i).gameObject);
        Object.Destroy(blood.transform.GetChild(0).gameObject);
        // Counting from the removals, 7 balls remain at 545 frames and 8 by 555. The Blood is
        // still missing at 1940 frames and returns by 1960.
        Play.Run(545);
        Assert.Equal(7, Count(exp, "ExpBall"));
        Play.Run(10);
        Assert.Equal(8, Count(exp, "ExpBall"));
        Play.Run(1385);
        Assert.Equal(0, Count(blood, "Blood"));
        Play.Run(20);
        Assert.Equal(1, Count(blood, "Blood"));
    }

    [Fact]
    public void BackShowsResultsKeepsTheBestScorePerModeAndNextBanksCoins()
    {
        Play.Offline("StandaloneButton");
        (Clearing.score, Clearing.conis) = (30, 4);
        Play.Click("Canvas/BackButton");
        Assert.Equal(("30", "30", "4"), (Play.Text("MaxScoreText"), Play.Text("ScoreText"), Play.Text("CoinsText")));
        Assert.Equal(0, PlayerPrefs.GetInt("GuardsMaxScore"));
        Play.Click("NextButton");
        Assert.Equal(4, PlayerPrefs.GetInt("Conis"));
        Assert.Equal(0, Play.Loaded.Last());

        Play.Type("NameText", "Ann");
        Play.Click("DontOnlineButton");
        Play.Click("StandaloneButton");
        Play.Run(2);
        Clearing.score = 10;
        Play.Click("Canvas/BackButton");
        Assert.Equal(("30", "10"), (Play.Text("MaxScoreText"), Play.Text("ScoreText")));
    }
}
