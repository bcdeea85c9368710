/*
 * Keeps up to two enemies as children of this object, and the child count is what it watches.
 * Start spawns two at its position. Whenever fewer remain, Update waits time seconds and starts
 * CreatEnemy, which waits 10 more seconds and adds one only if the count is still below two.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawn : MonoBehaviour {

    public GameObject enemyPrefabs;
    public float timer;
    public float time = 10;

	void Start () {
        enemyPrefabs = Resources.Load<GameObject>("Enemy");
        for (int i = 0; i < 2; i++)
        {
            GameObject enemy = Instantiate(enemyPrefabs,
                    new Vector3(transform.position.x, transform.position.y, transform.position.z),
                    Quaternion.identity) as GameObject;
            enemy.transform.parent = transform;
        }
        
        
	}
	
	void Update () {
        if(transform.childCount < 2)
        {
            timer += Time.deltaTime;
            if (timer > time)
            {
                // With the default time of 10, a death at t=0 is refilled near t=20. Later
                // coroutines started during the wait re-check the count, so they add nothing once
                // it is back to two.
                StartCoroutine(CreatEnemy());
                timer = 0;
            }
        }
	}

    IEnumerator CreatEnemy()
    {
        yield return new WaitForSeconds(10);
        if (transform.childCount < 2)
        {
            GameObject enemy = Instantiate(enemyPrefabs,
                    new Vector3(transform.position.x, transform.position.y, transform.position.z),
                    Quaternion.identity) as GameObject;
            enemy.transform.parent = transform;
        }
        
    }
}
