/*
 * Drives the game's screens and the progress kept in PlayerPrefs. A tap on the menu starts play,
 * Lose and Win switch panels and record scores, and NextLevel, Restart and the Escape key reload
 * the scene. State carries across reloads only through PlayerPrefs keys; a MainMenu value of 1
 * tells the next Start to skip the menu. Before each DeleteAll wipe, the code reads five keys
 * (best score, skin, total stars, level, level length) and writes them back. GameController calls
 * InitializeSlider, and CameraFollow reads the start, lose and win fields each frame to choose its
 * camera mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonCanvas : MonoBehaviour
{
    public GameObject gameOverPanel;
    public GameObject winPanel;
    public GameObject menuPanel;
    public GameObject player;
    public GameObject gcObject;
    public GameObject watchVideo;
    public GameObject shopButton;
    public GameObject upButton;
    public GameObject shopPanel;
    public GameObject inGamePanel;
    public GameObject inGameStarInfo;
    public GameObject slider;
    public Image watchVideoTimer;
    public bool lose, win, start;
    public float slowDownFactor = 0.1f;
    /// <summary>
    /// True while the shop is in use and for one second after ShopClose; while it is true, menu
    /// taps and the quit path are ignored.
    /// </summary>
    public bool shopBool;
    public Text scoreText;
    public Text levelNumber;
    public Text bestScoreText1;
    public Text bestScoreText2;
    public Text mmBestScoreText;
    public Text[] starTexts;
    public int numberOfColors = 1;
    int bestScoreHolder;
    int skinHolder;
    int totalStarsHolder;
    int currentLvlHolder;
    int lvlLengthHolder;
    Animator scoreAnim;
    int score;
    GameController gc;
    float timer;
    public Image sliderImage;
    public Text sliderLvl1;
    public Text sliderLvl2;
    /// <summary>
    /// Player-to-finish x distance captured by InitializeSlider; the progress fill divides by it,
    /// so it must be set before the slider is shown.
    /// </summary>
    float startingSliderVal;
    Animator anim;
    /// <summary>
    /// Set by PostVideoAd; once true, Win and GoToMainMenu stop requesting ads for the rest of this
    /// scene load.
    /// </summary>
    bool isReviveUsed = false;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();

        // MainMenu is 1 only after NextLevel or Restart reloaded the scene, so play resumes at
        // once. After NextLevel, CurrentScore still holds the run's score. After Restart the key
        // was wiped, so it reads 0.
        if (PlayerPrefs.GetInt("MainMenu") == 1)
        {
            start = true;
            menuPanel.SetActive(false);
            player.SetActive(true);
            inGamePanel.SetActive(true);
            slider.SetActive(true);
            shopPanel.SetActive(false);
            PlayerPrefs.SetInt("MainMenu", 0);
            score = PlayerPrefs.GetInt("CurrentScore");
        }
        else
            PlayerPrefs.SetInt("CurrentScore", 0);

        gc = gcObject.GetComponent<GameController>();
        // Restores normal time, because Win leaves timeScale slowed to slowDownFactor.
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
        scoreAnim = scoreText.gameObject.GetComponent<Animator>();

        // A fresh save reads 0, so the first level is numbered 1.
        if (PlayerPrefs.GetInt("CurrentLevel") == 0)
            PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel") + 1);

        // Clearing WatchVideo lets Lose offer the revive once per scene load.
        PlayerPrefs.SetInt("WatchVideo", 0);
    }

    void Update()
    {
        //menu screen
        if (Input.GetMouseButtonDown(0) && EventSystem.current.currentSelectedGameObject == null &&
            menuPanel.activeSelf == true && shopBool == false)
        {
            // Reached only when no UI element is selected, so clicking a menu button does not also
            // start the run.
            start = true;
            menuPanel.SetActive(false);
            player.SetActive(true);
            inGamePanel.SetActive(true);
            shopPanel.SetActive(false);
        }


        // After a loss these texts stop updating, so the game-over screen keeps the final score.
        if (lose == false)
        {
            scoreText.text = score.ToString();

            levelNumber.text = "Level " + PlayerPrefs.GetInt("CurrentLevel").ToString();
        }

        //quit game
        if ((menuPanel.activeSelf == true) && Input.GetKeyDown(KeyCode.Escape) && shopBool == false)
        {
            // Escape on the menu quits the game. The five progress keys are saved around
            // DeleteAll, so only run data such as CurrentScore and ScoreForStars is cleared.
            bestScoreHolder = PlayerPrefs.GetInt("BestScore");
            skinHolder = PlayerPrefs.GetInt("Skin");
            totalStarsHolder = PlayerPrefs.GetInt("TotalStars");
            currentLvlHolder = PlayerPrefs.GetInt("CurrentLevel");
            lvlLengthHolder = PlayerPrefs.GetInt("LevelLength");

            PlayerPrefs.DeleteAll();

            PlayerPrefs.SetInt("BestScore", bestScoreHolder);
            PlayerPrefs.SetInt("Skin", skinHolder);
            PlayerPrefs.SetInt("TotalStars", totalStarsHolder);
            PlayerPrefs.SetInt("CurrentLevel", currentLvlHolder);
            PlayerPrefs.SetInt("LevelLength", lvlLengthHolder);
            Application.Quit();
            Debug.Log("Quitting");
        }
        //restart level
        else if ((menuPanel.activeSelf == false) && Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape during play reloads the level. MainMenu is not written back, so the menu
            // shows again and the score starts from 0.
            bestScoreHolder = PlayerPrefs.GetInt("BestScore");
            skinHolder = PlayerPrefs.GetInt("Skin");
            totalStarsHolder = PlayerPrefs.GetInt("TotalStars");
            currentLvlHolder = PlayerPrefs.GetInt("CurrentLevel");
            lvlLengthHolder = PlayerPrefs.GetInt("LevelLength");

            PlayerPrefs.DeleteAll();

            PlayerPrefs.SetInt("BestScore", bestScoreHolder);
            PlayerPrefs.SetInt("Skin", skinHolder);
            PlayerPrefs.SetInt("TotalStars", totalStarsHolder);
            PlayerPrefs.SetInt("CurrentLevel", currentLvlHolder);
            PlayerPrefs.SetInt("LevelLength", lvlLengthHolder);

            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        else if (shopBool == true && Input.GetKeyDown(KeyCode.Escape))
        {
            ShopClose();
        }


        //slider
        if (player != null && slider.activeSelf == true)
        {
            // The fill is (starting gap − current gap) / starting gap, using the player-to-finish
            // distance. For example, with a starting gap of −200 and a current gap of −150, the
            // fill is (−200 + 150) / −200 = 0.25; it reaches 1 at the finish.
            sliderImage.fillAmount = (startingSliderVal - (player.transform.position.x - GameObject.FindGameObjectWithTag("Finish").transform.position.x)) / startingSliderVal;
        }

        if (watchVideo.activeSelf == true)
        {
            // The revive offer waits 1.2 s, then drains 0.2 per second, so a full fill of 1 hides
            // it about 5 s later.
            timer += Time.deltaTime;
            if (timer >= 1.2f)
            {
                watchVideoTimer.fillAmount -= 0.2f * Time.deltaTime;
                if (watchVideoTimer.fillAmount <= 0)
                {
                    watchVideo.SetActive(false);
                    timer = 0;
                }
            }
        }

        for (int i = 0; i < starTexts.Length; i++)
        {
            // Each star label is refreshed from TotalStars every frame, so a star awarded in
            // AddScore shows at once.
            starTexts[i].text = PlayerPrefs.GetInt("TotalStars").ToString();
        }
    }

    public void Lose()
    {
        SoundManager.instance.PlayGameOverSound();
        lose = true;
        gameOverPanel.SetActive(true);
        inGamePanel.SetActive(false);
        // The previous best is shown only if one exists; the block below overwrites it when this
        // run beats it.
        if (PlayerPrefs.GetInt("BestScore") > 0)
        {
            bestScoreText1.transform.parent.gameObject.SetActive(true);
            bestScoreText2.text = PlayerPrefs.GetInt("BestScore").ToString();
        }
        // WatchVideo is 1 after PostVideoAd, so a second loss in the same load offers no revive.
        if (PlayerPrefs.GetInt("WatchVideo") == 0)
        {
            watchVideo.SetActive(true);
        }
        slider.SetActive(false);

        // With two or fewer children under the platform parent, the game-over panel's first child
        // is hidden.
        if (gc.platformParent.transform.childCount <= 2)
        {
            gameOverPanel.transform.GetChild(0).gameObject.SetActive(false);
        }

        // AddScore mirrors the score into CurrentScore, so this compares the run's score. A new
        // best is saved, and both the best score and the current level are reported to
        // leaderboards.
        if (PlayerPrefs.GetInt("CurrentScore") > PlayerPrefs.GetInt("BestScore"))
        {
            bestScoreText1.text = "NEW BEST SCORE!!";
            PlayerPrefs.SetInt("BestScore", PlayerPrefs.GetInt("CurrentScore"));
            bestScoreText2.text = PlayerPrefs.GetInt("BestScore").ToString();

            LeaderboardManager.reportScore(PlayerPrefs.GetInt("BestScore"), LeaderboardManager.staticLeaderboardIdForScore);
            LeaderboardManager.reportScore(PlayerPrefs.GetInt("CurrentLevel"), LeaderboardManager.staticLeaderboardIdForLevels);
        }
                
        RateUsManager.instance.RateTheGame();
    }

    public void Win()
    {
        SoundManager.instance.PlayLevelCompleteSound();
        SoundManager.instance.PlayGlassBreakSound();

        // The integer Random.Range excludes its upper bound, so the index is 0 to numberOfColors −
        // 1; ColorManager reads it after the reload.
        PlayerPrefs.SetInt("bgColorIndex", Random.Range(0, numberOfColors));
        
        win = true;

        winPanel.SetActive(true);
        inGamePanel.SetActive(false);

        if (!isReviveUsed)
            TimedAdsManager.instance.ShowAdsWithDelay();

        // Time runs at 0.1 speed and the physics step shrinks with it to 0.002 s. Invoke runs on
        // scaled time, so the 0.5 s delay below lasts about 5 real seconds.
        Time.timeScale = slowDownFactor;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;

        Invoke("NextLevel", 0.5f);
    }

    public void NextLevel()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
        // Each level adds morePlatformsEachLevel to LevelLength; with the default 20, a length of
        // 20 becomes 40, and GameController reads it on reload.
        PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel") + 1);
        PlayerPrefs.SetInt("LevelLength", PlayerPrefs.GetInt("LevelLength") + gc.morePlatformsEachLevel);
        // Makes the reloaded Start skip the menu and keep CurrentScore.
        PlayerPrefs.SetInt("MainMenu", 1);
        SoundManager.instance.PlayButtonClickSound();

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Restart()
    {
        PlayerPrefs.SetInt("bgColorIndex", Random.Range(0, numberOfColors));
        SoundManager.instance.PlayButtonClickSound();

        // Uses the same keep-five-keys wipe as Escape, but sets MainMenu so the level restarts
        // without the menu. CurrentScore is wiped, so the score begins at 0.
        bestScoreHolder = PlayerPrefs.GetInt("BestScore");
        skinHolder = PlayerPrefs.GetInt("Skin");
        totalStarsHolder = PlayerPrefs.GetInt("TotalStars");
        currentLvlHolder = PlayerPrefs.GetInt("CurrentLevel");
        lvlLengthHolder = PlayerPrefs.GetInt("LevelLength");

        PlayerPrefs.DeleteAll();

        PlayerPrefs.SetInt("BestScore", bestScoreHolder);
        PlayerPrefs.SetInt("Skin", skinHolder);
        PlayerPrefs.SetInt("TotalStars", totalStarsHolder);
        PlayerPrefs.SetInt("MainMenu", 1);
        PlayerPrefs.SetInt("CurrentLevel", currentLvlHolder);
        PlayerPrefs.SetInt("LevelLength", lvlLengthHolder);

        SoundManager.instance.PlayButtonClickSound();

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void GoToMainMenu()
    {
        if (!isReviveUsed)
            TimedAdsManager.instance.ShowAdsWithoutDelay();

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        gameOverPanel.SetActive(false);
        menuPanel.SetActive(true);

    }

    public void VideoAdButton()
    {
        SoundManager.instance.PlayButtonClickSound();
        RewardedAdsManager.instance.showRewardedVideoAd(calledForStrings.oneMorechance.ToString());
    }

    public void PostVideoAd()
    {
        lose = false;
        isReviveUsed = true;
        // Resets the offer's fill so it starts full if shown again.
        watchVideoTimer.fillAmount = 1;
        watchVideo.SetActive(false);
        timer = 0;
        slider.SetActive(true);

        gameOverPanel.SetActive(false);
        inGamePanel.SetActive(true);
        // Unity's bool check is false for a destroyed platform. When the platform exists, the
        // player respawns 0.5 units left of the first listed platform at height 3.
        if (gc.allPlatforms[0])
        {
            float targetX = gc.allPlatforms[0].transform.position.x - 0.5f;
            player.transform.position = new Vector3(targetX, 3);
        }

        player.SetActive(true);

        player.GetComponent<PlayerController>().pressed = false;
        // Clears pressed and calls the PlayerController's Start again for the revived player.
        player.GetComponent<PlayerController>().Start();

        // Blocks a second revive in this scene load.
        PlayerPrefs.SetInt("WatchVideo", 1);

        SoundManager.instance.PlayButtonClickSound();
    }

    public void PrivacyPolicy()
    {
        SoundManager.instance.PlayButtonClickSound();
        Application.OpenURL("http://www.studio.example/privacy-policy/");
    }


    public void AddScore(int scoreToAdd)
    {
        // The score is mirrored to CurrentScore so Lose and the next level can read it.
        score += scoreToAdd;
        scoreAnim.SetTrigger("Scored");
        PlayerPrefs.SetInt("CurrentScore", score);

        // Each 50 points earns one star. The counter resets to 0 rather than dropping by 50, so 45
        // + 10 = 55 gives one star and discards the extra 5.
        PlayerPrefs.SetInt("ScoreForStars", PlayerPrefs.GetInt("ScoreForStars") + scoreToAdd);
        if (PlayerPrefs.GetInt("ScoreForStars") >= 50)
        {
            PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") + 1);
            PlayerPrefs.SetInt("ScoreForStars", 0);
            inGameStarInfo.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Scored");
        }
    }

    public void InitializeSlider()
    {
        startingSliderVal = player.transform.position.x - GameObject.FindGameObjectWithTag("Finish").transform.position.x;
        // The slider labels show this level and the next one.
        sliderLvl1.text = PlayerPrefs.GetInt("CurrentLevel").ToString();
        sliderLvl2.text = (PlayerPrefs.GetInt("CurrentLevel") + 1).ToString();
    }

    public void ShopOpen()
    {
        SoundManager.instance.PlayButtonClickSound();
        shopBool = true;
        anim.SetTrigger("ShopOpen");
        shopButton.GetComponent<Button>().interactable = false;
        upButton.GetComponent<Button>().interactable = true;
        // ShopController's Start is called again each time the shop opens, and after each skin
        // change.
        shopPanel.GetComponent<ShopController>().Start();
    }

    public void ShopClose()
    {
        SoundManager.instance.PlayButtonClickSound();
        anim.SetTrigger("ShopClose");
        shopButton.GetComponent<Button>().interactable = true;
        upButton.GetComponent<Button>().interactable = false;
        // shopBool stays true for one more second, so the tap or Escape that closed the shop is
        // not also read as a menu tap or a quit.
        Invoke("ShopFalse", 1);
    }

    void ShopFalse()
    {
        shopBool = false;
    }

    public void ChangeSkin(int skinNumber)
    {
        SoundManager.instance.PlayButtonClickSound();
        // Skin is one of the keys every partial wipe preserves.
        PlayerPrefs.SetInt("Skin", skinNumber);
        shopPanel.GetComponent<ShopController>().Start();
    }

    public void DeleteAll()
    {
        // Wipes every key, including the ones the other wipes keep.
        PlayerPrefs.DeleteAll();
    }

    public void RemoveAds()
    {
        SoundManager.instance.PlayButtonClickSound();
        AdRemover.instance.removeAds();
    }

    public void RestoreIAP()
    {
        SoundManager.instance.PlayButtonClickSound();
        AdRemover.instance.RestorePurchases();
    }
}
