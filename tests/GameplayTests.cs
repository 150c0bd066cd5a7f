using UnityEngine;
using Xunit;
using static Play;

public class GameplayTests
{
    [Fact]
    public void Bus_stop_round_takes_riders_on_and_off_and_completes_the_level()
    {
        Drive();
        DriveUntil(() => Shows("OpenDoor"));
        Assert.True(Shows("ParkingXP"));
        Do("click OpenDoor", "wait 20");
        Assert.True(Shows("CloseDoor"));
        var seats = Bus.transform.Find("Passenger");
        Assert.True(seats.GetChild(0).gameObject.activeSelf && seats.GetChild(1).gameObject.activeSelf);
        Assert.Empty(GameObject.Find("Stop0").transform.GetChild(0));
        Do("click CloseDoor", "wait 2", "click EngineStart");
        Assert.True(Shows("Stop1"));
        Assert.True(Shows("TargetMarkerB(Clone)"));
        DriveUntil(() => Shows("OpenDoor"));
        Do("click OpenDoor", "wait 20", "click CloseDoor", "wait 2");
        Assert.True(Shows("CompletePanel"));
        Assert.False(seats.GetChild(0).gameObject.activeSelf || seats.GetChild(1).gameObject.activeSelf);
        Assert.Equal(18, Bus.transform.Find("DropPassenger").childCount);
        Assert.Equal(1, DataStorage.Level());
        Assert.Empty(EngineLoop.errors);
    }
}
