/*
 * Drives one enemy through detection, chase, attack and death, all from Update. Detection has
 * three parts: a vision trigger reported through VisionChange, a line-of-sight ray with a reaction
 * delay, and nearness to a player holding movement keys. Once the enemy has spotted the player,
 * FindPlayer calls Attack when in range and Moving otherwise, and SpotPlayerNow spreads the alert
 * to nearby enemies. Melee and shooting enemies use the same timed hit; shooters also spend a clip
 * and reload. A Ghost flies without the NavMeshAgent, and Death takes over once Health is zero or
 * below.
 */
using UnityEngine;

namespace Game {
    /// <summary>
    /// Поведение объекта-врага
    /// </summary>
    public class object_enemy : MonoBehaviour
    {    
        /// <summary>
        /// Хочет ли враг атаковать игрока?
        /// </summary>
        public bool                 WantAttackPlayer = true;
        /// <summary>
        /// Ходит ли враг с оружием?
        /// </summary>
        public bool                 IsShooting = true;
        /// <summary>
        /// Есть ли Ghost-функциональность?
        /// </summary>
        public bool                 Ghost = false;
        /// <summary>
        /// Ammo-капасити в одном магазине
        /// </summary>
        public int                  MaxClipAmmo = 10;
        /// <summary>
        /// Тек. количество патрон после перезарядки
        /// </summary>
        private int                 clipAmmo = 10;

        /// <summary>
        /// Здоровье
        /// </summary>
        public int                  Health = 100;
        /// <summary>
        /// Урон за удар
        /// </summary>
        public int                  Damage = 10;
        /// <summary>
        /// Дистанция на которую враг может атаковать
        /// </summary>
        public float                AttackDistance = 1.5f;
        /// <summary>
        /// Seconds left in a reload; while positive, no hit or new attack happens and Update
        /// refills a shooter's clip.
        /// </summary>
        private float               reloadTime;
        /// <summary>
        /// Реакция вражины
        /// </summary>
        public float                ReactionTime = 0.6f;
        /// <summary>
        /// Задержка перед нанесением урона после начала атаки
        /// </summary>
        public float                TimeToDamage = 0.6f;
        /// <summary>
        /// Countdown to the pending hit; -1 or lower means no hit is pending, so FindPlayer's
        /// decrements from -1 have no effect.
        /// </summary>
        private float               _nextDamageAfter = -1;
        /// <summary>
        /// Выпадающие после смерти предметы
        /// </summary>
        public GameObject[]         Drops;
        /// <summary>
        /// Частица получения урона
        /// </summary>
        public GameObject           GetDamageEffect;
        /// <summary>
        /// Скорость GHOST
        /// </summary>
        public float                GhostSpeed = 1f;

        /// <summary>
        /// Child named Model; it holds the Animator, is turned toward the player and gives a ghost
        /// its flight direction.
        /// </summary>
        private Transform           _model;
        private Animator            _a;
        private Transform           _player;
        private Transform           t;
        private AudioSource         _audio;
        /// <summary>
        /// Set on the animated death path so that path runs once, and so a dead ghost starts rising
        /// in Update.
        /// </summary>
        private bool                _dead;
        /// <summary>
        /// Звук атаки
        /// </summary>
        public AudioClip            AttackSnd;
        /// <summary>
        /// Звуки смерти
        /// </summary>
        public AudioClip[]          DeathSnds;
        /// <summary>
        /// Префаб, который воспроизведет звук смерти
        /// </summary>
        public GameObject           LastAudio;
        /// <summary>
        /// Звук "Нашли тебя"
        /// </summary>
        public GameObject           EnemySpottedSnd;

        /// <summary>
        /// Read for its _dead flag, so a dead player is not hit and gets no attack sound.
        /// </summary>
        private player_controller   _ply;

        private NavMeshAgent        _na;
        private Ray                 ray;
        /// <summary>
        /// Shared result of the most recent raycast in FindPlayer or Moving.
        /// </summary>
        private RaycastHit          hit;
        /// <summary>
        /// Counts down only while the player is in the vision zone and the ray hits the player;
        /// reset to ReactionTime when the enemy has not spotted the player.
        /// </summary>
        private float               timeToReaction = 0.6f;
        /// <summary>
        /// Эффекты при атаке
        /// </summary>
        public ParticleSystem[]     Effects;
        /// <summary>
        /// Префаб шара
        /// </summary>
        public GameObject           EnemyBall;
        /// <summary>
        /// Cooldown until the next EnemyBall may be fired; Update counts it down.
        /// </summary>
        private float               timerBall;
        /// <summary>
        /// Latched once the NavMesh path to the player is only partial; after that Moving stops
        /// chasing and only fires balls.
        /// </summary>
        private bool                _offmoving;
        /// <summary>
        /// Регдолл
        /// </summary>
        public GameObject           Ragdoll;
        
        /// <summary>
        /// Set through VisionChange while the player is inside the vision trigger.
        /// </summary>
        private bool                playerInVision;
        /// <summary>
        /// Only ever set to true in this class, so once spotted the enemy chases or attacks every
        /// frame.
        /// </summary>
        private bool                playerSpotted;

        // Запуск
        private void Start()
        {
            // GetFloat returns 0 for a missing key, so an unset modifier becomes 1 before it
            // scales Damage.
            if (PlayerPrefs.GetFloat("ZombiesModifier") == 0)
            {
                PlayerPrefs.SetFloat("ZombiesModifier", 1f);
            }
            // Needs a scene object named Player and a child named Model that carries an Animator.
            _player = GameObject.Find("Player").transform;
            _ply = _player.GetComponent<player_controller>();
            t = transform;
            _model = t.FindChild("Model");
            _a = _model.GetComponent<Animator>();
            _audio = GetComponent<AudioSource>();

            // Live enemy counter kept in PlayerPrefs; Death lowers it on both paths.
            PlayerPrefs.SetInt("Zombies", PlayerPrefs.GetInt("Zombies") + 1);
            _na = GetComponent<NavMeshAgent>();
            // Scaled, clamped to 1..40 and rounded down: Damage 10 becomes 15 at modifier 1.5 and
            // 40 at modifier 5.
            Damage = Mathf.FloorToInt(Mathf.Clamp(Damage * PlayerPrefs.GetFloat("ZombiesModifier"), 1, 40));
            if (Ghost)
            {
                // A ghost moves itself in Moving, so its agent stays off.
                _na.enabled = false;
            }
            clipAmmo = MaxClipAmmo;
        }

        // Действия на Апдейт
        private void Update()
        {
            if (timerBall > 0)
            {
                timerBall -= Time.deltaTime;
            }
            // At zero or below, Death is called every frame; its own checks keep its effects to
            // one run.
            if (Health > 0)
            {
                if (WantAttackPlayer)
                {
                    FindPlayer();
                }
            }
            else
            {
                Death();
            }
            if (_dead && Ghost)
            {
                // A dead upright ghost rises 1/32 unit plus 1/32 of its height each frame. At y 10
                // that is about 0.34 units, so the climb speeds up. It is removed above 400.
                t.position += t.up/32 + new Vector3(0, t.position.y/32, 0);
                if (t.position.y > 400)
                {
                    Destroy(gameObject);
                }
            }

            if (reloadTime > 0)
            {
                reloadTime -= Time.deltaTime;
                if (IsShooting)
                {
                    // The clip is refilled each frame of the one-second reload, so it is full when
                    // reloadTime reaches zero.
                    clipAmmo = MaxClipAmmo;
                }
            }

            // Holding C and pressing E deals 9999 damage to this enemy.
            if (Input.GetKey(KeyCode.C) && Input.GetKeyDown(KeyCode.E))
            {
                TakeDamage(9999);
            }
        }

        // Поиск игрока
        private void FindPlayer()
        {
            if (playerInVision && !playerSpotted)
            {
                // The ray must hit the player first, so a wall in the way blocks the line of sight.
                if (Physics.Raycast(t.position + t.up, (_player.position - t.position) - new Vector3(0, 0.5f, 0), out hit, 100f) && hit.collider.tag == "Player")
                {
                    // The countdown only runs on frames with a clear ray. If a wall blocks the ray
                    // while the player stays in vision, the partial countdown is kept, because the
                    // reset below runs only outside vision.
                    timeToReaction -= Time.deltaTime;
                    if (timeToReaction <= 0)
                    {
                        SpotPlayerNow();
                    }
                }
            }
            else
            {
                // Outside vision, a player holding a movement key is heard within 3 units, or
                // within 6 while holding LeftShift. The return ends this frame's work even when
                // nothing was heard.
                if (!playerSpotted && (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A)
                    || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.S)))
                {
                    if (Vector3.Distance(_player.position, t.position) < 3)
                    {
                        SpotPlayerNow();
                    }
                    else if (Input.GetKey(KeyCode.LeftShift) && Vector3.Distance(_player.position, t.position) < 6)
                    {
                        SpotPlayerNow();
                    }
                    return;
                }
                if (playerSpotted)
                {
                    // Melee enemies skip the ray. A shooter needs the ray to hit something, and
                    // the tag check below then requires that to be the player.
                    if (!IsShooting
                        || (IsShooting && Physics.Raycast(t.position + t.up,
                                        (_player.position - t.position) - new Vector3(0, 0.5f, 0), out hit, 100f)))
                    {
                        // For melee, hit was not updated this frame, so the tag is taken as
                        // Player.
                        var tag = IsShooting ? hit.collider.tag : "Player";
                        
                        Vector3 dist = _player.position - t.position;
                        
                        // The square root of the distance is compared, so the reach is
                        // AttackDistance squared. With 1.5, an enemy 2 units away attacks (about
                        // 1.41) and one 2.5 units away moves (about 1.58).
                        if (Mathf.Sqrt(dist.magnitude) < AttackDistance && tag == "Player")
                        {
                            if (_na.enabled == true)
                            {
                                // The agent stops so the enemy stands while attacking; Moving
                                // turns it back on.
                                _na.enabled = false;
                            }
                            if (!_ply._dead)
                            {
                                if (reloadTime <= 0)
                                {
                                    // With TimeToDamage 0.6, Attack sets 0.6 and the hit lands
                                    // about 0.6 s later. The value then goes back to -1, and the
                                    // Attack call in the same frame starts the next swing.
                                    _nextDamageAfter -= Time.deltaTime;
                                    if (_nextDamageAfter > -1)
                                    {
                                        if (_nextDamageAfter <= 0)
                                        {
                                            _player.SendMessage("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
                                            _nextDamageAfter = -1;
                                            _audio.clip = AttackSnd;
                                            // SendMessage runs TakeDamage at once, so this sees
                                            // whether that hit killed the player; the sound plays
                                            // only if it did not.
                                            if (!_ply._dead)
                                            {
                                                _audio.Play();
                                            }

                                            // Clearing Attacking lets the Attack call below begin
                                            // a new swing.
                                            _a.SetBool("Attacking", false);
                                        }
                                    }
                                    Attack();
                                }
                            }
                        }
                        else
                        {
                            Moving();
                        }
                    }
                    else
                    {
                        Moving();
                    }
                    // Heights are zeroed, so the model turns only about the vertical axis.
                    _model.rotation = Quaternion.LookRotation(
                        new Vector3(_player.position.x, 0, _player.position.z) - new Vector3(t.position.x, 0, t.position.z));
                }
                else if (timeToReaction > 0)
                {
                    // When out of vision and not spotted, the delay returns to its full value for
                    // the next sighting.
                    timeToReaction = ReactionTime;
                }
            }
        }

        /// <summary>
        /// Called through SendMessage by the vision zone when the player enters or leaves it.
        /// </summary>
        private void VisionChange(bool vision)
        {
            playerInVision = vision;
        }

        /// <summary>
        /// second is true for alerts passed on by another enemy. Those only mark this enemy as
        /// spotted and are not passed further. A peaceful enemy ignores all alerts.
        /// </summary>
        private void SpotPlayerNow(bool second = false)
        {
            if (WantAttackPlayer)
            {
                if (!playerSpotted && !second)
                {
                    if (EnemySpottedSnd != null)
                    {
                        Instantiate(EnemySpottedSnd, t.position, Quaternion.identity);
                    }
                    // Enemy-tagged colliders within 15 units receive the alert with second set to
                    // true.
                    foreach (var col in Physics.OverlapSphere(t.position, 15))
                    {
                        if (col.tag == "Enemy")
                        {
                            col.SendMessage("SpotPlayerNow", true, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
                playerSpotted = true;
            }
        }

        // Враг атакует
        private void Attack()
        {
            // A new attack starts only when none is running; FindPlayer clears Attacking when the
            // hit lands.
            if (!_a.GetBool("Attacking"))
            {
                if (IsShooting)
                {
                    // Each attack spends one round, and the round that empties the clip starts a
                    // one-second reload. With MaxClipAmmo 10, a shooter attacks 10 times and then
                    // pauses.
                    clipAmmo--;
                    if (clipAmmo <= 0)
                    {
                        reloadTime = 1f;
                    }
                }
                // Draws the shot line for one frame in the editor's Scene view.
                Debug.DrawRay(t.position + t.up, (_player.position - t.position) - new Vector3(0, 0.5f, 0), Color.red);
                foreach (var e in Effects)
                {
                    e.Play();
                }
                _a.SetBool("Moving", false);
                _a.SetBool("Attacking", true);
                // Schedules the hit TimeToDamage seconds ahead for FindPlayer to count down.
                _nextDamageAfter = TimeToDamage;
            }
        }

        // Когда враг двигается
        private void Moving()
        {
            if (!Ghost)
            {
                // A partial path means the player cannot be reached; nothing in this class clears
                // the latch.
                if (_na.pathStatus == NavMeshPathStatus.PathPartial && !_offmoving) _offmoving = true;
                // When the player is unreachable, the enemy fires balls only if the ray reaches
                // the player first.
                if (_offmoving && Physics.Raycast(t.position + t.up, (_player.position - t.position) - new Vector3(0, 0.5f, 0), out hit, 1000f))
                {
                    if (hit.collider.tag == "Player")
                    {
                        if (timerBall <= 0)
                        {
                            // The Attacking2 animation and an EnemyBall start here, and the
                            // 4 * TimeToDamage cooldown (2.4 s at default) spaces the volleys.
                            Instantiate(EnemyBall, t.position + t.up, Quaternion.identity);
                            _na.enabled = false;
                            _a.SetBool("Attacking2", true);
                            _a.SetBool("Moving", false);
                            _a.SetBool("Attacking", false);
                            timerBall = TimeToDamage*4;
                        }
                    }
                }
                else if (!_a.GetBool("Attacking2") && !_offmoving)
                {
                    // Normal chase, skipped while Attacking2 is set; the agent is switched back on
                    // if an attack or a ball turned it off.
                    if (!_na.enabled)
                    {
                        _na.enabled = true;
                    }
					if (_na.enabled) {
						// The target is two units back from the player along this enemy's facing,
						// so it stops short.
						_na.destination = _player.position - t.forward*2;
					}
                    _a.SetBool("Attacking2", false);
                    _a.SetBool("Moving", true);
                    _a.SetBool("Attacking", false);
                }
            }
            else
            {
                // A ghost flies along the model's facing by 1/32 × GhostSpeed × 4 per frame (0.125
                // at GhostSpeed 1 and time scale 1), and stops within 1.5 units.
                if (Vector3.Distance(_player.position, t.position) > 1.5f)
                {
                    t.position += _model.forward / 32 * GhostSpeed * 4 * Time.timeScale;
                    _a.SetBool("Attacking2", false);
                    _a.SetBool("Moving", true);
                    _a.SetBool("Attacking", false);
                }
            }
        }

        /// <summary>
        /// Reached by SendMessage, for example from object_enemy_head, object_enemyball,
        /// object_explosion or object_trigger. Death is left to the next Update.
        /// </summary>
        private void TakeDamage(int _damage)
        {
            Health -= _damage;
            // Hurting a peaceful enemy sends DialogueTraitor and makes it hostile and alerted.
            if (!WantAttackPlayer)
            {
                GameObject.Find("DialogueText").SendMessage("DialogueTraitor");
            }
			WantAttackPlayer = true;
            SpotPlayerNow();
        }

        // Смерть врага и остальное такое...
        private void Death()
        {
            // Lets other components on this object, such as an object_trigger with WorksOnDestroy,
            // run their death actions.
            SendMessage("FakeDestroy", SendMessageOptions.DontRequireReceiver);
            // With a Ragdoll prefab the enemy is replaced at once; without one it plays the Dead
            // animation.
            if (Ragdoll != null)
            {
                Instantiate(Ragdoll, _model.position, _model.rotation);
                // The sound plays from a separate LastAudio instance because this object is
                // destroyed at the end of the frame. DeathSnds needs at least one clip.
                var la = Instantiate(LastAudio, t.position, Quaternion.identity) as GameObject;
                la.GetComponent<AudioSource>().clip = DeathSnds[Random.Range(0, DeathSnds.Length)];
                la.GetComponent<AudioSource>().Play();
                if (Drops.Length != 0)
                {
                    // One slot is chosen at random, and a null slot drops nothing: with [item,
                    // null] the item drops half the time.
                    var i = Random.Range(0, Drops.Length);
                    if (Drops[i] != null)
                    {
                        Instantiate(Drops[i], t.position + (t.up/2), Quaternion.identity);
                    }
                }
                // Enemies within 10 units are alerted with second set to false, so each one not
                // yet alerted alerts its own neighbours in turn.
                foreach (var col in Physics.OverlapSphere(t.position, 10))
                {
                    if (col.tag == "Enemy")
                    {
                        col.SendMessage("SpotPlayerNow", false, SendMessageOptions.DontRequireReceiver);
                    }
                }
                PlayerPrefs.SetInt("ZombiesKilled", PlayerPrefs.GetInt("ZombiesKilled") + 1);
                PlayerPrefs.SetInt("Zombies", PlayerPrefs.GetInt("Zombies") - 1);
                Destroy(gameObject);
            }
            else
            {
                // These checks keep the animated death to one run, although Death is called every
                // frame.
                if (!_a.GetBool("Dead") && !_dead)
                {
                    PlayerPrefs.SetInt("Zombies", PlayerPrefs.GetInt("Zombies") - 1);
                    _a.SetBool("Dead", true);
                    var la = Instantiate(LastAudio, t.position, Quaternion.identity) as GameObject;
                    la.GetComponent<AudioSource>().clip = DeathSnds[Random.Range(0, DeathSnds.Length)];
                    la.GetComponent<AudioSource>().Play();
                    _dead = true;
					if (!Ghost) {
						// Detaching the model keeps the animated body in the scene after the enemy
						// object is destroyed below.
						_model.parent = null;
					}
                    if (Drops.Length != 0)
                    {
                        var i = Random.Range(0, Drops.Length);
                        if (Drops[i] != null)
                        {
                            Instantiate(Drops[i], t.position + (t.up / 2), Quaternion.identity);
                        }
                    }
                    PlayerPrefs.SetInt("ZombiesKilled", PlayerPrefs.GetInt("ZombiesKilled") + 1);
                    foreach (var col in Physics.OverlapSphere(t.position, 10))
                    {
                        if (col.tag == "Enemy")
                        {
                            col.SendMessage("SpotPlayerNow", false, SendMessageOptions.DontRequireReceiver);
                        }
                    }
					// A ghost stays so Update can float it up and remove it above height 400.
					if (!Ghost) {
						Destroy(gameObject);
					}
                }
            }
        }
    }

}
