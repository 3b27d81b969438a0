/*
 * Drives the level through messages and simulated frames to check the current-objective label, the
 * completion dialogue, the list panel that Tab slides in, and its numbered text. It also checks
 * the Russian empty-list message shown when language 1 is chosen.
 */
using Game;
using UnityEngine;
using Xunit;

public class ObjectivesTests
{
	[Fact]
	public void Added_and_completed_objectives_show_in_the_label_and_the_list()
	{
		Level.Start();
		Play.Frames(1);
		var controller = GameObject.Find("Game Controller");
		controller.SendMessage("AddObjective", new Objective("Find the pilot", "He is by the river"));
		Assert.Equal("Current objective: Find the pilot", Play.Text("ObjectiveNew"));
		controller.SendMessage("CompleteObjectiveByName", "Kill the zombie");
		Assert.Equal("Objective complete", Play.Find<gui_dialoguemanager>("DialogueText").Dialogues[^1].Author);
		var panel = GameObject.Find("ObjectivesBase").transform;
		// Holding Tab for 15 frames slides the panel from -300 to x 0, and 15 frames without Tab
		// slide it back.
		Play.Frames(15, KeyCode.Tab);
		Assert.Equal(0, panel.localPosition.x);
		Assert.Equal("1. Destroy the SAM Site\nDescription: Blow it up with dynamite\n2. Find the pilot\nDescription: He is by the river\n", Play.Text("ObjectivesList"));
		Play.Frames(15);
		Assert.Equal(-300, panel.localPosition.x);
	}

	[Fact]
	public void An_empty_list_says_so()
	{
		Level.Start(language: 1);
		Play.Frames(1, KeyCode.Tab);
		Assert.Equal("Нет заданий.", Play.Text("ObjectivesList"));
	}
}
