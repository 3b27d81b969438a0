/*
 * These tests play a level and drive the inventory by looking at pickups, pressing E and V and
 * clicking UI buttons, then read back the UI text, the icon layout under InventoryBase and the
 * player's inventory. Opening the inventory pauses time and shows the cursor, and closing it
 * restores time.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests
{
	static Transform Icons => GameObject.Find("InventoryBase").transform;

	/// <summary>
	/// One frame passes between Look and Press so the pickup under the reticle is registered before
	/// E is pressed.
	/// </summary>
	static void Take(float x, float z)
	{
		Play.Look(x, 1, z);
		Play.Frames(1);
		Play.Press(KeyCode.E);
	}

	[Fact]
	public void A_pickup_looked_at_is_taken_with_E_and_selected_and_dropped_in_the_open_inventory()
	{
		Level.Start();
		Play.Frames(1);
		Play.Look(1.5f, 1, 0);
		Play.Frames(1);
		Assert.Equal("Press E to take \"Dynamite\".", Play.Text("UseText"));
		Play.Press(KeyCode.E);
		Assert.Null(GameObject.Find("Dynamite"));
		Assert.Equal("", Play.Text("UseText"));
		Play.Press(KeyCode.V);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Cursor.visible);
		Assert.Null(GameObject.Find("Reticle"));
		Assert.Equal(1, Icons.childCount);
		Icons.GetChild(0).GetComponent<Button>().Click();
		Assert.Equal("Dynamite", Play.Text("ControlsText"));
		Assert.Equal("Dynamite", Play.Find<Image>("ControlsImage").sprite.name);
		Assert.True(Play.Find<Button>("UseButton").enabled);
		Play.Find<Button>("DropButton").Click();
		Play.Frames(1);
		Assert.Equal(0, Icons.childCount);
		Assert.Equal("No object", Play.Text("ControlsText"));
		Assert.False(Play.Find<game_inventory>("Player").HaveObjectInInventory("Dynamite"));
		Play.Press(KeyCode.V);
		Assert.Null(GameObject.Find("InventoryGUI"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void A_pickup_out_of_reach_is_not_offered_a_weapon_is_taken_as_a_weapon_and_icons_wrap_after_MaxObjectsOnX()
	{
		Level.Start(language: 1);
		Play.Frames(1);
		// From z 3 the dynamite at x 1.5 is out of reach, so no prompt appears and nothing is
		// taken.
		Play.Move(0, 1, 3);
		Take(1.5f, 0);
		Assert.Equal("", Play.Text("UseText"));
		Assert.NotNull(GameObject.Find("Dynamite"));
		Play.Move(0, 1, 0);
		Play.Frames(1);
		Play.Find<game_inventory>("Player").MaxObjectsOnX = 2;
		Take(1.5f, 0);
		Take(-1.5f, 0);
		Take(0, -1.5f);
		Take(1.2f, 1.2f);
		Assert.Equal("Machinegun", Play.Find<player_controller>("Player").OpenedWeapons[2].name);
		Play.Press(KeyCode.V);
		// With two icons per row, icons go to (-110, 70), (-70, 70), then wrap to (-110, 30).
		Assert.Equal(new Vector3(-110, 30, 0), Icons.GetChild(2).localPosition);
		Icons.GetChild(2).GetComponent<Button>().Click();
		Assert.Equal("Дымовая шашка", Play.Text("ControlsText"));
		Icons.GetChild(0).GetComponent<Button>().Click();
		Play.Find<Button>("DropButton").Click();
		Play.Frames(1);
		GameObject.Find("Player").SendMessage("AddObjectByName", "Dynamite");
		// Dropping the first icon and adding Dynamite re-lays the icons: the old second and third
		// move to slots 0 and 1, and the new one takes (-110, 30).
		Assert.Equal(new Vector3(-70, 70, 0), Icons.GetChild(1).localPosition);
		Assert.Equal(new Vector3(-110, 30, 0), Icons.GetChild(2).localPosition);
	}
}
