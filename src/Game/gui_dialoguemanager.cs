/*
 * Shows queued dialogue lines one at a time in a panel that is parked off screen when idle.
 * AddDialogue appends a line and, if the panel is hidden, shows it at once. Update then steps
 * through later entries as each line's Duration counts down, and hides the panel after the last
 * one ends. dialogueIndex and timerToNext are shared between the two methods, and a sound object
 * is spawned at the player for each shown line except objective notices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class gui_dialoguemanager : MonoBehaviour
    {
        public List<Dialogue> Dialogues;
        public Sprite BaseAvatar;
        public GameObject NewDialogueSnd;
        public Dialogue TraitorDialogue;

        /// <summary>
        /// Seconds left for the line on screen; Update counts it down only while it is positive.
        /// </summary>
        private float timerToNext;
        private int dialogueIndex;
        private Text dialogueText;
        private Image dialogueAvatar;
        private RectTransform dialogueBase;
        private Vector3 basePosition;
        private Transform player;

        // Use this for initialization
        void Start()
        {
            // The list is replaced here, so entries set in the Inspector are discarded.
            Dialogues = new List<Dialogue>();
            dialogueText = GetComponent<Text>();
            dialogueBase = transform.parent.GetComponent<RectTransform>();
            dialogueAvatar = dialogueBase.transform.FindChild("DialogueAvatar").GetComponent<Image>();
            // The on-screen position is saved before the panel moves to y = -500; AddDialogue
            // compares against it to tell whether the panel is shown.
            basePosition = dialogueBase.position;
            dialogueBase.position = new Vector3(0, -500, 0);
            player = GameObject.Find("Player").transform;
        }

        // Update is called once per frame
        void Update()
        {
            // Advances only when a later entry is queued and the current line's time is up.
            if (dialogueIndex < Dialogues.Count - 1)
            {
                if (timerToNext <= 0)
                {
                    dialogueIndex++;
                    timerToNext = Dialogues[dialogueIndex].Duration;
                    if (PlayerPrefs.GetInt("Language") == 0)
                    {
                        dialogueText.text = Dialogues[dialogueIndex].Author + ":\n" + Dialogues[dialogueIndex].Text;
                    }
                    else
                    {
                        dialogueText.text = Dialogues[dialogueIndex].RuAuthor + ":\n" + Dialogues[dialogueIndex].RuText;
                    }

                    if (Dialogues[dialogueIndex].Avatar == null)
                    {
                        dialogueAvatar.sprite = BaseAvatar;
                    }
                    else
                    {
                        dialogueAvatar.sprite = Dialogues[dialogueIndex].Avatar;
                    }

                    // Objective notices in either language are shown without the sound.
                    if (Dialogues[dialogueIndex].Author != "New objective" && Dialogues[dialogueIndex].Author != "Objective complete" && Dialogues[dialogueIndex].Author != "Задание выполнено" && Dialogues[dialogueIndex].Author != "Новое задание")
                    {
                        Instantiate(NewDialogueSnd, player.position, Quaternion.identity);
                    }
                }
            }
            else
            {
                if (timerToNext <= 0)
                {
                    dialogueBase.position = new Vector3(0, -500, 0);
                }
            }
            if (timerToNext > 0)
                timerToNext -= Time.deltaTime;
        }

        private void AddDialogue(Dialogue dialogue)
        {
            if (dialogueBase.position != basePosition)
            {
                dialogueBase.position = basePosition;
                // The new line will sit at index Count once it is added, so Update continues after
                // it. For example, with 3 old entries the index becomes 3 and Count becomes 4, so
                // Update waits and then hides the panel; a fifth entry added meanwhile is shown
                // next.
                dialogueIndex = Dialogues.Count;
                timerToNext = dialogue.Duration;
                if (PlayerPrefs.GetInt("Language") == 0)
                {
                    dialogueText.text = dialogue.Author + ":\n" + dialogue.Text;
                }
                else
                {
                    dialogueText.text = dialogue.RuAuthor + ":\n" + dialogue.RuText;
                }

                if (dialogue.Avatar == null)
                {
                    dialogueAvatar.sprite = BaseAvatar;
                }
                else
                {
                    dialogueAvatar.sprite = dialogue.Avatar;
                }

                if (dialogue.Author != "New objective" && dialogue.Author != "Objective complete" && dialogue.Author != "Задание выполнено" && dialogue.Author != "Новое задание")
                {
                    Instantiate(NewDialogueSnd, player.position, Quaternion.identity);
                }
            }

            Dialogues.Add(dialogue);
        }

        private void DialogueTraitor()
        {
            AddDialogue(TraitorDialogue);
        }
    }
}
