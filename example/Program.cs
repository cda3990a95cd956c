using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The example host, doing Unity's part for the game: it starts on the Splash scene, reads one
/// command a line (click NAME, press, release, back, wait SECONDS) until the input ends or the game
/// quits, and prints a picture of the screen after each. PlayerPrefs are kept beside the program.
/// </summary>
static class Program
{
    static void Main()
    {
        // Set before the first frame, because PlayerPrefs reads its file once, on first use, and
        // the game's scripts may read prefs as soon as the scene wakes.
        Engine.PrefsFile = Path.Combine(AppContext.BaseDirectory, "prefs.txt");
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        // LoadScene only marks Splash as pending, so nothing exists until this frame builds the
        // scene, wakes its scripts and runs their Start and Update.
        Engine.Frame(Scenes.FrameTime);
        Show();
        string line;
        // QuitRequested is checked before each read, so the loop ends at the end of input or at
        // the first command after the game calls Application.Quit.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "click" && words.Length == 2)
            {
                // An unknown name, or a button that is hidden or not interactable, gives false,
                // and then neither a frame nor Show runs.
                if (!Scenes.Click(words[1]))
                {
                    Console.WriteLine("No visible button named " + words[1]);
                    continue;
                }
            }
            else if (line.Trim() == "press")
            {
                Scenes.Press();
            }
            else if (line.Trim() == "release")
            {
                Scenes.Release();
            }
            else if (line.Trim() == "back")
            {
                Scenes.Back();
            }
            else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                Scenes.Wait(seconds);
            }
            else
            {
                Console.WriteLine("Unknown command: " + line.Trim() + " (try click NAME, press, release, back or wait SECONDS)");
                continue;
            }
            Show();
        }
        if (Engine.QuitRequested)
        {
            Console.WriteLine("The game has quit.");
        }
    }

    static void Show()
    {
        Console.WriteLine($"== {SceneManager.GetActiveScene().name} ==");
        // Splash has nothing worth listing, so for it only the scene name is printed.
        if (SceneManager.GetActiveScene().name != "Game")
        {
            return;
        }
        var visible = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
        Console.WriteLine("Texts: " + string.Join(" | ", visible.Select(o => o.GetComponent<Text>()).Where(t => t != null && t.text != "").Select(t => t.text)));
        Console.WriteLine("Buttons: " + string.Join(", ", visible.Where(o => o.GetComponent<Button>() != null).Select(o => o.name + (o.GetComponent<Image>() is Image i ? " (icon " + i.color + ")" : ""))));
        float x = Scenes.Player.transform.position.x;
        // The player shows as in a lane only when its x equals that lane's x exactly, so any x in
        // between prints as moving, and an inactive player prints as crashed.
        Console.WriteLine("Player: " + (!Scenes.Player.gameObject.activeSelf ? "crashed" : x == Scenes.AirLane.position.x ? "air lane" : x == Scenes.GroundLane.position.x ? "ground lane" : $"moving, x {x:F2}"));
        Console.WriteLine("Obstacles: " + string.Join(", ", visible.Where(o => o.GetComponent<ObjectMover>() != null).Select(o => $"{o.name} at y {o.transform.position.y:F2}")));
        // At rest the offset is (0.00, 0.00, 0.00), so any other value shows that a camera shake
        // is under way.
        Console.WriteLine($"Camera offset {Scenes.Camera.position - Scenes.CameraRest}, background {Scenes.Background.material.color}, light {Scenes.Light.color}");
        var music = InstanceObject.Instance.GetComponent<AudioSource>();
        Console.WriteLine($"Music volume {music.volume:F2}" + (music.mute ? ", muted" : ""));
    }
}
