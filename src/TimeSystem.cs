/*
 * Drives the on-screen level timer. In mode 0 with no bonus level and the timer not removed, it
 * counts down from required_time for the current level, shows the more-time button under 60
 * seconds and opens RewardedPanel(0) at zero. Otherwise it counts up from zero. Counting runs only
 * while check is true, and only TimeStopResume and ResetTime set it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeSystem : MonoBehaviour
{
    public Text timer;
    /// <summary>
    /// Indexed by DataStorage.current_level, so it needs one entry per level.
    /// </summary>
    public float[] required_time;

    private float time;
    private string timeFormat;
    GameManager manager;
    bool check;

    private float total_time;

    bool medal2_check, medal3_check;
    int medals = 3;

    // Use this for initialization
    void Start()
    {
        manager = GetComponent<GameManager>();
        if (DataStorage.current_mode == 0 && DataStorage.bonus_level == -1 && !DataStorage.RemoveTimer)
        {
            if (DataStorage.bonus_level != -1)
            {
            }
            else
            {
                time = required_time[DataStorage.current_level];
            }
        }
        else
        {
            time = 0;
        }

        // Keeps the starting budget so GameOverTime can report the time used.
        total_time = time;
    }

    // Update is called once per frame
    void Update()
    {
        if (check)
        {
            if (DataStorage.current_mode == 0 && DataStorage.bonus_level == -1 && !DataStorage.RemoveTimer)
            {
                time -= Time.deltaTime;
                // The button is re-activated on every frame while 60 seconds or less remain.
                if (time <= 60)
                {
                    GameManager.instance.GetMoreTimeButton.SetActive(true);
                }
                if (time <= 0)
                {
                    manager.RewardedPanel(0); //when time is 0, failed message replay
                    // Clearing check stops the countdown, so the panel opens only once.
                    check = false;
                }
            }
            else
            {
                time += Time.deltaTime;
            }



            // For example, 125.7 seconds gives m 2 and s 5, shown as "02:05"; a small negative
            // value truncates to "00:00".
            float minutes = time / 60;
            int m = (int)(minutes);

            float seconds = time % 60;
            int s = (int)(seconds);

            timeFormat = string.Format("{0:00}:{1:00}", m, s);

            timer.text = "" + timeFormat;
        }
    }

    public void TimeStopResume(bool value)
    {
        check = value;
    }

    public void ResetTime(float t)
    {
        // t is added both to the remaining time and to total_time.
        time += t;
        // Besides extending the time, this restarts counting and hides the more-time button.
        check = true;
        total_time += t;
        GameManager.instance.GetMoreTimeButton.SetActive(false);
    }

    public float GameOverTime()
    {
        if (DataStorage.current_mode == 0 && DataStorage.bonus_level == -1 && !DataStorage.RemoveTimer)
        {
            // For example, a 300 second start plus 60 added gives 360, and with 100 left the time
            // used is 260.
            return total_time - time;
        }
        else
        {
            return time;
        }
    }
}
