/*
 * Inventory UI for collected items. AddObjectByName builds each item from the AllObjects catalog,
 * spawns an Icon under the inventory panel and places it on a grid of MaxObjectsOnX columns, with
 * startPosition holding the next free slot. Clicking an icon leads to IconEvent, the message
 * gui_inv_icon sends, which fills the shared details panel and wires the use and drop buttons;
 * UnselectObject clears that panel again. Use actions come from the name-to-event table built in
 * Awake, and dropping an item removes it and packs the remaining icons into the first slots.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Game
{
	public class game_inventory : MonoBehaviour
	{
		public GameObject Icon;
		public InventoryObject[] AllObjects;
		public List<EventObject> EventsForObjects;
		
		public List<InventoryObject> ObjectsInInventory;
		
		public int MaxObjectsOnX = 6;
		
		private GameObject inventoryGUI;
		private Image inventoryBaseImage;
		/// <summary>
		/// Grid slot for the next added icon, counted in columns and rows rather than pixels;
		/// AddObjectByName advances it and DropObject recomputes it.
		/// </summary>
		private Vector2 startPosition = new Vector2(0, 0);
		private AudioSource inventorySnd;
		
		private int i;
		private int j;
		private bool isOpened;
		
		private GameObject player;
		
		private InventoryObject tempObject;
		private GameObject tempGameObject;
		private Image tempImage;
		
		private Button useButton;
		private Button dropButton;
		private Image controlsImage;
		private Sprite baseImage;
		private Text controlsText;
		
		public game_eventlist EventList;
		/// <summary>
		/// The drop button's own click event is kept here because UnselectObject sets onClick to
		/// null, and IconEvent must put a live event back before adding listeners.
		/// </summary>
		private Button.ButtonClickedEvent dropTempEvent;
		
		/// <summary>
		/// Running counter for item Ids. It only grows, so Ids stay unique even after items are
		/// removed.
		/// </summary>
		private int id;
		
		void Awake ()
		{
			inventoryGUI = GameObject.Find("InventoryGUI");
			inventoryBaseImage = inventoryGUI.transform.FindChild("InventoryBase").GetComponent<Image>();
			useButton = inventoryGUI.transform.FindChild("InventoryControls").FindChild("UseButton").GetComponent<Button>();
			dropButton = inventoryGUI.transform.FindChild("InventoryControls").FindChild("DropButton").GetComponent<Button>();
			controlsText = inventoryGUI.transform.FindChild("InventoryControls").FindChild("ControlsText").GetComponent<Text>();
			controlsImage = inventoryGUI.transform.FindChild("InventoryControls").FindChild("ControlsImage").GetComponent<Image>();
			baseImage = controlsImage.sprite;
			dropTempEvent = dropButton.onClick;
			
			player = GameObject.Find("Player");
			inventorySnd = player.transform.FindChild("Sounds").FindChild("Inventory").GetComponent<AudioSource>();
			EventList = GameObject.Find("Game Controller").GetComponent<game_eventlist>();
			
			// Each usable item name is tied to one event that calls the matching game_eventlist
			// method. IconEvent picks the event by the item's Name, so these strings must equal
			// the catalog names.
			Button.ButtonClickedEvent tempEvent = new Button.ButtonClickedEvent();
			tempEvent.AddListener(() => 
			                      {
				EventList.DynamiteEvent();
			});
			EventsForObjects.Add(new EventObject("Dynamite", tempEvent));
			
			tempEvent = new Button.ButtonClickedEvent();
			tempEvent.AddListener(() => 
			                      {
				EventList.HealthkitEvent();
			});
			EventsForObjects.Add(new EventObject("Healthkit", tempEvent));
			
			tempEvent = new Button.ButtonClickedEvent();
			tempEvent.AddListener(() => 
			                      {
				EventList.SmokeEvent();
			});
			EventsForObjects.Add(new EventObject("Smoke Grenade", tempEvent));
		}
		
		void Start()
		{
			// The panel is hidden only here, after Awake has found it and its children, because
			// GameObject.Find does not return inactive objects.
			inventoryGUI.SetActive(false);
		}
		
		void Update()
		{
		}
		
		private void OpenInventory()
		{
			// Closing clears the selection first, so the panel reopens with no item chosen; the
			// sound plays on both open and close.
			if(inventoryGUI.activeSelf == true)
			{
				UnselectObject();
			}
			inventoryGUI.SetActive(!inventoryGUI.activeSelf);
			inventorySnd.Play();
		}
		
		private InventoryObject GetObjectByName(string name)
		{
			// Builds a new InventoryObject from the first catalog entry whose Name matches; with
			// no match the constructor gets null.
			return new InventoryObject(AllObjects.FirstOrDefault(x => x.Name == name));
		}
		private InventoryObject GetInventoryObjectByName(string name)
		{
			foreach (InventoryObject result in ObjectsInInventory)
			{
				if (result.Name == name)
					return result;
			}
			
			return null;
		}
		private InventoryObject GetInventoryObjectById(int id)
		{
			foreach (InventoryObject result in ObjectsInInventory)
			{
				if (result.Id == id)
					return result;
			}

			return null;
		}
		public bool HaveObjectInInventory(string name)
		{
			foreach (InventoryObject result in ObjectsInInventory)
			{
				if (result.Name == name)
					return true;
			}
			return false;
		}
		
		private void UnselectObject()
		{
			// Language 0 selects English text, and any other value selects Russian.
			if (PlayerPrefs.GetInt("Language") == 0)
			{
				controlsText.text = "No object";
			}
			else 
			{
				controlsText.text = "Нет предмета";
			}
			controlsImage.sprite = baseImage;
			useButton.onClick = null;
			dropButton.onClick = null;
			useButton.enabled = false;
			dropButton.enabled = false;
		}
		
		private void AddObjectByName(string name)
		{
			tempObject = GetObjectByName(name);
			tempObject.ThisObject = Instantiate(Icon, Vector3.zero, Quaternion.identity) as GameObject;
			tempObject.Id = id;
			id = id + 1;
			// Sending AddListener by name reaches gui_inv_icon on the new icon, which stores this
			// item and makes clicks report it back.
			tempObject.ThisObject.SendMessage("AddListener", tempObject, SendMessageOptions.DontRequireReceiver);
			tempImage = tempObject.ThisObject.GetComponent<Image>();
			tempImage.rectTransform.parent = inventoryBaseImage.rectTransform;
			tempImage.sprite = tempObject.Picture;
			tempImage.rectTransform.sizeDelta = new Vector3(40, 40, 0);
			// Converts the slot to panel coordinates: 40 units per slot with a 10-unit inset,
			// measured from the panel's top-left corner. For example, a 240x160 panel and slot (2,
			// 1) give x = 10 + 80 - 120 = -30 and y = -10 - 40 + 80 = 30.
			tempImage.rectTransform.localPosition = new Vector3(10 + startPosition.x * 40 - inventoryBaseImage.rectTransform.sizeDelta.x / 2, -10 + -startPosition.y * 40 + inventoryBaseImage.rectTransform.sizeDelta.y / 2, 0);
			
			ObjectsInInventory.Add(tempObject);
			
			startPosition = startPosition + new Vector2(1, 0);
			// Wraps to the next row after the last column; with 6 columns, slot (5, 0) is followed
			// by (0, 1).
			if (startPosition.x >= MaxObjectsOnX)
			{
				startPosition = new Vector2(0, startPosition.y + 1);
			}
		}
		
		private void IconEvent(InventoryObject invObject)
		{
			controlsImage.sprite = invObject.Picture;
			if (PlayerPrefs.GetInt("Language") == 0)
			{
				controlsText.text = invObject.Name;
			}
			else 
			{
				controlsText.text = invObject.RuName;
			}

			if(invObject.Droppable == true)
			{
				dropButton.enabled = true;
				// The saved event is put back and emptied so that only this item's drop action is
				// attached, even after earlier selections.
				dropButton.onClick = dropTempEvent;
				dropButton.onClick.RemoveAllListeners();
				dropButton.onClick.AddListener(() =>
				                               {
					DropObject(invObject);
				});
			}
			else
			{
				dropButton.enabled = false;
			}
			if(invObject.Usable == true)
			{
				useButton.enabled = true;
				// If no table entry has this name, useButton.onClick is left as it was.
				foreach (EventObject ev in EventsForObjects)
				{
					if(ev.Name == invObject.Name)
					{
						useButton.onClick = ev.UseEvent;
						break;
					}
				}
			}
			else
			{
				useButton.enabled = false;
			}
		}
		
		private void DropObject(InventoryObject obj)
		{
			RemoveObjectBySelf(obj);
			// Drop moves the remaining icons up into the first slots, so the next slot is computed
			// from the remaining count; e.g. 7 items with 6 per row gives slot (1, 1).
			for (int i = 0; i < ObjectsInInventory.Count; i++)
			{
				ObjectsInInventory[i].ThisObject.transform.localPosition = new Vector3(10 + i % MaxObjectsOnX * 40 - inventoryBaseImage.rectTransform.sizeDelta.x / 2, -10 + -(i / MaxObjectsOnX) * 40 + inventoryBaseImage.rectTransform.sizeDelta.y / 2, 0);
			}
			// Starts at the item count on row 0 and takes off full rows; for example, 13 items
			// with 6 columns go (13, 0), (7, 1), (1, 2).
			startPosition = new Vector2(ObjectsInInventory.Count, 0);
			while (startPosition.x >= MaxObjectsOnX)
			{
				startPosition = new Vector2(Mathf.Clamp(startPosition.x - MaxObjectsOnX, 0, 7), startPosition.y + 1);
			}
			
		}
		
		private void RemoveObjectByName(string name)
		{
			// Takes the first item with this name.
			tempObject = GetInventoryObjectByName(name);
			Destroy(tempObject.ThisObject);
			ObjectsInInventory.Remove(tempObject);
			
			UnselectObject();
		}
		private void RemoveObjectBySelf(InventoryObject obj)
		{
			Destroy(obj.ThisObject);
			ObjectsInInventory.Remove(obj);
			
			UnselectObject();
		}
	}
}
