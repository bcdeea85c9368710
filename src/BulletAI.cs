/*
 * Moves a bullet along its negative forward axis at 30 units per second in world space, with a
 * gravity-free Rigidbody added at start. On any trigger contact it goes back to the shooter's pool
 * or is destroyed.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BulletAI : NetworkBehaviour
{
    //发射子弹的玩家
    public GameObject player;
    public void Start()
    {
        //添加刚性体
        this.gameObject.AddComponent<Rigidbody>().useGravity = false;
    }

    public void Update()
    {
        this.transform.Translate(-transform.forward * 30 * Time.deltaTime, Space.World);
    }

    private void OnTriggerEnter(Collider col)
    {
        GameObject obj = col.gameObject;
        print("打到了");
        // The pool path needs player set and carrying an ObjectPoolManager.
        if (isLocalPlayer)
        {
            player.GetComponent<ObjectPoolManager>().SetObjectToPool(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void UNetVersion()
    {
    }
    /// <summary>
    /// Returning false reports nothing written, so no state syncs.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return false;
    }
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
    }
}
