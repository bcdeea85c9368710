/*
 * Reuses bullet objects. CreatBullet looks up the bullet's config and takes a waiting inactive
 * bullet with the matching name from pool, or else instantiates the prefab cached in staples. It
 * then writes damage, range, owner and flags onto the Bullet component. SetObjectToPool
 * deactivates a bullet and files it under its object name, which is why lookups add "(Clone)", the
 * suffix Instantiate puts on copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanObjectPoolManager : Singleton<LanObjectPoolManager> {

    public Dictionary<string, List<GameObject>> pool;

    public Dictionary<string, GameObject> staples;

    public LanObjectPoolManager()
    {
        // Runs when the singleton is created, so both dictionaries exist before any bullet is
        // requested.
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        pool = new Dictionary<string, List<GameObject>>();
        staples = new Dictionary<string, GameObject>();
    }


    /// <summary>
    /// 生成子弹
    /// playerType : 谁发射的子弹的标识
    /// </summary>
    public void CreatBullet(int _bulletID, UnityEngine.Vector3 _shooterPos, Quaternion _shooteRotate, PlayerType _PlayerType,
        GameObject player, BulletType bulletType, bool _isPierceThrough, float increasedRamge,float increasedDamage,bool isCrit, float id,Model model)
    {
        // An id of zero or below is logged and no bullet is made.
        if (_bulletID < 0 || _bulletID == 0)
        {
            Debug.LogError("ID出错");
            return;
        }

        ConfigManager.ConfigBullets configBullet = Singleton<ConfigManager>.getInstance.GetConfigBulletId(_bulletID);

        GameObject bullet;

        string name = configBullet.bulletName + "(Clone)";
        if (pool.ContainsKey(name) == true && pool[name].Count > 0)
        {
            // Reuses the first waiting bullet of that name and places it at the shooter.
            bullet = pool[name][0];
            pool[name].Remove(bullet);
            bullet.SetActive(true);

            bullet.transform.position = _shooterPos;
            bullet.transform.rotation = _shooteRotate;
        }
        else
        {
            GameObject prefab = Resources.Load("Prefabs/" + configBullet.bulletName) as GameObject;
            if (staples.ContainsKey(prefab.name) == false)
            {
                staples.Add(configBullet.bulletName,prefab);
            }
            bullet = GameObject.Instantiate(staples[configBullet.bulletName], _shooterPos, _shooteRotate) as GameObject;
        }

        Bullet _bullet = bullet.GetComponent<Bullet>();
        _bullet.damage = configBullet.maxDamage + increasedDamage;
        _bullet.flyTime = configBullet.flyDistance;
        _bullet.playerType = _PlayerType;
        _bullet.bulletType = bulletType;
        // Range adds on top of the configured distance: flyDistance 10 with increasedRamge -3
        // gives flyTime 7.
        _bullet.flyTime += increasedRamge;
        _bullet.isPierceThrough = _isPierceThrough;
        _bullet.isCrit = isCrit;
        _bullet.player = player;
        _bullet.playerID = id;
        _bullet.model = model;
        _bullet.who = Bullet.Who.Lan;

        // Applied after placement on both paths, so reused and new bullets end up turned the same
        // 90 degrees on x from the shooter's rotation.
        bullet.transform.Rotate(90, 0, 0);
    }


    /// <summary>
    /// 把对象回收到池
    /// </summary>
    public void SetObjectToPool(GameObject willSetObject)
    {
        willSetObject.SetActive(false);

        //获取池子里对象的名称
        string nameKey = willSetObject.name;

        // A name's first returned bullet creates its list; later ones are appended.
        if (pool.ContainsKey(nameKey))
        {
            pool[nameKey].Add(willSetObject);
        }
        else
        {
            pool.Add(nameKey, new List<GameObject> { willSetObject });
        }
    }

}
