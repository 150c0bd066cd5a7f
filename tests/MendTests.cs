using UnityEngine;
using Xunit;
using static Play;

public class MendTests
{
    [Fact]
    public void A_bonus_level_turns_the_bus_indicator_handling_off_without_an_error()
    {
        Drive("Bonus1", 3);
        Assert.Empty(EngineLoop.errors);
        Assert.False(Bus.GetComponentInChildren<IndicatorHandling>().enabled);
        Turn("Right", 90);
        Assert.Equal(0, XP);
    }

    [Fact]
    public void Hazards_soon_after_a_scored_turn_do_not_stop_later_turns_from_scoring()
    {
        Drive();
        Do("click RightIndicator");
        Turn("Right", 90);
        Do("click Hazard", "click Hazard", "wait 6", "click LeftIndicator");
        Turn("Left", 0);
        Assert.Equal(40, XP);
    }

    [Fact]
    public void More_time_is_added_to_the_time_left()
    {
        Drive();
        Do("wait 105", "click GetMoreTime", "wait 0.1");
        Assert.StartsWith("02:44", Text("Timer"));
    }

    [Fact]
    public void Paid_upgrades_of_bus_0_reach_it_in_play()
    {
        Menu();
        DataStorage.Cash(1000);
        Do("click Play", "click Career", "click Upgrade", "click UpgradeYes", "click Play", "click Select", "wait 0.1");
        Assert.Equal(27.8f + 15f, Car.maxSpeedForward, 3);
    }

    [Fact]
    public void Reversing_into_a_passenger_at_speed_fails_the_level()
    {
        Drive();
        GameObject.Find("Stop0").transform.GetChild(0).GetChild(0).position = new Vector3(0, 0, -7);
        DriveUntil(() => Shows("FailPanel"), 3, 10, "Brake");
        Assert.True(Shows("PassengerHit"));
    }
}
