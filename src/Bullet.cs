/*
 * Drives a pooled networked projectile. OnEnable gives it a kinematic, gravity-free Rigidbody and
 * finds the Player-tagged object, Update moves it according to bulletType, and OnTriggerEnter
 * decides what each contact does. LAN bullets go back to LanObjectPoolManager after flyTime or
 * when they hit another owner's target, and other bullets are destroyed. OnDisable undoes the
 * per-use setup so a reused bullet starts fresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Bullet : NetworkBehaviour
{
    public enum Who { Online,Lan};
    public Who who;

    public PlayerType playerType = PlayerType.Ohter;

    public BulletType bulletType;

    public Model model;

    public bool isHit;
    public float flyTime;
    public float damage = 10;
    private Rigidbody rigi;

    public GameObject player;
    public bool isCrit;
    public bool isFirst = true;

    public bool isPierceThrough;

    /// <summary>
    /// Owner id compared with the Player, LanPlayer and EnemyAI ids in OnTriggerEnter; a matching
    /// id lets the bullet pass its own side without being removed.
    /// </summary>
    public float playerID;
    // Use this for initialization
    void OnEnable()
    {
        if (isLocalPlayer)
        {
            this.playerID = 1;
            this.name += string.Empty + Quit._instance.PlayerName;
        }
        isHit = false;
        // A Rigidbody is added on each enable and destroyed in OnDisable, so each activation works
        // with its own body.
        rigi = gameObject.AddComponent<Rigidbody>();
        rigi.useGravity = false;
        rigi.isKinematic = true;

        if (isCrit)
        {
            Destroy(gameObject.GetComponent<Light>());
        }
        player = GameObject.FindGameObjectWithTag("Player");
    }

    public void BulletToPool()
    {
        StartCoroutine(ToPool());
    }

    IEnumerator ToPool()
    {
        // Only LAN bullets are pooled after the wait; for other bullets this coroutine just waits
        // and ends.
        yield return new WaitForSeconds(flyTime);
        if (who == Who.Lan)
        {
            LanObjectPoolManager.getInstance.SetObjectToPool(gameObject);
        }
        StopCoroutine(ToPool());
    }

    void OnDisable()
    {
        isHit = false;
        isFirst = true;
        // Detaches a Rotate bullet from the player it was parented to while orbiting.
        transform.parent = null;

        Destroy(gameObject.GetComponent<Rigidbody>());
        if (isCrit)
        {
            // Integer Random.Range excludes 10, so only 8 or 9 pass, a 20% chance; damage is not
            // reset here, so the bonus carries into the bullet's next use.
            if (Random.Range(0,10) > 7)
            {
                damage += 10;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isFirst)
        {
            if (bulletType == BulletType.Rebound)
            {
                rigi.isKinematic = true;
            }
            BulletToPool();
        }

        switch (bulletType)
        {
            case BulletType.DirectFlight:
            case BulletType.Rebound:
                if (!isHit)
                {
                    // Moves at 30 units per second along the negative forward axis, which is 1
                    // unit per frame at 30 fps.
                    transform.Translate(transform.forward * -30 * Time.deltaTime, Space.World);
                }
                break;
            case BulletType.Rotate:
                if (isFirst)
                {
                    // One-time offset along world z, 10 units for a 1/30 s frame, before orbiting
                    // begins.
                    transform.position += new Vector3(0, 0, 300 * Time.deltaTime);
                    isFirst = false;
                }
                if (!isHit)
                {
                    transform.parent = player.transform;
                    // Orbits the player around world up at 300 degrees per second; parenting also
                    // makes the bullet follow the player as it moves.
                    transform.RotateAround(player.transform.position, Vector3.up, 300 * Time.deltaTime);
                    break;
                }
                break;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // A DirectFlight bullet that hits a wall stops and deals no damage unless it pierces.
        if (other.tag == "Wall" && bulletType == BulletType.DirectFlight && !isPierceThrough)
        {
            damage = 0;
            isHit = true;
            rigi.isKinematic = true;
        }
        if (bulletType == BulletType.Rotate || isPierceThrough)
        {
            if (other.tag == "Wall" || other.tag == "Ground")
            {
                rigi.isKinematic = true;
                Physics.IgnoreCollision(transform.GetComponent<Collider>(), other);
                Physics.IgnoreCollision(transform.GetComponent<Collider>(), other);
            }
            
        }

        if (bulletType == BulletType.Rebound && other.tag == "Wall")
        {
            // Rotating 180° about local X and then about local Z equals 180° about local Y, so
            // forward flips and Update's motion reverses.
            transform.Rotate(180, 0, 0);
            transform.Rotate(0, 0, 180);
        }
        if (other.gameObject.tag == "Player")
        {
            Player p = other.gameObject.GetComponent<Player>();
            LanPlayer l = other.gameObject.GetComponent<LanPlayer>();
            if (p)
            {
                // A different id means the target belongs to someone else, so the bullet is
                // removed; same-id hits are ignored.
                if (p.id != playerID)
                {
                    if (who == Who.Lan)
                    {
                        LanObjectPoolManager.getInstance.SetObjectToPool(gameObject);
                        print(3);
                    }
                    else
                    {
                        Destroy(gameObject,0.1f);
                    }
                    
                }
            }
            else if (l)
            {
                if (l.id != playerID)
                {
                    if (who == Who.Lan)
                    {
                        LanObjectPoolManager.getInstance.SetObjectToPool(gameObject);
                    }
                    else
                    {
                        Destroy(gameObject, 0.1f);
                    }
                    
                }

            }

        }
        if (other.gameObject.tag == "Enemy")
        {
            EnemyAI e = other.gameObject.GetComponent<EnemyAI>();
            if (e)
            {
                if (e.id != playerID)
                {
                    if (who == Who.Lan)
                    {
                        LanObjectPoolManager.getInstance.SetObjectToPool(gameObject);
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                    
                }

            }

        }
        if (other.gameObject.tag == "Bullet")
        {
            // Bullets don't block each other; this pair of colliders ignores each other from now
            // on.
            Physics.IgnoreCollision(transform.GetComponent<Collider>(), other);
        }

    }
}
