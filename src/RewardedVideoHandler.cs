/// <summary>
/// What the rewarded video being shown pays out; each screen's VideoComplete checks it.
/// </summary>
public class RewardedVideoHandler
{
    public static RewardedVideoType m_RewardedVideoType;
}

public enum RewardedVideoType
{
    EarnCash,
    UpgradeEarnCash,
    IAPStoreEarnCash,
    UnlockTiltControl,
    UnlockSteeringWheel,
    UnlockMap,
    UnlockFreeMode,
    UnlockLevel,
    TimesUp,
    Fuel,
    DoubleYourReward
}
