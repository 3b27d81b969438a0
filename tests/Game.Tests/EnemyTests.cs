/*
 * These tests play a level and check enemy behaviour through the player's Health and through
 * PlayerPrefs counters. Enemies are driven either by moving the player with Play.Move and key
 * presses or directly by SendMessage calls such as SpotPlayerNow and TakeDamage. The damage values
 * asserted show what each attack deals.
 */
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	static object_enemy Enemy(string name) => Play.Find<object_enemy>(name);
	static player_controller Player => Play.Find<player_controller>("Player");

	[Fact]
	public void An_enemy_spots_the_player_in_its_vision_zone_chases_and_hits_after_TimeToDamage()
	{
		Level.Start();
		// The roof zombie is switched off so only one zombie can reach and hurt the player.
		GameObject.Find("Roof zombie").SetActive(false);
		Play.Frames(1);
		Play.Move(0, 1, 8);
		Play.Seconds(0.5f);
		// After 0.5 s the zombie is still at z 15: it has spotted the player but has not yet
		// moved.
		Assert.Equal(15, GameObject.Find("Zombie").transform.position.z);
		Play.Seconds(1.7f);
		Assert.True(GameObject.Find("Zombie").transform.position.z < 11);
		Assert.Equal(100, Player.Health);
		Play.Seconds(0.6f);
		// The hit lands only after TimeToDamage has passed since contact, taking Health from 100
		// to 90.
		Assert.Equal(90, Player.Health);
	}

	[Fact]
	public void Walking_within_3_units_is_heard_and_damage_scales_with_ZombiesModifier_up_to_40()
	{
		Level.Start(zombiesModifier: 5);
		Play.Frames(1);
		Play.Move(0, 1, 17);
		Play.Seconds(1);
		Assert.Equal(100, Player.Health);
		// Holding W for one frame makes the player walk, which the zombie hears; standing still
		// for the first second drew no attack.
		Play.Frames(1, KeyCode.W);
		Play.Seconds(1);
		// With ZombiesModifier 5 one hit takes 40, the cap, so Health drops from 100 to 60.
		Assert.Equal(60, Player.Health);
	}

	[Fact]
	public void A_shooter_in_range_with_a_line_of_sight_hurts_the_player()
	{
		Level.Start();
		Play.Frames(1);
		Enemy("Soldier").WantAttackPlayer = true;
		Play.Move(8, 1, 13);
		Play.Seconds(1.5f);
		Assert.Equal(90, Player.Health);
	}

	[Fact]
	public void An_enemy_that_cannot_reach_the_player_fires_homing_balls_that_deal_15_and_explode()
	{
		Level.Start();
		Play.Frames(1);
		GameObject.Find("Roof zombie").SendMessage("SpotPlayerNow", true);
		Play.Frames(2);
		Assert.NotNull(GameObject.Find("Enemy ball"));
		Play.Seconds(2.5f);
		// One homing ball deals 15, so Health falls from 100 to 85.
		Assert.Equal(85, Player.Health);
		Assert.NotNull(GameObject.Find("Ball explosion"));
	}

	[Fact]
	public void A_killed_enemy_drops_its_item_leaves_a_pushed_ragdoll_and_its_death_trigger_acts_once()
	{
		Level.Start();
		Object.Destroy(GameObject.Find("Healthkit"));
		Play.Frames(1);
		// The Zombies counter starts at 3 and falls to 2 after this kill, while ZombiesKilled
		// rises to 1.
		Assert.Equal(3, PlayerPrefs.GetInt("Zombies"));
		GameObject.Find("Zombie").SendMessage("TakeDamage", 200);
		Play.Frames(2);
		Assert.Null(GameObject.Find("Zombie"));
		Assert.Equal(new Vector3(0, 1.5f, 15), GameObject.Find("Healthkit").transform.position);
		Assert.NotNull(GameObject.Find("Death sound"));
		Assert.True(GameObject.Find("Ragdoll").transform.FindChild("Spine3").GetComponent<Rigidbody>().velocity.magnitude > 0);
		Assert.Equal(1, PlayerPrefs.GetInt("ZombiesKilled"));
		Assert.Equal(2, PlayerPrefs.GetInt("Zombies"));
		// Assert.Single checks that the death trigger's line was added only once.
		Assert.Single(Play.Find<gui_dialoguemanager>("DialogueText").Dialogues, d => d.Text == "The zombie is down.");
		Assert.DoesNotContain(Play.Find<game_controller>("Game Controller").ObjectivesList, o => o.Name == "Kill the zombie");
	}

	[Fact]
	public void A_ghost_drifts_at_the_player_and_rises_when_dead()
	{
		Level.Start();
		Play.Frames(1, KeyCode.C, KeyCode.P);
		var ghost = GameObject.Find("Ghost").transform;
		ghost.gameObject.SendMessage("SpotPlayerNow", true);
		float distance = Vector3.Distance(ghost.position, Vector3.zero);
		Play.Seconds(1);
		Assert.True(Vector3.Distance(ghost.position, Vector3.zero) < distance - 5);
		Play.Frames(1, KeyCode.C, KeyCode.E);
		float height = ghost.position.y;
		Play.Frames(2);
		Assert.True(ghost.position.y > height);
		Assert.Equal(4, PlayerPrefs.GetInt("ZombiesKilled"));
		Play.Seconds(5);
		Assert.Null(GameObject.Find("Ghost"));
	}
}
