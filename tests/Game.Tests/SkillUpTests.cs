/*
 * Checks that the points shown after a headshot are spent by the Plus buttons, with each skill
 * capped at 10. It also checks that hint labels follow the chosen language and that a fan turns
 * with the frames while a dust effect expires on a timer.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkillUpTests
{
	static void Plus(int n) => Play.Find<Button>("Plus " + n).Click();

	[Fact]
	public void A_headshot_deals_double_damage_and_its_points_are_spent_on_skills_up_to_10()
	{
		Level.Start();
		Play.Frames(1);
		Play.Look(0, 2.8f, 15);
		Play.Frames(2, KeyCode.Mouse0);
		// One rifle headshot leaves the zombie at 70, twice the 15 that a body shot takes in
		// WeaponTests.
		Assert.Equal(70, Play.Find<object_enemy>("Zombie").Health);
		Assert.Equal("50", Play.Text("Points"));
		Plus(1);
		Plus(3);
		PlayerPrefs.SetInt("MovingSpeed", 10);
		// MovingSpeed is already at 10, so this press is refused. Only two of the three presses
		// cost a point (50 to 48), and each level widens its bar by 19.
		Plus(2);
		Play.Frames(1);
		Assert.Equal("48", Play.Text("Points"));
		Assert.Equal(19, GameObject.Find("MaxHealth").GetComponent<RectTransform>().sizeDelta.x);
		Assert.Equal(190, GameObject.Find("MovingSpeed").GetComponent<RectTransform>().sizeDelta.x);
		var player = Play.Find<player_controller>("Player");
		Assert.Equal(105, player.MaxHealth);
		Assert.Equal(1.15f, player.WeaponDamageX);
	}
}

public class LabelAndEffectTests
{
	[Fact]
	public void A_translated_label_shows_its_language()
	{
		Level.Start(language: 1);
		Play.Frames(1);
		Assert.Equal("Tab: задания, V: инвентарь", Play.Text("Hint"));
		Level.Start();
		Play.Frames(1);
		Assert.Equal("Tab: objectives, V: inventory", Play.Text("Hint"));
	}

	[Fact]
	public void A_rotor_turns_every_frame_and_an_effect_is_removed_after_its_time()
	{
		Level.Start();
		Play.Frames(2);
		Assert.Equal(10, GameObject.Find("Fan").transform.eulerAngles.y, 3);
		Play.Look(4, 1, -4);
		Play.Frames(1, KeyCode.Mouse0);
		Assert.NotNull(GameObject.Find("Dust"));
		Play.Seconds(1.1f);
		Assert.Null(GameObject.Find("Dust"));
	}
}
