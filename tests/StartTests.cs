/*
 * Starts the game through the host and runs eight engine frames, then checks what startup left in
 * global state: plugin and analytics flags, menu music and ad settings.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void Splash_sets_up_plugins_and_analytics_then_opens_the_main_menu_with_its_music()
    {
        Play.Menu();
        Assert.True(PluginsInitialization.isPluginInitialized);
        Assert.True(GameAnalyticsSDK.GameAnalytics.initialized);
        var music = Object.FindObjectOfType<MusicManager>().m_audioSources;
        Assert.True(music[1].isPlaying);
        Assert.Equal(0.5f, music[1].volume);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void Ads_removed_in_an_earlier_run_stay_removed_at_the_next_start()
    {
        Host.Start();
        // Set after Host.Start but before the frames run, so startup reads the flag as if an
        // earlier run had saved it.
        PlayerPrefs.SetInt("RemoveAds", 1);
        EngineLoop.Run(8);
        Assert.True(PluginsInitialization.isRemoveAds);
        Assert.False(ConsoliAds.Instance.bannerShown);
    }
}
