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
		Play.Press(KeyCode.Tab);
		Assert.Equal("1. Destroy the SAM Site\nDescription: Blow it up with dynamite\n2. Find the pilot\nDescription: He is by the river\n", Play.Text("ObjectivesList"));
	}
}
