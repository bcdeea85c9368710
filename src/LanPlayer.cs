/*
 * Drives the local player in a LAN match. Start finds the joysticks, UI objects and shoot points
 * by scene and child names, then Init wires the health bar and buttons. The move stick moves a
 * CharacterController; releasing the rotate stick fires through LanObjectPoolManager, and upgrade
 * IDs change shared fields such as damage, range, crit and shot pattern that every later shot
 * reads. Trigger contacts with blood, exp balls and other players' bullets feed hp and exp. In
 * Standard mode exp drives levelling; in Guards mode level counts waves and exp holds base health,
 * which SetExp drains.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using UnityEngine.Networking;

public enum PlayerType
{
    /// <summary>
    /// 本地玩家
    /// </summary>
    My,
    /// <summary>
    /// 其他玩家
    /// </summary>
    Ohter,
}

public class LanPlayer : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, so it refers to the most recently started LanPlayer.
    /// </summary>
    [HideInInspector]
    public static LanPlayer _instance;

    /// <summary>
    /// Player运动速度
    /// </summary>
    public float speed = 5f;

    /// <summary>
    /// 游戏模式
    /// </summary>
    public Model model;
    /// <summary>
    /// 玩家类型
    /// </summary>
    public PlayerType playerType;
    /// <summary>
    /// 子弹种类
    /// </summary>
    public BulletType bulletType;

    /// <summary>
    /// 导致累加加成的子弹
    /// </summary>
    public int bulletID = 1;
    /// <summary>
    /// 当前子弹种类
    /// </summary>
    public int reallyBulletID = 1;
    /// <summary>
    /// 射击频率
    /// </summary>
    private float SHOOT_TIME = 0.5f;
    /// <summary>
    /// 升级所需经验
    /// </summary>
    private float maxExp = 100f;
    /// <summary>
    /// 等级
    /// </summary>
    private float level = 1f;

    /// <summary>
    /// 动画
    /// </summary>
    public Animator anim;

    /// <summary>
    /// 技能UI面板
    /// </summary>
    public Image skillImagePanel;

    /// <summary>
    /// 运动摇杆
    /// </summary>
    public ETCJoystick moveJoystick;
    /// <summary>
    /// 旋转摇杆
    /// </summary>
    public ETCJoystick rotateJoystick;
    /// <summary>
    /// 摇杆x轴坐标
    /// </summary>
    private float joyPositionX;
    /// <summary>
    /// 摇杆y轴坐标
    /// </summary>
    private float joyPositionY;
    /// <summary>
    /// 两指间距离,得出摇杆向量值
    /// </summary>
    private float distance;
    /// <summary>
    /// 子弹生成位置
    /// </summary>
    public Transform[] shooters;
    /// <summary>
    /// 三重发射子弹生成位置
    /// </summary>
    public Transform[] trigeminalShooters;
    /// <summary>
    /// 后发射子弹生成位置
    /// </summary>
    public Transform backShoot;

    /// <summary>
    /// 是否解锁三重射击
    /// </summary>
    public bool isTrigeminal;
    /// <summary>
    /// 射击时间
    /// </summary>
    private float shootTimer;


    /// <summary>
    /// 经验槽
    /// </summary>
    public Slider expSlider;
    /// <summary>
    /// 等级描述
    /// </summary>
    public Text levelText;
    /// <summary>
    /// 经验值
    /// </summary>
    private float exp;
    /// <summary>
    /// 角色控制器
    /// </summary>
    private CharacterController charaCtrl;
    /// <summary>
    /// 运动方向向量
    /// </summary>
    private Vector3 moveDirection;
    /// <summary>
    /// 射程递增
    /// </summary>
    private float increasedRamge;
    /// <summary>
    /// 是否解锁暴击
    /// </summary>
    public bool isCrit;
    /// <summary>
    /// 是否解锁穿透子弹
    /// </summary>
    private bool isPierceThrough;
    /// <summary>
    /// 是否解锁后发射
    /// </summary>
    public bool isBackShoot;


    /// <summary>
    /// 射击音效
    /// </summary>
    public AudioSource shootSource;
    /// <summary>
    /// 射击音频剪辑
    /// </summary>
    public AudioClip shootClip;
    /// <summary>
    /// 重力
    /// </summary>
    private float gravity = 20f;
    /// <summary>
    /// 技能显示标志
    /// </summary>
    public bool skillShow = true;
    /// <summary>
    /// 增加的伤害
    /// </summary>
    private float increasedDamage = 6f;
    /// <summary>
    /// 射弹数量
    /// </summary>
    public int shootCount = 1;


    /// <summary>
    /// 玩家名称描述
    /// </summary>
    public Text playerNameText;
    /// <summary>
    /// 复活描述
    /// </summary>
    public Text resurrectionTimeText;


    /// <summary>
    /// 玩家名称
    /// </summary>
    public string playerName;
    /// <summary>
    /// 血条
    /// </summary>
    public Slider hpSlider;
    /// <summary>
    /// 游戏结束主页UI
    /// </summary>
    public Image gameOverPanel;
    /// <summary>
    /// 复活按键
    /// </summary>
    public Button resurrectionButton;
    /// <summary>
    /// 退出按键
    /// </summary>
    public Button quitButton;
    /// <summary>
    /// 复活标志
    /// </summary>
    public bool isResurrection;
    /// <summary>
    /// 死亡标志
    /// </summary>
    public bool isDead;

    /// <summary>
    /// 暂停Image
    /// </summary>
    public Sprite pause;
    /// <summary>
    /// 继续Image
    /// </summary>
    public Sprite resume;
    /// <summary>
    /// 暂停按键
    /// </summary>
    public Button pauseButton;
    /// <summary>
    /// 暂停符号
    /// </summary>
    public bool isPause;

    /// <summary>
    /// 主界面按键
    /// </summary>
    public Button backButton;
    /// <summary>
    /// 完成界面
    /// </summary>
    public Image clearingImage;

    /// <summary>
    /// 基地灯光
    /// </summary>
    public Light homeLight;

    //玩家ID,防止被自己的子弹击中
    public float id = 1;

    /// <summary>
    /// Player初始化血量
    /// </summary>
    public float maxHP = 100;
    /// <summary>
    /// 当前血量
    /// </summary>
    public float hp = 10;

    /// <summary>
    /// 是否处于复活时间
    /// </summary>
    public bool isresTime;
    /// <summary>
    /// 复活时间
    /// </summary>
    private float resTime;


    /// <summary>
    /// Order matters: the text objects, joysticks, shooters array size and, in Guards mode,
    /// homeLight are all set here before Init runs at the end.
    /// </summary>
    void Start()
    {
        _instance = this;
        shootSource = gameObject.AddComponent<AudioSource>();
        // FindChild searches by path under this transform, so the label must sit at
        // HPCanvas/PlayerText; the text is copied once, so a name set later through SetName is not
        // shown.
        playerNameText = transform.FindChild("HPCanvas/PlayerText").GetComponent<Text>();
        playerNameText.text = playerName;
        // The id is passed to every bullet this player creates, and OnTriggerEnter ignores bullets
        // whose playerID equals it.
        CmdRadomID();
        // Set before Init, so Init always takes its full local-player path when called from here.
        playerType = PlayerType.My;
        resurrectionTimeText = GameObject.Find("ResurrectionText").GetComponent<Text>();
        // Hidden until death; Update writes the countdown into it.
        resurrectionTimeText.gameObject.SetActive(false);

        //Player摇杆初始化
        moveJoystick = ETCInput.GetControlJoystick("MoveJoystick");
        rotateJoystick = ETCInput.GetControlJoystick("RotateJoystick");
        //摇杆添加监听器
        moveJoystick.onMove.AddListener(OnJoystickMove);
        moveJoystick.onMoveEnd.AddListener(EndJoystickMove);
        rotateJoystick.onMove.AddListener(OnJoystickRotate);
        // Firing happens when the rotate stick is released, not while it is held; ShootBullet
        // still enforces the SHOOT_TIME interval.
        rotateJoystick.onTouchUp.AddListener(ShootBullet);


        //等级描述对象
        levelText = GameObject.Find("LeveLText").GetComponent<Text>();
        //经验槽
        expSlider = GameObject.Find("ExpSlider").GetComponent<Slider>();
        //摄像机初始化
        GameObject.Find("Camera").GetComponent<CameraFollow>().Player = gameObject;
        //三重发射子弹生成点
        trigeminalShooters = new Transform[2];
        // Shooter1 and Shooter2 are used only when isTrigeminal is set; Shooter3 only when
        // isBackShoot is set.
        trigeminalShooters[0] = transform.FindChild("Shooter1");
        trigeminalShooters[1] = transform.FindChild("Shooter2");
        //后方射击点
        backShoot = transform.FindChild("Shooter3");

        //角色管制器
        charaCtrl = GetComponent<CharacterController>();
        //动画组件
        anim = GetComponent<Animator>();
        //技能图标
        skillImagePanel = GameObject.Find("SkillImagePanel").GetComponent<Image>();

        //wand子弹生成点
        shooters = new Transform[transform.FindChild("Gun").transform.childCount];

        // homeLight is looked up only in Guards mode; SetExp dims it.
        if (model == Model.Guards)
        {
            homeLight = GameObject.Find("Home").GetComponent<Light>();
        }
        // Init fills the shooters array sized just above, so it must run after that line.
        Init();
    }

    /// <summary>
    /// Fills shooters from Gun's children in child order, so shooters[i] is Gun's i-th child. A
    /// non-local player stops there; the local player also gets UI, health bar and button
    /// listeners.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < shooters.Length; i++)
        {
            shooters[i] = transform.FindChild("Gun").transform.GetChild(i);
        }

        if (playerType != PlayerType.My)
        {
            return;
        }

        // With exp still 0 no level-up happens, so UIContoller only writes the level text and exp
        // bar and does not yet need hpSlider, which is found on the next line.
        UIContoller();
        hpSlider = transform.FindChild("HPCanvas/HpSlider").GetComponent<Slider>();
        hpSlider.maxValue = maxHP;
        // Starts at full health, overwriting the field default of 10.
        hp = maxHP;
        hpSlider.value = hp;
        backButton = GameObject.Find("Canvas/BackButton").GetComponent<Button>();
        if (backButton)
        {
            // Both the back button and the quit button end the game through SetGameOver.
            backButton.onClick.AddListener(SetGameOver);
        }
        gameOverPanel = GameObject.Find("Canvas/GameOverPanel").GetComponent<Image>();
        quitButton = gameOverPanel.transform.FindChild("QuitButton").GetComponent<Button>();
        clearingImage = GameObject.Find("ClearingImage").GetComponent<Image>();
        quitButton.onClick.AddListener(SetGameOver);
        resurrectionButton = gameOverPanel.transform.FindChild("ResurrectionButton").GetComponent<Button>();
        resurrectionButton.onClick.AddListener(() =>
        {
            // isResurrection makes OnDamage restore maxHP after any hit until Update clears the
            // flag on the next frame.
            isResurrection = true;
            CmdResurrection();
            gameOverPanel.gameObject.SetActive(false);
            isDead = false;
        });
        // The panel stays hidden until OnChangeHealth sees health below 1.
        gameOverPanel.gameObject.SetActive(false);

        // Sprites load from a Resources folder; the button shows the pause sprite while running
        // and the resume sprite while paused.
        pause = Resources.Load<Sprite>("UIButton/Pause");
        resume = Resources.Load<Sprite>("UIButton/Resume");
        pauseButton = GameObject.Find("PauseButton").GetComponent<Button>();
        pauseButton.image.sprite = pause;
        pauseButton.onClick.AddListener(PauseAndResume);
    }

    /// <summary>
    /// Hits are ignored while dead. hp is clamped to maxHP before subtracting, so hp 110, maxHP 100
    /// and damage 6 give 94.
    /// </summary>
    public void OnDamage(float _damage)
    {
        if (isDead)
        {
            return;
        }
        if (hp > maxHP)
        {
            hp = maxHP;
        }
        hp -= _damage;

        if (isResurrection)
        {
            // During the resurrection frame a hit is fully undone back to maxHP.
            hp = maxHP;
        }
        OnChangeHealth(hp);
    }

    /// <summary>
    /// 血条变化
    /// </summary>
    /// <param name="health"></param>
    void OnChangeHealth(float health)
    {
        // The slider shows the value passed in; the resets below happen after it. Health below 1
        // counts as dead: the game over panel and countdown text appear and hp is set back to
        // maxHP at once.
        hpSlider.value = health;
        if (health < 1)
        {
            isDead = true;
            hp = -1;
            gameOverPanel.gameObject.SetActive(true);
            resurrectionTimeText.gameObject.SetActive(true);
            health = hp = maxHP;
        }
        else
        {
            isDead = false;
        }

        // Keeps hp from staying above maxHP, for example after a blood pickup.
        if (hp > maxHP)
        {
            hp = maxHP;
        }
    }

    /// <summary>
    /// 结束游戏，显示结算界面
    /// </summary>
    public void SetGameOver()
    {
        // Needs Clearing._instance to be set in the scene before this runs.
        clearingImage.gameObject.SetActive(true);
        Clearing._instance.Handling();
    }

    /// <summary>
    /// 复活
    /// </summary>
    public void CmdResurrection()
    {
        // Clearing death before the call means OnChangeHealth with maxHP leaves isDead false and
        // the bar full.
        isDead = false;
        OnChangeHealth(maxHP);
        isResurrection = true;
    }

    /// <summary>
    /// 拾取血块回血
    /// </summary>
    public void CmdTheBlood()
    {
        // Adds 10 whenever hp is at or below maxHP, so 95 of 100 becomes 105; the caller refreshes
        // hpSlider and OnDamage clamps back to maxHP before the next hit.
        if (hp <= maxHP)
        {
            hp += 10;
        }
    }

    /// <summary>
    /// 暂停和继续
    /// </summary>
    public void PauseAndResume()
    {
        // timeScale 0 makes deltaTime 0, freezing movement, the shoot timer and the revival
        // countdown, while Update itself keeps running.
        isPause = !isPause;
        pauseButton.image.sprite = isPause ? resume : pause;
        if (isPause)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// 血量增加
    /// </summary>
    /// <param name="_hp"></param>
    public void SetMaxHp(float _hp)
    {
        // Raises cap and current hp by the same amount, so 80 of 100 plus 10 gives 90 of 110.
        maxHP += _hp;
        hp += _hp;
        hpSlider.maxValue = maxHP;
        hpSlider.value = hp;
    }

    /// <summary>
    /// 名称设置
    /// </summary>
    /// <param name="name"></param>
    public void SetName(string name)
    {
        playerName = name;
    }

    /// <summary>
    /// UI界面控制
    /// </summary>
    public void UIContoller()
    {
        // Levels up at most once per call, only when exp strictly exceeds maxExp. For example exp
        // 105 and maxExp 100 give level 2, exp 5, maxExp 130, maxHP and hp +10, speed -0.1 and
        // damage +0.2; extra exp waits for the next call.
        if (model == Model.Standard)
        {
            if (exp > maxExp)
            {
                speed -= 0.1f;
                increasedDamage += 0.2f;
                level++;
                maxHP += 10;
                hpSlider.maxValue = maxHP;
                hp += 10;
                hpSlider.value = hp;
                exp = exp - maxExp;
                maxExp += 30;
                expSlider.maxValue = maxExp;
                skillShow = true;
                // Scale grows by 0.1 times the new level on each axis, so reaching level 2 adds
                // 0.2 and level 3 another 0.3; no growth once the new level reaches 31.
                if (level < 31)
                {
                    transform.localScale += new Vector3(0.1f, 0.1f, 0.1f) * level;
                }
            }
            // LV MAX shows only above 31; at 31 or below the level and exp bar are shown.
            if (level > 31)
            {
                levelText.text = "LV MAX";
            }
            else
            {
                levelText.text = "LV" + level; ;
                expSlider.value = exp;
            }
        }
        // In Guards mode level is the wave number and exp becomes base health, reset to maxHP;
        // SetExp subtracts from it.
        if (model == Model.Guards)
        {
            levelText.text = "第" + level + "波";
            expSlider.maxValue = maxExp;
            exp = maxHP;
        }
    }

    /// <summary>
    /// Advances to the next wave, refilling player hp and resetting base health; does nothing in
    /// Standard mode.
    /// </summary>
    public void SetGuan()
    {
        if (model == Model.Guards)
        {
            level++;
            levelText.text = "第" + level + "波";
            hp = maxHP;
            hpSlider.value = hp;
            exp = maxHP;
        }
    }

    /// <summary>
    /// 守卫经验
    /// </summary>
    public void SetExp()
    {
        // Each call dims the base light by 1 and takes 20 base health; starting from 100 the fifth
        // call reaches 0 and ends the game.
        homeLight.intensity--;//基地血掉了，灯光也会变暗，为中隐晦的方式传达信息
        exp -= 20;
        if (exp <= 0)
        {
            SetGameOver();
        }
        expSlider.value = exp;
    }
    /// <summary>
    /// Always
    /// </summary>
    void Update()
    {
        //复活时间增加
        if (isresTime)
        {
            // Counts up to 8 seconds; the text shows 8 minus whole seconds, so resTime 2.7 shows
            // 6. After 8 the flag clears and the text hides, but the isDead check below sets it
            // again each frame while still dead.
            resTime += Time.deltaTime;
            resurrectionTimeText.text = "复活还剩：" + (8 - (int)resTime) + "秒";
            if (resTime > 8)
            {
                isresTime = false;
                resTime = 0;
                resurrectionTimeText.gameObject.SetActive(false);
            }
        }
        if (isDead)
        {
            isresTime = true;
        }
        // isResurrection is consumed here, one frame after the resurrect button sets it.
        if (isResurrection)
        {
            isDead = false;
            hp = maxHP;
            isResurrection = false;
        }
        if (isDead)
        {
            // A dead body sinks at 4 units per second along its up axis until it is no longer
            // above the fixed height in the check.
            if (transform.position.y > -2.859637f)
            {
                transform.position -= transform.up * Time.deltaTime * 4;
            }
        }

        // Accumulates every frame, dead or alive; ShootBullet compares it with SHOOT_TIME.
        shootTimer += Time.deltaTime;
        if (!skillShow)
        {
            // Panel visibility follows skillShow every frame; UIContoller sets it true on
            // level-up.
            skillImagePanel.gameObject.SetActive(false);
            skillImagePanel.enabled = false;
        }
        else if (skillShow)
        {
            skillImagePanel.gameObject.SetActive(true);
            skillImagePanel.enabled = true;
        }
    }

    /// <summary>
    /// 射子弹前预处理
    /// </summary>
    public void ShootBullet()
    {
        //如果射击间隔小于射击时间
        if (SHOOT_TIME < shootTimer)
        {
            // IDs below 9 select the bullet kind. IDs 9 to 18 apply an upgrade once, then bulletID
            // goes back to the current bullet kind. For example, ID 13 adds 1 damage per pick.
            if (bulletID < 9)
            {
                reallyBulletID = bulletID;
            }
            else
            {
                // Upgrades change fields read by every later shot. IDs 12 and 14 stack on each
                // pick (range +0.1, max and current hp +10), while the bool unlocks have no
                // further effect once set.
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
                        increasedDamage++;
                        break;
                    case 14:
                        SetMaxHp(10);
                        break;
                    case 15:
                        isCrit = true;
                        break;
                    case 16:
                        // ID 16 leaves shootCount unchanged unless it is above 5, in which case it
                        // becomes 5.
                        if (shootCount > 5)
                        {
                            shootCount = 5;
                        }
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
                bulletID = reallyBulletID;
            }
            // Uses shooters[0] to shooters[shootCount-1], so shootCount must not exceed Gun's
            // child count or the index throws.
            for (int i = 0; i < shootCount; i++)
            {
                Singleton<LanObjectPoolManager>.getInstance.CreatBullet(reallyBulletID, shooters[i].position, shooters[i].rotation, playerType, gameObject, bulletType, isPierceThrough, increasedRamge, increasedDamage, isCrit, id, model);
            }
            //三重子弹需要些预处理
            if (isTrigeminal)
            {
                // Side shots come on top of the main shots: shootCount 1 with triple and back
                // shots unlocked gives 4 bullets per trigger.
                Singleton<LanObjectPoolManager>.getInstance.CreatBullet(reallyBulletID, trigeminalShooters[0].position, trigeminalShooters[0].rotation, playerType, gameObject, bulletType, isPierceThrough, increasedRamge, increasedDamage, isCrit, id, model);
                Singleton<LanObjectPoolManager>.getInstance.CreatBullet(reallyBulletID, trigeminalShooters[1].position, trigeminalShooters[1].rotation, playerType, gameObject, bulletType, isPierceThrough, increasedRamge, increasedDamage, isCrit, id, model);
            }
            //后置射击
            if (isBackShoot)
            {
                Singleton<LanObjectPoolManager>.getInstance.CreatBullet(reallyBulletID, backShoot.position, backShoot.rotation, playerType, gameObject, bulletType, isPierceThrough, increasedRamge, increasedDamage, isCrit, id, model);
            }
            shootSource.PlayOneShot(shootClip);
            // Reset only after a real shot, so the next one needs more than SHOOT_TIME, 0.5
            // seconds, to pass.
            shootTimer = 0;
        }
    }

    /// <summary>
    /// 运动摇杆
    /// </summary>
    /// <param name="arg0"></param>
    public void OnJoystickMove(Vector2 arg0)
    {
        // A dead player cannot move, and trying starts the revival countdown; while it runs, input
        // is ignored.
        if (isDead)
        {
            isresTime = true;
            return;
        }
        if (isresTime)
        {
            return;
        }
        // Reads the stick axes directly instead of arg0. Movement is scaled by deltaTime and
        // speed, with gravity as a per-frame drop of 20 times deltaTime; full right at speed 5 and
        // 60 fps moves about 0.083 right and 0.33 down.
        joyPositionX = ETCInput.GetControlJoystick("MoveJoystick").axisX.axisValue;
        joyPositionY = ETCInput.GetControlJoystick("MoveJoystick").axisY.axisValue;
        distance = Vector2.Distance(new Vector2(joyPositionX, joyPositionY), Vector2.zero);
        moveDirection = new Vector3(joyPositionX, 0, joyPositionY) * Time.deltaTime * speed;
        moveDirection.y -= gravity * Time.deltaTime;
        charaCtrl.Move(moveDirection);

        // Stick distance from the origin drives the Speed parameter; EndJoystickMove sets it back
        // to 0.
        anim.SetFloat("Speed", distance);
    }

    /// <summary>
    /// 旋转摇杆
    /// </summary>
    /// <param name="arg0"></param>
    public void OnJoystickRotate(Vector2 arg0)
    {
        joyPositionX = ETCInput.GetControlJoystick("RotateJoystick").axisX.axisValue;
        joyPositionY = ETCInput.GetControlJoystick("RotateJoystick").axisY.axisValue;
        // Looks at a point offset by the stick axes in the horizontal plane at the same height, so
        // the player turns without tilting.
        transform.LookAt(new Vector3(transform.position.x + joyPositionX, transform.position.y, transform.position.z + joyPositionY));
    }

    /// <summary>
    /// 停止运动回归默认帧
    /// </summary>
    public void EndJoystickMove()
    {
        anim.SetFloat("Speed", 0);
    }

    /// <summary>
    /// 碰撞事件
    /// </summary>
    /// <param name="other"></param>
    public void OnTriggerEnter(Collider other)
    {
        //碰到红血块
        if (other.gameObject.tag == "Blood")
        {
            // CmdTheBlood does not touch the slider, so the bar is refreshed here.
            CmdTheBlood();
            hpSlider.value = hp;
            Destroy(other.gameObject);
        }
        //碰到小蓝块
        if (other.tag == "ExpBall")
        {
            // Each ball is worth 15; in Standard mode the level check runs at once, so from 0 with
            // maxExp 100 the seventh ball (105) levels up.
            exp += 15f;
            if (model == Model.Standard)
            {
                UIContoller();
            }
            Destroy(other.gameObject);
        }
        if (other.tag == "Bullet")
        {
            // A bullet carrying this player's id is ignored, so a player's own shots never hurt
            // them; otherwise damage is applied and the bullet is flagged as hit.
            Bullet bullet = other.GetComponent<Bullet>();
            if (bullet.playerID == id)
            {
                return;
            }
            OnDamage(bullet.damage);
            bullet.isHit = true;
        }
    }

    /// <summary>
    /// 生成随机玩家ID
    /// </summary>
    public void CmdRadomID()
    {
        // A float between 0.1 and 100, drawn once in Start before any bullet is made.
        id = UnityEngine.Random.Range(0.1f, 100f);
    }
}
