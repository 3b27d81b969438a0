using System;
using UnityEngine.UI;

namespace Game
{
	/// <summary>
	/// The Use action of the inventory item with this Name.
	/// </summary>
	[Serializable]
	public class EventObject
	{
		public string Name;
		public Button.ButtonClickedEvent UseEvent;

		public EventObject(string name, Button.ButtonClickedEvent useEvent)
		{
			Name = name;
			UseEvent = useEvent;
		}
	}
}
