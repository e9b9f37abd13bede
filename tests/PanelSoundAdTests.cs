/*
 * Drives the rate prompt, store channels, sound switch, pooled audio sources and ad prompts
 * through the host's typed commands, then checks the screen text, the log and game statics.
 * Restart mid-test stands for a new launch that keeps the same prefs file, and environment
 * variables steer the SDK stub.
 */
using System;
using UnityEngine;
using Xunit;

public class PanelSoundAdTests : GameTest
{
    [Fact]
    public void RatePromptShowsOnEveryTenthEgg()
    {
        Taps(9);
        Assert.False(RatePanelShown);
        Taps(1);
        // Show indents RataPanelObject two spaces under RatePanel, and lists it only while it is
        // active.
        Assert.Contains("  RataPanelObject at", Program.Show());
        Type("close");
        // Closing and ten more taps bring it back, so the prompt comes at taps 10 and 20.
        Taps(10);
        Assert.True(RatePanelShown);
    }

    [Fact]
    public void RatePromptStaysHiddenOnceRatedOrWithAdsOff()
    {
        RatePanel.HasCommit = true;
        Taps(10);
        Assert.False(RatePanelShown);
        RatePanel.HasCommit = false;
        Environment.SetEnvironmentVariable("TJ_AD_OPEN", "0");
        Taps(10);
        Assert.False(RatePanelShown);
    }

    [Fact]
    public void RatingAsksForTheStorePageRewardsTwoEggsATapAndNeverPromptsAgain()
    {
        Environment.SetEnvironmentVariable("TJ_CHANNEL", "taptap");
        Taps(10);
        Type("rate");
        Assert.Contains("TJSDK: store page asked for, channel taptap", Log);
        Assert.Contains("TJSDK: toast 五星好评即可获得奖励", Log);
        Assert.False(RatePanelShown);
        Taps(1);
        // Ten eggs before rating plus two for the next tap.
        Assert.Equal("12", Text("EggCountTxt"));
        Restart();
        // The reward survives a restart through the prefs file: five taps give ten eggs, and no
        // prompt follows.
        Taps(5);
        Assert.Equal("10", Text("EggCountTxt"));
        Assert.False(RatePanelShown);
    }

    [Theory]
    [InlineData("baidu2", "channel baidu\n")]
    [InlineData("wandoujia", "channel jiuyou\n")]
    [InlineData("steam", null)]
    public void ChannelsThatShareAStoreEntryAndOneWithNone(string channel, string asked)
    {
        Environment.SetEnvironmentVariable("TJ_CHANNEL", channel);
        RatePanel.mInstance.RateGame();
        if (asked == null) Assert.DoesNotContain("store page", Log);
        else Assert.Contains("store page asked for, " + asked, Log);
        // All three flags are set whatever the channel, even one with no store entry.
        Assert.True(GameDate.CanSpwanTwoEgg && RatePanel.HasCommit && RatePanel.HasGetReward);
    }

    [Fact]
    public void ClosingHidesThePanelAndChangesNothingElse()
    {
        Type("close");
        Assert.Contains("the rate panel is hidden", Log);
        Taps(10);
        Type("close");
        Assert.False(RatePanelShown);
        Assert.False(GameDate.CanSpwanTwoEgg || RatePanel.HasCommit);
        Assert.DoesNotContain("TJSDK", Log);
    }

    [Fact]
    public void ARatingNotYetRewardedIsRewardedAtTheNextStartOnce()
    {
        RatePanel.HasCommit = true;
        Restart();
        // Two restarts log the reward toast only once in all.
        Restart();
        Assert.Equal(1, Count("TJSDK: toast 恭喜您获得了评价奖励"));
        Assert.True(GameDate.CanSpwanTwoEgg);
    }

    [Fact]
    public void SoundSwitchIsSavedAndSetsTheVolume()
    {
        Assert.Contains("Switch OnTrue", Log);
        Type("sound off");
        // The switch is kept across the restart, so the volume is 0 at the first tap.
        Restart();
        Type("tap 540 960");
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("plays 'lay egg' at volume 0", Program.Show());
        Type("sound on", "wait 1", "tap 540 960");
        Assert.Equal(1, AudioListener.volume);
        Assert.Contains("plays 'lay egg' at volume 1", Program.Show());
    }

    [Fact]
    public void OverlappingSoundsPlayOnSeparateSourcesThatAreReused()
    {
        // The clip lasts 1 s, so a second tap 0.2 s later plays on a second source.
        Type("tap 540 960", "wait 0.2", "tap 540 960");
        Assert.Contains("plays 'lay egg' at volume 1 plays 'lay egg' at volume 1", Program.Show());
        Type("wait 3");
        Assert.False(AudioManager.IsPlaying);
        Type("tap 540 960");
        Assert.True(AudioManager.IsPlaying);
        // After both sources ended, the new tap reuses one instead of adding a third.
        Assert.Equal(2, Find("AudioManager").gameObject.GetComponents<AudioSource>().Length);
        AudioManager.Stop(0);
        Assert.False(AudioManager.IsPlaying);
    }

    [Fact]
    public void The35thTapAsksForAnInterstitialAndThe49thForABanner()
    {
        Taps(34);
        Assert.DoesNotContain("TJAds", Log);
        Taps(1);
        Assert.Equal(1, Count("TJAds: interstitial asked for"));
        Taps(13);
        Assert.DoesNotContain("banner", Log);
        Taps(1);
        // The 49th tap asks for the banner and no second interstitial.
        Assert.Equal((1, 1), (Count("TJAds: interstitial asked for"), Count("TJAds: banner asked for, place ToTheBack_IN_GAME")));
    }
}
