/*
 * Swaps the sprites on a row of buttons so that at most one shows a highlighted look. Each button
 * uses two entries in buttons_sprite: entry 2i for the selected look and entry 2i+1 for the normal
 * look.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkingEffect : MonoBehaviour
    {

        public Button[] blinking_buttons;

        public Sprite[] buttons_sprite;

        private bool check;
        private int index;
        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Stores the flag and index, then repaints at once. For example, (true, 2) resets every
        /// button to its odd sprite, then gives button 2 the sprite at index 4. With false, all
        /// buttons just show their normal look.
        /// </summary>
        public void ButtonBlinking(bool value, int i)
        {
                check = value;
                index = i;
                BlinkingCall();
        }

        void BlinkingCall()
        {
            Debug.Log("index:"+index);
            for (int i = 0; i < blinking_buttons.Length; i++)
            {
                blinking_buttons[i].GetComponent<Image>().sprite = buttons_sprite[(i * 2) + 1];
            }
            if (check)
            {
                blinking_buttons[index].GetComponent<Image>().sprite = buttons_sprite[index * 2];
            }
        }

    }
