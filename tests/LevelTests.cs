/*
 * Plays seeded levels through typed commands and checks the outcome through game objects,
 * PlayerPrefs and the printed log. Commands run in order, and later asserts in a test depend on
 * earlier steps, such as a ring chain built up over several touches. Platform indexes and ring
 * places are fixed by the seed the base class sets, and tests that change the seed or the level
 * length do so before "click Play", because the level already exists once that command has run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level and play on it: building, breaking, rings, the colour changer, stars, the slider,
/// the theme, the camera and the boundaries. Seed 7 lays rings on platforms 0, 2, 6 and 8.
/// </summary>
public class LevelTests : Play
{
    [Fact]
    public void LevelIsBuiltRightwardsWithTheFinishOneStepPast()
    {
        Do("click Play");
        Transform platforms = Level.platformParent.transform;
        // Ten gaps of 3 to 4 units each between the eleven platforms, and the finish is one more
        // such gap past the last one.
        Assert.Equal(11, platforms.childCount);
        for (int i = 1; i < platforms.childCount; i++)
            Assert.InRange(platforms.GetChild(i).position.x - platforms.GetChild(i - 1).position.x, 3f, 4f);
        Assert.InRange(GameObject.FindWithTag("Finish").transform.position.x - platforms.GetChild(10).position.x, 3f, 4f);
        // Child 1 of a platform is its ring, so with seed 7 platforms 0 and 2 carry one while 1
        // and 3 do not.
        Assert.Equal(new[] { true, false, true, false }, new[] { 0, 1, 2, 3 }.Select(i => Platform(i).transform.GetChild(1).gameObject.activeSelf));
        Assert.Equal(4, Level.allPlatforms.Count(p => p.activeSelf));
        // With empty prefs, the slider labels show the current level and the next one.
        Assert.Equal(("1", "2"), (Canvas.sliderLvl1.text, Canvas.sliderLvl2.text));
        Assert.DoesNotContain(Level.allPlatforms, p => p.transform.GetChild(7).gameObject.activeSelf);
    }

    [Fact]
    public void ALandingBreaksThePlatformAndScores()
    {
        Do("click Play", "tap", "tap", "tap");
        // The third tap launches the player with this fixed velocity and leaves exactly one smoke
        // puff.
        Assert.Equal(new Vector2(2.5f, 5f), Canvas.player.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(1, Count("SmokePuff"));

        // "show" makes the host print what is on screen, so the text counts below read the log
        // after it.
        Do("touch 1", "show");
        GameObject platform = Platform(1);
        Assert.False(platform.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(platform.GetComponent<BoxCollider2D>().isTrigger);
        // A broken platform becomes a falling trigger body and leaves the list of live platforms.
        Assert.False(platform.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(1, Count("Text \"+ 1\""));
        Assert.Equal(1, Count("[sound] playerHitSound"));
        Assert.Equal("1", Canvas.scoreText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentScore"));
        Assert.DoesNotContain(platform, Level.allPlatforms);
    }

    [Fact]
    public void ThreeRingsInAChainGiveTheSlowMotionHighJump()
    {
        Do("click Play", "tap", "tap", "touch 0/Bonus");
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentScore"));
        Assert.False(Platform(0).transform.GetChild(1).gameObject.activeSelf);
        // The sparks' place is kept before the chain goes on, so the particles can later be
        // checked against it.
        Vector3 spark = Named("Sparks").transform.position;
        Do("touch 0", "touch 1", "wait 0.5");
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[10];
        Named("Sparks").GetComponent<ParticleSystem>().GetParticles(particles);
        // After half a second the first particle is nearer the player than the sparks started, so
        // the particles have moved toward the player.
        Assert.True((particles[0].position - Canvas.player.transform.position).magnitude < (spark - Canvas.player.transform.position).magnitude);

        Do("touch 2/Bonus", "touch 2", "touch 3", "touch 4", "touch 5", "touch 6/Bonus", "show");
        // The sum keeps the 3 + 2 already scored above, then adds the terms from the later rings
        // and landings, and the third ring in a row brings one praise word for each ring.
        Assert.Equal(3 + 2 + 4 + 3 * 3 + 5, PlayerPrefs.GetInt("CurrentScore"));
        Assert.Equal(3, Count("FANTASTIC") + Count("PERFECT") + Count("AWESOME"));
        // Slow motion after the third chained ring.
        Assert.InRange(Time.timeScale, 0.1f, 0.2f);

        Do("touch 6", "touch 7/JumpOver");
        Assert.Equal(1, Count("[sound] fireworksSound"));
        Assert.False(Platform(7).transform.GetChild(0).gameObject.activeSelf);
        // After 3.5 seconds both the time scale and the physics step are back to normal.
        Do("wait 3.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime);
    }

    [Fact]
    public void AMissedRingResetsTheChain()
    {
        Do("click Play", "tap", "tap", "touch 0/Bonus", "touch 0", "touch 1");
        Assert.Equal(3 + 2, PlayerPrefs.GetInt("CurrentScore"));
        Do("touch 2", "touch 3");
        // Landing on platform 2 without passing its ring adds only 1, the same as the plain
        // landing on 3, and the unused ring is switched off.
        Assert.Equal(3 + 2 + 1 + 1, PlayerPrefs.GetInt("CurrentScore"));
        Assert.False(Platform(2).transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void TheColourChangerOnALongLevelShakesTheCamera()
    {
        // A level length of 30 gives 31 platforms, one more than the length, as the default gives
        // 11; seed 4 puts a colour changer on platform 0.
        PlayerPrefs.SetInt("LevelLength", 30);
        Random.InitState(4);
        Do("click Play", "tap", "tap");
        Assert.Equal(31, Level.platformParent.transform.childCount);
        Do("touch 0/BGColorChange", "show");
        Assert.Equal(1, Count("IMPRESSIVE + 10"));
        Assert.Equal(10, PlayerPrefs.GetInt("CurrentScore"));
        Assert.Equal(1, Count("[camera] shake"));
        // The shake moves the camera off y 0 and it settles back within a second.
        Assert.NotEqual(0f, Camera.main.transform.position.y);
        Do("wait 1");
        Assert.Equal(0f, Camera.main.transform.position.y);
    }

    [Fact]
    public void FiftyPointsGiveAStarAndDropTheSurplus()
    {
        Do("click Play");
        // Set after Play: 48 plus the 3 from the ring makes 51, which gives one star and resets
        // the count to 0 instead of keeping 1.
        PlayerPrefs.SetInt("ScoreForStars", 48);
        Do("tap", "tap", "touch 0/Bonus");
        Assert.Equal(1, PlayerPrefs.GetInt("TotalStars"));
        Assert.Equal(0, PlayerPrefs.GetInt("ScoreForStars"));
        Assert.Equal("1", Canvas.starTexts[0].text);
    }

    [Fact]
    public void TheSliderFillsWithTheShareOfTheWayCovered()
    {
        Do("click Play", "tap", "tap", "touch 3");
        float start = -3f, finish = GameObject.FindWithTag("Finish").transform.position.x;
        // The player starts at x -3, so the fill is the distance from there to platform 3 divided
        // by the distance to the finish, compared to three decimals.
        Assert.Equal((Platform(3).transform.position.x - start) / (finish - start), Canvas.sliderImage.fillAmount, 3);
    }

    [Fact]
    public void TheThemeFollowsTheColourIndex()
    {
        PlayerPrefs.SetInt("bgColorIndex", 2);
        Do("click Play", "tap", "tap", "touch 1");
        ColorManager colors = Camera.main.GetComponent<ColorManager>();
        Assert.Equal(colors.bgColors[2], Camera.main.backgroundColor);
        // Debris from the broken platform uses the material at the same theme index as the
        // background.
        Assert.Same(colors.platformMaterials[2], Named("RockDebris(Clone)").GetComponent<ParticleSystemRenderer>().material);
    }

    [Fact]
    public void TheCameraFollowsWidensHighAndZoomsOnWin()
    {
        Do("click Play", "tap", "tap", "touch 3", "wait 2");
        Assert.InRange(Camera.main.transform.position.x, 5f, Platform(3).transform.position.x + 3f);
        // Putting the player 10 units up widens the view beyond a size of 10, and reaching the
        // finish narrows it again.
        Canvas.player.transform.position = new Vector3(12f, 10f);
        Do("wait 1");
        Assert.True(Camera.main.orthographicSize > 10f);
        Do("touch Finish", "wait 3");
        Assert.InRange(Camera.main.orthographicSize, 4f, 9f);
    }

    [Fact]
    public void BoundariesTurnOffFallenPlatformsAndClouds()
    {
        Do("click Play", "tap", "tap", "touch 1", "touch Boundary 1", "touch CloudBoundary Cloud");
        Assert.False(Platform(1).activeSelf);
        // FindWithTag gives null once no active cloud is left.
        Assert.Null(GameObject.FindWithTag("Cloud"));
    }
}
