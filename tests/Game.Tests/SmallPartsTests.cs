/*
 * Checks three small behaviours, each on a fresh world from Play.Boot or Play.Offline: where the
 * camera and the HP bar face after the player moves and fires, OnEnbleSetActive resetting a bullet
 * by cycling it off and on, and BulletAI moving by itself and destroying itself on its first
 * contact.
 */
using UnityEngine;
using Xunit;

public class SmallPartsTests
{
    [Fact]
    public void CameraFollowsFromAboveBehindAndHpBarsKeepFacingTheCamera()
    {
        var p = Play.Offline("StandaloneButton");
        // The expected camera position (3, 3.74, 6.26) is the player's (3, 0, 10) plus (0, 3.74,
        // -3.74), reached within the 17 frames Play.Fire runs (16 held, 1 released).
        p.transform.position = new Vector3(3, 0, 10);
        Play.Fire(1, 0);
        var camera = Play.Find("Camera").transform;
        Assert.Equal((3f, 3.74f, 6.26f), (camera.position.x, camera.position.y, camera.position.z));
        Assert.True(Vector3.Distance(camera.forward, (p.transform.position - camera.position).normalized) < 1e-4f);
        var bar = p.transform.Find("HPCanvas");
        Assert.True(Vector3.Distance(bar.forward, new Vector3(0, -60, 10).normalized) < 1e-4f);
    }

    [Fact]
    public void OnEnbleSetActiveReplaysDisableAndEnable()
    {
        Play.Boot();
        var arrow = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Arrow"), Vector3.zero, Quaternion.identity);
        arrow.AddComponent<OnEnbleSetActive>();
        // isHit is set before the frame so the assertions show that the disable and enable cycle
        // cleared it while leaving the arrow active.
        arrow.GetComponent<Bullet>().isHit = true;
        Play.Run(1);
        Assert.False(arrow.GetComponent<Bullet>().isHit);
        Assert.True(arrow.activeInHierarchy);
    }

    [Fact]
    public void BulletAIFliesBackwardsAndLeavesOnItsFirstContact()
    {
        Play.Boot();
        var shot = new GameObject("Shot");
        shot.AddComponent<Collider>();
        shot.AddComponent<BulletAI>();
        Play.Run(3);
        // Three frames put the shot at z = -3, one unit per frame toward negative z, with gravity
        // off on the Rigidbody it uses.
        Assert.Equal(-3, shot.transform.position.z, 3);
        Assert.False(shot.GetComponent<Rigidbody>().useGravity);
        // The block at z = -6 lies on the shot's path, so within five more frames the shot is
        // destroyed and the contact line is in the log.
        new GameObject("Block").AddComponent<Collider>().transform.position = new Vector3(0, 0, -6);
        Play.Run(5);
        Assert.False(shot);
        Assert.Contains("打到了", Play.Log);
    }
}
