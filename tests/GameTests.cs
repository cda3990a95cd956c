/*
 * Runs the game end to end under xunit, with each test relaunching itself in a fresh load context.
 * From the default context, Relaunched loads a new copy of this assembly and its listed
 * dependencies through Launch, invokes the same test there by name, and returns true so the outer
 * call stops. Inside the copy, it sends Console output to the instance's writer, registers the
 * scenes and loads Splash, and the test carries on. The test then drives frames through Engine and
 * Scenes and asserts on active panels, label texts, console lines and event counts.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new launch of the app: fresh copies of the tests, the host, the game and the stand-ins, so
/// that no static of theirs is left over from another test.
/// </summary>
class Launch : AssemblyLoadContext
{
    /// <summary>
    /// For the four listed names, this loads a separate copy from the app's base directory.
    /// Returning null for any other name lets the default context resolve it, so framework and
    /// xunit types stay shared with the runner.
    /// </summary>
    protected override Assembly Load(AssemblyName name)
    {
        return new[] { "Tests", "Example", "Game", "Stubs" }.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
    }
}

public class GameTests
{
    /// <summary>
    /// Inside the launch, this writer receives all Console output, so tests can assert on "Sound:"
    /// and ad lines. Clearing its StringBuilder limits later checks to what follows.
    /// </summary>
    readonly StringWriter console = new StringWriter();

    /// <summary>
    /// Runs the calling test again in a new launch and returns true once it has run there; inside
    /// the launch it loads the host's Splash scene and returns false, so that the test goes on.
    /// </summary>
    bool Relaunched([CallerMemberName] string test = null)
    {
        // Only a copy loaded through Launch sits outside the default context, so this branch means
        // the call is already the relaunched run.
        if (AssemblyLoadContext.GetLoadContext(GetType().Assembly) != AssemblyLoadContext.Default)
        {
            Console.SetOut(console);
            Scenes.Register();
            SceneManager.LoadScene("Splash");
            Engine.Frame(Scenes.FrameTime);
            return false;
        }
        // Kept so the finally restores the runner's writer even when the relaunched test throws.
        var original = Console.Out;
        try
        {
            // GetType by nameof(GameTests) finds the class because it is declared without a
            // namespace.
            var type = new Launch().LoadFromAssemblyName(GetType().Assembly.GetName()).GetType(nameof(GameTests));
            // GetMethod without flags finds only public methods, so each test must be public and
            // parameterless. DoNotWrapExceptions lets a failed assertion surface as itself instead
            // of a TargetInvocationException.
            type.GetMethod(test).Invoke(Activator.CreateInstance(type), BindingFlags.DoNotWrapExceptions, null, null, null);
        }
        finally
        {
            Console.SetOut(original);
        }
        return true;
    }

    /// <summary>
    /// Found again on each access, so it follows whichever GameController the current scene holds.
    /// </summary>
    static GameController Game => UnityEngine.Object.FindObjectOfType<GameController>();

    /// <summary>
    /// First throws when no object has the name; when several share it, the first in Engine.Objects
    /// wins.
    /// </summary>
    static GameObject Named(string name) => Engine.Objects.First(o => o.name == name);

    /// <summary>
    /// The order matches the expected arrays in the crash test: label, score, then high score.
    /// </summary>
    static string[] ResultTexts() => new[] { "ScoreLabel", "ScoreText", "HighScoreText" }.Select(n => Named(n).GetComponent<Text>().text).ToArray();

    /// <summary>
    /// The first test shows the switch to Game happens between 0.9 and 1.1 seconds, so 1.1 seconds
    /// is past it.
    /// </summary>
    static void StartGame()
    {
        Scenes.Wait(1.1f);
        Assert.True(Scenes.Click("Play"));
    }

    /// <summary>
    /// This returns silently after 200 frames, so done may still be false when it returns.
    /// </summary>
    static void StepUntil(Func<bool> done)
    {
        for (int i = 0; !done() && i < 200; i++)
        {
            Engine.Frame(Scenes.FrameTime);
        }
    }

    /// <summary>
    /// Plays as a player would: keeps out of the next obstacle's lane while the score is below
    /// target, then moves into it. Stops at the crash or after the given time.
    /// </summary>
    static void PlayTo(int target, float seconds = 30f)
    {
        bool down = false;
        // The loop runs at most seconds / FrameTime frames and ends early once the player object
        // is inactive, which this method treats as the crash.
        for (int i = 0; i < seconds / Scenes.FrameTime && Scenes.Player.gameObject.activeSelf; i++)
        {
            // The nearest obstacle still ahead is the lowest active mover above y -0.75; obstacles
            // start at y 10 and fall.
            var next = Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<ObjectMover>() != null && o.transform.position.y > -0.75f).OrderBy(o => o.transform.position.y).FirstOrDefault();
            // Pressing takes the ground lane, while releasing takes the air lane. While the score
            // is below target, the player goes down for an AirObstacle and stays up otherwise; at
            // target this flips. For example, with target 2 and score 2, a next AirObstacle gives
            // false, so the player stays up and meets it.
            bool wantDown = next != null && (next.name == "AirObstacle") == (Game.GameScore < target);
            // Flags are set only on a change, so each lane switch is a single press or release
            // edge.
            if (wantDown != down)
            {
                down = wantDown;
                Engine.Pressed = down;
                Engine.Released = !down;
            }
            Engine.Frame(Scenes.FrameTime);
        }
    }

    [Fact]
    public void TheSplashSceneMovesOnToTheGame()
    {
        if (Relaunched())
        {
            return;
        }
        // Checking at 0.9 and again at 1.1 seconds pins the splash switch between them.
        Scenes.Wait(0.9f);
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        Scenes.Wait(0.2f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.True(Named("MainMenuPanel").activeSelf);
    }

    [Fact]
    public void PlayShowsTheGamePanelWithScoreZero()
    {
        if (Relaunched())
        {
            return;
        }
        StartGame();
        Assert.False(Named("MainMenuPanel").activeSelf);
        Assert.True(Named("GamePanel").activeSelf);
        Assert.Equal("0", Named("Score").GetComponent<Text>().text);
    }

    [Fact]
    public void PressAndReleaseMoveThePlayerBetweenTheLanesWithTheirSoundsOnlyDuringPlay()
    {
        if (Relaunched())
        {
            return;
        }
        // A press while the main menu shows must leave the player in the air lane and play no
        // sound.
        Scenes.Wait(1.1f);
        Scenes.Press();
        Scenes.Wait(0.2f);
        Assert.Equal(Scenes.AirLane.position.x, Scenes.Player.transform.position.x);
        Scenes.Release();
        Assert.True(Scenes.Click("Play"));
        Scenes.Press();
        Scenes.Wait(0.2f);
        Assert.Equal(Scenes.GroundLane.position.x, Scenes.Player.transform.position.x);
        Scenes.Release();
        Scenes.Wait(0.2f);
        Assert.Equal(Scenes.AirLane.position.x, Scenes.Player.transform.position.x);
        // Only the two moves made during play may have logged sound lines.
        Assert.Equal(new[] { "Sound: Down", "Sound: Up" }, console.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Sound")));
    }

    [Fact]
    public void ObstaclesSpawnFallScoreWhenPassedAndGoBackToThePool()
    {
        if (Relaunched())
        {
            return;
        }
        int spawns = 0;
        ObstacleGenerator.OnSpawnObstacle += type => spawns++;
        StartGame();
        StepUntil(() => spawns > 0);
        // Single throws unless exactly one mover is active, which holds right after the first
        // spawn.
        var first = Engine.Objects.Single(o => o.GetComponent<ObjectMover>() != null && o.activeSelf);
        Assert.Equal(10f, first.transform.position.y);
        // A target of 100 means every obstacle is dodged; four seconds lets exactly the first one
        // pass and score.
        PlayTo(100, 4f);
        Assert.Equal(1, Game.GameScore);
        Assert.Equal("1", Named("Score").GetComponent<Text>().text);
        PlayTo(100, 1.6f);
        Assert.False(first.activeSelf);
        Assert.Contains(first, Engine.Objects);
        PlayTo(100, 7.4f);
        Assert.True(Scenes.Player.gameObject.activeSelf);
        // Fewer instances than spawns shows that spawned obstacles reuse pooled objects.
        int instances = Engine.Objects.Count(o => o.GetComponent<ObjectMover>() != null) - 2;
        Assert.True(instances < spawns, $"{instances} obstacles made for {spawns} spawns");
    }

    [Fact]
    public void ACrashShowsTheResultsAfterASecondAndALowerScoreNextTimeKeepsTheHighScore()
    {
        if (Relaunched())
        {
            return;
        }
        StartGame();
        // The player dodges until the score is 2 and then moves into the next obstacle.
        PlayTo(2);
        Assert.Contains("Sound: Destroyed", console.ToString());
        Scenes.Wait(0.9f);
        Assert.False(Named("ResultPanel").activeSelf);
        Scenes.Wait(0.2f);
        Assert.True(Named("ResultPanel").activeSelf);
        Assert.False(Named("GamePanel").activeSelf);
        Assert.Equal(new[] { "NEW HIGHSCORE!", "2", "HIGHSCORE 2" }, ResultTexts());

        Assert.True(Scenes.Click("Restart"));
        Assert.True(Scenes.Click("Play"));
        // Crashing into the first obstacle scores 0, below the high score of 2 that survives
        // Restart.
        PlayTo(0);
        Scenes.Wait(1.1f);
        Assert.Equal(new[] { "YOUR SCORE", "0", "HIGHSCORE 2" }, ResultTexts());
    }

    [Fact]
    public void RestartKeepsTheMuteChoiceAndShowsTheInterstitialOnEveryThirdLoad()
    {
        if (Relaunched())
        {
            return;
        }
        Scenes.Wait(1.1f);
        Assert.True(Scenes.Click("Audio"));
        var music = InstanceObject.Instance;
        // The launch's own scene load is the first, so the Restart in iteration load is load
        // number load, and only load 3 shows the interstitial.
        for (int load = 2; load <= 4; load++)
        {
            Assert.True(Scenes.Click("Play"));
            PlayTo(0);
            Scenes.Wait(1.1f);
            // Cleared so the ad check sees only what Restart prints.
            console.GetStringBuilder().Clear();
            Assert.True(Scenes.Click("Restart"));
            Assert.Equal(load == 3, console.ToString().Contains("Unity Ads: showing a video"));
            // The music object must survive each restart, with no second AudioSource created.
            Assert.Same(music, InstanceObject.Instance);
            Assert.Single(Engine.Objects, o => o.GetComponent<AudioSource>() != null);
            Assert.True(music.GetComponent<AudioSource>().mute);
            Assert.Equal(Color.black, Named("Audio").GetComponent<Image>().color);
        }
    }

    [Fact]
    public void TheAudioButtonMutesAndDarkensItsImage()
    {
        if (Relaunched())
        {
            return;
        }
        Scenes.Wait(1.1f);
        var music = InstanceObject.Instance.GetComponent<AudioSource>();
        Assert.True(Scenes.Click("Audio"));
        Assert.True(music.mute);
        Assert.Equal(Color.black, Named("Audio").GetComponent<Image>().color);
        Assert.True(Scenes.Click("Audio"));
        Assert.False(music.mute);
        Assert.Equal(Color.white, Named("Audio").GetComponent<Image>().color);
    }

    [Fact]
    public void BackRestartsOnTheResultScreenAndQuitsInTheMainMenu()
    {
        if (Relaunched())
        {
            return;
        }
        StartGame();
        Scenes.Back();
        PlayTo(0);
        Scenes.Wait(1.1f);
        Scenes.Back();
        // One frame lets the restart triggered by Back take effect before the menu check.
        Engine.Frame(Scenes.FrameTime);
        Assert.True(Named("MainMenuPanel").activeSelf);
        Assert.False(Engine.QuitRequested);
        Scenes.Back();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheRewardedVideoRaisesVideoFinishOrDoubleOfferFinish()
    {
        if (Relaunched())
        {
            return;
        }
        int finished = 0, doubled = 0;
        UnityAdsManager.videoFinish += () => finished++;
        UnityAdsManager.doubleOfferFinish += () => doubled++;
        StartGame();
        PlayTo(0);
        Scenes.Wait(1.1f);
        Assert.True(Scenes.Click("Video"));
        Assert.Equal((1, 0), (finished, doubled));
        // Setting the flag directly makes the next video raise doubleOfferFinish instead of
        // videoFinish.
        UnityAdsManager.isDoubleOffer = true;
        Assert.True(Scenes.Click("Video"));
        Assert.Equal((1, 1), (finished, doubled));
    }

    [Fact]
    public void TheBannerLoadsOrReportsAFailureAndPurchasedNoAdsHidesIt()
    {
        if (Relaunched())
        {
            return;
        }
        int loaded = 0, failed = 0;
        AdMobController.adLoaded += () => loaded++;
        AdMobController.adFailed += () => failed++;
        Scenes.Wait(1.1f);
        Assert.Equal((1, 0), (loaded, failed));
        AdMobController.PurchasedNoAds();
        Assert.Equal("purchased", PlayerPrefs.GetString(StringManager.NoAdsPurchased, null));
        Assert.Contains("AdMob: banner hidden", console.ToString());
        var ads = UnityEngine.Object.FindObjectOfType<AdMobController>();
        ads.bannerAdUnitID = "";
        ads.RequestBanner();
        Assert.Equal((1, 1), (loaded, failed));
    }

    [Fact]
    public void TheFpsLabelShowsFramesOverTime()
    {
        if (Relaunched())
        {
            return;
        }
        Scenes.Wait(1.5f);
        string label = Named("FPSLabel").GetComponent<Text>().text;
        Assert.StartsWith("FPS: ", label);
        // The number starts after the five characters of "FPS: ".
        Assert.InRange(float.Parse(label.Substring(5)), 50f, 61f);
    }

    [Fact]
    public void DebugLogPassesTheMessageOnByItsType()
    {
        if (Relaunched())
        {
            return;
        }
        console.GetStringBuilder().Clear();
        MiscManager.DebugLog("plain");
        MiscManager.DebugLog("careful", eLogType.TYPE_WARNING);
        MiscManager.DebugLog("broken", eLogType.TYPE_ERROR);
        // Carriage returns are dropped, so the check holds with either line ending.
        Assert.Equal("plain\nWarning: careful\nError: broken\n", console.ToString().Replace("\r", ""));
    }

    [Fact]
    public void TheObstacleCountsNeverDifferByMoreThanTwo()
    {
        if (Relaunched())
        {
            return;
        }
        int difference = 0, spawns = 0;
        ObstacleGenerator.OnSpawnObstacle += type =>
        {
            spawns++;
            // difference is air spawns minus ground spawns, and it is checked at every spawn.
            difference += type == ObstacleType.AirObstacle ? 1 : -1;
            Assert.InRange(difference, -2, 2);
        };
        StartGame();
        Scenes.Player.gameObject.SetActive(false);
        Scenes.Wait(40f);
        Assert.True(spawns > 50, spawns + " spawns");
    }

    [Fact]
    public void TheSpawnDelayStepsDownWithTheScore()
    {
        if (Relaunched())
        {
            return;
        }
        int spawns = 0;
        ObstacleGenerator.OnSpawnObstacle += type => spawns++;
        StartGame();
        Scenes.Player.gameObject.SetActive(false);
        var generator = UnityEngine.Object.FindObjectOfType<ObstacleGenerator>();
        // Each pair gives a score and the delay expected once a spawn follows it; for example, a
        // score of 15 expects 0.44.
        foreach (var (score, delay) in new[] { (5, 1.5f), (15, 0.44f), (25, 0.43f), (40, 0.42f), (75, 0.41f), (125, 0.4f), (200, 0.39f) })
        {
            Game.GameScore = score;
            int before = spawns;
            // Waiting for a new spawn gives the generator a spawn to make after the score change
            // before SpawnDelay is read.
            StepUntil(() => spawns > before);
            Assert.Equal(delay, generator.SpawnDelay);
        }
    }
}
