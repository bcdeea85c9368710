/*
 * Drives one enemy in either mode. Awake rolls its health, rewards and a bullet id. Each Update
 * then either patrols and hunts the player (Standard) or walks sideways and fires on a timer
 * (Guards). ShootBullet turns the rolled bulletID into either a bullet config id or one shot
 * modifier, then asks the pool manager for one bullet per active shooter. Hits arrive through
 * OnTriggerEnter and OnDamge, and when a Guards enemy is disabled, OnDisable updates the wave
 * counter on GuardsEnemySpwan and credits score and coins to Clearing.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyAI : MonoBehaviour
{

    public Model model;

    public BulletType bulletType;
    //隔 1.5秒生成一个箭弹
    float SHOOT_TIME = 1.5f;
    /// <summary>
    /// Time since the last volley; ShootBullet fires once it passes SHOOT_TIME and then resets it,
    /// so the first volley comes one full interval after spawning.
    /// </summary>
    float shootTimer = 0;
    //存放发射点
    public NavMeshAgent navMeshAgent;
    public Transform[] shooters;
    public Transform backShoot;
    public Transform[] trigeminalShooters;
    //攻击力增幅
    float increasedDamage;
    //增幅射程距离
    float increasedRamge = -3;
    public bool isCrit;
    // 三双
    public bool isTrigeminal;
    //是否反射
    public bool isBackShoot;
    //是否穿透
    bool isPierceThrough;
    public float id;
    public Slider hpSlider;
    public float maxHp;
    public float hp;
    public LayerMask m_layer;

    //确认玩家对象
    public GameObject player;

    public int bulletID = 1;
    /// <summary>
    /// Config id actually sent to the pool; bulletID values 9 to 18 select a modifier instead and
    /// leave this at 1.
    /// </summary>
    public int reallyBulletID = 1;

    public Animator anim;

    public Transform[] navPoint;

    public GameObject navPonites;
    public int navCount;
    public int navIndex;

    /// <summary>
    /// Set once the experience balls drop, so a second lethal hit before Destroy takes effect at
    /// the end of the frame does not drop them again.
    /// </summary>
    public bool onlyOne;
    public PlayerType playerType = PlayerType.Ohter;

    //三重箭
    public int shootCount = 1;

    public int score;
    public int conis;

    /// <summary>
    /// Shooter id of the last bullet that damaged this enemy; OnDisable checks it before crediting
    /// rewards.
    /// </summary>
    public float playerID;

    void Awake()
    {
        hpSlider = transform.FindChild("HPCanvas").GetChild(0).GetComponent<Slider>();

        // The int overload of Random.Range excludes its upper bound, so maxHp is a whole number
        // from 100 to 159.
        hpSlider.maxValue =  maxHp = UnityEngine.Random.Range(100, 160);

        hpSlider.value = hp = maxHp;

        // Only Standard-mode enemies patrol, so only they need the "NavPonites" object and a
        // NavMeshAgent; Guards enemies walk straight.
        if(model == Model.Standard)
        {
            navPonites = GameObject.Find("NavPonites");
            navCount = navPonites.transform.childCount;
            navPoint = new Transform[navCount];
            for (int i = 0; i < navCount; i++)
            {
                navPoint[i] = navPonites.transform.GetChild(i);
            }
            navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
            navIndex = UnityEngine.Random.Range(0, navCount);
            navMeshAgent.SetDestination(navPoint[navIndex].position);
        }
        

        // Every child of the first child is a shooter. ShootBullet uses the first shootCount of
        // them, so that child needs at least four children when modifier 16 is rolled.
        shooters = new Transform[transform.GetChild(0).transform.childCount];
        for (int i = 0; i < shooters.Length; i++)
        {
            shooters[i] = transform.GetChild(0).transform.GetChild(i);
        }

        trigeminalShooters = new Transform[2];
        trigeminalShooters[0] = transform.FindChild("Shooter1");
        trigeminalShooters[1] = transform.FindChild("Shooter2");
        backShoot = transform.FindChild("Shooter3");
        // Enemies in Standard mode get a random shooter id from 1 to 99. Bullets whose playerID equals
        // the id of the enemy they hit are ignored, so bullets from enemies sharing an id pass
        // through each other.
        id = UnityEngine.Random.Range(1, 100);

        if(model == Model.Guards)
        {
            id = 1.102f;
        }
        // Gives 1 to 18: values 1 to 8 are bullet config ids, and 9 to 18 each map to one modifier
        // in ShootBullet.
        bulletID = UnityEngine.Random.Range(1, 19);

        if (model == Model.Guards)
        {
            // The float Range includes both ends, so Guards enemies fire every 1.6 to 2.3 seconds
            // instead of every 1.5.
            SHOOT_TIME = UnityEngine.Random.Range(1.6f, 2.3f);
        }

        player = GameObject.FindGameObjectWithTag("PlayerCube");

        anim = GetComponent<Animator>();


        // Kill rewards: score 8 or 9 and 2 to 7 coins, with both upper bounds excluded.
        score = UnityEngine.Random.Range(8, 10);
        conis = UnityEngine.Random.Range(2, 8);
    }


    //  给伤害
    public void OnDamge( float damage)
    {
        // A negative damage heals, which is how Blood pickups restore 10 hp.
        hp -= damage;

        hpSlider.value = hp;
        // Anything below 1 counts as dead, so an enemy left at 0.5 hp is removed.
        if (hp < 1)
        {
            if (model == Model.Standard)
            {
                if (!onlyOne)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        // Each ball lands 1 to 9 units off on x and on z, and 1.5 units above the
                        // enemy.
                        Instantiate(Resources.Load("OtherPrefabs/ExpBall"),
                           new Vector3(transform.position.x + UnityEngine.Random.Range(1, 10), transform.position.y + 1.5f,
                           transform.position.z + UnityEngine.Random.Range(1, 10)), Quaternion.identity);
                    }
                    onlyOne = true;
                }
               
            }
            Destroy(gameObject);
        }
    }


    //  发射子弹
    public void ShootBullet()
    {
        shootTimer += Time.deltaTime;
        if (shootTimer > SHOOT_TIME)
        {
            // The selection runs on every volley, so modifiers 12 and 13 stack. With bulletID 13,
            // the fifth volley fires with increasedDamage 5.
            if(bulletID < 9)
            {
                reallyBulletID = bulletID;
            }
            else
            {
                switch (bulletID)
                {
                    case 9:
                        bulletType = BulletType.Rebound;
                        break;
                    case 10:
                        bulletType = BulletType.Rotate;
                        break;
                    case 11:
                        isPierceThrough = true;
                        break;
                    case 12:
                        increasedRamge += 0.1f;
                        break;
                    case 13:
                        increasedDamage += 1;
                        break;
                    case 14:
                            shootCount = 3;
                        break;
                    case 15:
                        isCrit = true;
                        break;
                    case 16:
                            shootCount = 4;
                        break;
                    case 17:
                        isTrigeminal = true;
                        break;
                    case 18:
                        isBackShoot = true;
                        break;
                    default:
                        break;
                }
            }
                
            
            // The main volley comes from shooters 0 to shootCount-1; the side and back shots below
            // are extra bullets on top of it.
            for (int i = 0; i < shootCount; i++)
            {
                Singleton<LanObjectPoolManager>.getInstance.CreatBullet(
                    reallyBulletID,
                    shooters[i].position,
                    shooters[i].rotation,
                    playerType,
                    gameObject,
                    bulletType,
                    isPierceThrough,
                    increasedRamge,
                    increasedDamage,
                    isCrit,
                    id,
                    model
                    );
            }

            if(isTrigeminal)
            {
                Singleton<LanObjectPoolManager>.getInstance.CreatBullet(
                    reallyBulletID,
                    trigeminalShooters[0].position,
                    trigeminalShooters[0].rotation,
                    playerType,
                    gameObject,
                    bulletType,
                    isPierceThrough,
                    increasedRamge,
                    increasedDamage,
                    isCrit,
                    id,
                    model
                    );

                Singleton<LanObjectPoolManager>.getInstance.CreatBullet(
                    reallyBulletID,
                    trigeminalShooters[1].position,
                    trigeminalShooters[1].rotation,
                    playerType,
                    gameObject,
                    bulletType,
                    isPierceThrough,
                    increasedRamge,
                    increasedDamage,
                    isCrit,
                    id,
                    model
                    );
            }

            if(isBackShoot)
            {
                Singleton<LanObjectPoolManager>.getInstance.CreatBullet(
                    reallyBulletID,
                    backShoot.position,
                    backShoot.rotation,
                    playerType,
                    gameObject,
                    bulletType,
                    isPierceThrough,
                    increasedRamge,
                    increasedDamage,
                    isCrit,
                    id,
                    model
                    );
            }

            shootTimer = 0;
        }
    }


    public void EnmeyMove()
    {
        anim.SetFloat("Speed", 1);

        // When close to the current patrol point, picks another at random, which may be the same
        // one.
        if(Vector3.Distance(transform.position,navPoint[navIndex].position) < 1)
        {
            navIndex = UnityEngine.Random.Range(0, navCount);
            navMeshAgent.SetDestination(navPoint[navIndex].position);
        }


        // Casts from half a unit above the enemy's position toward the player, up to 400 units, so
        // only the first collider in the way counts.
        Vector3 rayDir = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
        Vector3 dir = player.transform.position - rayDir;
        Ray ray = new Ray(rayDir, dir);
        RaycastHit hit;

        bool raySuccess = Physics.Raycast(ray, out hit, 400);
        if (raySuccess)
        {
            if (hit.transform.gameObject.tag == "PlayerCube" && !LanPlayer._instance.isDead)
            {
                // Within 10.2 units the enemy halts and faces the player; farther off it chases.
                // Either way it fires while it has sight.
                if(Vector3.Distance(transform.position,player.transform.position) < 10.2f)
                {
                    anim.SetFloat("Speed", 0);
                    navMeshAgent.Stop();
                    transform.LookAt(player.transform.position);

                }
                else
                {
                    
                    navMeshAgent.Resume();
                    navMeshAgent.SetDestination(player.transform.position);
                    navMeshAgent.Resume();
                    
                }
                ShootBullet();
            }
            else
            {
                navMeshAgent.Resume();
                // After losing sight, within 5 units of the patrol point it only rerolls the
                // index. The new destination is set on a later frame, by the else branch or the
                // check at the top.
                if (Vector3.Distance(transform.position, navPoint[navIndex].position) < 5)
                {
                    navIndex = UnityEngine.Random.Range(0, navCount);
                }
                else
                {
                    navMeshAgent.SetDestination(navPoint[navIndex].position);
                }
            }


            // Also fires when another enemy is the first thing the ray hits.
            if (hit.transform.gameObject.tag == "Enemy")
            {
                ShootBullet();
            }


           
        }
        
    }

    void Update()
    {
        if (model == Model.Standard)
        {
            EnmeyMove();
        }
        if (model == Model.Guards)
        {
            // Guards enemies walk 3 units per second along their right and fire on the timer
            // without any sight check.
            transform.Translate(transform.right * 3 * Time.deltaTime);
            ShootBullet();
        }
      
    }


    /// <summary>
    /// Unity also calls this on Destroy, so each Guards enemy removed by death, Wall or Cordon
    /// counts down the wave.
    /// </summary>
    public void OnDisable()
    {
        if (model == Model.Guards)
        {
            GuardsEnemySpwan._instance.index--;
            // StartGame sets index to the wave size. With a wave of 4, the third removal brings it
            // to 1 and starts the next wave while one enemy is still alive.
            if (GuardsEnemySpwan._instance.index == 1)
            {
                print(LanPlayer._instance);
                LanPlayer._instance.SetGuan();
                GuardsEnemySpwan._instance.IsStartGame();
                GuardsEnemySpwan._instance.isOne = true;
            }
            // Rewards go to Clearing's totals unless the last bullet that hit came from shooter id
            // 1.102f, the id every Guards enemy uses.
            if (playerID != 1.102f)
            {
                SetScore(score, Clearing.HandlingScore);
                SetConis(conis, Clearing.HandlingConis);
            }

        }
    }

    /// <summary>
    /// Passes the amount to the given callback; OnDisable hands in Clearing's static adders.
    /// </summary>
    public static void SetScore(int score, SetData _score)
    {
        _score(score);
    }
    public static void SetConis(int conis, SetData _score)
    {
        _score(conis);
    }


    public void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Blood")
        {
            // Heals only when below full, but the pickup is destroyed either way.
            if (hp < maxHp)
            {
                OnDamge(-10);
            }
            Destroy(other.gameObject);
          
        }

        if(other.tag == "ExpBall")
        {
            Destroy(other.gameObject);
        }

        if (other.tag == "Bullet")
        {
            Bullet bullet = other.GetComponent<Bullet>();

            // Bullets carrying this enemy's own shooter id are ignored. In Guards mode all enemies
            // share 1.102f, so they cannot hurt each other.
            if (bullet.playerID == id)
            {
                return;
            }

            playerID = bullet.playerID;

            OnDamge(bullet.damage);
            bullet.isHit = true;
        }
    }

    public void OnTriggerStay(Collider other)
    {
       if(other.gameObject.tag == "Wall")
       {
            Destroy(gameObject);
       }

        if (other.gameObject.tag == "Cordon")
        {
            // Reaching the Cordon calls the player's SetExp and removes the enemy; through
            // OnDisable this still counts toward the wave.
            LanPlayer._instance.SetExp();
            Destroy(gameObject);
        }
    }
}
