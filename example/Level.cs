// The host's part: builds the game level's objects in code, as its scene would hold them.
// Art and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
	/// <summary>Level 0 is the main menu, 1 this level, 2 the next one.</summary>
	public const int Index = 1;
	/// <summary>The HUD texts, for the host to print.</summary>
	public static readonly List<Text> Texts = new List<Text>();

	/// <summary>Sets the main menu's PlayerPrefs, registers the loader and loads this level.</summary>
	public static void Start(int language = 0, float zombiesModifier = 1, int music = 0)
	{
		Engine.Reset();
		PlayerPrefs.SetInt("Language", language);
		PlayerPrefs.SetFloat("ZombiesModifier", zombiesModifier);
		PlayerPrefs.SetInt("Music", music);
		Application.levelCount = 3;
		Application.Loader = n =>
		{
			if (n == Index) Build();
			else Console.WriteLine("Level " + n + " loaded.");
		};
		Application.LoadLevel(Index);
		Engine.Frame(0);
	}

	/// <summary>Stands in for the player's movement controller, which src/ doesn't hold.</summary>
	public static void Move(float x, float y, float z) => GameObject.Find("Player").transform.position = new Vector3(x, y, z);

	/// <summary>Turns the camera toward a point.</summary>
	public static void Look(float x, float y, float z)
	{
		var camera = Camera.main.transform;
		camera.rotation = Quaternion.LookRotation(new Vector3(x, y, z) - camera.position);
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool prefab = false)
	{
		var g = prefab ? Engine.Prefab(name) : new GameObject(name);
		g.tag = tag;
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Ui(string name, GameObject parent, float x = 0, float y = 0)
	{
		var g = new GameObject(name);
		g.AddComponent<RectTransform>();
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static Text Label(string name, GameObject parent, float alpha = 1)
	{
		var text = Ui(name, parent).AddComponent<Text>();
		text.color = new Color(1, 1, 1, alpha);
		Texts.Add(text);
		return text;
	}

	static Collider Body(GameObject g, float radius, bool trigger = false)
	{
		var c = g.AddComponent<Collider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	static AudioSource Sound(GameObject g, string clip, float length = 0.5f)
	{
		var s = g.AddComponent<AudioSource>();
		s.clip = new AudioClip { name = clip, length = length };
		return s;
	}

	/// <summary>A prefab that removes itself after a while: effects and one-shot sounds.</summary>
	static GameObject Effect(string name, float seconds = 1)
	{
		var g = Obj(name, prefab: true);
		Sound(g, name);
		g.AddComponent<game_timerDestructor>().TimeToDestroy = seconds;
		return g;
	}

	static Dialogue Line(string author, string ruAuthor, string text = "", string ruText = "", float duration = 3) =>
		new Dialogue { Author = author, RuAuthor = ruAuthor, Text = text, RuText = ruText, Duration = duration };

	static Objective Task(string name, string ruName, string description, string ruDescription) =>
		new Objective(name, description) { RuName = ruName, RuDescription = ruDescription };

	static InventoryObject Item(string name, string ruName) =>
		new InventoryObject { Name = name, RuName = ruName, Picture = new Sprite { name = name }, Usable = true, Droppable = true };

	static GameObject Takable(string name, string ruName, float x, float z, bool prefab = false)
	{
		var g = Obj(name, null, x, 1, z, prefab: prefab);
		g.layer = 10;
		Body(g, 0.3f);
		Obj("Effect", g).AddComponent<Renderer>();
		var t = g.AddComponent<game_takableObject>();
		t.Name = name;
		t.RuName = ruName;
		return g;
	}

	static void WeaponPickup(string type, float x, float z)
	{
		var g = Obj(type + " pickup", null, x, 1, z);
		Body(g, 0.5f, true);
		Sound(g, "pickup", 0.3f);
		g.AddComponent<Light>();
		g.AddComponent<ParticleSystem>().Play();
		Obj("Model", g);
		g.AddComponent<object_weapon>().WeaponType = type;
	}

	static GameObject Weapon(string name, GameObject camera, GameObject[] hitEffects, int damage, int clip, bool automatic)
	{
		var g = Obj(name, camera, 0, 0, 0.3f);
		var animation = g.AddComponent<Animation>();
		animation.lengths["Reload"] = 1;
		animation.lengths["Show"] = 0.5f;
		g.AddComponent<AudioSource>();
		var effect = Obj("Effect", g, 0, 0, 0.5f);
		effect.AddComponent<ParticleSystem>();
		effect.AddComponent<Light>().intensity = 0;
		effect.AddComponent<object_weapon_light>();
		var w = g.AddComponent<player_weapon>();
		w.Damage = damage;
		w.MaxClipAmmo = clip;
		w.MaxAmmo = clip * 4;
		w.IsAutomatic = automatic;
		w.EffectsDamage = hitEffects;
		for (int i = 0; i < w.Sounds.Length; i++) w.Sounds[i] = new AudioClip { name = name + " sound " + i, length = 0.2f };
		g.SetActive(false);
		return g;
	}

	static GameObject Enemy(string name, float x, float y, float z, GameObject[] drops, bool prefab = false)
	{
		var g = Obj(name, null, x, y, z, "Enemy", prefab);
		g.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
		Body(g, 0.6f);
		Sound(g, "attack");
		g.AddComponent<NavMeshAgent>();
		Obj("Model", g).AddComponent<Animator>();
		var head = Obj("Head", g, 0, 1.8f, 0, "EnemyHead");
		Body(head, 0.25f);
		head.AddComponent<object_enemy_head>();
		var vision = Obj("Vision", g, 0, 0, 5);
		Body(vision, 5, true);
		vision.AddComponent<object_visionzone>();
		var e = g.AddComponent<object_enemy>();
		e.Drops = drops;
		e.LastAudio = Effect("Death sound", 2);
		e.DeathSnds = new[] { new AudioClip { name = "death", length = 1 } };
		e.EnemySpottedSnd = Effect("Spotted sound");
		var ball = Obj("Enemy ball", prefab: true);
		Body(ball, 0.3f, true);
		ball.AddComponent<object_enemyball>().Explosion = Effect("Ball explosion");
		e.EnemyBall = ball;
		return g;
	}

	/// <summary>The level: the player and HUD, a SAM Site to blow up, enemies, pickups, triggers.</summary>
	public static void Build()
	{
		Texts.Clear();

		// The player, its camera, weapons and inventory
		var player = Obj("Player", null, 0, 1, 0, "Player");
		Body(player, 1);
		Sound(player, "die", 2);
		var camera = Obj("Camera", player, 0, 0.6f, 0, "MainCamera");
		camera.AddComponent<Camera>();
		Sound(Obj("Inventory", Obj("Sounds", player)), "inventory", 0.2f);
		var hits = new[] { Effect("Blood"), Effect("Dust"), Effect("Terrain dust"), Effect("Head blood") };
		var pc = player.AddComponent<player_controller>();
		pc.DieSnd = new AudioClip { name = "die", length = 2 };
		foreach (var (name, damage, clip, automatic) in new[] { ("Rifle", 15, 30, true), ("Shotgun", 40, 8, false), ("Uzi", 10, 40, true), ("Machinegun", 20, 100, true), ("Knife", 50, 1, false) })
			pc.AllWeapons.Add(Weapon(name, camera, hits, damage, clip, automatic));
		pc.AllWeapons[0].SetActive(true);
		pc.OpenedWeapons.AddRange(pc.AllWeapons.GetRange(0, 2));

		var inventory = player.AddComponent<game_inventory>();
		inventory.Icon = Obj("Icon", prefab: true);
		inventory.Icon.AddComponent<RectTransform>();
		inventory.Icon.AddComponent<Image>();
		inventory.Icon.AddComponent<Button>();
		inventory.Icon.AddComponent<gui_inv_icon>();
		inventory.AllObjects = new[] { Item("Dynamite", "Динамит"), Item("Healthkit", "Аптечка"), Item("Smoke Grenade", "Дымовая шашка") };

		// The HUD
		var canvas = Ui("Canvas", null);
		var objectives = Ui("ObjectivesBase", canvas, -300);
		Label("ObjectivesList", objectives);
		Label("ObjectiveNew", objectives);
		var inventoryGUI = Ui("InventoryGUI", canvas);
		var inventoryBase = Ui("InventoryBase", inventoryGUI);
		inventoryBase.AddComponent<Image>();
		((RectTransform)inventoryBase.transform).sizeDelta = new Vector2(240, 160);
		var controls = Ui("InventoryControls", inventoryGUI);
		Ui("UseButton", controls).AddComponent<Button>();
		Ui("DropButton", controls).AddComponent<Button>();
		Label("ControlsText", controls);
		Ui("ControlsImage", controls).AddComponent<Image>().sprite = new Sprite { name = "No object" };
		var panel = Ui("DialoguePanel", canvas, 0, -200);
		Ui("DialogueAvatar", panel).AddComponent<Image>();
		var dialogues = Label("DialogueText", panel).gameObject.AddComponent<gui_dialoguemanager>();
		dialogues.BaseAvatar = new Sprite { name = "Radio" };
		dialogues.NewDialogueSnd = Effect("Dialogue sound");
		dialogues.TraitorDialogue = Line("Soldier", "Солдат", "Traitor! Hold your fire!", "Предатель! Не стреляй!");
		foreach (var name in new[] { "HealthText", "AmmoText", "UseText", "EscapeText" }) Label(name, canvas);
		Label("FinishText", canvas, 0);
		Ui("DeathScreen", canvas).AddComponent<Image>().color = new Color(0, 0, 0, 0);
		Ui("Reticle", canvas).AddComponent<Image>();
		Sound(Ui("Heart", canvas), "heartbeat", 1);
		Sound(Ui("Music", canvas), "music", 100).Play();
		Label("Points", canvas).gameObject.AddComponent<game_skillupbuttons>();
		foreach (var name in new[] { "Plus 1", "Plus 2", "Plus 3", "MaxHealth", "MovingSpeed", "WeaponDamage" })
		{
			var skill = Ui(name, canvas);
			if (name.StartsWith("Plus")) skill.AddComponent<Button>();
			var s = skill.AddComponent<game_skillupbuttons>();
			s.isText = false;
			s.isButton = name.StartsWith("Plus");
		}
		var hint = Label("Hint", canvas).gameObject.AddComponent<gui_translator>();
		hint.Eng = "Tab: objectives, V: inventory";
		hint.Rus = "Tab: задания, V: инвентарь";

		// The game controller and the items' use events
		var controller = Obj("Game Controller");
		var gc = controller.AddComponent<game_controller>();
		gc.CompleteObjectiveDialogue = Line("Objective complete", "Задание выполнено");
		gc.AddObjectiveDialogue = Line("New objective", "Новое задание");
		var events = controller.AddComponent<game_eventlist>();
		events.IconDialogueNote.Duration = 3;
		var sam = Obj("SAM Site", null, 4, 1, -4);
		Body(sam, 1);
		var dynamite = Obj("Dynamite", prefab: true);
		var charge = dynamite.AddComponent<game_dynamite>();
		charge.ObjectToDestroy = sam;
		charge.Explosion = Effect("Explosion");
		charge.Explosion.AddComponent<object_explosion>();
		var smoke = Obj("Smoke Grenade", prefab: true);
		smoke.AddComponent<ParticleSystem>().Play();
		events.EventsObjects.AddRange(new[] { dynamite, smoke });

		// Objectives: blow up the SAM Site and kill the zombie, mark the landing zone, get back to the safe area
		var marker = Task("Set marker for helicopter", "Установить маркер для вертолёта", "Place a smoke grenade in the landing zone", "Поставьте дымовую шашку в зоне посадки");
		var briefing = Obj("Briefing", null, 0, 1, 0).AddComponent<object_trigger>();
		Body(briefing.gameObject, 1, true);
		briefing.ObjectivesToAdd = new[]
		{
			Task("Destroy the SAM Site", "Уничтожить ЗРК", "Blow it up with dynamite", "Взорвите его динамитом"),
			Task("Kill the zombie", "Убить зомби", "It is coming from the north", "Он идёт с севера"),
		};
		var pilot = new Sprite { name = "Pilot" };
		briefing.DialoguesToShow = new[] { Line("Pilot", "Пилот", "I can't land while the SAM Site stands.", "Я не могу сесть, пока стоит ЗРК.") };
		briefing.DialoguesToShow[0].Avatar = pilot;
		var samDestroyed = sam.AddComponent<object_trigger>();
		samDestroyed.WorksOnDestroy = true;
		samDestroyed.ObjectivesToComplete = new[] { "Destroy the SAM Site" };
		samDestroyed.ObjectivesToAdd = new[] { marker };
		var end = Obj("Safe area", null, 10, 1, 0).AddComponent<object_trigger>();
		Body(end.gameObject, 1, true);
		end.Type = TriggerType.NextLevel;
		end.ObjectivesToComplete = new[] { "Move to the safe area", "Переместитесь в безопасную зону" };
		end.DialogueEndLevelNo = Line("Pilot", "Пилот", "Not yet: finish your objectives.", "Ещё рано: выполните задания.");
		Body(Obj("FreeZone", null, 0, 1, -20), 4, true).gameObject.AddComponent<object_freezone>();

		// Pickups
		Takable("Dynamite", "Динамит", 1.5f, 0);
		Takable("Healthkit", "Аптечка", -1.5f, 0);
		Takable("Smoke Grenade", "Дымовая шашка", 0, -1.5f);
		Takable("Machinegun", "Пулемёт", 1.2f, 1.2f).GetComponent<game_takableObject>().IsWeapon = true;
		WeaponPickup("Uzi", -4, 4);
		WeaponPickup("Rifle", -6, 4);
		WeaponPickup("health", 4, 4);

		// Enemies: a zombie, a passive soldier, a zombie on a roof it can't leave, and a spawner of ghosts
		var healthkit = Takable("Healthkit", "Аптечка", 0, 0, true);
		var zombie = Enemy("Zombie", 0, 1, 15, new[] { healthkit });
		zombie.GetComponent<object_enemy>().IsShooting = false;
		var ragdoll = Obj("Ragdoll", prefab: true);
		ragdoll.AddComponent<object_rigidbody_force>();
		var spine = Obj("Spine3", ragdoll, 0, 1, 0);
		Body(spine, 0.3f);
		spine.AddComponent<Rigidbody>();
		zombie.GetComponent<object_enemy>().Ragdoll = ragdoll;
		var zombieKilled = zombie.AddComponent<object_trigger>();
		zombieKilled.WorksOnDestroy = true;
		zombieKilled.ObjectivesToComplete = new[] { "Kill the zombie" };
		zombieKilled.DialoguesToShow = new[] { Line("Pilot", "Пилот", "The zombie is down.", "Зомби убит.") };
		Enemy("Soldier", 8, 1, 15, new GameObject[0]).GetComponent<object_enemy>().WantAttackPlayer = false;
		var roof = Enemy("Roof zombie", -10, 6, 15, new GameObject[0]);
		roof.GetComponent<object_enemy>().IsShooting = false;
		roof.GetComponent<NavMeshAgent>().pathStatus = NavMeshPathStatus.PathPartial;
		var ghost = Enemy("Ghost", 0, 0, 0, new GameObject[0], true);
		ghost.GetComponent<object_enemy>().Ghost = true;
		ghost.GetComponent<object_enemy>().IsShooting = false;
		var spawner = Obj("Spawner", null, 20, 1, 20);
		spawner.AddComponent<Renderer>();
		spawner.AddComponent<game_spawner>().Enemies = new[] { ghost };

		Obj("Fan", null, 0, 5, 0).AddComponent<object_rotor>().Rotation = new Vector3(0, 5, 0);
	}
}
