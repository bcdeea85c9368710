/*
 * Spawns pickups as children of its own transform. On Start it asks the server to create ten exp
 * orbs, each by a coroutine that waits one frame, plus one blood pickup, and every pickup is
 * registered with NetworkServer.Spawn. After skipping its first frame, Update runs only on the
 * server. When fewer than 11 children exist, it counts the children tagged ExpBall and Blood. A
 * single shared timer then paces the refills: exp orbs spawn when it passes 65 and blood when it
 * passes 45.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;


public class CubeSpwan : NetworkBehaviour
{
    public GameObject blood;
    public GameObject exp;
    public GameObject[] cube;
    /// <summary>
    /// Shared by the exp and blood refills, and reset to zero by either spawn.
    /// </summary>
    float timer;
    /// <summary>
    /// Lets the first Update frame pass without doing any work.
    /// </summary>
    public bool isFisrt = true;
    void Start()
    {
        CmdInitializationCube();
    }
    [Command]
    public void CmdInitializationCube()
    {

        // Starts ten coroutines, each of which spawns one exp orb a frame later.
        for (int i = 0; i < 10; i++)
        {
            StartCoroutine(CreatExp());
        }
        // Integer Random.Range excludes its maximum, so the x offset is -7..5, the z offset is
        // -6..6, and the height is fixed at 1.25.
        GameObject newBlood = Instantiate(
           blood,
           new Vector3(transform.position.x + Random.Range(-7, 6), 1.25f, transform.position.z + Random.Range(-6, 7)),
           transform.rotation) as GameObject;
         // Parenting under the spawner is what lets Update count pickups by childCount and tag.
         newBlood.transform.parent = transform;
        NetworkServer.Spawn(newBlood);
       
       
    }

    IEnumerator CreatExp()
    {
        yield return null;
       
        // Offsets are -15..14 on both the x and z axes.
        GameObject newExp = Instantiate(
           exp,
          new Vector3(transform.position.x + Random.Range(-15, 15), 1.25f, transform.position.z + Random.Range(-15, 15)),
           transform.rotation) as GameObject;
        newExp.transform.parent = transform;
        NetworkServer.Spawn(newExp);
      
    }
    [Command]
    public void CmdCreatCube(GameObject cube)
    {
       
        // Compares against the prefab fields by reference, so passing any other object spawns
        // nothing.
        if (cube == blood)
        {
            GameObject newBlood = Instantiate(
           blood,
           new Vector3(transform.position.x + Random.Range(-7, 6), 1.25f, transform.position.z + Random.Range(-6, 7)),
           transform.rotation) as GameObject;
            newBlood.transform.parent = transform;
            NetworkServer.Spawn(newBlood);

           
        }
        if (cube == exp)
        {
            StartCoroutine(CreatExp());
        }
    }

    void Update()
    {
        if (isFisrt)
        {
            isFisrt = false;
            return;
        }
        if (!isServer)
        {
            return;
        }
       
        // Ten exp orbs plus one blood make 11 children, so a full set skips all refill work.
        if (transform.childCount < 11)
        {
            // Rebuilt from the current children each time this branch runs, which replaces
            // whatever array was assigned in the inspector.
            cube = new GameObject[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
            {
                cube[i] = transform.GetChild(i).gameObject;
            }
          
           
            int expCount = 0;
            int bloodCount = 0;
            foreach (GameObject ball in cube)
            {
                if (ball.gameObject.tag == "ExpBall")
                {
                    expCount++;
                }
                
                if (ball.gameObject.tag == "Blood")
                {
                    bloodCount++;
                }
               
                
            }

            // The timer gains deltaTime once per missing orb per frame, so with 4 orbs missing it
            // grows by 4×deltaTime each frame. Each time it crosses 65, one orb spawns and the
            // timer restarts at 0.
            for (int i = 0; i < 10 - expCount; i++)
            {
                timer += Time.deltaTime;
                if (timer > 65)
                {

                    try
                    {
                        CmdCreatCube(exp);
                        timer = 0;
                    }
                    catch (System.Exception)
                    {
                        throw;
                    }

                }

            }

            // Adds one more deltaTime to the same timer. Crossing 45 spawns blood and resets the
            // timer, which also restarts the exp countdown.
            if (bloodCount != 1)
            {
                timer += Time.deltaTime;
                if (timer > 45)
                {
                    try
                    {
                        CmdCreatCube(blood);
                        timer = 0;
                    }
                    catch (System.Exception)
                    {
                        throw;
                    }

                }
            }
        }
    }
}
