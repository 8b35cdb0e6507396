using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// From the splash to the menu, play, win, loss, revive and back, the shop and the rate-us dialog.
/// </summary>
public class FlowTests : Play
{
    [Fact]
    public void TheSplashLoadsTheGameAfterASecond()
    {
        // At 0.9 s the splash is still on screen; the extra 0.2 s carries it past the one-second
        // mark.
        Do("wait 0.9");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Do("wait 0.2");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ATapOnTheMenuStartsPlayButAClickDoesNot()
    {
        // Neither button click may start play; only the tap below does.
        Do("click Play", "click Leaderboard");
        Assert.False(Canvas.start);
        Do("tap");
        Assert.True(Canvas.start);
        Assert.False(Canvas.menuPanel.activeSelf);
        Assert.True(Canvas.player.activeSelf);
        Assert.True(Canvas.inGamePanel.activeSelf);
    }

    [Fact]
    public void TheFinishWinsAndTheNextLevelStartsLongerWithTheScoreKept()
    {
        Do("click Play", "tap", "tap", "touch 1", "touch Finish");
        Assert.True(Canvas.winPanel.activeSelf);
        Assert.Equal(1, Count("[particles] Confetti(Clone)"));
        Assert.Equal(1, Count("[sound] levelCompleteSound"));
        // The win runs in slow motion until the next level starts.
        Assert.Equal(0.1f, Time.timeScale);
        Assert.InRange(PlayerPrefs.GetInt("bgColorIndex", -1), 0, 2);

        // After six seconds level 2 is running, and its length has grown from 10 to 30 platforms.
        Do("wait 6");
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(30, PlayerPrefs.GetInt("LevelLength"));
        // One child more than the level length: 30 gives 31.
        Assert.Equal(31, Level.platformParent.transform.childCount);
        Assert.True(Canvas.start);
        Assert.True(Canvas.player.activeSelf);
        // The score of 1 from level 1 carries into level 2.
        Assert.Equal("1", Canvas.scoreText.text);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime);
    }

    [Fact]
    public void FallingLosesWithANewBestAndARevivingOfferThatRunsOut()
    {
        Do("click Play", "tap", "tap", "touch 1", "touch Boundary");
        Assert.True(Canvas.lose);
        Assert.True(Canvas.gameOverPanel.activeSelf);
        Assert.Equal("NEW BEST SCORE!!", Canvas.bestScoreText1.text);
        Assert.Equal(1, PlayerPrefs.GetInt("BestScore"));
        Assert.Equal(2, Count("Score Posted to LeaderBoard"));
        Assert.True(Canvas.watchVideo.activeSelf);
        // The revive offer is gone after seven seconds.
        Do("wait 7");
        Assert.False(Canvas.watchVideo.activeSelf);

        // Two landings give 2, which beats the stored best of 1.
        Do("click Restart", "tap", "touch 1", "touch 2", "touch Boundary");
        Assert.Equal("2", Canvas.bestScoreText2.text);
    }

    [Fact]
    public void TheVideoRevivesOnceAboveTheFirstRemainingPlatform()
    {
        Do("click Play", "tap", "tap", "touch 0", "touch Boundary", "click WatchVideo");
        Assert.Equal(1, Count("[ads] rewardedVideo shown to the end"));
        Assert.False(Canvas.lose);
        Assert.False(Canvas.gameOverPanel.activeSelf);
        Assert.True(Canvas.player.activeSelf);
        // Platform 0 broke on landing, so platform 1 is the first one left; the player comes back
        // 0.5 to its left, at height 3.
        Assert.Equal(new Vector3(Platform(1).transform.position.x - 0.5f, 3f), Canvas.player.transform.position);

        // Only one revive is offered per run, so a second fall ends the game without the video
        // button.
        Do("touch Boundary");
        Assert.True(Canvas.gameOverPanel.activeSelf);
        Assert.False(Canvas.watchVideo.activeSelf);
    }

    [Fact]
    public void RestartMenuAndEscapeKeepTheProgress()
    {
        PlayerPrefs.SetInt("TotalStars", 4);
        Do("click Play", "tap", "tap", "touch 1", "touch Boundary", "click Restart");
        Assert.True(Canvas.start);
        Assert.Equal("0", Canvas.scoreText.text);
        // Restart clears the current score but keeps the best score and the stars.
        Assert.Equal((1, 4), (PlayerPrefs.GetInt("BestScore"), PlayerPrefs.GetInt("TotalStars")));

        Do("touch Boundary", "click Menu");
        Assert.False(Canvas.start);
        Assert.True(Canvas.menuPanel.activeSelf);

        // Escape during play goes back to the menu; only a second Escape, pressed on the menu,
        // quits.
        Do("tap", "key Escape");
        Assert.True(Canvas.menuPanel.activeSelf);
        Assert.Equal((1, 4, 1, 10), (PlayerPrefs.GetInt("BestScore"), PlayerPrefs.GetInt("TotalStars"), PlayerPrefs.GetInt("CurrentLevel"), PlayerPrefs.GetInt("LevelLength")));
        Assert.Equal(0, PlayerPrefs.GetInt("BonusLimit"));

        Do("key Escape");
        Assert.Equal(1, Count("[app] quit"));
        Assert.Equal(4, PlayerPrefs.GetInt("TotalStars"));
    }

    [Fact]
    public void TheShopSellsSkinsForStarsAndItsClosingTapDoesNotStartPlay()
    {
        Do("click Play", "click Shop", "click Skin1");
        Assert.True(Canvas.shopBool);
        // With no stars the purchase is refused and the skin stays 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Skin"));

        Do("key U", "click Skin1");
        Assert.Equal(10, PlayerPrefs.GetInt("TotalStars"));
        Assert.Equal(1, PlayerPrefs.GetInt("Skin"));
        Assert.True(Named("Skin1").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Named("Skin0").transform.GetChild(0).gameObject.activeSelf);

        // Here Escape closes the shop instead of quitting, and the tap that closes it must not
        // start play.
        Do("key Escape", "tap");
        Assert.False(Canvas.start);
        Assert.Equal(0, Count("[app] quit"));
        Do("wait 1", "tap", "tap");
        Assert.Equal("Skin1", Canvas.player.transform.GetChild(0).GetComponent<MeshRenderer>().material.name);
    }

    // Loses at level 6 until the rate-us prompt shows, going back through the menu each time.
    void LoseUntilAskedToRate()
    {
        PlayerPrefs.SetInt("CurrentLevel", 6);
        Do("click Play");
        for (int i = 0; i < 3; i++)
            Do("tap", "touch Boundary", i < 2 ? "click Menu" : "show");
    }

    [Fact]
    public void FiveStarsOpenTheStoreThankAndAreNotAskedAgain()
    {
        LoseUntilAskedToRate();
        Assert.True(RateUsManager.instance.ratePanel.activeInHierarchy);
        // OK with no stars picked only asks for a choice.
        Do("click OK");
        Assert.Equal("Please select number of stars", RateUsManager.instance.pleaseRateText.text);

        Do("click 5", "click OK");
        Assert.Equal(1, Count("[url] open market://details?id=com.studio.example.game"));
        Assert.False(RateUsManager.instance.thanksPanel.activeSelf);
        // The thanks panel appears after a one-second delay, not at once.
        Do("wait 1");
        Assert.True(RateUsManager.instance.thanksPanel.activeInHierarchy);
        Assert.Equal(30, PlayerPrefs.GetInt("Revive"));

        // Once the player has rated, later losses do not bring the prompt back.
        Do("click Menu", "tap", "touch Boundary");
        Assert.False(RateUsManager.instance.mainPanel.activeSelf);
    }

    [Fact]
    public void FewStarsAskForAReview()
    {
        LoseUntilAskedToRate();
        Do("click 2", "click OK");
        Assert.True(RateUsManager.instance.reviewPanel.activeInHierarchy);
        Assert.Equal("OK", RateUsManager.instance.SendButton.text);
        // Typed review text turns the button from OK into Send.
        Do("type Review Too hard");
        Assert.Equal("Send", RateUsManager.instance.SendButton.text);
        Do("click Send");
        Assert.True(RateUsManager.instance.under3ThanksPanel.activeInHierarchy);
        Assert.Equal(1, PlayerPrefs.GetInt("userAlreadyRated"));
    }

    [Fact]
    public void ContactUsWritesAnEscapedMail()
    {
        LoseUntilAskedToRate();
        Do("click ContactUs");
        // The subject's spaces come out as %20, and the body is empty.
        Assert.Equal(1, Count("[url] open mailto:support@studio.example?subject=YOUR_APP_NAME%20-%20Android%20Support%201.0&body="));
        Assert.False(RateUsManager.instance.mainPanel.activeSelf);
    }
}
