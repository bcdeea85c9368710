/*
 * Keeps pickups spawned as children around this object: exp balls in a wide box and a blood block
 * in a smaller one. Start places ten exp balls, each via a coroutine, plus one blood block. Update
 * counts children by tag and, after long waits, tops exp balls back up toward ten and blood back
 * to one. A pickup destroyed elsewhere, as LanPlayer does on contact, is what frees a slot.
 */
using UnityEngine;
using System.Collections;

public class NewCubeSpwan : MonoBehaviour
{
    /// <summary>
    /// 血
    /// </summary>
    public GameObject blood;
    /// <summary>
    /// 经验
    /// </summary>
    public GameObject exp;
    /// <summary>
    /// Cube
    /// </summary>
    public GameObject[] cube;
    float timer;//时间戳
    float bloodTimer;
    public bool isFisrt = true;//只生成一次判断

    void Start()
    {
        CmdInitializationCube();
    }
    /// <summary>
    /// 初始化立方体
    /// </summary>
    public void CmdInitializationCube()
    {
        for (int i = 0; i < 10; i++)
        {
            StartCoroutine(CreatExp());
        }
        // Integer Random.Range excludes the upper bound, so blood lands at x offset -7 to 5 and z
        // offset -6 to 6, at height 1.
        GameObject newBlood = Instantiate(blood, new Vector3(transform.position.x + Random.Range(-7, 6), 1, transform.position.z + Random.Range(-6, 7)), transform.rotation) as GameObject;
        newBlood.transform.parent = transform;
    }

    IEnumerator CreatExp()
    {
        // Waits one frame, so the ten exp balls from Start appear a frame later, at offsets -15 to
        // 14 on x and z.
        yield return null;
        GameObject newExp = Instantiate(exp, new Vector3(transform.position.x + Random.Range(-15, 15), 1, transform.position.z + Random.Range(-15, 15)), transform.rotation) as GameObject;
        newExp.transform.parent = transform;
    }
    /// <summary>
    /// 生成立方体
    /// </summary>
    /// <param name="cube"></param>
    public void CmdCreatCube(GameObject cube)
    {
        //生成红血
        if (cube == blood)
        {
            GameObject newBlood = Instantiate(blood, new Vector3(transform.position.x + Random.Range(-7, 6), 1, transform.position.z + Random.Range(-6, 7)), transform.rotation) as GameObject;
            newBlood.transform.parent = transform;
        }
        if (cube == exp)
        {
            StartCoroutine(CreatExp());
        }
    }

    void Update()
    {
        // The first Update only clears the flag, so counting starts one frame later.
        if (isFisrt)
        {
            isFisrt = false;
            return;
        }

        // Runs only while fewer than 11 children exist, which is ten exp balls plus one blood
        // block.
        if (transform.childCount < 11)
        {
            cube = new GameObject[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
            {
                cube[i] = transform.GetChild(i).gameObject;
            }
            //遍历获取立方体数量
            int expCount = 0;
            int bloodCount = 0;
            foreach (GameObject item in cube)
            {
                if (item.gameObject.tag == "ExpBall")
                {
                    expCount++;
                }
                if (item.gameObject.tag == "Blood")
                {
                    bloodCount++;
                }
            }

            // The exp timer gains one deltaTime per missing ball each frame, so more missing
            // balls reach 55 sooner. It resets after each spawn.
            for (int i = 0; i < 10 - expCount; i++)
            {
                timer += Time.deltaTime;
                // With 2 balls missing at 60 fps the timer gains about 0.033 per frame and passes
                // 55 after roughly 28 seconds; one ball spawns and the timer starts over.
                if (timer > 55)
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
            // Blood refill has its own timer, with a threshold of 65.
            if (bloodCount != 1)
            {
                // Any blood count other than one, including zero, advances this timer; after about
                // 65 seconds of such frames one block spawns.
                bloodTimer += Time.deltaTime;
                if (bloodTimer > 65)
                {
                    try
                    {
                        CmdCreatCube(blood);
                        bloodTimer = 0;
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
