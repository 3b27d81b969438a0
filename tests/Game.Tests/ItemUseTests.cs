/*
 * These tests play a level, put items into the player's inventory and use them through the
 * inventory UI, then check the effects on health, objectives, the scene and the last dialogue
 * line. The Use helper always selects the last icon, so the item it just added is the one used.
 * The smoke-grenade tests first set up the objectives with SendMessage to the game controller.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemUseTests
{
	static GameObject Controller => GameObject.Find("Game Controller");

	/// <summary>Takes the item into the inventory, opens it, selects the item and clicks Use.</summary>
	static void Use(string item)
	{
		GameObject.Find("Player").SendMessage("AddObjectByName", item);
		Play.Press(KeyCode.V);
		var icons = GameObject.Find("InventoryBase").transform;
		// The last icon is taken because a newly added item is appended at the end.
		icons.GetChild(icons.childCount - 1).GetComponent<Button>().Click();
		Play.Find<Button>("UseButton").Click();
		Play.Press(KeyCode.V);
	}

	static string LastLine() => Play.Find<gui_dialoguemanager>("DialogueText").Dialogues[^1].Text;

	static string[] Objectives() => System.Array.ConvertAll(Play.Find<game_controller>("Game Controller").ObjectivesList.ToArray(), o => o.Name);

	[Fact]
	public void Dynamite_explodes_at_the_feet_after_its_time_destroying_the_SAM_Site_and_hurting_what_is_near()
	{
		Level.Start();
		// The dynamite lying in the scene is removed, so the Dynamite found after use is the
		// placed one.
		Object.Destroy(GameObject.Find("Dynamite"));
		Play.Frames(1);
		Use("Dynamite");
		Assert.False(Play.Find<game_inventory>("Player").HaveObjectInInventory("Dynamite"));
		Assert.Equal(new Vector3(0, 0.1f, 0), GameObject.Find("Dynamite").transform.position);
		Play.Seconds(4.5f);
		Assert.NotNull(GameObject.Find("SAM Site"));
		Play.Seconds(1);
		// The blast comes between 4.5 and 5.5 s after use.
		Assert.Null(GameObject.Find("SAM Site"));
		// The player stands close enough to the blast to lose 50 Health.
		Assert.Equal(50, Play.Find<player_controller>("Player").Health);
		Assert.Equal(new[] { "Kill the zombie", "Set marker for helicopter" }, Objectives());
	}

	[Fact]
	public void A_healthkit_heals_15()
	{
		Level.Start();
		Play.Frames(1);
		Play.Find<player_controller>("Player").Health = 80;
		Use("Healthkit");
		// A healthkit adds 15: 80 becomes 95.
		Assert.Equal(95, Play.Find<player_controller>("Player").Health);
		Assert.False(Play.Find<game_inventory>("Player").HaveObjectInInventory("Healthkit"));
	}

	static void OnlyTheMarkerLeft()
	{
		Controller.SendMessage("CompleteObjectiveByName", "Destroy the SAM Site");
		Controller.SendMessage("CompleteObjectiveByName", "Kill the zombie");
		// Afterwards the marker objective is the only one open, with a Russian name for language
		// 1.
		Controller.SendMessage("AddObjective", new Objective("Set marker for helicopter", "") { RuName = "Установить маркер для вертолёта" });
	}

	[Fact]
	public void Smoke_is_placed_only_in_the_free_zone_and_moves_the_objective_on()
	{
		Level.Start();
		Play.Frames(1);
		OnlyTheMarkerLeft();
		Use("Smoke Grenade");
		Assert.Equal("You should be in free for helicopter landing zone for placing marker!", LastLine());
		Assert.True(Play.Find<game_inventory>("Player").HaveObjectInInventory("Smoke Grenade"));
		// z -20 is inside the free landing zone, while the start position is not.
		Play.Move(0, 1, -20);
		Play.Frames(1);
		// The grenade kept from the failed use is cleared, so the one Use adds next is the only
		// item.
		Play.Find<game_inventory>("Player").ObjectsInInventory.Clear();
		Use("Smoke Grenade");
		Assert.NotNull(GameObject.Find("Smoke Grenade"));
		Assert.Equal(new[] { "Move to the safe area" }, Objectives());
	}

	[Fact]
	public void Smoke_in_Russian_completes_the_marker_objective()
	{
		Level.Start(language: 1);
		Play.Frames(1);
		OnlyTheMarkerLeft();
		Play.Move(0, 1, -20);
		Play.Frames(1);
		Use("Smoke Grenade");
		Assert.Equal(new[] { "Переместитесь в безопасную зону" }, Objectives());
	}

	[Fact]
	public void Smoke_with_no_objectives_gives_the_SAM_Site_note()
	{
		Level.Start();
		Play.Frames(1);
		Controller.SendMessage("CompleteObjectiveByName", "Destroy the SAM Site");
		Controller.SendMessage("CompleteObjectiveByName", "Kill the zombie");
		Use("Smoke Grenade");
		// With no objectives open, the grenade is refused with the SAM Site note.
		Assert.Equal("You should destroy the SAM Site before placing marker for helicopter!", LastLine());
	}
}
