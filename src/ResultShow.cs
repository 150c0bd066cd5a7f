/*
 * Computes the level's cash reward, banks it in DataStorage, and shows time, distance, cash, XP
 * and bonus with a count-up animation. ShowResult starts Show on a 0.09-second repeat, which hands
 * over to TotalCash once its values settle. ShowUpdatedResult rebanks the reward and animates the
 * new figures. index, set by ShowResult, picks which entry of every Text array is written.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ResultShow : MonoBehaviour
{
    public int[] level_complete_cash;
    public DistanceCalculation distance_km;
    public TimeSystem used_time;
    public Text[] distance;
    public Text[] time;
    public Text[] earned_cash;
    public Text[] xp;
    public Text[] bonus;
    public Text[] total_cash;

    int dist_m;
    float dist = 0;
    float cash = 0;
    float experience_points = 0;
    float extra_bonus = 0;
    int index = 0;
    int level_cash;
    string timeFormat;
    int m;
    int s;
    float mint = 0;
    float secd = 0;
    float t_cash = 0;

    /// <summary>
    /// minCash holds the value last written by SetLevelCompleteCash or SetTotalCash, and the
    /// DoubleRewardAnim loops ease from it.
    /// </summary>
    float prevLevelCash;
    float prevTotalCash;
    float minCash, maxCash;
    float lerpSpeed = 0.5f;

    void Start()
    {
        distance_km = GameObject.FindGameObjectWithTag("Player").GetComponent<DistanceCalculation>();
        used_time = GameObject.Find("EventHandling").GetComponent<TimeSystem>();
    }

    /// <summary>
    /// Adds the level bonus only on completion, then banks XP × 10 + level cash.
    /// </summary>
    public void CalculateResult()
    {
        if (DataStorage.level_complete)
        {
            DataStorage.current_level_cash += level_complete_cash[DataStorage.current_level];
        }
        level_cash = (DataStorage.ExperiencePoints() * 10) + (DataStorage.current_level_cash);
        DataStorage.Cash(DataStorage.Cash() + level_cash);
    }

    public void ShowResult(int value)
    {
        index = value;

        Debug.Log("used_time.GameOverTime():" + used_time.GameOverTime());
        // Dividing by 60 splits the time into minutes and seconds: a GameOverTime of 135.7 gives m
        // = 2 and s = 15.
        m = (int)(used_time.GameOverTime() / 60);
        s = (int)(used_time.GameOverTime() % 60);
        dist_m = (int)distance_km.total_travelled_distance;
        dist_m = dist_m * 3;

        InvokeRepeating("Show", 0, 0.09f);

    }
    void Show()
    {
        // Each tick moves every shown value half the remaining gap. Minutes heading to 4 become 2,
        // 3 and 3.5, shown as 2, 3 and 3.
        mint = Mathf.Lerp(mint, m, 0.5f);
        int min = (int)mint;
        secd = Mathf.Lerp(secd, s, 0.5f);
        int sec = (int)secd;
        // sec is made positive so that a negative GameOverTime prints no minus sign in the seconds
        // field.
        if (sec < 0)
        {
            sec = -1 * sec;
        }
        timeFormat = string.Format("{0:00}:{1:00}", min, sec);
        time[index].text = "" + timeFormat;

        dist = Mathf.Lerp(dist, dist_m, 0.5f);
        int d = (int)dist;
        distance[index].text = "" + d;

        cash = Mathf.Lerp(cash, DataStorage.current_level_cash, 0.5f);
        int c = (int)cash;
        earned_cash[index].text = "" + c;


        experience_points = Mathf.Lerp(experience_points, DataStorage.ExperiencePoints(), 0.5f);
        int xps = (int)experience_points;
        xp[index].text = "" + xps;

        extra_bonus = Mathf.Lerp(extra_bonus, DataStorage.ExperiencePoints() * 10, 0.5f);
        int bon = (int)extra_bonus;
        bonus[index].text = "" + bon;

        Debug.Log(mint + "==" + m + ":" + (mint == m));
        if ((mint == m) && (s == secd)
            && (cash == DataStorage.current_level_cash)
            && experience_points == DataStorage.ExperiencePoints()
            && extra_bonus == DataStorage.ExperiencePoints() * 10)
        {

            InvokeRepeating("TotalCash", 0, 0.09f);
            CancelInvoke("Show");
        }

    }
    void TotalCash()
    {
        Debug.Log("level_cash:" + level_cash);
        // With a lerp factor of 1, the first tick sets t_cash to level_cash, so the total appears
        // at once and this repeat cancels itself on that tick.
        t_cash = Mathf.Lerp(t_cash, level_cash, 1f);
        int t = (int)t_cash;
        total_cash[index].text = "" + t;
        if (t_cash == level_cash)
        {

            CancelInvoke("TotalCash");
        }
    }

    public void ShowUpdatedResult()
    {
        StartCoroutine(DoubleRewardAnim());
    }

    /// <summary>
    /// Takes the first banking back and reruns CalculateResult, so the doubled total is banked
    /// once, then animates level cash and total from their old values to the new ones.
    /// </summary>
    IEnumerator DoubleRewardAnim()
    {
        // Assumes CalculateResult already banked level_cash. Example: level cash 100, bonus 50 and
        // XP 5 first gave 150, and 50 + 150 = 200 was banked. Here 200 is taken back, the rerun
        // adds the bonus again to make 200, and 50 + 200 = 250 is banked, but only when
        // level_complete is set.
        prevLevelCash = DataStorage.current_level_cash;
        prevTotalCash = level_cash;
        DataStorage.Cash(DataStorage.Cash() - level_cash);
        CalculateResult();
        SetLevelCompleteCash(prevLevelCash);

        maxCash = DataStorage.current_level_cash;

        // Each frame moves halfway to the target. From 150 toward 200 it shows 175, 187, 193 and
        // so on, and the exact target is written after the loop.
        while (minCash < maxCash)
        {
            SetLevelCompleteCash(Mathf.Lerp(minCash, maxCash, lerpSpeed));
            yield return 0;
        }
        SetLevelCompleteCash(maxCash);

        // Turn on Bonus Text
        earned_cash[index].transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        // Turn off Bonus Text
        earned_cash[index].transform.GetChild(0).gameObject.SetActive(false);

        // The total restarts from the previously banked amount and eases to the new level_cash in
        // the same way.
        SetTotalCash(prevTotalCash);
        maxCash = level_cash;
        while (minCash < maxCash)
        {
            SetTotalCash(Mathf.Lerp(minCash, maxCash, lerpSpeed));
            yield return 0;
        }
        SetTotalCash(maxCash);

        // Turn on Bonus Text
        total_cash[index].transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        // Turn off Bonus Text
        total_cash[index].transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Both setters update minCash as well as the text, and this is what lets the easing loops
    /// advance.
    /// </summary>
    void SetLevelCompleteCash(float _cash)
    {
        minCash = _cash;
        earned_cash[index].text = "" + (int)_cash;
    }

    void SetTotalCash(float _cash)
    {
        minCash = _cash;
        total_cash[index].text = "" + (int)_cash;
    }
}
