using System;

namespace Game
{
	[Serializable]
	public class Objective
	{
		public string Name;
		public string Description;
		public string RuName;
		public string RuDescription;

		/// <summary>
		/// Callers pass the text of the current language, so both languages get it.
		/// </summary>
		public Objective(string name, string description)
		{
			Name = RuName = name;
			Description = RuDescription = description;
		}
	}
}
