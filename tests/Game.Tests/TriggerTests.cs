/*
 * Walks the player into the level exit and into triggers built at run time to check objective
 * gating, level wrap-around, needed objects and each trigger type's action. Trigger places a
 * collider at (0,1,30) with IntParam 20, which becomes 20 damage or level 20 depending on Type.
 */
using Game;
using UnityEngine;
using Xunit;

public class TriggerTests
{
	static game_controller Controller => Play.Find<game_controller>("Game Controller");

	static void CompleteAll()
	{
		// ToArray takes a snapshot, because completing an objective can change the list while it
		// is being enumerated.
		foreach (var objective in Controller.ObjectivesList.ToArray())
			GameObject.Find("Game Controller").SendMessage("CompleteObjectiveByName", objective.Name);
	}

	[Fact]
	public void The_level_ends_only_when_no_objectives_are_left()
	{
		Level.Start();
		Play.Seconds(10);
		Play.Move(10, 1, 0);
		Play.Frames(1);
		Assert.Equal("Pilot:\nNot yet: finish your objectives.", Play.Text("DialogueText"));
		Assert.NotNull(GameObject.Find("Safe area"));
		// Stepping out of the exit lets the next Move enter its trigger again after the objectives
		// are done.
		Play.Move(0, 1, 0);
		Play.Frames(1);
		CompleteAll();
		Play.Move(10, 1, 0);
		Play.Frames(1);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void The_last_level_wraps_to_level_0()
	{
		Level.Start();
		// With only two levels, going past the current level wraps to level 0 instead of loading
		// level 2.
		Application.levelCount = 2;
		Play.Frames(1);
		CompleteAll();
		Play.Move(10, 1, 0);
		Play.Frames(1);
		Assert.Equal(0, Application.loadedLevel);
	}

	static object_trigger Trigger(TriggerType type, string needed = "")
	{
		var g = new GameObject("Test trigger");
		g.transform.position = new Vector3(0, 1, 30);
		g.AddComponent<Collider>().isTrigger = true;
		var trigger = g.AddComponent<object_trigger>();
		trigger.Type = type;
		trigger.IntParam = 20;
		trigger.NeededObject = needed;
		return trigger;
	}

	[Fact]
	public void A_trigger_that_needs_an_object_refuses_without_it_and_acts_with_it()
	{
		Level.Start();
		Play.Seconds(10);
		var trigger = Trigger(TriggerType.Damage, "Dynamite");
		trigger.DialogueEndLevelNo.Duration = 3;
		// One frame lets the new trigger register before the player walks in. The refusal shows an
		// empty author, and health stays at 100.
		Play.Frames(1);
		Play.Move(0, 1, 30);
		Play.Frames(1);
		Assert.Equal(":\nYou need Dynamite.", Play.Text("DialogueText"));
		Assert.Equal(100, Play.Find<player_controller>("Player").Health);
		Play.Move(0, 1, 0);
		Play.Frames(1);
		GameObject.Find("Player").SendMessage("AddObjectByName", "Dynamite");
		Play.Move(0, 1, 30);
		Play.Frames(2);
		Assert.Equal(80, Play.Find<player_controller>("Player").Health);
		Assert.Null(GameObject.Find("Test trigger"));
	}

	[Fact]
	public void DeleteIfHaveNeeded_removes_the_trigger_without_acting()
	{
		Level.Start();
		Play.Frames(1);
		var trigger = Trigger(TriggerType.Kill, "Dynamite");
		// Holding Dynamite with DeleteIfHaveNeeded set removes the Kill trigger without running
		// it.
		trigger.DeleteIfHaveNeeded = true;
		GameObject.Find("Player").SendMessage("AddObjectByName", "Dynamite");
		Play.Move(0, 1, 30);
		Play.Frames(2);
		Assert.Null(GameObject.Find("Test trigger"));
		Assert.Equal(100, Play.Find<player_controller>("Player").Health);
	}

	[Fact]
	public void Kill_DestroyObject_and_NumberedLevel_triggers_act_on_entering()
	{
		Level.Start();
		Play.Frames(1);
		Trigger(TriggerType.Kill);
		var destroy = Trigger(TriggerType.DestroyObject);
		// The DestroyObject trigger sits 10 units further out, so it fires on a separate walk
		// after the Kill trigger.
		destroy.transform.position = new Vector3(0, 1, 40);
		destroy.TriggerableObject = GameObject.Find("Fan");
		Play.Frames(1);
		Play.Move(0, 1, 30);
		Play.Frames(2);
		Assert.True(Play.Find<player_controller>("Player")._dead);
		Play.Move(0, 1, 40);
		Play.Frames(1);
		Assert.Null(GameObject.Find("Fan"));
		Trigger(TriggerType.NumberedLevel).transform.position = new Vector3(0, 1, 50);
		Play.Frames(1);
		Play.Move(0, 1, 50);
		Play.Frames(1);
		Assert.Equal(20, Application.loadedLevel);
	}
}
