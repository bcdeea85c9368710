/*
 * Runs the Guards-mode waves. Start collects this object's children as spawn points and begins the
 * first wave. Each StartGame call grows the wave by two (4, then 6, and so on), stores that size
 * in index for EnemyAI to count down, waits 10 seconds and then spawns the enemies one by one.
 */
using UnityEngine;
using System.Collections;

public class GuardsEnemySpwan : MonoBehaviour {
    public static GuardsEnemySpwan _instance;
    public Transform [] creatPoint;

    public GameObject enemyPrefabs;

    public int enemyCount;

    public int index = 0;
    public bool isOne = true;

	void Start () {
        _instance = this;
        creatPoint = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            creatPoint[i] = transform.GetChild(i);
        }

        enemyPrefabs = Resources.Load("GuardsEnemy") as GameObject;

        enemyCount = 2;
        index = 0;
        
        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        print(1);
        isOne = true;
        enemyCount += 2;
        index = enemyCount;
        yield return new WaitForSeconds(10);
        for (int i = 0; i < enemyCount; i++)
        {
           
            yield return new WaitForSeconds(Random.Range(1, 3.5f));
            // Each spawn waits 1 to 3.5 seconds, then appears at a random child point turned -90
            // degrees on y.
            Instantiate(enemyPrefabs, creatPoint[Random.Range(0, transform.childCount)].transform.position, Quaternion.Euler(0,-90,0));
        }
    }

    public void IsStartGame()
    {
         StartCoroutine(StartGame());
    }

    void Update () {

	}
}
