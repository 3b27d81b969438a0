using System;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class InventoryObject
	{
		public string Name;
		public string RuName;
		public int Id;
		public GameObject ThisObject;
		public Sprite Picture;
		public bool Droppable;
		public bool Usable;

		public InventoryObject()
		{
		}

		public InventoryObject(InventoryObject template)
		{
			Name = template.Name;
			RuName = template.RuName;
			Id = template.Id;
			ThisObject = template.ThisObject;
			Picture = template.Picture;
			Droppable = template.Droppable;
			Usable = template.Usable;
		}
	}
}
