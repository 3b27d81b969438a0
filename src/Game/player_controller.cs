/*
 * Runs the first-person player each frame. It handles hover detection on one layer, pause and
 * inventory through Time.timeScale, weapon switching, debug hotkeys, low-health effects and the
 * health readout. On death it plays a sequence with a fading screen and restart or menu keys.
 * Other objects change its state through SendMessage calls to TakeDamage, AddHealth, TakeWeapon,
 * SelectWeapon and the upgrade methods. OpenedWeapons is the owned subset of AllWeapons and
 * _currentWeapon indexes into it. Switching deactivates the old entry before activating the new
 * one, and _tempAnim holds the new weapon's Animation so the next switch waits for its Show clip
 * to end.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Game
{
	public class player_controller : MonoBehaviour {
		
		
		public int MaxHealth = 100;
		/// <summary>
		/// TakeDamage subtracts with no floor, so this can go below zero; the death check in Update
		/// treats any value at or below zero as death.
		/// </summary>
		public int Health = 100;
		/// <summary>
		/// Multiplier each weapon applies to its base damage; UpWeaponDamage raises it by 0.15 per
		/// call.
		/// </summary>
		public float WeaponDamageX = 1f;
		
		/// <summary>
		/// TakeWeapon and the W hotkey copy entries from here into OpenedWeapons, matched by
		/// GameObject name.
		/// </summary>
		public List<GameObject> AllWeapons;
		/// <summary>
		/// Owned weapons in switching order; index 0 is the starting weapon because _currentWeapon
		/// starts at 0 and Start reads its Animation.
		/// </summary>
		public List<GameObject> OpenedWeapons;
		
		/// <summary>
		/// Holds the step direction (-1, 0 or 1) in ChangeWeapon and is then overwritten with the
		/// target index.
		/// </summary>
		int _changingValue;
		
		public enum HoverState {HOVER, NONE}
		public HoverState hover_state = HoverState.NONE;
		
		/// <summary>
		/// The hover raycast only hits objects on layer 10.
		/// </summary>
		int layermask = 1 << 10;
		/// <summary>
		/// Object last sent OnMouseEnter; it is kept after the ray leaves it.
		/// </summary>
		public GameObject hoveredGO;
		
		Text _healthText;
		Transform _cam;
		
		int _currentWeapon;
		
		/// <summary>
		/// Once set, the alive branch of Update stops and the death sequence runs every frame until
		/// a level is loaded.
		/// </summary>
		public bool _dead;
		
		Image _deathScreen;
		Text _finishText;
		public AudioClip DieSnd;
		
		Animation _tempAnim;
		
		AudioSource _sndHeart;
		
		Text _escapeText;
		
		GameObject _reticle;
		
		GameObject _skillUpMenu;


		void Awake ()
		{
			_cam = transform.FindChild("Camera");
		}
		// Use this for initialization
		void Start () {
			
			_healthText = GameObject.Find("HealthText").GetComponent<Text>();
			_finishText = GameObject.Find("FinishText").GetComponent<Text>();
			_deathScreen = GameObject.Find("DeathScreen").GetComponent<Image>();
			// These are found before being hidden because GameObject.Find does not return inactive
			// objects.
			_deathScreen.gameObject.SetActive(false);
			_sndHeart = GameObject.Find("Heart").GetComponent<AudioSource>();
			_reticle = GameObject.Find("Reticle");
			_escapeText = GameObject.Find("EscapeText").GetComponent<Text>();
			_escapeText.gameObject.SetActive(false);
			
			// Requires at least one entry in OpenedWeapons.
			_tempAnim = OpenedWeapons[0].GetComponent<Animation>();
		
		}
		
		// Update is called once per frame
		void Update () {
			
			if( !_dead )
			{
				ReplacingOns();
				
				// Escape and V only open menus while time runs at normal speed; the else-if chain
				// keeps the same key press from also reaching the closing branch below in that
				// frame.
				if(Time.timeScale == 1f && Input.GetKeyDown(KeyCode.Escape))
				{
					_escapeText.gameObject.SetActive(true);
					
					// A Language preference of 0 selects English text; any other value selects the
					// second language.
					if( PlayerPrefs.GetInt("Language") == 0)
						_escapeText.text = "Game Paused\nPress Escape to continue\nPress Q to exit in main menu";
					else
						_escapeText.text = "Игра приостановлена\nНажмите Escape для продолжения\nНажмите Q для выхода в главное меню";
					
					// Freezing time also stops the weapon Update logic, which checks timeScale,
					// and audio is paused as well.
					Time.timeScale = 0f;
					AudioListener.pause = true;
				}
				
				else if(Time.timeScale == 1f && Input.GetKeyDown(KeyCode.V))
				{
					// Inventory mode frees the cursor and hides the reticle, and unlike the pause
					// menu it leaves audio running.
					SendMessage("OpenInventory");
					
					Cursor.lockState = CursorLockMode.None;
					Cursor.visible = true;
					_reticle.SetActive(false);
					
					// The escape text tells the two paused states apart: non-empty means the pause
					// menu, so only Q and Escape act, while empty means the inventory, so only V
					// closes it.
					Time.timeScale = 0f;
				}
				
				else if(Time.timeScale == 0f)
				{
					
					// Menu Pause
					
					if(Input.GetKeyDown(KeyCode.Q) && _escapeText.text != string.Empty)
					{
						// Q loads scene 0 and restores time and audio so the menu does not start
						// frozen.
						Application.LoadLevel(0);
						Time.timeScale = 1f;
						AudioListener.pause = false;
					}
					
					if(Input.GetKeyDown(KeyCode.Escape) && _escapeText.text != string.Empty)
					{
						Time.timeScale = 1f;
						AudioListener.pause = false;
						
						// Clearing the text is what lets the V branch tell a later inventory pause
						// from this menu.
						_escapeText.text = string.Empty;
						_escapeText.gameObject.SetActive(false);
					}
					
					if(Input.GetKeyDown(KeyCode.V) && _escapeText.text == string.Empty)
					{
						Time.timeScale = 1f;
						
						// The same message is sent to close the inventory; this branch relocks the
						// cursor and shows the reticle again.
						SendMessage("OpenInventory");
					
						Cursor.lockState = CursorLockMode.Locked;
						Cursor.visible = false;
						_reticle.SetActive(true);
					}
					
				
				}
				
				ChangeWeapon();
				
				Cheats();
				
				// At 25 health or less, the camera and player are told to show low-health effects
				// and a heartbeat plays; above 25 both are switched off every frame.
				if(Health <= 25)
				{
					_cam.SendMessage("SetHealth", true, SendMessageOptions.DontRequireReceiver);
					gameObject.SendMessage("SetHealth", true, SendMessageOptions.DontRequireReceiver);
					_cam.SendMessage("SetHealth1", true, SendMessageOptions.DontRequireReceiver);
					if(!_sndHeart.isPlaying)
						_sndHeart.Play();
				}
				else
				{
					_cam.SendMessage("SetHealth", false, SendMessageOptions.DontRequireReceiver);
					gameObject.SendMessage("SetHealth", false, SendMessageOptions.DontRequireReceiver);
					_cam.SendMessage("SetHealth1", false, SendMessageOptions.DontRequireReceiver);
					if(_sndHeart.isPlaying)
						_sndHeart.Stop();
				}
				
				if( PlayerPrefs.GetInt("Language") == 0)
					_healthText.text = "HEALTH: " + Health;
				else
					_healthText.text = "ЗДОРОВЬЕ: " + Health;
			}
			
			// Runs once, since _dead blocks re-entry, so the death sound and the Die message are
			// sent a single time.
			if(Health <= 0 && !_dead)
			{
				_dead = true;
				
				if( PlayerPrefs.GetInt("Language") == 0)
					_finishText.text = "YOU DIED!\n\nENEMIES KILLED: " + PlayerPrefs.GetInt("ZombiesKilled") + "\n\nPRESS R TO RESTART\nPRESS ESC TO OPEN MENU";
				else
					_finishText.text = "ВЫ ПОГИБЛИ!\n\nВРАГОВ УБИТО: " + PlayerPrefs.GetInt("ZombiesKilled") + "\n\nНАЖМИТЕ R, ЧТОБЫ СЫГРАТЬ ЕЩЁ РАЗ\nНАЖМИТЕ ESC, ЧТОБЫ ОТКРЫТЬ МЕНЮ";
				
				GetComponent<AudioSource>().clip = DieSnd;
				GetComponent<AudioSource>().Play();
				_sndHeart.Stop();
				// The Music object is stopped only when the Music preference is 1.
				if( PlayerPrefs.GetInt("Music") == 1)
					GameObject.Find("Music").GetComponent<AudioSource>().Stop();
				
				OpenedWeapons[_currentWeapon].SetActive(false);
				
				gameObject.SendMessage("Die", SendMessageOptions.DontRequireReceiver);
			}
			
			if(_dead)
			{
				// Health is forced back to 0 every frame after death.
				Health = 0;
				
				_deathScreen.gameObject.SetActive(true);
				// Fade step: alpha rises 0.01 per frame, so from fully transparent both reach full
				// opacity after 100 frames, while the camera drifts back 0.1 units and pitches 1
				// degree each frame.
				_finishText.color += new Color(0, 0, 0, 0.01f);
				_deathScreen.color += new Color(0, 0, 0, 0.01f);
				
				_cam.localPosition -= new Vector3(0, 0, 0.1f);
				_cam.localEulerAngles -= new Vector3(1f, 0, 0);
				
				if(Input.GetKeyDown(KeyCode.R))
				{
					Application.LoadLevel(Application.loadedLevel);
				}
				
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					// Time and audio are restored before the menu scene loads.
					Time.timeScale = 1f;
					AudioListener.pause = false;
				
					Application.LoadLevel(0);
				}
				
			}
			
			
		}
		
		/// <summary>
		/// Generates mouse-over messages itself: a ray from the main camera through the cursor, up
		/// to 100 units against layer 10, sends OnMouseEnter when hits begin and OnMouseExit to
		/// hoveredGO when they stop. While hits continue the state stays HOVER, so moving straight
		/// from one object to another sends no new messages.
		/// </summary>
		void ReplacingOns()
		{
			RaycastHit hit = new RaycastHit();
			
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);        
			if (Physics.Raycast (ray, out hit, 100.0f, layermask)) {
	            if(hover_state == HoverState.NONE)
	            {
	                hit.collider.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
	                hoveredGO = hit.collider.gameObject;
					print(hoveredGO.name);
	            }
	             
	            hover_state = HoverState.HOVER;
	        }else{
	             
	            if(hover_state == HoverState.HOVER && hoveredGO != null)
	            {
	                hoveredGO.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
	            }
	                 
	            hover_state = HoverState.NONE;
	             
	        }
		}
		
		/// <summary>
		/// Switching is ignored while the current weapon's Show clip plays; with more than one
		/// owned weapon, scrolling up or pressing 2 steps forward, and scrolling down or pressing 1
		/// steps back.
		/// </summary>
		void ChangeWeapon()
		{
			if(_tempAnim != null)
			{
			
				if(!_tempAnim.IsPlaying("Show"))
				{
					if(OpenedWeapons.Count > 1)
					{
						if(Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetKeyDown(KeyCode.Alpha2))	
							_changingValue = 1;
						else if(Input.GetAxis("Mouse ScrollWheel") < 0 || Input.GetKeyDown(KeyCode.Alpha1))	
							_changingValue = -1;
						else	_changingValue = 0;
					}
			
					if(_changingValue != 0)
					{
						// Wraps at both ends: with three weapons at index 2, stepping forward
						// gives 0; at index 0, stepping back gives 2.
						if(_currentWeapon + _changingValue > OpenedWeapons.Count-1)
							_changingValue = 0;
						else if(_currentWeapon + _changingValue < 0)
							_changingValue = OpenedWeapons.Count-1;
						else
							_changingValue = _currentWeapon + _changingValue;
				
						OpenedWeapons[_currentWeapon].SetActive(false);
						_currentWeapon = _changingValue;
						OpenedWeapons[_currentWeapon].SetActive(true);
						// Lets the new weapon play its select sound.
						OpenedWeapons[_currentWeapon].SendMessage("SelectedWeapon", SendMessageOptions.DontRequireReceiver);
				
						_tempAnim = OpenedWeapons[_currentWeapon].GetComponent<Animation>();
						_tempAnim.Play("Show");
					}
				}
			}else{
				Debug.LogWarning("player_controller.cs, ChangeWeapon() - _tempAnim is null.");
			}
		}
		
		/// <summary>
		/// Debug hotkeys while C is held: H subtracts 75 health, G sets 999999, and W appends
		/// AllWeapons entries 1 to 4, which requires at least five entries.
		/// </summary>
		void Cheats()
		{
			if(Input.GetKey(KeyCode.C))
			{
				if(Input.GetKeyDown(KeyCode.H))
					Health -= 75;
				else if(Input.GetKeyDown(KeyCode.G))
					Health = 999999;
				else if(Input.GetKeyDown(KeyCode.W))
				{
					OpenedWeapons.Add(AllWeapons[1]);
					OpenedWeapons.Add(AllWeapons[2]);
					OpenedWeapons.Add(AllWeapons[3]);
					OpenedWeapons.Add(AllWeapons[4]);
				}
			}
		}
		
		/// <summary>
		/// Switches directly to the owned weapon whose GameObject name equals WeaponType; an
		/// unknown name changes nothing.
		/// </summary>
		void SelectWeapon(string WeaponType)
		{
			foreach(GameObject go in OpenedWeapons)
			{	if(go.name == WeaponType)
				{
					OpenedWeapons[_currentWeapon].SetActive(false);
					_currentWeapon = OpenedWeapons.IndexOf(go);
					go.SetActive(true);
					_tempAnim = go.GetComponent<Animation>();
					_tempAnim.Play("Show");
					
					break;
				}
			}
		
		}	
		
		void AddHealth(int _health)
		{
			// Example: with Health 90 and MaxHealth 100, adding 25 gives 100; a negative amount
			// cannot push it below 0.
			Health = Mathf.Clamp(Health + _health, 0, MaxHealth);
		}
		
		/// <summary>
		/// Each call raises the cap by 5 without changing current Health.
		/// </summary>
		void UpMaxHealth()
		{
			MaxHealth += 5;
		}
		void UpWeaponDamage()
		{
			WeaponDamageX += 0.15f;
		}
		
		/// <summary>
		/// Picking up an owned weapon refills its reserve through AddAmmo; an unowned one is
		/// appended from AllWeapons by name but not selected.
		/// </summary>
		void TakeWeapon(string WeaponType)
		{
			bool _active = false;
			
			foreach(GameObject go in OpenedWeapons)
			{	if(go.name == WeaponType)
				{
					
					_active = true;
					
					// The weapon is activated for the AddAmmo message, then hidden again unless it
					// is the one in hand.
					go.SetActive(true);
					go.SendMessage("AddAmmo", SendMessageOptions.DontRequireReceiver);			
					
					if(go != OpenedWeapons[_currentWeapon])
						go.SetActive(false);
					
					break;
				}
			}
			
			if(!_active)
			{
				for(int i = 0; i < AllWeapons.Count; i++)
				{
					if(AllWeapons[i].name == WeaponType)
						OpenedWeapons.Add(AllWeapons[i]);
				}
			}
			
		}
		
		void TakeDamage(int _damage)
		{
			Health -= _damage;
			// The camera is sent a temporary damage-effect message.
			_cam.SendMessage("SetHealthTemp", true, SendMessageOptions.DontRequireReceiver);
		
		}
    }
}
