/*
 * Connects an inventory icon's button to its item: AddListener, sent by name when the icon is
 * created, stores the item and makes each click send IconEvent with it to Player.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class gui_inv_icon : MonoBehaviour 
	{
		private InventoryObject myObject;
		private GameObject player;
		private Button b;

		void Awake () 
		{
			b = GetComponent<Button>();
			player = GameObject.Find("Player");
		}

		private void AddListener(InventoryObject value)
		{
			myObject = value;
			b.onClick.AddListener(() =>
			{
				SendIconEvent();
			});
		}

		private void SendIconEvent()
		{
			player.SendMessage("IconEvent", myObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
