using System;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// One line shown by gui_dialoguemanager as "Author:\nText" for Duration seconds.
	/// </summary>
	[Serializable]
	public class Dialogue
	{
		public string Author;
		public string RuAuthor;
		public string Text;
		public string RuText;
		public float Duration;
		public Sprite Avatar;
	}
}
