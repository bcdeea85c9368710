/*
 * Checks networked play reached from the menu: LAN host and join, the online key menu, and in-game
 * movement, bullets, damage, death, pickups and the cube spawner. Lan and Online are shared setups
 * that boot the game, type a name and press a route's buttons. Rules that hold only on the server
 * are run once as a CreatButton host and once as a ConnetButton client.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class NetworkTests
{
    static NetworkManager Manager => Play.Get<NetworkManager>("NetworkManager");

    static Player Lan(string button)
    {
        Play.Boot();
        Play.Type("NameText", "Bob");
        Play.Click("LANButton");
        Play.Type("CreatConnetPortText", "9000");
        Play.Type("ConnetIpText", "192.0.2.7");
        Play.Type("ConnetPortText", "9001");
        Play.Click(button);
        Play.Run(3);
        return Player._instance;
    }

    [Theory]
    [InlineData("CreatButton", true, "localhost", 9000)]
    [InlineData("ConnetButton", false, "192.0.2.7", 9001)]
    public void LanPanelStartsAHostOrJoinsWithTheNamedLocalPlayer(string button, bool server, string address, int port)
    {
        var player = Lan(button);
        Assert.Equal((server, true, address, port), (NetworkServer.active, Manager.IsClientConnected(), Manager.networkAddress, Manager.networkPort));
        Assert.True(player.isLocalPlayer);
        // The player object's name is its clone name followed by the typed name.
        Assert.Equal("Player(Clone) Bob", player.name);
        Assert.Equal("Bob", Play.Text("PlayerText"));
    }

    static NetworkManager Online()
    {
        Play.Boot();
        Play.Type("NameText", "Cy");
        Play.Click("OnlineButton");
        Play.Click("StartButton");
        Play.Click("ConfirmButton");
        Play.Run(1);
        // Confirming the online prompt starts neither a server nor a client; the keys in the next
        // test do.
        Assert.False(NetworkServer.active || Manager.IsClientConnected());
        return Manager;
    }

    [Fact]
    public void KeyMenuStartsServerHostOrClientAndXStopsOnlyAHost()
    {
        var manager = Online();
        Play.Key(KeyCode.S);
        Assert.True(NetworkServer.active);
        // S starts a bare server with no Player-tagged object, and X leaves that server running.
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));
        Play.Key(KeyCode.X);
        Assert.True(NetworkServer.active);
        // Deactivating the manager's object is what stops the server here.
        manager.gameObject.SetActive(false);
        Assert.False(NetworkServer.active);
        manager.gameObject.SetActive(true);
        Play.Key(KeyCode.C);
        Assert.True(manager.IsClientConnected() && !NetworkServer.active);
        Assert.True(Player._instance.isLocalPlayer);

        manager = Online();
        Play.Key(KeyCode.H);
        Assert.True(manager.IsClientConnected() && NetworkServer.active);
        Assert.Equal("Cy", Play.Text("PlayerText"));
        // X stops a host completely and removes the local player; H then starts a new one.
        Play.Key(KeyCode.X);
        Assert.False(manager.IsClientConnected() || NetworkServer.active);
        Assert.False(Player._instance);
        Play.Key(KeyCode.H);
        Assert.True(Player._instance.isLocalPlayer);
    }

    [Fact]
    public void NetworkedPlayerMovesFiresBulletsThatLastTheirFlyDistanceAndBackReturnsToTheMenu()
    {
        var player = Lan("CreatButton");
        Play.Stick("MoveJoystick", 0, 1, 30);
        Play.Release("MoveJoystick");
        // Holding the stick at (0, 1) for 30 runs moves the player 5 along z.
        Assert.Equal(5, player.transform.position.z, 2);
        Play.Fire(1, 0);
        var arrow = Play.Find("Arrow(Clone)");
        Assert.Equal(Bullet.Who.Online, arrow.GetComponent<Bullet>().who);
        // The arrow is still alive past x = 20 after 43 runs and is gone 3 runs later.
        Play.Run(43);
        Assert.True(arrow && arrow.transform.position.x > 20);
        Play.Run(3);
        Assert.False(arrow);
        Play.Click("Canvas/BackButton");
        Assert.Equal(0, Play.Loaded.Last());
        Assert.False(NetworkServer.active);
    }

    [Theory]
    [InlineData("CreatButton", 80)]
    [InlineData("ConnetButton", 100)]
    public void OnlyTheServerAppliesDamage(string button, float hp)
    {
        var health = Lan(button).GetComponent<PlayerHealth>();
        health.OnDamage(20);
        // 20 damage takes the host's player from 100 to 80 but leaves a joined client's player at
        // 100.
        Assert.Equal(hp, health.hp);
    }

    [Fact]
    public void ServerPlayerDiesResurrectsAndHealsOnBlood()
    {
        var health = Lan("CreatButton").GetComponent<PlayerHealth>();
        LanObjectPoolManager.getInstance.CreatBullet(1, health.transform.position, Quaternion.identity, PlayerType.Ohter, null, BulletType.DirectFlight, false, 0, 200, false, 3, Model.Standard);
        Play.Run(1);
        Assert.True(health.isDead);
        Assert.True(Play.Shown("Canvas/GameOverPanel"));
        // After death the body sinks below y = -2 within 30 runs, and resurrection restores full
        // hp of 100.
        Play.Run(30);
        Assert.True(health.transform.position.y < -2);
        Play.Click("ResurrectionButton");
        Assert.Equal((false, 100f), (health.isDead, health.hp));
        health.OnDamage(30);
        Object.Instantiate(Resources.Load("OtherPrefabs/Blood"), health.transform.position, Quaternion.identity);
        Play.Run(1);
        // Blood raises hp from 70, after the 30 damage, to 80.
        Assert.Equal(80, health.hp);
        Object.Instantiate(Resources.Load("NetworkPlayer"), new Vector3(9, 0, 9), Quaternion.identity);
        var blood = Object.Instantiate(Resources.Load("OtherPrefabs/Blood"), new Vector3(9, 0, 9), Quaternion.identity);
        Play.Run(1);
        // Blood placed beside a second NetworkPlayer disappears there as well.
        Assert.False(blood);
    }

    [Fact]
    public void AMaxHealthUpgradeAppliesOncePerPick()
    {
        var player = Lan("CreatButton");
        var health = player.GetComponent<PlayerHealth>();
        health.hp = 80;
        player.bulletID = 14;
        Play.Fire();
        Play.Run(20);
        Play.Fire();
        // Two Fire calls with bulletID 14 still give a single +10 step. maxHP and the slider's
        // maxValue become 110, and hp goes from 80 to 90.
        Assert.Equal((110f, 90f, 110f), (health.maxHP, health.hp, health.hpSlider.maxValue));
    }

    [Fact]
    public void ExpBallsLevelTheNetworkedPlayerUpToLvMaxAfterTwentyOne()
    {
        var player = Lan("CreatButton");
        for (int i = 0; i < 7; i++) Object.Instantiate(Resources.Load("OtherPrefabs/ExpBall"), player.transform.position, Quaternion.identity);
        Play.Run(1);
        Assert.Equal("LV2", Play.Text("LeveLText"));
        Assert.True(Play.Shown("SkillImagePanel"));
        for (int i = 0; i < 600; i++) Object.Instantiate(Resources.Load("OtherPrefabs/ExpBall"), player.transform.position, Quaternion.identity);
        Play.Run(1);
        Assert.Equal("LV MAX", Play.Text("LeveLText"));
    }

    [Theory]
    [InlineData("CreatButton", 6)]
    [InlineData("ConnetButton", 5)]
    public void CubeSpwanSpawnsTenExpAndOneBloodAndOnlyTheServerRestocks(string button, int afterRestock)
    {
        Lan(button);
        var spawner = Play.Find("CubeSpwan").transform;
        int Exp() => Enumerable.Range(0, spawner.childCount).Count(i => spawner.GetChild(i).tag == "ExpBall");
        Assert.Equal((10, 11), (Exp(), spawner.childCount));
        // Indices 1 to 5 are five of the ten ExpBall children, as the count of 5 below confirms.
        for (int i = 1; i <= 5; i++) Object.Destroy(spawner.GetChild(i).gameObject);
        Play.Run(385);
        Assert.Equal(5, Exp());
        Play.Run(15);
        // Nothing restocks within 385 runs. 15 runs later a host has one ExpBall more, while a
        // client stays at 5.
        Assert.Equal(afterRestock, Exp());
    }
}
