/*
 * These tests play a level and check the dialogue panel: the text and avatar shown, the queue
 * advancing about every three seconds, the dialogue sound, and the panel's height, which is -200
 * while open and -500 once hidden.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogueTests
{
	[Fact]
	public void Lines_show_at_once_then_queue_each_for_its_duration_and_the_panel_hides_after_the_last()
	{
		Level.Start();
		Play.Frames(1);
		var panel = GameObject.Find("DialoguePanel").transform;
		Assert.Equal("New objective:\nBlow it up with dynamite", Play.Text("DialogueText"));
		Assert.Equal("Radio", Play.Find<Image>("DialogueAvatar").sprite.name);
		Assert.Null(GameObject.Find("Dialogue sound"));
		// 3.1 s is just past one line's time on screen, so each wait moves to the next queued
		// line.
		Play.Seconds(3.1f);
		Assert.Equal("New objective:\nIt is coming from the north", Play.Text("DialogueText"));
		Play.Seconds(3.1f);
		Assert.Equal("Pilot:\nI can't land while the SAM Site stands.", Play.Text("DialogueText"));
		Assert.Equal("Pilot", Play.Find<Image>("DialogueAvatar").sprite.name);
		Assert.NotNull(GameObject.Find("Dialogue sound"));
		Assert.Equal(new Vector3(0, -200, 0), panel.position);
		Play.Seconds(3.1f);
		Assert.Equal(new Vector3(0, -500, 0), panel.position);
	}

	[Fact]
	public void A_line_added_to_a_closed_panel_shows_at_once_in_Russian()
	{
		Level.Start(language: 1);
		Play.Seconds(10);
		// After 10 s the queue is done and the panel closed, so a new line must reopen it at once.
		GameObject.Find("DialogueText").SendMessage("DialogueTraitor");
		Assert.Equal("Солдат:\nПредатель! Не стреляй!", Play.Text("DialogueText"));
		Assert.Equal(new Vector3(0, -200, 0), GameObject.Find("DialoguePanel").transform.position);
	}
}
