/*
 * Runs the spawner for simulated seconds to check its Timer interval, the pause while its renderer
 * is visible, its MaxZombies cap and how ZombiesModifier scales both.
 */
using UnityEngine;
using Xunit;

public class SpawnerTests
{
	static game_spawner Spawner => Play.Find<game_spawner>("Spawner");

	[Fact]
	public void An_enemy_spawns_every_Timer_seconds_while_the_spawner_is_unseen()
	{
		Level.Start();
		Play.Seconds(9.9f);
		Assert.Null(GameObject.Find("Ghost"));
		Play.Seconds(0.2f);
		Assert.Equal(new Vector3(20, 1, 20), GameObject.Find("Ghost").transform.position);
		Spawner.GetComponent<Renderer>().isVisible = true;
		Play.Seconds(10.5f);
		Assert.Equal(4, PlayerPrefs.GetInt("Zombies"));
	}

	[Fact]
	public void The_spawner_stops_at_MaxZombies_and_goes_on_after_a_ragdoll_kill()
	{
		Level.Start();
		Play.Frames(1);
		Spawner.MaxZombies = 3;
		Play.Seconds(10.5f);
		Assert.Null(GameObject.Find("Ghost"));
		// 200 damage kills the zombie, which drops the count below the cap so spawning resumes.
		GameObject.Find("Zombie").SendMessage("TakeDamage", 200);
		Play.Seconds(10.5f);
		Assert.NotNull(GameObject.Find("Ghost"));
	}

	[Fact]
	public void ZombiesModifier_scales_the_cap_and_interval_which_shrinks_to_3_s_while_the_cap_grows_by_5()
	{
		// A modifier of 2 gives a cap of 80 and a 5 s interval. After a minute, the cap is 85 and
		// the interval is near 3 s.
		Level.Start(zombiesModifier: 2);
		Play.Frames(1);
		Assert.Equal(80, Spawner.MaxZombies);
		Assert.Equal(5, Spawner.Timer);
		Play.Seconds(60.1f);
		Assert.Equal(85, Spawner.MaxZombies);
		Assert.InRange(Spawner.Timer, 2.7f, 3.01f);
	}
}
