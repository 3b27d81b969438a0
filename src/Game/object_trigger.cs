/*
 * Runs level actions when an object with TriggerableTag enters, or once when the trigger is
 * destroyed if WorksOnDestroy is set. On entry it checks the player's inventory for NeededObject.
 * It then completes objectives, adds objectives and queues dialogues through objects found in
 * Start, and performs the action chosen by Type. A refused NextLevel keeps the trigger.
 * Destroy-mode triggers ignore entry and run the same three lists from FakeDestroy, which
 * OnDestroy or an owner such as a dying enemy calls.
 */
using System;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Trigger that runs level actions when a matching object enters it
	/// </summary>
	public class object_trigger : MonoBehaviour
    {
        /// <summary>
        /// Тег объекта, который может восприниматься триггером
        /// </summary>
        public string TriggerableTag = "Player";
        /// <summary>
        /// Max quests count
        /// </summary>
        public int MaxQuests = -1;
        /// <summary>
        /// If we need to destroy trigger after used
        /// </summary>
        public bool DestroyAfterTrigger = true;
        /// <summary>
        /// Destroy trigger without actions if the needed object is present
        /// </summary>
        public bool DeleteIfHaveNeeded = false;
        /// <summary>
        /// Worked on destroy?
        /// </summary>
        public bool WorksOnDestroy = false;
        /// <summary>
        /// Type of trigger
        /// </summary>
        public TriggerType Type;
        /// <summary>
        /// Проверочный объект, который должен быть у игрока
        /// </summary>
        public string NeededObject = string.Empty;
        /// <summary>
        /// Целочисленный параметр
        /// </summary>
        public int IntParam;
        /// <summary>
        /// Trigger-able object (for OpenDoor, for example)
        /// </summary>
        public GameObject TriggerableObject;
        /// <summary>
        /// Dialogue shown when the trigger cannot be used yet
        /// </summary>
        public Dialogue DialogueEndLevelNo;
        /// <summary>
        /// Dialogues to show
        /// </summary>
        public Dialogue[] DialoguesToShow;
        /// <summary>
        /// Objective tasks to add
        /// </summary>
        public Objective[] ObjectivesToAdd;
        /// <summary>
        /// Objective tasks to complete
        /// </summary>
        public string[] ObjectivesToComplete;

        /// <summary>
        /// Found by name in Start: Player with its inventory, Game Controller and DialogueText must
        /// all exist.
        /// </summary>
        private GameObject player;
        private game_inventory gi;
        private GameObject game_controller_go;
        private game_controller gc;
        private GameObject dialogue_manager_go;
        /// <summary>
        /// Set when NextLevel is refused, so the trigger stays in place for another try.
        /// </summary>
        private bool triggerFailed;
        /// <summary>
        /// Makes FakeDestroy act once, though both an owner's death message and OnDestroy can call
        /// it.
        /// </summary>
        private bool destroyActionsDone;

        private void Start()
        {
            player = GameObject.Find("Player");
            gi = player.GetComponent<game_inventory>();
            game_controller_go = GameObject.Find("Game Controller");
            gc = game_controller_go.GetComponent<game_controller>();
            dialogue_manager_go = GameObject.Find("DialogueText");
        }

        /// <summary>
        /// Runs the trigger actions when the owner is destroyed, once however often it is called
        /// </summary>
        private void FakeDestroy()
        {
            if (WorksOnDestroy && !destroyActionsDone)
            {
                destroyActionsDone = true;
                // Objectives are completed first, then new ones are added, then dialogues are
                // queued, the same order as on entry.
                for (var i = 0; i < ObjectivesToComplete.Length; i++)
                {
                    game_controller_go.SendMessage("CompleteObjectiveByName", ObjectivesToComplete[i],
                                                   SendMessageOptions.DontRequireReceiver);
                }
                for (var i = 0; i < ObjectivesToAdd.Length; i++)
                {
                    game_controller_go.SendMessage("AddObjective", ObjectivesToAdd[i],
                                                   SendMessageOptions.DontRequireReceiver);
                }
                for (var i = 0; i < DialoguesToShow.Length; i++)
                {
                    dialogue_manager_go.SendMessage("AddDialogue", DialoguesToShow[i], SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        /// <summary>
        /// Destroyed
        /// </summary>
        void OnDestroy()
        {
            // Covers triggers that are removed without an owner calling FakeDestroy first.
            FakeDestroy();
        }

        void OnTriggerEnter(Collider other)
        {
            // Destroy-mode triggers ignore contact.
            if (other.tag == TriggerableTag && !WorksOnDestroy)
            {
                // The actions run if the player has the item, or if DeleteIfHaveNeeded is set even
                // without it; the refusal message needs both to be false.
                if (HaveNeededObject() || DeleteIfHaveNeeded)
                {
                    // With the item and DeleteIfHaveNeeded, the trigger disappears and does
                    // nothing else. With an empty NeededObject this happens on first touch.
                    if (HaveNeededObject() && DeleteIfHaveNeeded)
                    {
                        Destroy(gameObject);
                        return;
                    }
                    // Cleared on each entry, so a refused NextLevel can succeed on a later visit.
                    triggerFailed = false;
                    for (var i = 0; i < ObjectivesToComplete.Length; i++)
                    {
                        game_controller_go.SendMessage("CompleteObjectiveByName", ObjectivesToComplete[i],
                                                       SendMessageOptions.DontRequireReceiver);
                    }
                    for (var i = 0; i < ObjectivesToAdd.Length; i++)
                    {
                        game_controller_go.SendMessage("AddObjective", ObjectivesToAdd[i],
                                                       SendMessageOptions.DontRequireReceiver);
                    }
                    for (var i = 0; i < DialoguesToShow.Length; i++)
                    {
                        dialogue_manager_go.SendMessage("AddDialogue", DialoguesToShow[i], SendMessageOptions.DontRequireReceiver);
                    }

                    if (Type == TriggerType.NextLevel)
                    {
                        // The level advances only if ObjectivesList is empty here, after the
                        // messages above have been handled.
                        if (gc.ObjectivesList.Count == 0)
                        {
                            // After the last scene in the build it wraps to scene 0: with 5
                            // scenes, scene 4 loads 0 and scene 2 loads 3.
                            if (Application.loadedLevel == Application.levelCount - 1)
                            {
                                Application.LoadLevel(0);
                            }
                            else
                            {
                                Application.LoadLevel(Application.loadedLevel + 1);
                            }
                        }
                        else
                        {
                            dialogue_manager_go.SendMessage("AddDialogue", DialogueEndLevelNo, SendMessageOptions.DontRequireReceiver);
                            // The failed flag keeps the trigger alive below despite
                            // DestroyAfterTrigger.
                            triggerFailed = true;
                        }
                    }
                    else if (Type == TriggerType.Kill)
                    {
                        // Kill sends 99999 damage to the entering object; Damage below sends
                        // IntParam instead.
                        other.SendMessage("TakeDamage", 99999, SendMessageOptions.DontRequireReceiver);
                    }
                    else if (Type == TriggerType.OpenDoor)
                    {
                        if (TriggerableObject != null)
                        {
                            TriggerableObject.SendMessage("Open", SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    else if (Type == TriggerType.Damage)
                    {
                        other.SendMessage("TakeDamage", IntParam, SendMessageOptions.DontRequireReceiver);
                    }
                    else if (Type == TriggerType.DestroyObject)
                    {
                        Destroy(TriggerableObject);
                    }
                    else if (Type == TriggerType.NumberedLevel)
                    {
                        // IntParam is used as a build scene index.
                        Application.LoadLevel(IntParam);
                    }
                    if (!triggerFailed && DestroyAfterTrigger)
                    {
                        Destroy(gameObject);
                    }
                }
                else
                {
                    // Language 0, which GetInt returns when the key is unset, writes the English
                    // text and any other value writes the Russian one. Both overwrite
                    // DialogueEndLevelNo, the same dialogue NextLevel shows on refusal.
                    if (PlayerPrefs.GetInt("Language") == 0)
                    {
                        DialogueEndLevelNo.Text = "You need " + NeededObject + ".";
                    }
                    else
                    {
                        DialogueEndLevelNo.RuText = "Вам нужен " + NeededObject + ".";
                    }
                    dialogue_manager_go.SendMessage("AddDialogue", DialogueEndLevelNo, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        private bool HaveNeededObject()
        {
            // An empty NeededObject means there is no requirement.
            if (NeededObject == String.Empty)
            {
                return true;
            }
            return gi.HaveObjectInInventory(NeededObject);
        }
    }
}
