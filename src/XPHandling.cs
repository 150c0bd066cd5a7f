using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's XP. It starts each level at 0 and is kept through DataStorage.ExperiencePoints,
/// which ResultShow reads.
/// </summary>
public class XPHandling : MonoBehaviour
{
    public Text xp_text;
    int xp;

    void Start()
    {
        DataStorage.ExperiencePoints(xp);
        xp_text.text = "" + xp;
    }

    /// <summary>
    /// Adds value times sign, so a sign of -1 takes value away.
    /// </summary>
    public void UpdateXP(int value, int sign)
    {
        xp += value * sign;
        DataStorage.ExperiencePoints(xp);
        xp_text.text = "" + xp;
    }
}
