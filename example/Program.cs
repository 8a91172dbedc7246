// The start: builds the scenes (Scenes.cs), runs the player loop and passes a player's input on from
// standard input, one command a line, printing what the screen shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Flags come first: --touch switches the platform to Android, so that press feeds
    /// Input.touches instead of the mouse. --scene N picks the build index to load; without it,
    /// index 1, the showroom, loads. One frame runs before any input, so each script's Start has
    /// run when the first command arrives.
    /// </summary>
    public static void Main(string[] args)
    {
        if (args.Contains("--touch")) Application.platform = RuntimePlatform.Android;
        int scene = Array.IndexOf(args, "--scene");
        // Register fills PlayerLoop.scenes, where Load looks the index up, so it must run before
        // Load.
        Scenes.Register();
        PlayerLoop.Load(scene >= 0 ? int.Parse(args[scene + 1]) : 1);
        PlayerLoop.Frame();
        for (string line; (line = Console.ReadLine()) != null;) Command(line);
    }

    /// <summary>
    /// Does one line of input; every command but wait is followed by one frame, and a scene that has just
    /// loaded runs its first frame before the player can act on it.
    /// </summary>
    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string name = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words[0])
            {
                case "tap":
                    // Takes the first registered button of that name that is enabled and shown.
                    // Buttons share names across dialogs, so only the copy under the dialog on
                    // screen matches. With no match, the default tuple leaves click null.
                    var (_, click) = Scenes.buttons.FirstOrDefault(b => b.button.name == name && b.button.enabled && b.button.gameObject.activeInHierarchy);
                    // Falls back to the scene's named events. Throwing FormatException lets the
                    // catch below report it like a parse error.
                    if (click == null && !Scenes.events.TryGetValue(name, out click)) throw new FormatException("no button or event " + name + " to tap");
                    click();
                    break;
                case "press":
                    var pad = GameObject.Find(name);
                    if (pad == null || Scenes.hud == null) throw new FormatException("nothing called " + name + " to press");
                    // With the HUD camera at (0, 0, -10) on a 1600 by 960 screen, GasPad at (0,
                    // -360, 0) maps to (800, 120, 10).
                    var at = Scenes.hud.WorldToScreenPoint(pad.transform.position);
                    if (Application.platform == RuntimePlatform.Android) Input.touches.Add(new Touch { position = at, phase = TouchPhase.Began });
                    else
                    {
                        Input.mousePosition = at;
                        Input.SetMouseButton(true);
                    }
                    break;
                case "release":
                    // The touch is marked Ended for one frame and dropped at the frame's end. With
                    // no touches, the mouse button goes up instead.
                    if (Input.touchCount > 0) Input.touches[0] = new Touch { position = Input.touches[0].position, phase = TouchPhase.Ended };
                    else Input.SetMouseButton(false);
                    break;
                case "key":
                    // An unknown key name throws ArgumentException, which is reported below.
                    // keysDown is emptied after each frame, so a key counts for one frame only.
                    Input.keysDown.Add(Enum.Parse<KeyCode>(name));
                    break;
                case "tilt":
                    Input.acceleration = new Vector3(float.Parse(name), 0, 0);
                    break;
                case "pref":
                    PlayerPrefs.SetInt(name, int.Parse(words[2]));
                    break;
                case "wait":
                    // The frame that follows every command is the last frame of the wait. For wait
                    // 2, Frames(119) runs and then one more frame, 120 frames or two seconds at
                    // time scale 1.
                    PlayerLoop.Seconds(float.Parse(name) - 1 / 60f);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    throw new FormatException("no command " + words[0]);
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            // Only bad input is reported here; other exceptions from game scripts are not caught.
            // A failed command runs no frame.
            Console.WriteLine("can't do '" + line + "': " + e.Message);
            return;
        }
        PlayerLoop.Frame();
        // Load sets timeSinceLevelLoad to 0 at the end of the frame, so zero here marks a scene
        // loaded during that frame.
        if (Time.timeSinceLevelLoad == 0) PlayerLoop.Frame();
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevel + ", " + Time.timeSinceLevelLoad.ToString("0.00") + " s");
        foreach (var o in PlayerLoop.objects.Where(o => o.activeInHierarchy))
        {
            string what = "";
            if (o.GetComponent<Text>() is Text text) what += " \"" + text.text + "\"";
            if (o.GetComponent<Image>() is Image image) what += " sprite " + image.sprite;
            if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) what += " sprite " + sprite.sprite;
            if (o.GetComponent<Button>() is Button button) what += button.enabled ? " enabled" : " disabled";
            if (o.GetComponent<WheelCollider>() is WheelCollider w) what += $" motor {w.motorTorque} brake {w.brakeTorque} steer {w.steerAngle}";
            if (o.GetComponent<AudioSource>() is AudioSource a) what += $" sound {a.clip} pitch {a.pitch:0.00} " + (a.isPlaying ? "playing" : "silent") + (a.lastOneShot ? " last shot " + a.lastOneShot : "");
            if (o.transform.eulerAngles.sqrMagnitude > 0.01f) what += " turned " + o.transform.eulerAngles;
            if (o.GetComponent<SmoothLookAt>() is SmoothLookAt look) what += $" target {look.target} at {o.transform.position}";
            Console.WriteLine("  " + o.name + what);
        }
        // These are the GUI calls of the last frame's OnGUI, since each frame clears them before
        // OnGUI runs. A label prints its text; anything else prints its texture's name.
        foreach (var d in GUI.drawn)
            Console.WriteLine($"  drawn {d.text ?? d.texture.name} at ({d.rect.x}, {d.rect.y}) {d.color} turned {d.rotation:0.#}");
        Console.WriteLine($"  ads: Unity Ads id {Advertisement.gameId ?? "none"}, shown {Advertisement.shown}; AdMob interstitials {AdsTest.interstitialsLoaded}");
    }
}
