/*
 * Keeps the player's objective list for a scene and shows it in the interface. Awake clears stored
 * run stats in PlayerPrefs, empties the list and looks up the GUI objects by name, so those
 * objects must exist when the scene wakes. AddObjective, RemoveObjective and the by-name helpers
 * change the list, set the current-objective label to the newest remaining entry and pass a
 * Dialogue to the DialogueText object through SendMessage. Update rebuilds the list text on Tab or
 * V and slides the objectives panel in or out. Text is English when the Language pref is 0 and
 * Russian otherwise.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Game
{
    public class game_controller : MonoBehaviour
    {
        public Dialogue CompleteObjectiveDialogue;
        public GameObject CompleteObjectiveEffect;
        public Dialogue AddObjectiveDialogue;
        public GameObject AddObjectiveEffect;
        /// <summary>
        /// Public, so it can be set in the inspector, but Awake replaces it with an empty list, so
        /// any entries set in the editor are dropped.
        /// </summary>
        public List<Objective> ObjectivesList;
		private RectTransform objectivesForm;
		private Text objectivesListText;
		private Text currentObjective;
		private GameObject inventoryGUI, dialogue_manager_go, player;

        void Awake()
		{
			//Get components and other stuff
			Time.timeScale = 1; //Reset from main menu swtiching (pause)

			//Hide cursor
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;

            //Reset previously game stats
			PlayerPrefs.SetInt ("Points", 0);
			PlayerPrefs.SetInt ("MaxHealth", 0);
			PlayerPrefs.SetInt ("MovingSpeed", 0);
			PlayerPrefs.SetInt ("WeaponDamage", 0);
			// Level stores the current scene index, while the other keys here are set to zero.
			PlayerPrefs.SetInt("Level", Application.loadedLevel);
            PlayerPrefs.SetInt ("Zombies", 0);
            PlayerPrefs.SetInt("ZombiesKilled", 0);
            
            ObjectivesList = new List<Objective>();

			//Find GUI elements
			objectivesForm = GameObject.Find("ObjectivesBase").GetComponent<RectTransform>();
			objectivesListText = GameObject.Find ("ObjectivesList").GetComponent<Text> ();
			currentObjective = GameObject.Find ("ObjectiveNew").GetComponent<Text>();

			inventoryGUI = GameObject.Find("InventoryGUI");

			dialogue_manager_go = GameObject.Find ("DialogueText");

			player = GameObject.Find ("Player");
		}

		void Update()
		{
            if (Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.V))
            {
				objectivesListText.text = String.Empty;
                // Entries are numbered from 1, so the first objective shows as "1. Name", with its
                // description on the next line.
                for (int i = 0; i < ObjectivesList.Count; i++)
                {
					if (PlayerPrefs.GetInt ("Language") == 0) 
					{
						objectivesListText.text = objectivesListText.text + (i + 1).ToString() + ". "+ObjectivesList[i].Name + "\nDescription: " + ObjectivesList[i].Description + "\n";
					} else 
					{
						objectivesListText.text = objectivesListText.text + (i + 1).ToString() + ". "+ObjectivesList[i].RuName + "\nОписание: " + ObjectivesList[i].RuDescription + "\n";
					}
                }
				// The text is still empty only if the loop added nothing, which means the list is
				// empty.
				if (objectivesListText.text == String.Empty) 
				{
					if (PlayerPrefs.GetInt ("Language") == 0) 
					{
						objectivesListText.text = "You have no objectives now.";
					} else 
					{
						objectivesListText.text = "Нет заданий."; 
					}

				}
            }
			// The && binds tighter than ||, so an open inventory shows the panel even while the
			// game is paused, but Tab only counts when the time scale is not zero.
			if (inventoryGUI.activeSelf == true || Input.GetKey(KeyCode.Tab) && Time.timeScale != 0) //Check inventory or Tab if we playing
			{
                // The panel slides 20 units per frame, so from -300 it reaches 0 after 15 frames,
                // and the same step hides it again.
                if (objectivesForm.localPosition.x < 0) //Show quests list on Tab or Inventory
				{
					objectivesForm.localPosition += new Vector3(20, 0, 0);
				}
			} else 
			{
				if (objectivesForm.localPosition.x > -300) //Hide otherwise
				{
					objectivesForm.localPosition -= new Vector3(20, 0, 0);
				}
			}
        }

        void AddObjective(Objective objective) //Ok, what we really need now 
		{
            ObjectivesList.Add(objective); //Add objective
			if (PlayerPrefs.GetInt ("Language") == 0) 
			{
				// Only the field for the active language is set, and the other field keeps
				// whatever the shared Dialogue object held before.
				AddObjectiveDialogue.Text = objective.Description;
			} else 
			{
				AddObjectiveDialogue.RuText = objective.RuDescription;
			}

			dialogue_manager_go.SendMessage ("AddDialogue", AddObjectiveDialogue, SendMessageOptions.DontRequireReceiver); //Send objective to dialogueText
			if (AddObjectiveEffect != null) //Instantiate particles for this event
				Instantiate(AddObjectiveEffect, player.transform.position, Quaternion.identity);

            if (ObjectivesList.Count != 0)
			{
				if (PlayerPrefs.GetInt ("Language") == 0) 
				{
					// The newest objective, which is the last in the list, is shown as the current
					// one.
					currentObjective.text = "Current objective: " + ObjectivesList [ObjectivesList.Count - 1].Name;
				} else 
				{
					currentObjective.text = "Текущее задание: " + ObjectivesList [ObjectivesList.Count - 1].RuName;
				}
			}
			else 
			{
				if (PlayerPrefs.GetInt ("Language") == 0) 
				{
					currentObjective.text = "There's no current objective";
				} else 
				{
					currentObjective.text = "Нет задания."; 
				}
			}
        }

        void RemoveObjective(Objective objective) //Not removed sucssesfully, but removed
		{
			// Remove drops the first equal entry and does nothing if the objective is absent, and
			// the label then falls back to the last remaining entry.
			ObjectivesList.Remove(objective);	//Remove him
			if (ObjectivesList.Count != 0) 
			{
				if (PlayerPrefs.GetInt ("Language") == 0) 
				{
					currentObjective.text = "Current objective: " + ObjectivesList[ObjectivesList.Count-1].Name; 
				} else 
				{
					currentObjective.text = "Текущее задание: " + ObjectivesList[ObjectivesList.Count - 1].RuName;
				}
			} 
			else
			{
				if (PlayerPrefs.GetInt ("Language") == 0) 
				{
					currentObjective.text = "There's no current objective";
				} else 
				{
					currentObjective.text = "Нет задания."; 
				}
			}
        }

        void RemoveObjectiveByName(string name) //Let's remove this suka
		{
            for (int i = 0; i < ObjectivesList.Count; i++) //Find by name
            {
                // This matches the English Name only, even in Russian mode, and the break stops
                // after the first match because removal shifts the later indices.
                if (ObjectivesList[i].Name == name)
                {
					RemoveObjective(ObjectivesList[i]); //Found - removing
                    break;
                }
            }
        }

        void CompleteObjectiveByName(string name)
        {
            for (int i = 0; i < ObjectivesList.Count; i++)
            {
				if (ObjectivesList [i].Name == name) {
					if (PlayerPrefs.GetInt ("Language") == 0) {
						// The dialogue text is copied before RemoveObjective runs, because after
						// removal index i points to the next entry.
						CompleteObjectiveDialogue.Text = ObjectivesList [i].Name;
					} else {
						CompleteObjectiveDialogue.RuText = ObjectivesList [i].RuName;
					}
					RemoveObjective (ObjectivesList [i]);
					// The effect spawns at the player's position, and then the completion dialogue
					// is sent.
					if (CompleteObjectiveEffect != null) //Instantiate particles for this event
						Instantiate (CompleteObjectiveEffect, player.transform.position, Quaternion.identity);
					dialogue_manager_go.SendMessage ("AddDialogue", CompleteObjectiveDialogue, SendMessageOptions.DontRequireReceiver);
					break;
				}
            }
        }
    }
}
