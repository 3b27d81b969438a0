/*
 * Aims the camera with Look and fires with Mouse0 to check damage, the ammo text, hit effects, the
 * fading muzzle flash, enemy reactions and reloading from the reserve.
 */
using Game;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	static object_enemy Enemy(string name) => Play.Find<object_enemy>(name);

	[Fact]
	public void A_shot_damages_what_the_camera_looks_at_with_a_hit_effect_a_fading_flash_and_an_alert()
	{
		Level.Start();
		Play.Frames(1);
		Play.Look(0, 1, 15);
		Play.Frames(1, KeyCode.Mouse0);
		// A body shot takes 15 health and one round, and after half a second the zombie has moved
		// below z 14.
		Assert.Equal(85, Enemy("Zombie").Health);
		Assert.Equal("AMMO: 29/120", Play.Text("AmmoText"));
		Assert.Equal("Blood", GameObject.Find("Zombie").transform.FindChild("Model").GetChild(0).name);
		var flash = GameObject.Find("Rifle").transform.FindChild("Effect").GetComponent<Light>();
		Assert.True(flash.intensity > 1.9f);
		Play.Seconds(0.5f);
		Assert.True(flash.intensity <= 0);
		Assert.True(GameObject.Find("Zombie").transform.position.z < 14);
	}

	[Fact]
	public void Damage_is_multiplied_by_WeaponDamageX_and_turns_a_passive_enemy_hostile_with_the_traitor_line()
	{
		Level.Start();
		Play.Frames(1);
		// Doubling WeaponDamageX makes the same shot take 30 from the soldier, leaving it at 70.
		Play.Find<player_controller>("Player").WeaponDamageX = 2;
		Play.Look(8, 1, 15);
		Play.Frames(1, KeyCode.Mouse0);
		Assert.Equal(70, Enemy("Soldier").Health);
		Assert.True(Enemy("Soldier").WantAttackPlayer);
		Assert.Equal("Traitor! Hold your fire!", Play.Find<gui_dialoguemanager>("DialogueText").Dialogues[^1].Text);
	}

	[Fact]
	public void An_empty_clip_reloads_from_the_reserve_and_clicks_when_both_are_empty_and_UnlimitedAmmo_hides_the_text()
	{
		Level.Start();
		Play.Press(KeyCode.C, KeyCode.G);
		Play.Press(KeyCode.Alpha2);
		Play.Seconds(0.5f);
		var shotgun = GameObject.Find("Shotgun");
		Play.Look(0, 10, 0);
		// Eighty shots, a quarter second apart, empty both the clip and the reserve, after which
		// firing plays the third shotgun sound.
		for (int click = 0; click < 80; click++)
		{
			Play.Press(KeyCode.Mouse0);
			Play.Seconds(0.25f);
		}
		Assert.Equal("AMMO: 0/0", Play.Text("AmmoText"));
		Assert.Equal("Shotgun sound 3", shotgun.GetComponent<AudioSource>().clip.name);
		shotgun.GetComponent<player_weapon>().UnlimitedAmmo = true;
		Play.Frames(1);
		Assert.Equal("", Play.Text("AmmoText"));
	}
}
