/*
 * Sends three GameAnalytics progression events, all with the inspector-set status, reporting
 * DataStorage's current mode, bonus level and career level.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class ShowAnalyticsEnd : MonoBehaviour {
    public GameAnalyticsSDK.GAProgressionStatus m_GAProgressionStatus;

    /// <summary>
    /// Runs on every enable, so re-enabling the object sends all three events again.
    /// </summary>
    private void OnEnable() {
        GameAnalytics.NewProgressionEvent(m_GAProgressionStatus, "Mode:",
            DataStorage.current_mode.ToString());
        GameAnalytics.NewProgressionEvent(m_GAProgressionStatus, "BonusLevel:",
            DataStorage.bonus_level.ToString());
        GameAnalytics.NewProgressionEvent(m_GAProgressionStatus, "CareerLevel:",
            DataStorage.current_level.ToString());
    }
}
