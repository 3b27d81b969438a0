/*
 * Drives one weapon held under the camera: hitscan firing with a cooldown, clip and reserve
 * ammunition with a two-stage reload, hit effects chosen by the struck collider's tag, and the
 * ammo readout. Each unpaused frame, Update either runs Shoot or advances a reload. It reads the
 * player controller's damage multiplier and answers the SelectedWeapon and AddAmmo messages the
 * controller sends.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class player_weapon : MonoBehaviour {
	
		/// <summary>
		/// Base damage per hit, before the player's multiplier is applied.
		/// </summary>
		public int Damage = 15;
	
		/// <summary>
		/// Reserve rounds and clip rounds; both start full in Start.
		/// </summary>
		int ammo;
		int clipAmmo;
		public int MaxAmmo = 120;
		public int MaxClipAmmo = 30;
		
		public bool IsAutomatic;
		/// <summary>
		/// Seconds between shots, counted down by _shootsTimer.
		/// </summary>
		public float ShootsReloadTime = 0.2f;
	
		/// <summary>
		/// Index 3 is also played as the empty-clip click, so at least four clips are needed.
		/// </summary>
		public AudioClip[] Sounds = new AudioClip[5];
		// 0 - Shooting
		// 1 - Reload
		// 2 - Select
	
		float _shootsTimer;
		
		public float DistanceOfAttack = 1000f;
		/// <summary>
		/// Offset added to the weapon position to give the ray origin.
		/// </summary>
		public Vector3 DiffirentPosOfAttack = Vector3.zero;
	
		Transform t;	// Transform
		Animation a;	// Animation
		AudioSource audio;	// AudioSource
		
		RaycastHit hit;
		
	    Transform cam;
	
		bool isReloading;
	
		ParticleSystem effect;
	
		Text ammoText;
	
		/// <summary>
		/// Impact prefabs: 0 for enemies and for every hit by an Explosive weapon, 1 for ghost
		/// heads and any other tag, 2 for terrain, and 3 for other enemy heads.
		/// </summary>
		public GameObject[] EffectsDamage;
		
		public bool UnlimitedAmmo;
		public bool Explosive;
	
		/// <summary>
		/// Shots ignore layers 2, 8 and 9; layer 2 is Unity's Ignore Raycast layer.
		/// </summary>
		int layermask = ~(1 << 2 | 1 << 8 | 1 << 9);
		
		player_controller ply;

		void Start () {
	
			t = transform;
	        // The aim direction is the parent's forward axis, so the weapon must be a child of the
	        // camera.
	        cam = t.parent;
			a = GetComponent<Animation>();
			audio = GetComponent<AudioSource>();
			effect = t.FindChild("Effect").GetComponent<ParticleSystem>();
		
			ammo = MaxAmmo;
			clipAmmo = MaxClipAmmo;
		
			ammoText = GameObject.Find("AmmoText").GetComponent<Text>();
			ply = GameObject.Find("Player").GetComponent<player_controller>();
			
			SelectedWeapon();
		}
	
		void Update () {
	
			if(Time.timeScale > 0)
			{
				// R starts a reload only when the clip is not full and reserve ammo remains.
				if(Input.GetKeyDown(KeyCode.R))
				if(clipAmmo < MaxClipAmmo && ammo > 0)
						Reloading();

				// While a reload is in progress, Reloading runs every frame so it can finish once
				// its animation ends, and firing is blocked.
				if(!isReloading)
					Shoot();
				else
					Reloading();
				
				if(!UnlimitedAmmo)
				{
					if( PlayerPrefs.GetInt("Language") == 0)
						ammoText.text = "AMMO: " + clipAmmo + "/" + ammo;
					else
						ammoText.text = "ПАТРОНЫ: " + clipAmmo + "/" + ammo;
				}
				else
				{
					ammoText.text = string.Empty;
				}
			}
		}

		void SelectedWeapon()
		{
			// The AudioSource is fetched here if Start has not cached it yet.
			if(audio == null)
				audio = GetComponent<AudioSource>();
				
			audio.clip = Sounds[2];
			audio.Play();
		}

		void Shoot()
		{
	
			// Automatic weapons fire while the button is held; others fire once per press.
			if(IsAutomatic && Input.GetMouseButton(0) || !IsAutomatic && Input.GetMouseButtonDown(0))
			{
	
				// A shot needs the cooldown elapsed, a round in the clip and no draw animation
				// playing.
				if(_shootsTimer <= 0 && clipAmmo > 0 && !a.IsPlaying("draw"))
				{
		
					// Logic Shooting
					
					if(Physics.Raycast(t.position + DiffirentPosOfAttack, cam.forward, out hit, DistanceOfAttack, layermask))
					{
				
						// Damage is the base times the player multiplier, truncated: 15 × 1.3 =
						// 19.5 becomes 19. Colliders tagged Player take no damage.
						if(hit.collider.tag != "Player")
							hit.collider.SendMessage ("TakeDamage", (int)(Damage * ply.WeaponDamageX), SendMessageOptions.DontRequireReceiver);
			
						GameObject efx;
						
						if( Explosive)
						{
							efx = Instantiate(EffectsDamage[0], hit.point, Quaternion.identity) as GameObject;
						}
						else
						{
						
							if(hit.collider.tag == "Enemy")
							{
								
								efx = Instantiate(EffectsDamage[0], hit.point, Quaternion.identity) as GameObject;
								
								// Parenting to the hit object's Model child keeps the effect on
								// the enemy as it moves.
								efx.transform.parent = hit.collider.transform.FindChild("Model");
							}
							else if(hit.collider.tag == "EnemyHead")
							{
								
								// Requires the head collider's parent to carry an object_enemy
								// component.
								if(hit.collider.transform.parent.GetComponent<object_enemy>().Ghost)
								{
									efx = Instantiate(EffectsDamage[1], hit.point, Quaternion.identity) as GameObject;
								}								
								else
								{
									efx = Instantiate(EffectsDamage[3], hit.point, Quaternion.identity) as GameObject;
								}
								
								efx.transform.parent = hit.collider.transform.FindChild("Model");
								
							}							
							else if(hit.collider.tag == "Terrain")
							{
								efx = Instantiate(EffectsDamage[2], hit.point, Quaternion.identity) as GameObject;
							}
							else
							{
								efx = Instantiate(EffectsDamage[1], hit.point, Quaternion.identity) as GameObject;
							}
						
						}
				
					}
			
					// !Logic Shooting		
			
					effect.Emit(2);
			
					audio.clip = Sounds[0];
					audio.Play();
			
					a.Stop();
					a.Play("Single_Shot");
					effect.GetComponent<Light>().intensity = 2f;
					
					// Every collider tagged Enemy within 40 units is sent SpotPlayerNow(false).
					foreach(Collider col in Physics.OverlapSphere(t.position, 40))
					{
						if(col.tag == "Enemy")
							col.SendMessage("SpotPlayerNow", false, SendMessageOptions.DontRequireReceiver);
					}
			
					_shootsTimer = ShootsReloadTime;
			
					if(!UnlimitedAmmo)
						clipAmmo--;
				}
				
				else if(clipAmmo <= 0 && ammo > 0)
				{
					// Firing on an empty clip with reserve left starts a reload; with nothing left
					// it plays the empty click.
					Reloading();
				}
				else if(Input.GetMouseButtonDown(0) && clipAmmo == 0)
				{
					audio.clip = Sounds[3];
					audio.Play();
				}
		
			}
			else
			if(clipAmmo <= 0 && ammo > 0)
			{
				Reloading();
			}
			else
			if(Input.GetMouseButtonDown(0) && clipAmmo == 0)
			{
				audio.clip = Sounds[3];
				audio.Play();	
			}
	
			// The cooldown counts down every unpaused frame, whether or not the button is held.
			if(_shootsTimer > 0)
				_shootsTimer -= Time.deltaTime;
		}
	
		void AddAmmo()
		{
			// Adds one clip's worth to the reserve, capped: with MaxAmmo 120, MaxClipAmmo 30 and
			// ammo 100, the result is 120.
			if(ammo + MaxClipAmmo < MaxAmmo)
				ammo += MaxClipAmmo;
			else
				ammo = MaxAmmo;
		}

		/// <summary>
		/// Two stages: the first call plays the sound and Reload animation and sets isReloading;
		/// later calls wait until the animation stops, then move rounds from reserve to clip.
		/// </summary>
		void Reloading()
		{
			if(!a.IsPlaying("Reload") && !isReloading)
			{
		
				audio.clip = Sounds[1];
				audio.Play();
			
				a.Stop();
				a.Play("Reload");
		
				isReloading = true;
			
			}
			else
			if(!a.IsPlaying("Reload") && isReloading)
			{
				// Example with a 30-round clip holding 12: a reserve of 50 gives clip 30 and
				// reserve 32; a reserve of 10 gives clip 22 and reserve 0.
				if(ammo - (MaxClipAmmo - clipAmmo) > 0)
				{
					ammo -= (MaxClipAmmo - clipAmmo);
					clipAmmo = MaxClipAmmo;				
				}
				else
				{
					clipAmmo += ammo;
					ammo = 0;
				}
		
				isReloading = false;
			}
	
		}
	
	
	}
}
