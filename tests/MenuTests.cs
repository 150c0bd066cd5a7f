/*
 * Drives the menu scenes through Play commands and checks the stored settings, cash, unlocks and
 * ad and store behaviour that the clicks produce. Each test starts from Menu or Host.Start and
 * reads the results back through DataStorage, on-screen text, the music source, PlayerPrefs or
 * printed output. Store and ad checks go through the Sdkbox.IAP and ConsoliAds instances found in
 * the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// The second audio source of the scene's MusicManager carries the menu music, so its volume
    /// shows whether the music setting was applied.
    /// </summary>
    static AudioSource MenuMusic { get { return Object.FindObjectOfType<MusicManager>().m_audioSources[1]; } }

    [Fact]
    public void Settings_choose_steering_driving_and_volumes()
    {
        Menu();
        // Option 4 selects gears (driving selection 1) and option 3 pedals (0). Option 1, tilt
        // steering, is not available until unlocked, so clicking it reports "no button 1".
        Do("click Setting", "click 4");
        Assert.Equal(1, DataStorage.DrivingSelection());
        Assert.True(Shows("GearsArrow") && !Shows("PedalsArrow"));
        Do("click 3", "click Music", "slide MusicSlider 0.2", "click Sound", "slide SoundSlider 0");
        Assert.Equal(0, DataStorage.DrivingSelection());
        Assert.Equal(0.2f, MenuMusic.volume);
        Assert.Equal("sound off", GameObject.Find("SoundIcon").GetComponent<Image>().sprite.name);
        Assert.Equal("no button 1", Host.Do("click 1"));
        Do("click Cancel");
        Assert.True(Shows("Play") && !Shows("SettingsPanel"));
    }

    [Fact]
    public void Volumes_saved_in_an_earlier_run_stay_at_the_next_start()
    {
        // The volumes are written after Host.Start but before the engine runs. The next eight
        // frames must load them into storage and the menu music source.
        Host.Start();
        DataStorage.MusicVolume(0.2f);
        DataStorage.SoundVolume(0f);
        EngineLoop.Run(8);
        Assert.Equal(0.2f, DataStorage.MusicVolume());
        Assert.Equal(0f, DataStorage.SoundVolume());
        Assert.Equal(0.2f, MenuMusic.volume);
    }

    [Fact]
    public void A_video_unlocks_tilt_and_wheel_steering()
    {
        Menu();
        // Each unlock waits 0.1 s for the video reward before both steering options can be chosen
        // and stored.
        Do("click Setting", "click UnlockTilt", "wait 0.1", "click UnlockWheel", "wait 0.1");
        Assert.False(Shows("UnlockTilt") || Shows("UnlockWheel"));
        Do("click 1");
        Assert.Equal(1, DataStorage.SteeringSelection());
        Do("click 2");
        Assert.Equal(2, DataStorage.SteeringSelection());
    }

    [Fact]
    public void Videos_earn_cash_on_the_menu_in_the_store_and_in_vehicle_selection()
    {
        Menu();
        // Two cash videos, one on the menu and one in the store, give 2000, so each pays 1000. The
        // third in vehicle selection brings the shown cash to 3000.
        Do("click EarnCash", "wait 0.1", "click Store", "click Store EarnCash", "wait 0.1", "click Close Store");
        Assert.Equal(2000, DataStorage.Cash());
        Do("click Play", "click Career", "click EarnCash", "wait 0.1");
        Assert.Equal("3000", Text("Cash"));
    }

    [Fact]
    public void Exit_dialog_shows_three_icons_whose_links_match_and_quits_or_cancels()
    {
        Menu();
        Do("click Exit");
        // The three icon sprite names are read in order so the Game2 link can be matched to the
        // second icon.
        var icons = new[] { "Game1", "Game2", "Game3" }.Select(n => GameObject.Find(n).GetComponent<Image>().sprite.name).ToArray();
        Assert.Equal(3, icons.Distinct().Count());
        string link = Printed(() => Do("click Game2"));
        // The printed link must end with the last character of the second icon's sprite name.
        Assert.Equal("open URL https://example.com/game" + icons[1].Last(), link.Trim());
        Do("click Cancel");
        Assert.False(Shows("ExitDialog"));
        Do("click Exit", "click Quit");
        Assert.True(EngineLoop.quitRequested);
    }

    [Fact]
    public void More_apps_and_rate_open_their_links_and_the_daily_reward_panel_opens_and_closes()
    {
        Menu();
        Assert.Contains(Scenes.MoreAppsURL, Printed(() => Do("click MoreApp")));
        Assert.Contains(Scenes.RateURL, Printed(() => Do("click Rate")));
        Do("click DailyReward");
        Assert.True(Shows("DailyRewardPanel"));
        Do("click Cancel");
        Assert.False(Shows("DailyRewardPanel"));
    }

    /// <summary>
    /// Store product ids that have buy buttons; the two store tests iterate over them.
    /// </summary>
    static readonly string[] products = { "RemoveAds", "UnlockAll", "UnlockVehicles", "UnlockModes", "UnlockLevels", "UnlockControlsMap", "InGameCash100K", "RemoveTimer" };

    [Fact]
    public void Store_opens_and_closes_and_every_purchase_is_answered_unpaid()
    {
        Menu();
        Do("click Store");
        // The prefs dump taken before the purchases must equal the one taken afterwards, so unpaid
        // answers and an empty restore change no stored data.
        string before = Host.Do("prefs");
        foreach (string product in products)
            Assert.Contains(product + " not paid", Printed(() => Do("click Buy " + product)));
        Assert.Contains("nothing to restore", Printed(() => Do("click Store Restore")));
        Do("wait 0.1");
        Assert.Equal(before, Host.Do("prefs"));
        Assert.All(products, p => Assert.True(Shows("Buy " + p)));
        Do("click Close Store");
        Assert.False(Shows("StorePanel"));
    }

    [Fact]
    public void A_paid_purchase_grants_its_product_and_hides_its_button()
    {
        Menu();
        Do("click Store");
        var store = Object.FindObjectOfType<Sdkbox.IAP>();
        // UnlockAll is answered as paid. It turns on remove ads, remove timer, free mode and the
        // map, stores level 9 and owns vehicle 5. InGameCash100K sets the bank to 100000.
        store.AnswerPaidForTest("UnlockAll");
        store.AnswerPaidForTest("InGameCash100K");
        Do("wait 0.1");
        Assert.True(PluginsInitialization.isRemoveAds && DataStorage.RemoveTimer && DataStorage.FreeMode && DataStorage.HasMap);
        Assert.Equal(9, DataStorage.Level());
        Assert.Equal(100000, DataStorage.Cash());
        Assert.Equal(1, DataStorage.VehicleStatus(5));
        Assert.False(ConsoliAds.Instance.bannerShown);
        // Every buy button except the repeatable cash pack is hidden after these two purchases.
        Assert.All(products.Where(p => p != "InGameCash100K"), p => Assert.False(Shows("Buy " + p)));
        Assert.False(Shows("RemoveAds") || Shows("UnlockAll"));
    }

    [Fact]
    public void Banner_on_menus_hidden_on_loading_interstitials_on_screens_and_none_once_ads_are_removed()
    {
        Menu();
        Assert.True(ConsoliAds.Instance.bannerShown);
        Do("click Play", "click Career");
        // Opening Career shows one interstitial, and the banner hides once a level is selected to
        // load.
        Assert.Equal(1, ConsoliAds.Instance.interstitialsShown);
        Do("click Play", "click Select");
        Assert.False(ConsoliAds.Instance.bannerShown);
        Do("click EngineStart", "click Pause", "click Home");
        Object.FindObjectOfType<Sdkbox.IAP>().AnswerPaidForTest("RemoveAds");
        Do("click Play", "click Career");
        // After RemoveAds is paid, opening Career again leaves the interstitial count at 1 and
        // stores RemoveAds as 1 in PlayerPrefs.
        Assert.Equal(1, ConsoliAds.Instance.interstitialsShown);
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        // Errors are joined into one string so any failure prints all messages.
        Assert.Equal("", string.Join("\n", EngineLoop.errors));
    }

    [Fact]
    public void Free_mode_is_locked_until_a_video_unlocks_it()
    {
        Menu();
        Do("click Play");
        Assert.Contains("Free(off)", Host.Screen());
        // The video unlock removes the lock; Free then opens scene 3 with mode 1, and two Backs
        // return to scene 1.
        Do("click FreeLock", "click WatchVideo", "wait 0.1", "click Ok");
        Assert.False(Shows("FreeLock"));
        Do("click Free");
        Assert.StartsWith("scene 3", Host.Screen());
        Assert.Equal(1, DataStorage.current_mode);
        Do("click Back", "click Back");
        Assert.StartsWith("scene 1", Host.Screen());
    }

    [Fact]
    public void Vehicle_selection_browses_buses_and_buys_one_with_enough_cash()
    {
        Menu();
        // The second bus has 35 seats and costs 5000; with no cash, neither Buy nor Play is
        // offered.
        Do("click Play", "click Career", "click Next");
        Assert.Equal("35", Text("Seats"));
        Assert.Equal("5000", Text("Price"));
        Assert.False(Shows("Buy") || Shows("Play"));
        // With 6000 set, the bus is browsed away from and back to so the buttons are refreshed;
        // buying it leaves 1000 and marks vehicle 1 owned.
        DataStorage.Cash(6000);
        Do("click Previous", "click Next");
        Do("click Buy");
        Assert.Equal(1000, DataStorage.Cash());
        Assert.Equal(1, DataStorage.VehicleStatus(1));
        Do("click Play");
        Assert.StartsWith("scene 4", Host.Screen());
        Assert.Equal(1, DataStorage.current_vehicle);
    }

    [Fact]
    public void Upgrades_need_cash_and_reach_the_bus_in_play()
    {
        Menu();
        // With no cash, Upgrade shows the not-enough-cash panel; the cash video then opens the
        // 1000 upgrade offer, and accepting it leaves 0.
        Do("click Play", "click Career", "click Upgrade");
        Assert.True(Shows("NotEnoughCashPanel"));
        Do("click WatchForCash", "wait 0.1");
        Assert.True(Shows("UpgradePanel"));
        Assert.Equal("THIS VEHICLE UPGRADE COSTS $1000", Text("UpgradeText"));
        Do("click UpgradeYes");
        Assert.Equal(0, DataStorage.Cash());
        Assert.Equal(1, DataStorage.UpgradeVersion);
        Do("click Play", "click Select", "wait 0.5");
        // Each upgrade version adds 15 to the base forward speed of 27.8: 42.8 at V1 and 57.8
        // after the in-game upgrade to V2.
        Assert.Equal(27.8f + 15f, Car.maxSpeedForward, 3);
        Do("click EngineStart", "click UpgradeBus");
        Assert.Equal(27.8f + 30f, Car.maxSpeedForward, 3);
        Assert.Equal(2, DataStorage.UpgradeVersion);
        Assert.Equal("Upgrade V2", Text("UpgradeBusText"));
    }

    [Fact]
    public void Level_selection_shows_slot_states_unlocks_the_next_level_by_video_and_starts_it()
    {
        Menu();
        // The screen dump lists each slot with its state: the first level unlocked, the next one
        // marked next, and later and bonus slots locked.
        Do("click Play", "click Career", "click Play");
        string screen = Host.Screen();
        Assert.Contains("Level1[unlocked]", screen);
        Assert.Contains("Level2[next]", screen);
        Assert.Contains("Level3[locked]", screen);
        Assert.Contains("Bonus1[locked]", screen);
        Do("click Level3", "click Selected3");
        Assert.True(Shows("LockedDialog"));
        // Watching the video for Level2 stores level 1. Starting it then loads scene 6 with
        // current_level 1 and shows the Level1 object.
        Do("click Ok", "click Level2", "click Selected2", "click Watch", "wait 0.1");
        Assert.Equal(1, DataStorage.Level());
        Assert.Contains("Level2[unlocked]", Host.Screen());
        Do("click Select", "wait 0.1");
        Assert.StartsWith("scene 6", Host.Screen());
        Assert.Equal(1, DataStorage.current_level);
        Assert.True(Shows("Level1"));
    }

    [Fact]
    public void A_bonus_slot_cannot_be_played_one_level_before_it_unlocks()
    {
        Menu();
        // Stored level 2 is one short of what Bonus1 needs, so its Select button stays off.
        DataStorage.Level(2);
        Do("click Play", "click Career", "click Play", "click Bonus1");
        Assert.Equal("button is off: Select", Host.Do("click Select"));
    }
}
