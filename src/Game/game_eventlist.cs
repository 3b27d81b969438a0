/*
 * Handles item-use events by spawning a prefab chosen by name from EventsObjects near the player
 * and removing the used item from the player by name through SendMessage. The smoke event succeeds
 * only when the objective list and the free zone allow it; it then swaps the marker objective for
 * a follow-up one, and otherwise it queues a bilingual hint dialogue. Awake must run before any
 * event, because every event uses the objects it looks up.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
    public class game_eventlist : MonoBehaviour
    {
        public List<GameObject> EventsObjects = new List<GameObject>();
        /// <summary>
        /// One shared instance; each hint branch overwrites all four text fields before sending it.
        /// </summary>
        public Dialogue IconDialogueNote = new Dialogue();

        GameObject player;
        game_controller gc;
        GameObject dialogue_go;


        // Use this for initialization
        void Awake ()
        {
            // All three references are resolved once, by exact scene object names.
            player = GameObject.Find("Player");
            gc = GameObject.Find("Game Controller").GetComponent<game_controller>();
            dialogue_go = GameObject.Find("DialogueText");
        }

        public void DynamiteEvent(){
			Debug.Log("DynamiteEvent started!");
			foreach (GameObject go in EventsObjects) {
				// The first prefab whose name matches is used, and the return keeps the warning
				// below from being logged.
				if(go.name == "Dynamite")
				{
					// Spawned 0.9 units below the player's position with no rotation.
					Instantiate(go, player.transform.position - new Vector3(0.0f,0.9f,0.0f), Quaternion.identity);
					// DontRequireReceiver means a player without this handler ignores the call
					// silently.
					player.SendMessage("RemoveObjectByName", "Dynamite", SendMessageOptions.DontRequireReceiver);
					return;
				}
			}
			Debug.LogWarning("No EventObject for DynamiteEvent!");
		}
		public void SmokeEvent(){
			Debug.Log("SmokeEvent started!");
			foreach (GameObject go in EventsObjects) {
				if(go.name == "Smoke Grenade")
				{
					// The missile-site check is inferred from the objective list: only one
					// objective may remain and it must be the marker task.
					if(gc.ObjectivesList.Count == 1 && gc.ObjectivesList[0].Name == "Set marker for helicopter")
					{
						// The FreeZone object is looked up again on every smoke event.
						if(GameObject.Find("FreeZone").GetComponent<object_freezone>().IsPlayerIn){
	                        
	                        Instantiate(go, player.transform.position - new Vector3(0.0f,0.9f,0.0f), Quaternion.identity);
	                        player.SendMessage("RemoveObjectByName", "Smoke Grenade", SendMessageOptions.DontRequireReceiver);
                            Objective new_objective;
                            // Language 0 is English and any other value is Russian. The marker
                            // objective is completed by the name checked above in both.
                            if (PlayerPrefs.GetInt("Language") == 0) {
                                gc.SendMessage("CompleteObjectiveByName", "Set marker for helicopter", SendMessageOptions.DontRequireReceiver);
                                new_objective = new Objective("Move to the safe area", "Go back to the safe area (10-15 steps back) and wait helicopter");
                            }
                            else {
                                gc.SendMessage("CompleteObjectiveByName", "Set marker for helicopter", SendMessageOptions.DontRequireReceiver);
                                new_objective = new Objective("Переместитесь в безопасную зону", "Вернитесь в безопасную зону (10-15 шагов назад) и ожидайте вертолёт");
                            }
	                        // Added only after the marker objective has been completed, so the
	                        // follow-up replaces it in the list.
	                        gc.SendMessage("AddObjective", new_objective, SendMessageOptions.DontRequireReceiver);
	                        return;
						}
						else
						{
							IconDialogueNote.Author = "Note";
	                        IconDialogueNote.RuAuthor = "Подсказка";
							IconDialogueNote.Text = "You should be in free for helicopter landing zone for placing marker!";
							IconDialogueNote.RuText = "Вы должны быть в свободной для приземления вертолёта зоне для размещения маркера!";
							// The hint branches don't return, so the loop keeps scanning and the
							// warning at the end is logged too.
							dialogue_go.SendMessage("AddDialogue",IconDialogueNote, SendMessageOptions.DontRequireReceiver);
						}
					}
					else
					{
						IconDialogueNote.Author = "Note";
                        IconDialogueNote.RuAuthor = "Подсказка";
						IconDialogueNote.Text = "You should destroy the SAM Site before placing marker for helicopter!";
						IconDialogueNote.RuText = "Вы должны уничтожить ЗРК перед установкой маркера для вертолёта!";
						dialogue_go.SendMessage("AddDialogue",IconDialogueNote, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			// Reached whenever no success path returned, including after either hint.
			Debug.LogWarning("No EventObject for SmokeEvent or smth!");
		}
		public void HealthkitEvent(){
			Debug.Log("HealthEvent started!");
			// Always adds a fixed 15 health and then removes a kit by name.
			player.SendMessage("AddHealth", 15, SendMessageOptions.DontRequireReceiver);
			player.SendMessage("RemoveObjectByName", "Healthkit", SendMessageOptions.DontRequireReceiver);
		}
	}
}
