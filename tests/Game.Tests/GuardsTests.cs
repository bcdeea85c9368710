/*
 * Plays the offline guards mode entered through GuardsButton. It checks the waves of GuardsEnemy
 * clones, the Home object's Light intensity, and the results panel. Kill rewards are read from the
 * static Clearing totals, and wave state from GuardsEnemySpwan._instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuardsTests
{
    static EnemyAI[] Enemies() => Play.All("GuardsEnemy(Clone)").Select(g => g.GetComponent<EnemyAI>()).ToArray();

    [Fact]
    public void WavesWalkAndFireTheCordonCostsTheBaseAndAClearedWaveStartsTheNext()
    {
        var p = Play.Offline("GuardsButton");
        Assert.Equal("第1波", Play.Text("LeveLText"));
        // No enemy exists after 295 runs, but one does after 300 more. The first enemy then loses
        // 3 on x within 30 runs, checked to one decimal place.
        Play.Run(295);
        Assert.Empty(Enemies());
        Play.Run(300);
        var first = Enemies()[0];
        float x = first.transform.position.x;
        Play.Run(30);
        Assert.Equal(x - 3, first.transform.position.x, 1);
        // A bullet with playerID 1.102f exists once enemies are out. The second test sets the same
        // value on an enemy to mark its death as not the player's.
        Assert.Contains(Engine.objects, g => g.GetComponent<Bullet>() && g.GetComponent<Bullet>().playerID == 1.102f);

        p.hp = 50;
        Play.Until(() => Play.Get<Light>("Home").intensity < 5);
        Assert.Equal(4, Play.Get<Light>("Home").intensity);
        Assert.Equal(80, Play.Value("ExpSlider"));
        Play.Until(() => Play.Text("LeveLText") == "第2波");
        // Wave 2 starts with enemyCount and index both at 6. The player's hp, set to 50 above, is
        // back at 100.
        Assert.Equal((6, 6), (GuardsEnemySpwan._instance.enemyCount, GuardsEnemySpwan._instance.index));
        Assert.Equal(100, p.hp);
    }

    [Fact]
    public void KillsPayScoreAndCoinsUnlessAGuardsEnemyMadeThem()
    {
        var p = Play.Offline("GuardsButton");
        Play.Until(() => Enemies().Length == 2);
        var (shot, other) = (Enemies()[0], Enemies()[1]);
        LanObjectPoolManager.getInstance.CreatBullet(1, shot.transform.position, Quaternion.identity, PlayerType.My, p.gameObject, BulletType.DirectFlight, false, 0, 500, false, p.id, Model.Guards);
        Play.Run(1);
        Assert.False(shot);
        // Only the player's kill is paid. The totals equal that enemy's score and conis, and they
        // stay so after the enemy marked 1.102f is destroyed.
        Assert.Equal((shot.score, shot.conis), (Clearing.score, Clearing.conis));
        other.playerID = 1.102f;
        Object.Destroy(other.gameObject);
        Play.Run(1);
        Assert.Equal((shot.score, shot.conis), (Clearing.score, Clearing.conis));
        Assert.Equal(2, GuardsEnemySpwan._instance.index);
    }

    [Fact]
    public void BaseAtZeroOpensTheResultsWithTheGuardsBestAndContinueRestartsGuards()
    {
        var p = Play.Offline("GuardsButton");
        PlayerPrefs.SetInt("MaxScore", 90);
        (Clearing.score, Clearing.conis) = (25, 6);
        // Four SetExp calls leave the results hidden. The fifth puts the Home light at 0 and shows
        // a best of 25, stored under GuardsMaxScore, while MaxScore keeps 90.
        for (int i = 0; i < 4; i++) p.SetExp();
        Assert.False(Play.Shown("ClearingImage"));
        p.SetExp();
        Assert.Equal(0, Play.Get<Light>("Home").intensity);
        Assert.Equal(("25", "25", "6"), (Play.Text("MaxScoreText"), Play.Text("ScoreText"), Play.Text("CoinsText")));
        Assert.Equal((25, 90), (PlayerPrefs.GetInt("GuardsMaxScore"), PlayerPrefs.GetInt("MaxScore")));
        Play.Click("ResNextButton");
        Assert.Equal(6, PlayerPrefs.GetInt("Conis"));
        Assert.Equal(4, Play.Loaded.Last());
    }
}
