/*
 * Builds the host's two scenes in code and gives Program its input commands, each of which
 * advances the Engine by whole frames. Register hands the Splash and Game builders to the Engine,
 * which runs one when SceneManager.LoadScene names it. While a builder runs, the components it
 * adds are collected and only woken after it returns, so every field set here is in place before
 * any Awake. The builder also fills the static fields Program reads for its picture: the player,
 * the lanes, the camera, the background and the light.
 */
using System;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using PathologicalGames;
using Thinksquirrel.CShake;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example host's two scenes, made in code from the game's classes with the values that the
/// Unity editor would hold, and the host's input: frames, touch, the back key and button clicks.
/// The air lane is on the right, the ground lane on the left; obstacles fall down the screen.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Every host step is one sixtieth of a second, and Wait converts seconds into a count of these
    /// frames.
    /// </summary>
    public const float FrameTime = 1f / 60f;
    /// <summary>
    /// The lanes sit at x 1.5 and -1.5, and the obstacle spawners sit 10 units above them.
    /// </summary>
    const float LaneX = 1.5f, SpawnHeight = 10f;

    public static Player Player;
    public static Transform AirLane, GroundLane, Camera;
    /// <summary>
    /// The camera rests at z -10, and Program prints the camera's offset from this point.
    /// </summary>
    public static Vector3 CameraRest = new Vector3(0f, 0f, -10f);
    public static Renderer Background;
    public static Light Light;

    public static void Register()
    {
        Engine.AddScene("Splash", Splash);
        Engine.AddScene("Game", Game);
    }

    public static void Wait(float seconds)
    {
        // The bound rounds to whole frames, so wait 1 gives 60 frames, wait 0.01 gives round(0.6)
        // = 1 frame, and wait 0.008 gives round(0.48) = 0. The loop also stops early once the game
        // quits.
        for (int i = 0; i < Math.Round(seconds / FrameTime) && !Engine.QuitRequested; i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Clicks a visible, interactable button and steps a frame; false when there is none.
    /// </summary>
    public static bool Click(string name)
    {
        // Searches all objects in creation order for the first one with that name whose Button is
        // enabled, active in the hierarchy and interactable, so a button on an inactive panel is
        // not found.
        var button = Engine.Objects.Where(o => o.name == name).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.isActiveAndEnabled && b.interactable);
        if (button == null)
        {
            return false;
        }
        // The listeners run before the frame, just as a click that lands between two frames would.
        button.onClick.Invoke();
        Engine.Frame(FrameTime);
        return true;
    }

    public static void Press()
    {
        // The flag lasts for exactly one frame, because Engine.Frame clears Pressed, Released and
        // Back at its end.
        Engine.Pressed = true;
        Engine.Frame(FrameTime);
    }

    public static void Release()
    {
        // Down and up are separate one-frame events, and the Engine keeps no held state between
        // them.
        Engine.Released = true;
        Engine.Frame(FrameTime);
    }

    public static void Back()
    {
        Engine.Back = true;
        Engine.Frame(FrameTime);
    }

    static void Splash()
    {
        // Splash contains a single SceneChangerDelay with Game as its target and a delay of one
        // second.
        var changer = Make<SceneChangerDelay>("SceneChanger");
        changer.TargetScene = "Game";
        changer.DelayTime = 1f;
    }

    static void Game()
    {
        var game = Make<GameController>("GameController");

        var ads = Make<AdMobController>("AdMob");
        ads.bannerAdUnitID = "example-banner-unit";
        ads.interstitialAdUnitId = "example-interstitial-unit";
        ads.testDeviceID = "example-test-device";
        ads.adPosition = AdPosition.Bottom;

        var music = Make<AudioSource>("Music");
        // Program finds the music through InstanceObject.Instance, so the InstanceObject must be
        // on this same object.
        music.gameObject.AddComponent<InstanceObject>();
        var audio = Make<AudioController>("AudioController");
        audio.UpSFX = new AudioClip { name = "Up" };
        audio.DownSFX = new AudioClip { name = "Down" };
        audio.DestroyedSFX = new AudioClip { name = "Destroyed" };

        AirLane = Make<Transform>("PlayerMaxPos", new Vector3(LaneX, 0f, 0f));
        GroundLane = Make<Transform>("PlayerMinPos", new Vector3(-LaneX, 0f, 0f));
        Player = Make<Player>("Player", AirLane.position);
        // The BoxCollider makes the player take part in the Engine's trigger checks against
        // obstacles and the score box.
        Player.gameObject.tag = StringManager.PlayerTag;
        Player.gameObject.AddComponent<BoxCollider>();
        Player.PlayerMaxPos = AirLane;
        Player.PlayerMinPos = GroundLane;
        Player.UpDownSpeed = 0.15f;
        // DestroyedParticle is a non-public instance field, so it is set through reflection. If
        // that field is renamed, GetField returns null and SetValue throws a
        // NullReferenceException.
        typeof(Player).GetField("DestroyedParticle", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Player, Prefab("DestroyedParticle"));

        Make<ObstacleGenerator>("ObstacleGenerator").SpawnDelay = 1.5f;
        Spawner(ObstacleType.AirObstacle, LaneX);
        Spawner(ObstacleType.GroundObstacle, -LaneX);
        // The name is set before the pool's Awake runs, because the Engine wakes a scene's scripts
        // only after the builder returns. That is why the pool registers under
        // GameData.ObstaclePoolName.
        Make<SpawnPool>("ObstaclePool").poolName = GameData.ObstaclePoolName;
        // A width of 4 × 1.5 = 6, centred at the origin, makes the box span x -3 to 3, covering
        // both lanes.
        Make<ScoreTrigger>("ScoreTrigger").gameObject.AddComponent<BoxCollider>().size = new Vector3(4 * LaneX, 1f, 1f);

        Camera = Make<CameraShake>("Main Camera", CameraRest).transform;
        Camera.gameObject.AddComponent<ShakedClient>();
        Background = Make<Renderer>("Background", new Vector3(0f, 0f, 10f));
        var backgroundColor = Background.gameObject.AddComponent<BackgroundColor>();
        backgroundColor.MainMenuColor = new Color(0.2f, 0.4f, 0.8f);
        backgroundColor.GameplayColor = new Color(0.3f, 0.7f, 0.4f);
        backgroundColor.ResultColor = new Color(0.6f, 0.2f, 0.2f);
        Light = Make<Light>("Light");
        var lightColor = Light.gameObject.AddComponent<LightColor>();
        lightColor.MainMenuColor = new Color(1f, 1f, 0.9f);
        lightColor.EndColor = new Color(1f, 0.5f, 0.4f);

        // The Canvas is a plain object, and each panel under it is shown or hidden by its own
        // active state together with that of its parents.
        var canvas = new GameObject("Canvas").transform;
        var misc = Make<MiscManager>("MiscManager");
        misc.isFPS = true;
        misc.fpsLabel = Make<Text>("FPSLabel", parent: canvas);

        var ui = Make<UIController>("UIController");
        ui.MainMenuPanel = new GameObject("MainMenuPanel");
        ui.MainMenuPanel.transform.SetParent(canvas);
        ui.GamePanel = new GameObject("GamePanel");
        ui.GamePanel.transform.SetParent(canvas);
        ui.ResultPanel = new GameObject("ResultPanel");
        ui.ResultPanel.transform.SetParent(canvas);

        MakeButton("Play", ui.MainMenuPanel, game.StartGame);
        var audioButton = MakeButton("Audio", ui.MainMenuPanel, audio.ToggleAudio).gameObject;
        audioButton.AddComponent<Image>();
        audioButton.AddComponent<AudioButtonView>();

        var score = Make<Text>("Score", parent: ui.GamePanel.transform);
        score.text = "0";
        score.gameObject.AddComponent<ScoreView>();

        ui.ScoreLabel = Make<Text>("ScoreLabel", parent: ui.ResultPanel.transform);
        ui.ScoreText = Make<Text>("ScoreText", parent: ui.ResultPanel.transform);
        ui.HighScoreText = Make<Text>("HighScoreText", parent: ui.ResultPanel.transform);
        var restart = MakeButton("Restart", ui.ResultPanel, game.RestartGame);
        var unityAds = Make<UnityAdsManager>("UnityAds");
        unityAds.adsBtn = MakeButton("Video", ui.ResultPanel, unityAds.ShowRewardedAd);
        unityAds.btnAnim = unityAds.adsBtn.gameObject.AddComponent<Animator>();
        Make<AndroidBackButtonHandler>("BackButton").RegisterActionButton(restart);
    }

    static void Spawner(ObstacleType type, float x)
    {
        // The spawner sits at its lane's x and at y 10, with a name such as AirObstacleSpawner.
        var spawner = Make<ObstacleObject>(type + "Spawner", new Vector3(x, SpawnHeight, 0f));
        spawner.ObstacleType = type;
        // The prefab is inactive, so the components added below get no Awake. A pooled copy wakes
        // only when the pool activates it.
        spawner.ObstacleGameObject = Prefab(type.ToString());
        var mover = spawner.ObstacleGameObject.AddComponent<ObjectMover>();
        mover.MoveSpeed = 4f;
        mover.MoveVector = new Vector3(0f, -1f, 0f);
        spawner.ObstacleGameObject.AddComponent<PoolByPosition>();
        spawner.ObstacleGameObject.AddComponent<ObjectCollider>();
        // The obstacle box is half a unit tall and one unit wide. Against the player's 1×1×1 box
        // it overlaps only when the centres are less than 0.75 apart in y and less than 1 apart in
        // x. The lanes are 3 apart, so an obstacle can only hit a player in its own lane.
        spawner.ObstacleGameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 0.5f, 1f);
    }

    /// <summary>
    /// A prefab: an inactive object that only the pool copies.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        // Deactivating the prefab keeps it out of updates and trigger checks. Instantiate copies
        // this inactive state, and the pool's Spawn then activates each copy.
        prefab.SetActive(false);
        return prefab;
    }

    static Button MakeButton(string name, GameObject panel, Action onClick)
    {
        var button = Make<Button>(name, parent: panel.transform);
        button.onClick.AddListener(onClick);
        return button;
    }

    static T Make<T>(string name, Vector3 position = default, Transform parent = null) where T : Component, new()
    {
        var obj = new GameObject(name);
        // The position is set before the component is added, so a script woken at once (outside a
        // scene load) already sees it.
        obj.transform.position = position;
        obj.transform.SetParent(parent);
        // A new GameObject holds only its Transform, so Make<Transform> returns that Transform
        // instead of adding a second one.
        return obj.GetComponent<T>() ?? obj.AddComponent<T>();
    }
}
