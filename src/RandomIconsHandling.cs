/*
 * Shows distinct random icons in UI image slots. After StartUpdateIcon, it reshuffles them every 5
 * seconds until StopUpdateIcon is called. link_index records which icon each slot shows, so
 * GameLinks opens the link with that same index.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomIconsHandling : MonoBehaviour
{
    public int maximum_icons;
    public Image[] icon_positions;
    Animation[] anim;
    public Sprite[] icons;
    public string[] links;
    int[] link_index;
    bool update_icon = false;
    int count = 0;
    float time;
    bool check = false;

    void Start()
    {
        anim = new Animation[icon_positions.Length];
        link_index = new int[icon_positions.Length];

        for (int i = 0; i < anim.Length; i++)
        {
            anim[i] = icon_positions[i].GetComponent<Animation>();
        }
    }

    void Update()
    {
        if (update_icon)
        {
            // UpdateIcons resets time to 0, so refreshes repeat about every 5 seconds while
            // update_icon is set.
            time += Time.deltaTime;
            if (time >= 5)
            {
                UpdateIcons();
            }
        }
    }

    public void StartUpdateIcon()
    {
        update_icon = true;
        UpdateIcons();
    }
    public void StopUpdateIcon()
    {
        update_icon = false;
    }
    public void UpdateIcons()
    {
        time = 0;
        int r;
        // Setting every slot to -1 first keeps indexes from the previous round from counting as
        // duplicates.
        for (int j = 0; j < icon_positions.Length; j++)
        {
            link_index[j] = -1;
            icon_positions[j].sprite = null;
            anim[j].Stop();
        }

        link_index[0] = -1;
        for (int i = 0; i < icon_positions.Length; i++)
        {
            link_index[i] = DuplicationCheck(i);
            r = link_index[i];
            icon_positions[i].sprite = icons[r];
            anim[i].Play();
        }
    }
    /// <summary>
    /// Returns a random icon index from 0 to maximum_icons - 1 that no earlier slot holds.
    /// maximum_icons must be at least the slot count, or the loop never ends. It must also be no
    /// more than the lengths of icons and links.
    /// </summary>
    public int DuplicationCheck(int index)
    {
        bool run = true;
        int r = 0;

        if (index == 0)
        {
            r = Random.Range(0, maximum_icons);
        }

        while (run && index > 0)
        {
            r = Random.Range(0, maximum_icons);

            int j;
            // On a clash, j is set to -1 and the loop's decrement makes it -2; with no clash, the
            // loop ends with j at -1. So j == -1 means r is new. With earlier slots {3, 5}, r = 5
            // leaves j at -2, and a new r is drawn.
            for (j = index - 1; j >= 0; j--)
            {

                if (r == link_index[j])
                {
                    j = -1;
                }
            }

            if (j == -1)
            {
                run = false;
            }
        }

        return r;
    }

    public void GameLinks(string name)
    {
        // Game1 to Game3 map to slots 0 to 2, so these names need at least three slots.
        if (name == "Game1")
        {
            int index = link_index[0];
            Application.OpenURL(links[index]);
        }
        else if (name == "Game2")
        {
            int index = link_index[1];
            Application.OpenURL(links[index]);
        }
        else if (name == "Game3")
        {
            int index = link_index[2];
            Application.OpenURL(links[index]);
        }
    }
}
