// The game's two scenes, made in code as the editor's scene files would make them: the objects in
// order, with their components, tags, children, wired buttons and the field values an inspector
// would set. There is no art: materials and sprites are blank placeholders with names.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each public method builds one scene, and Host.Start puts both in SceneManager.buildList as the
/// scene's Action: Loading at index 0, Game at index 1.
/// </summary>
public static class Scenes
{
    public static void Loading()
    {
        // The loader's sceneName is "Game", the name of build-list entry 1. Its Play child calls
        // PlayButton, so Host's "click Play" reaches it.
        LoadGame loader = Make("LoadGame").AddComponent<LoadGame>();
        loader.sceneName = "Game";
        Clickable(Make("Play", loader.gameObject), loader.PlayButton);
    }

    /// <summary>
    /// Objects are made in the numbered order, and later groups use objects from earlier ones. The
    /// canvas wires a button to the LeaderboardManager of group 4, and the player is handed to the
    /// CameraFollow of group 2 and to the canvas.
    /// </summary>
    public static void Game()
    {
        // 1. Event system
        Make("EventSystem").AddComponent<EventSystem>();

        // 2. Camera
        GameObject cam = Make("Main Camera", null, "MainCamera");
        // The camera sits 10 units back on z, in front of the objects, which are all made at z =
        // 0.
        cam.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = cam.AddComponent<Camera>();
        ColorManager colors = cam.AddComponent<ColorManager>();
        colors.mainCam = camera;
        // There are three background colours and three platform materials, the same count as
        // numberOfColors set on the canvas below.
        colors.bgColors = new List<Color> { new Color(0.2f, 0.6f, 0.9f), new Color(0.9f, 0.5f, 0.3f), new Color(0.4f, 0.8f, 0.5f) };
        colors.platformMaterials = new List<Material> { new Material("Blue"), new Material("Orange"), new Material("Green") };
        CameraFollow follow = cam.AddComponent<CameraFollow>();
        follow.damp = 2f;
        // The shaker's Awake stores it in CameraShaker.Instance. It jitters its own transform,
        // which here is the camera's.
        cam.AddComponent<EZCameraShake.CameraShaker>();

        // 3. Sounds, each on a child named after its field
        SoundManager sound = Make("SoundManager").AddComponent<SoundManager>();
        // Reflection gives every public AudioSource field of SoundManager a new child of the same
        // name with its own source. A new AudioSource field is filled without a change here, and
        // fields of other types are left alone.
        foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            field.SetValue(sound, Make(field.Name, sound.gameObject).AddComponent<AudioSource>());

        // 4. Ads, purchase and leaderboards
        Make("AdRemover").AddComponent<AdRemover>().removeAdsId = "remove_ads";
        TimedAdsManager ads = Make("TimedAdsManager").AddComponent<TimedAdsManager>();
        ads.androidBanner = "banner-unit";
        ads.androidInterstitial = "interstitial-unit";
        ads.waitInSeconds = 30;
        Make("RewardedAdsManager").AddComponent<RewardedAdsManager>();
        LeaderboardManager boards = Make("LeaderboardManager").AddComponent<LeaderboardManager>();
        boards.androidScoreLeaderboard = "score";
        boards.androidLevelsLeaderboard = "levels";

        // 5. Rate us, its panels its own children
        RateUsManager rate = Make("RateUs").AddComponent<RateUsManager>();
        rate.NumberOfLevelPlayedToShowRateUs = 2;
        rate.AndroidGameLink = "market://details?id=com.studio.example.game";
        rate.goldStar = new Sprite("GoldStar");
        rate.grayStar = new Sprite("GrayStar");
        rate.mainPanel = Make("RateUsPanel", rate.gameObject);
        rate.ratePanel = Make("RatePanel", rate.mainPanel);
        rate.pleaseRateText = Label("PleaseRate", rate.ratePanel, "Do you like the game?");
        rate.buttonsOutletList = new List<Button>();
        // Five star buttons, named 1 to 5, each call StarClicked and start with the gray sprite.
        // buttonsOutletList keeps them in order, so index i holds star i + 1.
        for (int i = 1; i <= 5; i++)
        {
            Button star = Clickable(Make(i.ToString(), rate.ratePanel), rate.StarClicked);
            star.gameObject.AddComponent<Image>().sprite = rate.grayStar;
            rate.buttonsOutletList.Add(star);
        }
        Clickable(Make("OK", rate.ratePanel), rate.OKRateNowButtonClicked);
        Clickable(Make("Later", rate.ratePanel), rate.hidePanels);
        Clickable(Make("RateInStore", rate.ratePanel), rate.RateAppInStore);
        Clickable(Make("ContactUs", rate.ratePanel), rate.ContactUs);
        rate.reviewPanel = Make("ReviewPanel", rate.mainPanel);
        rate.ReviewTextButton = Label("Review", rate.reviewPanel);
        // Label makes SendLabel a child of the Send button and returns its Text, so SendButton
        // holds the label's Text, not the Button.
        rate.SendButton = Label("SendLabel", Clickable(Make("Send", rate.reviewPanel), rate.OkButtonOnReview).gameObject);
        rate.thanksPanel = Make("ThanksPanel", rate.mainPanel);
        Label("Thanks", rate.thanksPanel, "Thank you for rating us!");
        rate.under3ThanksPanel = Make("Under3ThanksPanel", rate.mainPanel);
        Label("Thanks", rate.under3ThanksPanel, "Thank you for your feedback!");
        // The four panels are children of mainPanel. Each one shows only once both mainPanel and
        // that panel are active again.
        Hide(rate.mainPanel, rate.ratePanel, rate.reviewPanel, rate.thanksPanel, rate.under3ThanksPanel);

        // 6. The canvas
        GameObject canvas = Make("ButtonCanvas", null, "ButtonCanvas");
        ButtonCanvas bc = canvas.AddComponent<ButtonCanvas>();
        canvas.AddComponent<Animator>();
        bc.numberOfColors = 3;

        // The chained assignment stores the panel in bc.menuPanel and in the local menu, which the
        // following Make calls use as parent.
        GameObject menu = bc.menuPanel = Make("MenuPanel", canvas);
        bc.shopButton = Clickable(Make("Shop", menu), bc.ShopOpen).gameObject;
        Clickable(Make("RemoveAds", menu), bc.RemoveAds);
        Clickable(Make("Restore", menu), bc.RestoreIAP);
        Clickable(Make("Privacy", menu), bc.PrivacyPolicy);
        // This button calls the LeaderboardManager of group 4 directly, not a ButtonCanvas method.
        Clickable(Make("Leaderboard", menu), boards.showLeaderboard);
        Clickable(Make("DeleteAll", menu), bc.DeleteAll);
        MuteScript mute = Make("Mute", menu).AddComponent<MuteScript>();
        // muteButtonImage is the Image on the Mute button itself, and MuteScript is handed both
        // sprites.
        mute.muteButtonImage = mute.gameObject.AddComponent<Image>();
        mute.imageOnSprite = new Sprite("SoundOn");
        mute.imageOffSprite = new Sprite("SoundOff");
        Clickable(mute.gameObject, mute.audioONOFF);
        bc.mmBestScoreText = Label("MenuBestScore", menu);

        GameObject inGame = bc.inGamePanel = Make("InGamePanel", canvas);
        bc.scoreText = Label("Score", inGame, "0");
        bc.scoreText.gameObject.AddComponent<Animator>();
        bc.levelNumber = Label("Level", inGame);
        bc.inGameStarInfo = Make("InGameStarInfo", inGame);
        Make("StarIcon", bc.inGameStarInfo).AddComponent<Animator>();
        // starTexts is an array of a single Text.
        bc.starTexts = new[] { Label("Stars", bc.inGameStarInfo) };

        bc.slider = Make("Slider", canvas);
        bc.sliderImage = Make("Fill", bc.slider).AddComponent<Image>();
        // The fill starts empty, so Host's show prints it as "[fill 0]".
        bc.sliderImage.fillAmount = 0f;
        bc.sliderLvl1 = Label("LevelFrom", bc.slider);
        bc.sliderLvl2 = Label("LevelTo", bc.slider);

        GameObject gameOver = bc.gameOverPanel = Make("GameOverPanel", canvas);
        Label("GameOver", gameOver, "GAME OVER");
        GameObject best = Make("BestScoreHolder", gameOver);
        bc.bestScoreText1 = Label("BestScoreTitle", best, "BEST SCORE");
        bc.bestScoreText2 = Label("BestScore", best);
        Clickable(Make("Restart", gameOver), bc.Restart);
        Clickable(Make("Menu", gameOver), bc.GoToMainMenu);

        bc.watchVideo = Make("WatchVideo", canvas);
        Clickable(bc.watchVideo, bc.VideoAdButton);
        // One object serves as the video button and as the watchVideoTimer Image.
        bc.watchVideoTimer = bc.watchVideo.AddComponent<Image>();

        bc.winPanel = Make("WinPanel", canvas);
        Label("LevelComplete", bc.winPanel, "LEVEL COMPLETE");

        GameObject shop = bc.shopPanel = Make("ShopPanel", canvas);
        ShopController shopController = shop.AddComponent<ShopController>();
        // starsRequired[i] belongs to button Skin i: 0, 5 and 10 for Skin0 to Skin2.
        shopController.starsRequired = new[] { 0, 5, 10 };
        shopController.buttons = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            // skin copies i so each lambda captures its own value. Capturing the loop's shared i
            // would make every button call ChangeSkin(3), the value i has after the loop.
            int skin = i;
            Button button = shopController.buttons[i] = Clickable(Make("Skin" + i, shop), () => bc.ChangeSkin(skin));
            // Every skin button and Up start not interactable. Host's click skips them until they
            // become interactable, and show marks them "(not interactable)".
            button.interactable = false;
            Make("Selected", button.gameObject);
            Make("Lock", button.gameObject);
        }
        Button up = Clickable(Make("Up", shop), bc.ShopClose);
        up.interactable = false;
        bc.upButton = up.gameObject;
        // The in-game panel, best-score holder, game-over panel, video button and win panel start
        // hidden. The menu, slider and shop panels stay active.
        Hide(inGame, best, gameOver, bc.watchVideo, bc.winPanel);

        // 7. The level builder
        GameController gc = Make("GameController", null, "GameController").AddComponent<GameController>();
        gc.levelLength = 10;
        gc.morePlatformsEachLevel = 20;
        gc.normalPoints = 1;
        gc.bonusPoints = 2;
        gc.jumpOverPoints = 3;
        gc.maxPoints = 10;
        gc.firstPos = new Vector2(0f, 0f);
        gc.offsetXRange = new Vector2(3f, 4f);
        gc.offsetYRange = new Vector2(-1f, 1f);
        bc.gcObject = gc.gameObject;

        // 8. The player
        GameObject player = bc.player = Make("Player", null, "Player");
        player.transform.position = new Vector3(-3f, 2f);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        PlayerController pc = player.AddComponent<PlayerController>();
        pc.speed = 5f;
        pc.direction = new Vector2(1f, 1f);
        pc.bonusLimit = 3;
        pc.bonusForce = new Vector2(2f, 6f);
        pc.skins = new[] { new Material("Skin0"), new Material("Skin1"), new Material("Skin2") };
        Make("Ball", player).AddComponent<MeshRenderer>();
        follow.player = player.transform;
        // The player starts hidden. Host's Active finds no inactive object, so a touch fails until
        // the player is shown, while show still prints its position, since that lookup goes by tag
        // alone.
        Hide(player);

        // 9. Finish line, boundary and clouds
        Trigger(Make("Finish", Make("FinishLine"), "Finish"));
        // The boundary trigger lies 10 units below the origin.
        Trigger(Make("Boundary", null, "Boundary")).transform.position = new Vector3(0f, -10f);
        // The cloud's collider is not a trigger and neither is the player's, so a touch between
        // them sends collision messages.
        Make("Cloud", null, "Cloud").AddComponent<Collider2D>();
        // CloudBoundary sits on a trigger, so a touch with it sends trigger messages.
        Trigger(Make("CloudBoundary")).AddComponent<CloudBoundary>();

        // 10. Templates that Instantiate copies, under an inactive holder
        GameObject prefabs = Make("Prefabs");
        // In this platform template, Host's "touch N/Bonus", "N/JumpOver" and "N/BGColorChange"
        // reach the tagged trigger children of platform N, each the first child with that tag.
        GameObject platform = Make("Platform", prefabs, "Platform");
        // Kinematic, so physics forces do not move the platform.
        platform.AddComponent<Rigidbody2D>().isKinematic = true;
        platform.AddComponent<BoxCollider2D>();
        platform.AddComponent<PlatformController>();
        Make("Top", platform);
        GameObject bonus = Trigger(Make("Bonus", platform, "Bonus"));
        Make("Glow", platform);
        Trigger(Make("JumpOver", platform, "JumpOver"));
        Make("Edge", platform);
        Make("Base", platform);
        GameObject debris = Make("Debris", platform);
        for (int i = 0; i < 3; i++)
            Make("Piece", debris).AddComponent<Rigidbody>().isKinematic = true;
        // Bonus and ColorChanger are inactive inside the template, so Instantiate copies start
        // with them hidden. Trigger returns its object, which lets ColorChanger be made inside the
        // call.
        Hide(bonus, Trigger(Make("ColorChanger", platform, "BGColorChange")));
        // The template array holds one platform.
        gc.platforms = new[] { platform };

        pc.scoreMesh = Make("ScoreMesh", prefabs);
        Make("Text", pc.scoreMesh).AddComponent<TextMesh>();
        pc.smokePuff = Particles("SmokePuff", prefabs);
        pc.dustOnHit = Particles("DustOnHit", prefabs);
        pc.confetti = Particles("Confetti", prefabs);
        pc.highJumpOverParticles = Particles("HighJumpOver", prefabs);
        pc.bonusImpactParticles = Make("BonusImpact", prefabs);
        // These two holders are plain objects. Their Sparks child carries the ParticleSystem and a
        // ParticleAttractor.
        pc.bonusFinalImpactParticles = Make("BonusFinalImpact", prefabs);
        foreach (GameObject holder in new[] { pc.bonusImpactParticles, pc.bonusFinalImpactParticles })
            Particles("Sparks", holder).AddComponent<ParticleAttractor>();
        pc.rockDebris = Particles("RockDebris", prefabs);
        // RockDebris gets a ParticleSystemRenderer besides its ParticleSystem.
        pc.rockDebris.AddComponent<ParticleSystemRenderer>();
        // Deactivating only the holder leaves each template's own activeSelf true. The templates
        // drop out of Host's active lookups, while a copy placed outside the holder is active.
        Hide(prefabs);
    }

    /// <summary>
    /// The tag defaults to Untagged, the tag new objects get. A null parent leaves a root object,
    /// which Host's show prints at the top level.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name);
        obj.tag = tag;
        if (parent != null)
            obj.transform.parent = parent.transform;
        return obj;
    }

    /// <summary>
    /// Text defaults to empty, so such labels print as "" until a script fills them.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Adds a Button with one listener and returns the Button, so callers can set interactable or
    /// take .gameObject.
    /// </summary>
    static Button Clickable(GameObject obj, Action onClick)
    {
        Button button = obj.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Adds a BoxCollider2D set as a trigger, so Host's touch sends trigger messages for it. It
    /// returns the same object for chaining.
    /// </summary>
    static GameObject Trigger(GameObject obj)
    {
        obj.AddComponent<BoxCollider2D>().isTrigger = true;
        return obj;
    }

    /// <summary>
    /// Returns the holder object, not the ParticleSystem, so callers can add more components to it.
    /// </summary>
    static GameObject Particles(string name, GameObject parent)
    {
        GameObject obj = Make(name, parent);
        obj.AddComponent<ParticleSystem>();
        return obj;
    }

    /// <summary>
    /// Children of a hidden object become inactive in the hierarchy but keep activeSelf true, so
    /// Host's show skips them with their parent.
    /// </summary>
    static void Hide(params GameObject[] objects)
    {
        foreach (GameObject obj in objects)
            obj.SetActive(false);
    }
}
