/*
 * Drives the player character: joystick movement and facing, timed shooting through
 * ObjectPoolManager, pickups, experience and levelling, and hits from other players' bullets.
 * Start sets up every instance, but joystick listeners, UI lookups and the camera target are wired
 * only for the local player or when Quit._instance.isRJ is set. The server gives each player a
 * random synced id, and incoming bullets whose playerID equals it are ignored. Upgrade ids 9 to 18
 * received through bulletID are applied once at the next shot, and bulletID then falls back to the
 * last normal bullet id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Player : NetworkBehaviour
{

	public static Player _instance;

	public PlayerType playerType;

	public BulletType bulletType;

	public Animator anim;

	public  Image skillImagePanel;

	public ETCJoystick moveJoystick;

	public ETCJoystick rotateJoystick;

	private float joyPositionX;

	private float joyPositionY;

	private float distance;

	/// <summary>
	/// Filled in Start from the children of the first child transform; ShootBullet fires from the
	/// first shootCount entries.
	/// </summary>
	public Transform[] shooters;

	public Transform[] trigeminalShooters;

	public Transform backShoot;

	public bool isTrigeminal;

	public float speed = 5;

	private float shootTimer;

	public int bulletID = 1;

	/// <summary>
	/// Last bullet id below 9, used as the actual bullet config id when shooting.
	/// </summary>
	public int reallyBulletID = 1;

	/// <summary>
	/// Minimum time in seconds between shots, compared with shootTimer.
	/// </summary>
	private float SHOOT_TIME = 0.5f;

	public int playerID;

	public Slider expSlider;

	public Text levelText;

	private float maxExp = 100;
	private float exp;
	private float level = 1;
	private CharacterController charaCtrl;

	private float gravity = 20;

	private Vector3 moveDirection;

	private PlayerHealth playerHealth;

	public  int shootCount = 1;

	private float increasedDamage;

	private float increasedRamge;

	public bool isCrit;

	private bool isPierceThrough;

	public bool skillShow = true;

	public bool isBackShoot;

	public AudioSource shootSource;

	public AudioClip shootClip;

  	public Text playerNameText;

	[SyncVar(hook = "SetName")]
	public string playerName;

	[SyncVar]
	public float id = 1;
	void Start()
	{
		shootSource = gameObject.AddComponent<AudioSource> ();
		playerNameText = transform.FindChild ("HPCanvas/PlayerText").GetComponent<Text> ();
		playerNameText.text = playerName;
		if (isServer) {
			// Only the server picks the id; the SyncVar then carries it to clients.
			CmdRadomID ();
		}
		// Remote players skip input wiring and the static instance unless the isRJ flag is on.
		if(!isLocalPlayer && !Quit._instance.isRJ){
			return;
		}
		_instance = this;

		if(isLocalPlayer || Quit._instance.isRJ){
			playerType = PlayerType.My;
			moveJoystick = ETCInput.GetControlJoystick ("MoveJoystick");
			rotateJoystick = ETCInput.GetControlJoystick ("RotateJoystick");

			moveJoystick.onMove.AddListener (OnJoystickMove);
			moveJoystick.onMoveEnd.AddListener (EndJoystickMove);
			rotateJoystick.onMove.AddListener (OnJoystickRotate);
			rotateJoystick.onTouchUp.AddListener (ShootBullet);

			levelText = GameObject.Find ("LeveLText").GetComponent<Text> ();

			expSlider = GameObject.Find("ExpSlider").GetComponent<Slider>();

			GameObject.Find ("Camera").GetComponent<CameraFollow> ().Player = gameObject;

			CmdSetName (Quit._instance.PlayerName);

			playerNameText.text = playerName;
		} else {
			playerType = PlayerType.Ohter;

		}

     	charaCtrl = GetComponent<CharacterController> ();

		anim = GetComponent<Animator>();

		playerHealth = gameObject.GetComponent<PlayerHealth> ();

		skillImagePanel = GameObject.Find ("SkillImagePanel").GetComponent<Image> ();

		// Sized by the child count of the first child, so the array matches however many shooter
		// points the prefab has.
		shooters = new Transform[(transform.GetChild(0)).transform.childCount];

		gameObject.name = gameObject.name + " " + Quit._instance.PlayerName;

		trigeminalShooters = new Transform[2];

		trigeminalShooters [0] = transform.FindChild ("Shooter1");
		trigeminalShooters [1] = transform.FindChild ("Shooter2");

		backShoot = transform.FindChild ("Shooter3");

		for(int i = 0;i < shooters.Length ; ++i)
		{
			shooters[i] = (transform.GetChild(0)).transform.GetChild(i);
		}
		
		// Only the controlled player goes on to refresh the level UI.
		if(playerType != PlayerType.My){
			return;
		}

		UIContoller ();
	}
	/// <summary>
	/// SyncVar hook: keeps the name label in step when playerName changes.
	/// </summary>
	public void SetName(string name){
		playerName = name;
		playerNameText.text = name;
	}
	[Command]
	public void CmdSetName(string name){
		playerName = name;
	}
	/// <summary>
	/// Levels up when exp exceeds maxExp: with exp 115 and maxExp 100 the player reaches the next
	/// level with exp 15 and maxExp 130, loses 0.1 speed and gains 0.2 bonus damage. Only one level
	/// is gained per call.
	/// </summary>
	public void UIContoller(){
		if(!isLocalPlayer){
			return;
		}
		if (exp > maxExp) {
			speed -= 0.1f;
			increasedDamage += 0.2f;
			level++;
			exp = exp - maxExp;
			maxExp += 30;
			expSlider.maxValue = maxExp;
			skillShow = true;
		}

		// Past level 21 the text shows "LV MAX" and the slider value is no longer updated.
		if (level > 21) {
			levelText.text = "LV MAX";
		}else{
			levelText.text = "LV"+level.ToString ();
			expSlider.value = exp;
		}
	}

	void Update()
	{
		if(!isLocalPlayer){
			return;
		}
		// Advances the shot cooldown; ShootBullet resets it to zero after firing.
		shootTimer += Time.deltaTime;

		if(!isLocalPlayer){
			return;
		}

		if (skillShow == false) {
			skillImagePanel.gameObject.SetActive (false);
			skillImagePanel.enabled = false;
		} else if (skillShow == true) {	
			skillImagePanel.gameObject.SetActive (true);
			skillImagePanel.enabled = true;
		}	

	}

	public void ShootBullet()
	{
		// Shots are ignored until more than 0.5 seconds have passed since the last one.
		if(SHOOT_TIME < shootTimer)
		{
			if (bulletID < 9) {
				
				reallyBulletID = bulletID;

			}
			else{
				// Ids 9 to 18 are upgrades rather than bullets: each sets a flag or bonus that
				// stays for later shots.
				switch (bulletID) {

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

					playerHealth.SetMaxHp(10);


					break;

				case 15:

					isCrit = true;

					break;

				case 16:
					
					// Caps shootCount at 5; it also must not exceed shooters.Length, since the
					// loop below indexes shooters by it.
					if (shootCount > 5) {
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
				// Reverts to the last real bullet id so the upgrade runs only once and the next
				// shot fires a normal bullet.
				bulletID = reallyBulletID;
			}

			for (int i = 0; i < shootCount; ++i) {
				
               // Each shot goes through the pool manager's server command with the current bonuses
               // and this player's id.
               gameObject.GetComponent<ObjectPoolManager>().CmdCreatBullet (reallyBulletID, shooters [i].position, shooters [i].rotation, playerType, this.gameObject, bulletType,
				  isPierceThrough, increasedRamge, increasedDamage,isCrit,id);

			}
			if (isTrigeminal) {
                   
				gameObject.GetComponent<ObjectPoolManager>().CmdCreatBullet(reallyBulletID,trigeminalShooters[0].position,trigeminalShooters[0].rotation,playerType,
					this.gameObject,bulletType,isPierceThrough,increasedRamge,increasedDamage,isCrit,id);

				gameObject.GetComponent<ObjectPoolManager>().CmdCreatBullet (reallyBulletID, trigeminalShooters [1].position, trigeminalShooters [1].rotation, playerType, this.gameObject, bulletType,
					isPierceThrough, increasedRamge, increasedDamage,isCrit,id);

			}

			if (isBackShoot) {
				gameObject.GetComponent<ObjectPoolManager>().CmdCreatBullet (reallyBulletID, backShoot.position, backShoot.rotation, playerType, this.gameObject, bulletType,
					isPierceThrough, increasedRamge, increasedDamage,isCrit,id);
			}

			shootSource.PlayOneShot (shootClip);

			shootTimer = 0;

		}
	}

	public void OnJoystickMove(Vector2 arg0)
	{		
		joyPositionX = ETCInput.GetControlJoystick ("MoveJoystick").axisX.axisValue;
		joyPositionY = ETCInput.GetControlJoystick ("MoveJoystick").axisY.axisValue;
		distance = Vector2.Distance (new Vector2 (joyPositionX, joyPositionY), Vector2.zero);

		// Axis values are scaled by frame time and speed; e.g. axis (1, 0), speed 5 and deltaTime
		// 0.02 move 0.1 along x.
		moveDirection = new Vector3 (joyPositionX, 0, joyPositionY) * Time.deltaTime * speed;

		// Gravity of 20 pulls down 0.4 in that same frame, so the character controller keeps the
		// player on the ground while moving.
		moveDirection.y -= gravity * Time.deltaTime;

		charaCtrl.Move (moveDirection);

		// Joystick deflection from the center drives the animator's Speed parameter.
		anim.SetFloat ("Speed", distance);
	}

	public void OnJoystickRotate(Vector2 arg0)
	{		
		joyPositionX = ETCInput.GetControlJoystick ("RotateJoystick").axisX.axisValue;
		joyPositionY = ETCInput.GetControlJoystick ("RotateJoystick").axisY.axisValue;
		// The look target is kept at the player's own height, so the character turns only around
		// the vertical axis.
		transform.LookAt (new Vector3(transform.position.x + joyPositionX,transform.position.y,transform.position.z + joyPositionY));

	}

	public void EndJoystickMove()
	{
		anim.SetFloat ("Speed", 0);
	}

	public void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "Blood") {
			
			playerHealth = this.gameObject.GetComponent<PlayerHealth> ();

			playerHealth.CmdTheBlood ();
			Destroy (other.gameObject);

		}

		if (other.tag == "ExpBall") {
			
			// Each experience ball gives 15 exp, then UIContoller checks for a level up.
			exp = exp + 15;

			UIContoller ();

			Destroy (other.gameObject);

		}

		if (other.tag == "Bullet") {

			Bullet bullet = other.GetComponent<Bullet> ();

			// Ignores bullets carrying this player's own id, so players are not hit by their own
			// shots.
			if (bullet.playerID == id) {
				
				return;

			}

			playerHealth = this.gameObject.GetComponent<PlayerHealth> ();

			gameObject.GetComponent<PlayerHealth> ().OnDamage(bullet.damage);

			// Flags the bullet as having hit something.
			bullet.isHit = true;

		}
	}

	[Command]
	public void CmdRadomID(){
		id = Random.Range (0.1f, 100f);
	}
}
