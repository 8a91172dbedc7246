// The host's part, as the scenes in Unity's editor would hold it: a builder for each scene of the build
// order, made of the game's own classes with their inspector values, the buttons wired to the methods
// that the scenes' buttons call, and a plain physics step for the trucks. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Pairs each button with the action a tap on it runs; the Button itself holds no action.
    /// Program's tap searches this list in order.
    /// </summary>
    public static readonly List<(Button button, Action click)> buttons = new List<(Button, Action)>();
    /// <summary>
    /// Holds actions that tap fires by name when no shown button has that name. Level puts the coin
    /// pick-ups and the finish here.
    /// </summary>
    public static readonly Dictionary<string, Action> events = new Dictionary<string, Action>();
    public static Camera hud;

    /// <summary>
    /// The camera centres on half the screen, (800, 480) with this size. Drive becomes the physics
    /// step that opens every frame, and build indices 3 to 5 all get the same level builder.
    /// </summary>
    public static void Register()
    {
        Screen.width = 1600;
        Screen.height = 960;
        PlayerLoop.physics = Drive;
        Add(0, () => { });
        Add(1, Showroom);
        Add(2, LevelMenu);
        for (int level = 3; level <= 5; level++) Add(level, Level);
    }

    /// <summary>
    /// Each load first empties the tables the last scene filled, after PlayerLoop.Load has already
    /// dropped its objects, and then builds the new scene.
    /// </summary>
    static void Add(int index, Action build) => PlayerLoop.scenes[index] = () =>
    {
        buttons.Clear();
        events.Clear();
        hud = null;
        Console.WriteLine("scene " + index + " loaded");
        build();
    };

    /// <summary>
    /// The new object adds itself to PlayerLoop.objects. Its parent only decides whether it is
    /// shown, so a child of a hidden dialog is out of reach of tap and Find.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    static T Make<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static Button Click(string name, Action click, GameObject parent = null)
    {
        var button = Make<Button>(name, parent);
        buttons.Add((button, click));
        return button;
    }

    /// <summary>
    /// The lock marker with its info and the dialog with its OK button start hidden, so tap OK
    /// finds nothing until the dialog is shown.
    /// </summary>
    static void Showroom()
    {
        var s = Make<VehicleSelection>("VehicleSelection");
        s.GOList = Enumerable.Range(0, 3).Select(i => Make("Truck" + i)).ToArray();
        s.GOLocationSpot = Make("Spot").transform;
        s.GOLocationSpot.position = new Vector3(0, 0, 20);
        s.totalCash = Make<Text>("TotalCash");
        s.handling = Make<Text>("Handling");
        s.suspension = Make<Text>("Suspension");
        s.topSpeed = Make<Text>("TopSpeed");
        s.price = Make<Text>("Price");
        s.lockedBuses = new[] { Make("Locked", null, false) };
        s.lockedInfo = Make("LockedInfo", s.lockedBuses[0]);
        s.diaBusLocked = Make("LockedDialog", null, false);
        s.bus2Price = 500;
        s.bus3Price = 1000;
        Click("Previous", s.Show_Previous);
        Click("Next", s.Show_Next);
        Click("Unlock", s.UnlockButton);
        Click("OK", s.ButtonOK, s.diaBusLocked);
        Click("Play", s.Play);
        Click("Back", s.BackButton);
    }

    static void LevelMenu()
    {
        var menu = Make<Exc_LevelSelection>("LevelSelection");
        menu.totalLevels = 3;
        menu.loading = Make("Loading", null, false);
        menu.newImage = new Sprite { name = "unlocked" };
        menu.levels = Enumerable.Range(1, 3).Select(i =>
        {
            // Each lambda call has its own i, so Level1 opens build index 3 and Level3 opens index
            // 5.
            var button = Click("Level" + i, () => menu.OpenLevel(i + 2));
            button.enabled = false;
            button.gameObject.AddComponent<Image>().sprite = new Sprite { name = "locked" };
            return button;
        }).ToArray();
        Click("Back", menu.ButtonBack);
    }

    static void Level()
    {
        var g = Make<Exc_GamePlayScript>("GamePlay");
        g.gameTime = 60;
        g.exc = Make("Excavator");
        g.dumper = Make("Dumper");
        g.objective = Make("Objective");
        g.btn_ok = Click("OK", g.ButtonStart, g.objective).gameObject;
        g.dia_paused = Make("Paused", null, false);
        g.dia_failed = Make("Failed", null, false);
        g.dia_success = Make("Success", null, false);
        g.loading = Make("Loading", null, false);
        Click("Resume", g.Btn_Resume, g.dia_paused);
        // Each dialog gets its own Restart, Levels and Main buttons with the same names. tap
        // reaches the set under the dialog that is shown.
        foreach (var dialog in new[] { g.dia_paused, g.dia_failed, g.dia_success })
        {
            Click("Restart", g.Btn_Restart, dialog);
            Click("Levels", g.Btn_Levels, dialog);
            Click("Main", g.Btn_Main, dialog);
        }
        Click("Next", g.Btn_Next, g.dia_success);
        g.btn_paused = Click("Pause", g.Btn_Paused).gameObject;
        g.timeText = Make<Text>("Time");

        hud = Make<Camera>("HUDCamera");
        hud.transform.position = new Vector3(0, 0, -10);
        GameObject Pad(string name, float x, float y, float size)
        {
            var pad = Make(name);
            pad.transform.position = new Vector3(x, y, 0);
            pad.AddComponent<BoxCollider>().size = new Vector3(size, size, 1);
            return pad;
        }
        // Gas and brake share one place and size. When both are shown, Raycast keeps the first of
        // equal distances, which is GasPad because it was made first.
        GameObject gas = Pad("GasPad", 0, -360, 120), brake = Pad("BreakPad", 0, -360, 120), gear = Pad("GearPad", 0, -160, 100);
        GameObject horn = Pad("Horn", -680, -360, 80);
        var forward = new Sprite { name = "forward" };
        gear.AddComponent<SpriteRenderer>().sprite = forward;
        var banner = Make<AutoSetFalse>("StartBanner").gameObject;
        g.hideAll = new[] { g.btn_paused, g.timeText.gameObject, gas, brake, gear, banner };
        foreach (var o in g.hideAll) o.SetActive(false);

        // Builds three identical trucks of 2000 kg. Each has four wheel colliders as children and
        // shares the pads, the HUD camera and the horn.
        var trucks = Enumerable.Range(0, 3).Select(i =>
        {
            var truck = Make("Truck" + i);
            truck.AddComponent<Rigidbody>().mass = 2000;
            var v = truck.AddComponent<VehicleController>();
            v.wheels = Enumerable.Range(0, 4).Select(w => Make<WheelCollider>("Wheel" + w, truck).transform).ToArray();
            v.frdisks = Enumerable.Range(0, 2).Select(d => Make("Disk" + d, truck).transform).ToArray();
            v.tyre = Enumerable.Range(0, 4).Select(t => Make("Tyre" + t, truck).transform).ToArray();
            v.enginePower = 500;
            v.GasPad = gas;
            v.BreakPad = brake;
            v.GearPad = gear;
            v.gearForward = forward;
            v.gearReverse = new Sprite { name = "reverse" };
            v.hcamera = hud;
            v.hornButton = horn;
            v.hornSound = new AudioClip { name = "horn" };
            var gui = truck.AddComponent<VehicleGUI>();
            gui.arrow = new Texture2D { name = "arrow" };
            gui.tachoMeter = new Texture2D { name = "tachometer" };
            gui.TachometerSkin = new GUISkin();
            gui.offSetPos = new Vector2(150, 150);
            return truck;
        }).ToArray();
        var follow = Make<SmoothFollow>("MainCamera");
        follow.transform.position = new Vector3(0, 10, -20);
        follow.activeVehicle = trucks;
        follow.gameObject.AddComponent<SmoothLookAt>();
        // Coins and the finish are reached by name: tap Coin1 runs that coin's DeActiveCoin, and
        // tap Finish runs the success dialog.
        foreach (var name in new[] { "Coin1", "Coin2" }) events[name] = Make<Animation_Coins>(name).DeActiveCoin;
        events["Finish"] = g.Dialog_Successed;
    }

    /// <summary>The physics that Unity would run: wheels of half a metre push each truck along its heading.</summary>
    static void Drive()
    {
        // Runs first in each frame, before Update, so it applies the torques the scripts set in
        // the previous frame. Only trucks shown in the hierarchy move.
        foreach (var v in PlayerLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<VehicleController>()).Where(v => v != null))
        {
            var body = v.GetComponent<Rigidbody>();
            var wheels = v.wheels.Select(w => w.GetComponent<WheelCollider>()).ToList();
            var heading = body.transform.rotation * Vector3.forward;
            // Keeps only the part of the velocity along the heading in the ground plane; sideways
            // and vertical motion are dropped.
            float speed = body.velocity.x * heading.x + body.velocity.z * heading.z;
            // Torque over the 0.5 m radius gives force, and force over mass gives acceleration.
            // Four wheels at 500 make 2000 / 0.5 / 2000 = 2 m/s², or 1/30 m/s a frame at time
            // scale 1.
            speed += wheels.Sum(w => w.motorTorque) / 0.5f / body.mass * Time.deltaTime;
            float hold = wheels.Sum(w => w.brakeTorque) / 0.5f / body.mass * Time.deltaTime;
            // A brake hold larger than the speed stops the truck at zero rather than reversing it.
            speed = speed > 0 ? Math.Max(0, speed - hold) : Math.Min(0, speed + hold);
            body.velocity = heading * speed;
            body.transform.position += body.velocity * Time.deltaTime;
            // Metres a second over the radius give radians a second, and times 60 over 2π give
            // rpm. For example, 10 m/s is 20 rad/s, about 191 rpm.
            foreach (var w in wheels) w.rpm = speed / 0.5f * 60 / (2 * MathF.PI);
        }
    }
}
