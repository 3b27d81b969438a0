using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the level that the example builds, frame by frame.</summary>
static class Play
{
	public static void Frames(int count, params KeyCode[] held)
	{
		for (int i = 0; i < count; i++) Engine.Frame(1 / 60f, held);
	}

	public static void Seconds(float seconds) => Frames((int)(seconds * 60));

	/// <summary>A key pressed for one frame and let go in the next.</summary>
	public static void Press(params KeyCode[] keys)
	{
		Frames(1, keys);
		Frames(1);
	}

	public static void Move(float x, float y, float z) => Level.Move(x, y, z);

	public static void Look(float x, float y, float z) => Level.Look(x, y, z);

	public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	public static string Text(string name) => Find<Text>(name).text;
}
