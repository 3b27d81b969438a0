/*
 * These tests build a cinematic scene in code and advance simulated time with Play.Seconds, then
 * check the camera script's effects on the pilot, light, sounds, particles, blinder and final
 * text. Each scene is built by Cinematic, which first resets the Engine and routes
 * Application.Loader into the loaded field, so that field shows whether a level load was asked for
 * and which one. The last test builds a loading screen the same way and checks when it loads the
 * next level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class CinematicTests
{
	/// <summary>
	/// Stays null until the game asks for a level; reset only by being overwritten, so each test's
	/// own Loader assignment is what makes it meaningful.
	/// </summary>
	int? loaded;

	/// <summary>A cinematic level: the camera with the script, the Blinder, FinalText, the pilots, a light and particles.</summary>
	game_cinematic Cinematic(int number, int parts, bool diedPilotIsPrefab = false)
	{
		Engine.Reset();
		Application.Loader = n => loaded = n;
		game_cinematic cinematic = null;
		Engine.Load(() =>
		{
			var camera = new GameObject("Camera");
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioSource>();
			camera.AddComponent<MotionBlur>().enabled = false;
			cinematic = camera.AddComponent<game_cinematic>();
			cinematic.CinematicNumber = number;
			cinematic.Parts = Enumerable.Repeat(0.5f, parts).ToArray();
			cinematic.Blinder = new GameObject("Blinder").AddComponent<Image>();
			// FinalText starts fully transparent, so an alpha above 0 later shows it has faded in.
			new GameObject("FinalText").AddComponent<Text>().color = new Color(1, 1, 1, 0);
			cinematic.ArmyPilot = new GameObject("Pilot");
			cinematic.ArmyPilot.transform.position = new Vector3(0, 0, 10);
			cinematic.ArmyPilot.AddComponent<AudioSource>();
			// With diedPilotIsPrefab the dead pilot comes from Engine.Prefab and is left active;
			// otherwise it is a scene object that starts inactive.
			cinematic.ArmyPilotDied = diedPilotIsPrefab ? Engine.Prefab("Pilot died") : new GameObject("Pilot died");
			cinematic.ArmyPilotDied.SetActive(diedPilotIsPrefab);
			cinematic.LightToChange = new GameObject("Light").AddComponent<Light>();
			cinematic.LightToChange.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "alarm", length = 10 };
			cinematic.Particles1 = new GameObject("Particles").AddComponent<ParticleSystem>();
			cinematic.Particles2 = new GameObject("Fire");
			// Fire starts inactive so the explosion test can see it switched on.
			cinematic.Particles2.SetActive(false);
			cinematic.Explosion = new AudioClip { name = "explosion", length = 1 };
		});
		return cinematic;
	}

	[Fact]
	public void A_cinematic_steps_through_its_parts_by_time_and_ends_loading_level_0()
	{
		var cinematic = Cinematic(1, 5);
		Play.Seconds(0.3f);
		Assert.True(cinematic.ArmyPilot.transform.position.y < -1);
		Assert.True(cinematic.Blinder.color.a < 1);
		Play.Seconds(1);
		Assert.Equal(1, cinematic.Blinder.color.r);
		Assert.True(cinematic.transform.position.z > 0);
		Play.Seconds(0.5f);
		Assert.True(Play.Find<Text>("FinalText").color.a > 0);
		// Time so far is 0.3 + 1 + 0.5 = 1.8 s: no level yet; by 2.3 s level 0 has been requested.
		Assert.Null(loaded);
		Play.Seconds(0.5f);
		Assert.Equal(0, loaded);
	}

	[Fact]
	public void Cinematic_0_explodes_in_its_fourth_part_and_loads_the_next_level()
	{
		var cinematic = Cinematic(0, 9);
		// With half-second parts, 1.7 s lies in the fourth part, which runs from 1.5 to 2.0 s.
		Play.Seconds(1.7f);
		// Colours are compared as strings, whose three-decimal rounding absorbs small float error.
		Assert.Equal(new Color(1, 0.25f, 0.15f).ToString(), cinematic.LightToChange.color.ToString());
		Assert.True(cinematic.LightToChange.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("explosion", cinematic.GetComponent<AudioSource>().clip.name);
		Assert.True(cinematic.Particles1.isPlaying);
		Assert.True(cinematic.Particles2.activeSelf);
		Assert.False(cinematic.ArmyPilot.activeSelf);
		Assert.True(cinematic.ArmyPilotDied.activeSelf);
		Assert.True(cinematic.GetComponent<MotionBlur>().enabled);
		// 1.7 + 2.6 = 4.3 s in all, by which time level 1 has been asked for.
		Play.Seconds(2.6f);
		Assert.Equal(1, loaded);
	}

	[Fact]
	public void Cinematic_4_swaps_the_pilot_for_the_dead_one()
	{
		var cinematic = Cinematic(4, 4, true);
		Play.Seconds(1.2f);
		// == is used rather than Assert.Null because a destroyed Unity object only equals null
		// through the overloaded operator.
		Assert.True(cinematic.ArmyPilot == null);
		Assert.True(GameObject.Find("Pilot died").transform.position.z > 10);
		Play.Seconds(0.5f);
		Assert.Equal(1, loaded);
	}

	[Fact]
	public void The_loading_screen_loads_the_next_level_after_TimeToLoad()
	{
		Engine.Reset();
		Application.Loader = n => loaded = n;
		Engine.Load(() => new GameObject("Loading").AddComponent<game_loading>().TimeToLoad = 1);
		// TimeToLoad is 1 s: at 0.9 s nothing is loaded, and at 1.1 s level 1 is.
		Play.Seconds(0.9f);
		Assert.Null(loaded);
		Play.Seconds(0.2f);
		Assert.Equal(1, loaded);
	}
}
