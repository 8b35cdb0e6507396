using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Ads, the remove-ads purchase, leaderboards, mute, the policy link, deleting all and rewards.
/// </summary>
public class ServiceTests : Play
{
    [Fact]
    public void RemovingAdsIsDeclinedUnpaidAndRemovesTheBannerWhenPaid()
    {
        Do("click Play", "click RemoveAds");
        // Unpaid, the purchase fails and the ads flag stays at 0.
        Assert.Equal(1, Count("PurchaseFailureReason: PaymentDeclined"));
        Assert.Equal(0, PlayerPrefs.GetInt("ADSREMOVED"));

        Do("click Restore");
        Assert.Equal(1, Count("RestorePurchases FAIL. Not supported on this platform. Current = Android"));

        // The flag is shared by every test, so finally clears it even when the click throws.
        StandInStore.paid = true;
        try
        {
            Do("click RemoveAds");
        }
        finally
        {
            StandInStore.paid = false;
        }
        Assert.Equal(1, PlayerPrefs.GetInt("ADSREMOVED"));
        Assert.Equal(1, Count("[ads] banner banner-unit removed"));
    }

    // Plays with an interstitial already due, loses, and goes back to the menu.
    int InterstitialsOnTheWayToTheMenu()
    {
        // The last interstitial is put 100 units of Epoch.Current in the past, so one is due; a
        // single tap then falling into the boundary loses the game.
        PlayerPrefs.SetInt("InterstitialShown", Epoch.Current() - 100);
        Do("click Play", "tap", "touch Boundary", "click Menu");
        return Count("[ads] interstitial interstitial-unit shown");
    }

    [Fact]
    public void ABannerShowsAtStartAndADueInterstitialOnTheWayToTheMenu()
    {
        Assert.Equal(1, InterstitialsOnTheWayToTheMenu());
        Assert.Equal(1, Count("[ads] banner banner-unit shown at the bottom"));
    }

    [Fact]
    public void NoInterstitialOnLevelFive()
    {
        // Level 5 shows no interstitial even when one is due.
        PlayerPrefs.SetInt("CurrentLevel", 5);
        Assert.Equal(0, InterstitialsOnTheWayToTheMenu());
    }

    [Fact]
    public void NoAdsOnceRemoved()
    {
        PlayerPrefs.SetInt("ADSREMOVED", 1);
        Assert.Equal(0, InterstitialsOnTheWayToTheMenu());
        // With ads removed, the banner is not shown either.
        Assert.Equal(0, Count("[ads] banner banner-unit shown"));
    }

    [Fact]
    public void ThePlayerSignsInAndTheBoardsShowTheBest()
    {
        Do("click Play", "tap", "tap", "touch 1", "touch Boundary", "click Menu", "click Leaderboard");
        Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
        Assert.Equal(1, Count("[leaderboard] shown"));
        // Both the score board and the levels board get the best value after one scoring landing.
        Assert.Equal(1, Count("[leaderboard] score: best"));
        Assert.Equal(1, Count("[leaderboard] levels: best"));
    }

    [Fact]
    public void MuteSilencesAndTheChoiceIsKept()
    {
        // Privacy is clicked only to cause a button click, which must stay silent while muted.
        Do("click Play", "click Mute", "click Privacy");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, Count("[sound]"));
        Do("tap", "touch Boundary", "click Menu");
        Assert.Equal(0f, AudioListener.volume);
        // The mute choice and its icon survive losing and going back to the menu.
        Assert.Equal("SoundOff", Named("Mute").GetComponent<UnityEngine.UI.Image>().sprite.name);

        Do("click Mute", "click Privacy");
        Assert.Equal(1f, AudioListener.volume);
        // The whole log holds one click sound, the one after unmuting.
        Assert.Equal(1, Count("[sound] buttonClickSound"));
    }

    [Fact]
    public void PrivacyOpensThePolicyAndDeleteAllWipes()
    {
        Do("click Play", "click Privacy", "click DeleteAll");
        Assert.Equal(1, Count("[url] open http://www.studio.example/privacy-policy/"));
        // After DeleteAll the level reads 0.
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevel"));
    }

    [Fact]
    public void AWatchedVideoRewardsTwentyToFortyNinePoints()
    {
        Do("click Play");
        PlayerPrefs.SetInt("SPECIALPOINTS", 100);
        RewardedAdsManager.instance.rewardOnWatchingVideo();
        // Called directly, the reward adds 20 to 49 to the 100 set before, giving 120 to 149.
        Assert.InRange(PlayerPrefs.GetInt("SPECIALPOINTS"), 120, 149);
    }
}
