/*
 * Spawns networked bullets on the server from a bullet config id, reusing inactive bullets kept in
 * per-name lists before loading and instantiating a prefab from Resources. The instance registers
 * itself in a static field when it starts, and Init must run before any bullet is created because
 * both dictionaries are built there. CmdCreatBullet takes its base stats from ConfigManager, adds
 * the shooter's bonuses, schedules destruction after the flight time and spawns the object on all
 * clients. SetObjectToPool deactivates an object and files it under its name for later reuse.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
public class ObjectPoolManager : NetworkBehaviour {

	/// <summary>
	/// Assigned in Start, so it refers to whichever instance started last.
	/// </summary>
	public static ObjectPoolManager _instance;

	/// <summary>
	/// Inactive reusable bullets keyed by GameObject name, which for instantiated bullets ends in
	/// "(Clone)".
	/// </summary>
	public Dictionary<string, List<GameObject>> pool;

	/// <summary>
	/// Loaded prefabs keyed by bullet name, so Resources.Load results can be reused when a bullet
	/// is instantiated.
	/// </summary>
	public Dictionary<string, GameObject> staples;

	public void Start () {
		_instance = this;

		Init ();
	}

	public void Init(){
		
		pool = new Dictionary<string, List<GameObject>> ();
		staples = new Dictionary<string, GameObject> ();

		GameObject temp = Resources.Load ("Prefabs/Arrow") as GameObject; 
	}

	[Command]
	public void CmdCreatBullet(int _bulletID,Vector3 _shooterPos, Quaternion _shooteRotate,PlayerType _PlayerType,GameObject player,BulletType bulletType
	,bool _isPierceThrough,float increasedRamge,float increasedDamage,bool isCrit,float id)
	{
		// Ids of zero or below are rejected before any config lookup.
		if (_bulletID < 0 || _bulletID == 0) {
			Debug.LogError ("ID出错");
			return;
		}
		GameObject useObject;

		ConfigManager.ConfigBullets config = Singleton<ConfigManager>.getInstance.GetConfigBulletId (_bulletID);

		// Instantiated objects get "(Clone)" appended to their name, so this matches the key
		// SetObjectToPool uses for returned bullets.
		string willName = config.bulletName+"(Clone)";

		if (pool.ContainsKey (willName) && pool [willName].Count > 0) {
			
			useObject = pool [willName] [0];

			pool [willName].Remove (useObject);

			useObject.SetActive (true);

			useObject.transform.position = _shooterPos;

			useObject.transform.rotation = _shooteRotate;

		} else {

			GameObject currentPrefab =  
				Resources.Load ("Prefabs/" + config.bulletName) as GameObject;

			if (!staples.ContainsKey (currentPrefab.name)) {
				staples.Add (config.bulletName, currentPrefab);
			}
			
			useObject = Instantiate (staples [config.bulletName], _shooterPos, _shooteRotate) as GameObject;
		}

		Bullet bullet = useObject.GetComponent<Bullet> ();
		bullet.damage = config.maxDamage;
		bullet.flyTime = config.flyDistance;
		bullet.playerType = _PlayerType;
		bullet.bulletType = bulletType;
		// Bonuses stack on the config values, e.g. flyDistance 2 plus increasedRamge 0.1 gives a
		// flyTime of 2.1.
		bullet.damage += increasedDamage;
		bullet.flyTime += increasedRamge;
		bullet.isPierceThrough = _isPierceThrough;
		bullet.isCrit = isCrit;
		bullet.player = this.gameObject;
		bullet.playerID = id;

		if (bulletType == BulletType.Rebound) {
			
			// Rebound bullets are destroyed 0.6 seconds earlier, so the 2.1 example ends at 1.5
			// seconds.
			Destroy (useObject, bullet.flyTime - 0.6f);
		
		} else {
			
			Destroy (useObject, bullet.flyTime);
		
		}

		useObject.transform.Rotate (90, 0, 0);

		// Only the server spawns the object; clients get their copies through the network spawn.
		NetworkServer.Spawn (useObject);

	}
		

	public void SetObjectToPool(GameObject willSetObject)
	{
		willSetObject.SetActive (false);

		string objectName = willSetObject.name;

		if (pool.ContainsKey (objectName)) {
			
			pool [objectName].Add (willSetObject);

		} else {
			
			pool.Add (objectName, new List<GameObject> ());

			pool [objectName].Add (willSetObject);

		}
	}
}
