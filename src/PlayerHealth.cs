/*
 * Tracks a player's health on the server, with SyncVar hooks keeping the health bar, death state
 * and game-over panel up to date on clients. OnDamage runs only on the server; OnChangeHealth
 * applies a new value, marks death below 1 and shows the game-over panel for the local player. The
 * resurrection button asks the server to restore full health, and Update also restores it while
 * isResurrection is set. Dead players sink each frame until they fall below a fixed height.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class PlayerHealth : NetworkBehaviour
{

	public Slider hpSlider;

	public Image gameOverPanel;

	public Button resurrectionButton;

	public Button quitButton;

	public bool isResurrection;

	public bool isDead;

	public  CharacterController charac;

	public Button backButton;
	
	[SyncVar(hook = "SetMaxHp")]
	public float maxHP = 100;

	[SyncVar(hook = "OnChangeHealth")]
	public  float hp = 10;

	void Start()
	{	
		charac = transform.GetComponent<CharacterController> ();

		hpSlider = transform.FindChild ("HPCanvas/HpSlider").GetComponent<Slider> ();

		hpSlider.maxValue = maxHP;

		// Every player starts at full health, replacing the field's initial value.
		hp = maxHP;

		hpSlider.value = hp;

		if (isLocalPlayer) {
			backButton = GameObject.Find ("Canvas/BackButton").GetComponent<Button> ();
			// The back button, like the quit button, returns to scene 0.
			if (backButton) {
				
				backButton.onClick.AddListener (SetGameOver);

			}

			gameOverPanel = GameObject.Find("Canvas").transform.FindChild("GameOverPanel").GetComponent<Image>();

			quitButton = gameOverPanel.transform.FindChild ("QuitButton").GetComponent<Button> ();

			quitButton.onClick.AddListener (() => { SetGameOver(); });

			resurrectionButton = gameOverPanel.transform.FindChild ("ResurrectionButton").GetComponent<Button> ();

			resurrectionButton.onClick.AddListener (() => {
				isResurrection = true;
				CmdResurrection ();
				gameOverPanel.gameObject.SetActive (false);		
                isDead = false;
			});

			gameOverPanel.gameObject.SetActive (false);

		}


	}

	public void OnDamage(float _damage){
		if(!isServer){
			return;
		}

		if (hp < 1) {
			
			isDead = true;
		}

		// Health above the maximum is brought down to it before damage is subtracted.
		if (hp > maxHP) {
			
			hp = maxHP;
		}

		hp = hp - _damage;

		// While a resurrection is pending, any damage is replaced by full health.
		if (isResurrection) {

			hp = maxHP;

		}

		// Called directly so the server's own slider and death state update at once.
		OnChangeHealth (hp);
	}
	private void OnChangeHealth(float health)
	{
		hp = health;

		hpSlider.value = health;

		if (health < 1f) {

			isDead = true;

			// Dead health is pinned at -1.
			hp = -1;

			if (isLocalPlayer) {

				isDead = true;

				gameOverPanel.gameObject.SetActive (true);

				if (hp > maxHP) {
					
					hp = maxHP;
				
				}
			}
		} else {
			
			isDead = false;
		}
	}

	public void SetGameOver()
	{
		// Loads the scene at build index 0.
		SceneManager.LoadScene (0);
	}



	[Command]
	public void CmdResurrection(){
		
		isDead = false;

		OnChangeHealth (maxHP);

		isResurrection = true;

	}

	[Command]
	public void CmdTheBlood(){

		// Healing adds 10 when hp is at or below maxHP, so hp can go past the maximum: 95 of 100
		// becomes 105 until OnDamage clamps it.
		if (hp <= maxHP) {
			hp = hp + 10;
		}


	}

	/// <summary>
	/// Adds the argument to both maximum and current health: with 100 and 60, SetMaxHp(10) gives
	/// 110 and 70. Player calls it with 10.
	/// </summary>
	public void SetMaxHp(float _hp){
		maxHP = maxHP + _hp;

		hp = hp + _hp;

		hpSlider.maxValue = maxHP;

	}


	void Update(){

		// Consumes the resurrection flag once: full health and alive again, then the flag clears.
		if (isResurrection) {
			isDead = false;
			hp = maxHP;
			isResurrection = false;
		}

		if (isDead) {
			
			if(transform.position.y > -2.859637){
				// Moves down 4 units per second along the player's up axis.
				transform.position = transform.position - transform.up * Time.deltaTime * 4;
			}

		}
	}
}
