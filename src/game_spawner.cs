/*
 * Spawns a random enemy prefab at this spot on a timer scaled by the stored ZombiesModifier. It
 * spawns only while the Zombies count in PlayerPrefs is under a cap that grows by 5 every
 * _spawnerUpTime seconds.
 */
using UnityEngine;

public class game_spawner : MonoBehaviour 
{
	public GameObject[] Enemies;
	
	public float Timer = 10;
	public float RealTimer = 10;
	public int MaxZombies = 40;
	
	private float _spawnerUpTime = 120;
	private float _spawnerTimer;
	private float _zombieMod;
	
	private Renderer _r;
	private Transform _t;
	
	void Start ()
	{
		_t = transform;
		_r = GetComponent<Renderer>();
		
		// An unset modifier reads 0 and becomes 1. A modifier of 2 gives a cap of 80, growth every
		// 60 s and half the interval.
		if (PlayerPrefs.GetFloat("ZombiesModifier") == 0) PlayerPrefs.SetFloat("ZombiesModifier", 1);
		_zombieMod = PlayerPrefs.GetFloat("ZombiesModifier");
		MaxZombies = Mathf.FloorToInt(MaxZombies * _zombieMod);
		_spawnerUpTime = _spawnerUpTime / _zombieMod;
		Timer = Timer / _zombieMod;
	}
	
	void Update () 
	{
		RealTimer = RealTimer - Time.deltaTime;
		if(Input.GetKey(KeyCode.C) && Input.GetKeyDown(KeyCode.P))
		{
			RealTimer = 0;
		}

		// Spawns only while this renderer is off every camera; until then, the expired timer keeps
		// waiting.
		if(RealTimer <= 0 && !_r.isVisible)
		{
			Spawn();
		}
		
		_spawnerTimer  = _spawnerTimer + Time.deltaTime;
		if (_spawnerTimer >= _spawnerUpTime)
		{
			MaxZombies = MaxZombies + 5;
			_spawnerTimer = 0;
		}
	}
	
	private void Spawn()
	{
		// The timer restarts even at the cap. Each real spawn shortens the interval by 0.1 times
		// the modifier while it is above 3 s.
		RealTimer = Timer;
		if(PlayerPrefs.GetInt("Zombies") < MaxZombies)
		{
			Instantiate(Enemies[Random.Range(0, Enemies.Length)], _t.position, Quaternion.identity);
			if(Timer > 3f)
			{
				Timer = Timer - 0.1f * _zombieMod;
			}
		}
	}
}
