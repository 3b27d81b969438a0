/*
 * Checks the player's health, death screen, pause menu, weapon switching, pickups and cheat keys
 * by starting the level, holding keys for whole frames and asserting on UI text, scene objects and
 * player fields. Scene loads are read from Application.loadedLevel, and pausing is read from
 * Time.timeScale.
 */
using Game;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	static player_controller Player => Play.Find<player_controller>("Player");

	[Fact]
	public void Low_health_warns_and_death_shows_the_kills_and_R_restarts_the_level()
	{
		Level.Start();
		Play.Frames(1);
		Assert.Equal("HEALTH: 100", Play.Text("HealthText"));
		// Holding C with H sets health to 25 and starts the heartbeat sound; the label is read
		// after one more frame.
		Play.Frames(1, KeyCode.C, KeyCode.H);
		Play.Frames(1);
		Assert.Equal("HEALTH: 25", Play.Text("HealthText"));
		Assert.True(Play.Find<AudioSource>("Heart").isPlaying);
		PlayerPrefs.SetInt("ZombiesKilled", 2);
		// 30 damage on 25 health kills the player, and the death screen reports the ZombiesKilled
		// value set just before.
		GameObject.Find("Player").SendMessage("TakeDamage", 30);
		Play.Frames(1);
		Assert.Equal("YOU DIED!\n\nENEMIES KILLED: 2\n\nPRESS R TO RESTART\nPRESS ESC TO OPEN MENU", Play.Text("FinishText"));
		Assert.NotNull(GameObject.Find("DeathScreen"));
		Assert.Null(GameObject.Find("Rifle"));
		Play.Press(KeyCode.R);
		Assert.Equal(Level.Index, Application.loadedLevel);
		Assert.Equal(100, Player.Health);
		Assert.False(Player._dead);
	}

	[Fact]
	public void Escape_after_death_goes_to_level_0()
	{
		Level.Start();
		Play.Frames(1);
		GameObject.Find("Player").SendMessage("TakeDamage", 100);
		Play.Frames(1);
		Play.Press(KeyCode.Escape);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void Escape_pauses_and_resumes_and_Q_leaves_for_level_0()
	{
		Level.Start(language: 1);
		// Each Escape press toggles the pause. After the third press, Q quits to level 0 with the
		// time scale back at 1.
		Play.Press(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		Assert.StartsWith("Игра приостановлена", Play.Text("EscapeText"));
		Play.Press(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("EscapeText"));
		Play.Press(KeyCode.Escape);
		Play.Press(KeyCode.Q);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Keys_and_the_wheel_switch_weapons_once_the_show_animation_ends()
	{
		Level.Start();
		Play.Press(KeyCode.Alpha2);
		Assert.NotNull(GameObject.Find("Shotgun"));
		Assert.Null(GameObject.Find("Rifle"));
		// Alpha1 right after Alpha2 is ignored while the shotgun's show animation runs; after half
		// a second, a wheel scroll of 0.1 brings the rifle back.
		Play.Press(KeyCode.Alpha1);
		Assert.Null(GameObject.Find("Rifle"));
		Play.Seconds(0.5f);
		Engine.Scroll = 0.1f;
		Play.Frames(2);
		Assert.NotNull(GameObject.Find("Rifle"));
		Assert.Equal("AMMO: 30/120", Play.Text("AmmoText"));
		GameObject.Find("Player").SendMessage("SelectWeapon", "Shotgun");
		Play.Seconds(0.5f);
		Play.Press(KeyCode.Alpha2);
		Assert.NotNull(GameObject.Find("Rifle"));
		Assert.Null(GameObject.Find("Shotgun"));
	}

	[Fact]
	public void Walking_into_pickups_adds_a_weapon_a_clip_or_health()
	{
		Level.Start();
		Play.Frames(1);
		// Firing straight up spends one round, so the reload leaves 30 in the clip and 119 in
		// reserve.
		Play.Look(0, 10, 0);
		Play.Frames(1, KeyCode.Mouse0);
		Play.Press(KeyCode.R);
		Play.Seconds(1.1f);
		Assert.Equal("AMMO: 30/119", Play.Text("AmmoText"));
		// The clip pickup is at (-6,1,4), the Uzi at (-4,1,4) and health at (4,1,4). The health
		// pickup adds 10 and is gone within a second.
		Play.Move(-6, 1, 4);
		Play.Frames(2);
		Assert.Equal("AMMO: 30/120", Play.Text("AmmoText"));
		Play.Move(-4, 1, 4);
		Play.Frames(1);
		Assert.Equal("Uzi", Player.OpenedWeapons[2].name);
		Player.Health = 50;
		Play.Move(4, 1, 4);
		Play.Frames(2);
		Assert.Equal(60, Player.Health);
		Play.Seconds(1);
		Assert.Null(GameObject.Find("health pickup"));
	}

	[Fact]
	public void Cheats_give_health_and_every_weapon()
	{
		Level.Start();
		Play.Frames(1, KeyCode.C, KeyCode.G);
		Assert.Equal(999999, Player.Health);
		Play.Frames(1);
		Play.Frames(1, KeyCode.C, KeyCode.W);
		Assert.Equal(6, Player.OpenedWeapons.Count);
	}
}
