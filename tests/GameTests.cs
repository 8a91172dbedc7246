// Plays the example's scenes through the stand-in's player loop and input, as a player would. The engine's
// state is static, so the tests share one class and run one at a time.
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this constructor resets all the static engine
    /// state first. It empties saved prefs, selects mouse input on the editor platform, drops
    /// touches and the held button, clears the ad game id, zeroes both ad counters and registers
    /// the scenes again.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.WindowsEditor;
        Input.touches.Clear();
        Input.SetMouseButton(false);
        Advertisement.gameId = null;
        Advertisement.shown = AdsTest.interstitialsLoaded = 0;
        Scenes.Register();
    }

    /// <summary>
    /// Loads a scene by build index and runs one frame, so assertions see the scene after its first
    /// frame rather than straight after loading.
    /// </summary>
    static void Start(int scene)
    {
        PlayerLoop.Load(scene);
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Each line is one scripted action ("tap", "press", "release", "wait seconds", "key KeyCode"),
    /// run in order through Program.Command.
    /// </summary>
    static void Play(params string[] lines)
    {
        foreach (var line in lines) Program.Command(line);
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Always reads Truck0, so only tests that keep the default truck use these helpers.
    /// </summary>
    static VehicleController Truck => Find("Truck0").GetComponent<VehicleController>();
    static float Motor(int wheel) => Truck.wheels[wheel].GetComponent<WheelCollider>().motorTorque;
    static float Brake(int wheel) => Truck.wheels[wheel].GetComponent<WheelCollider>().brakeTorque;
    /// <summary>
    /// Projects a pad's world position through the HUD camera to get its horizontal screen position
    /// in pixels.
    /// </summary>
    static float ScreenX(string pad) => Scenes.hud.WorldToScreenPoint(Find(pad).transform.position).x;

    /// <summary>
    /// From the showroom with the free default truck: open the level menu, start level one and tap
    /// OK before driving.
    /// </summary>
    static void DriveFirstLevel()
    {
        Start(1);
        Play("tap Play", "tap Level1", "tap OK");
    }

    [Fact]
    public void ShowroomBrowsesAndKeepsLockedVehiclesBack()
    {
        // With 700 saved, Truck0 is free. Previous wraps from the first truck to the last (Truck2,
        // price 1000, shown locked). RightArrow works like Next.
        PlayerPrefs.SetInt("totalScore", 700);
        Start(1);
        Assert.Equal(("700", "Free", "Truck0"), (Text("TotalCash"), Text("Price"), PlayerPrefs.GetString("SelectedTruck")));
        Play("tap Previous");
        Assert.Equal(("Truck2", "Best", "1000"), (PlayerPrefs.GetString("SelectedTruck"), Text("Handling"), Text("Price")));
        Assert.Null(Find("Truck0"));
        Assert.NotNull(Find("Locked"));
        Play("key RightArrow");
        Assert.Equal("Truck0", PlayerPrefs.GetString("SelectedTruck"));
        Assert.Null(Find("Locked"));
        Play("tap Next");
        Assert.Equal(("Truck1", "500"), (PlayerPrefs.GetString("SelectedTruck"), Text("Price")));
        // Play with the still-locked Truck1 stays in scene 1 and opens LockedDialog. The following
        // Next tap leaves the selection unchanged while the dialog is up.
        Play("tap Play", "tap Next");
        Assert.Equal((1, "Truck1"), (Application.loadedLevel, PlayerPrefs.GetString("SelectedTruck")));
        Assert.NotNull(Find("LockedDialog"));
        Play("tap OK");
        Assert.Null(Find("LockedDialog"));
    }

    [Fact]
    public void UnlockingPaysFromTheSavedScore()
    {
        // 1200 − 500 = 700 after the first Unlock. The second tap charges nothing more, and the
        // unlock is saved under Vehicle2 and survives browsing away and back.
        PlayerPrefs.SetInt("totalScore", 1200);
        Start(1);
        Play("tap Next", "tap Unlock", "tap Unlock");
        Assert.Equal((700, 1, "700"), (PlayerPrefs.GetInt("totalScore"), PlayerPrefs.GetInt("Vehicle2"), Text("TotalCash")));
        Assert.Null(Find("Locked"));
        Play("tap OK", "tap Next", "tap Previous");
        Assert.Null(Find("Locked"));
        Play("tap Play");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void ShowroomVisitsAlternateBetweenAnInterstitialAndUnityAds()
    {
        // The first visit only loads an interstitial. The second keeps that count at 1,
        // initialises ads with AdsTest.UnityAdsId and shows one.
        Start(1);
        Assert.Equal((1, null, 0), (AdsTest.interstitialsLoaded, Advertisement.gameId, Advertisement.shown));
        Start(1);
        Assert.Equal((1, AdsTest.UnityAdsId, 1), (AdsTest.interstitialsLoaded, Advertisement.gameId, Advertisement.shown));
    }

    [Fact]
    public void LevelMenuOpensTheSavedLevels()
    {
        // With a saved count of 1, the first two level buttons are enabled and Level3 is disabled
        // with the "locked" sprite. Tapping Level3 stays in scene 2.
        PlayerPrefs.SetInt("unlockedLevels", 1);
        Start(2);
        var levels = Enumerable.Range(1, 3).Select(i => Find("Level" + i).GetComponent<Button>()).ToArray();
        Assert.Equal(new[] { true, true, false }, levels.Select(b => b.enabled));
        Assert.Equal(new[] { "unlocked", "unlocked", "locked" }, levels.Select(b => b.GetComponent<Image>().sprite.name));
        Play("tap Level3");
        Assert.Equal(2, Application.loadedLevel);
        // Calls Level2's registered handler without running a frame, so Loading can be seen before
        // the next frame loads scene 4.
        Scenes.buttons.First(b => b.button.name == "Level2").click();
        Assert.NotNull(Find("Loading"));
        PlayerLoop.Frame();
        Assert.Equal(4, Application.loadedLevel);
        Start(2);
        Play("tap Back");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void MenuRules()
    {
        // A score equal to the price does not unlock: the dialog and an interstitial come instead.
        PlayerPrefs.SetInt("totalScore", 500);
        Start(1);
        Play("tap Next", "tap Unlock");
        // Two interstitials: one from opening the showroom, one from the refused unlock.
        Assert.Equal((500, 0, 2), (PlayerPrefs.GetInt("totalScore"), PlayerPrefs.GetInt("Vehicle2"), AdsTest.interstitialsLoaded));
        Assert.NotNull(Find("LockedDialog"));

        // The saved unlock count is capped at totalLevels.
        PlayerPrefs.SetInt("unlockedLevels", 7);
        // Loads without a frame so totalLevels can be set to 1 before the level menu first reads
        // it. Even with 7 saved, Level3 then stays disabled.
        PlayerLoop.Load(2);
        Find("LevelSelection").GetComponent<Exc_LevelSelection>().totalLevels = 1;
        PlayerLoop.Frame();
        Assert.False(Find("Level3").GetComponent<Button>().enabled);
    }

    [Fact]
    public void LevelCountsDownPausesEndsAndMovesOn()
    {
        // No Pause button shows until OK starts the level. While paused the Excavator is hidden
        // and the clock holds at 57. Sixty more seconds ends in Failed.
        Start(3);
        Assert.Null(Find("Pause"));
        Play("tap OK", "wait 2");
        Assert.Equal("57", Text("Time"));
        Play("tap Pause", "wait 1");
        Assert.Null(Find("Excavator"));
        Play("tap Resume");
        Assert.Equal("57", Text("Time"));
        Play("wait 60");
        Assert.NotNull(Find("Failed"));
        // Restart reloads scene 3, and Finish raises the saved count to 2 and shows Success. From
        // Pause, Levels returns to scene 1 and Main to scene 0.
        Play("tap Restart", "tap OK", "tap Finish");
        Assert.Equal((3, 2), (Application.loadedLevel, PlayerPrefs.GetInt("unlockedLevels")));
        Assert.NotNull(Find("Success"));
        Play("tap Next");
        Assert.Equal(4, Application.loadedLevel);
        Play("tap OK", "tap Pause", "tap Levels");
        Assert.Equal(1, Application.loadedLevel);
        Start(5);
        Play("tap OK", "tap Pause", "tap Main");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void MousePadsDriveTheTruck()
    {
        DriveFirstLevel();
        Assert.Equal((1460f, 1240f, 1440f), (ScreenX("GasPad"), ScreenX("BreakPad"), ScreenX("GearPad")));
        Play("press GasPad");
        // Without four-wheel drive, gas puts 300 on rear wheels 2 and 3 only. The break pad
        // reverses that torque to −300 instead of braking.
        Assert.Equal((0f, 300f, 300f), (Motor(0), Motor(2), Motor(3)));
        Play("release", "press BreakPad");
        Assert.Equal(-300f, Motor(2));
        Play("release", "press GearPad", "release");
        Assert.Equal("reverse", Find("GearPad").GetComponent<SpriteRenderer>().sprite.name);
        Play("press Horn", "release");
        Assert.Equal("horn", Truck.carIdle_audio.lastOneShot.name);
        // Pausing sets 1800 brake on all four wheels and cuts motor torque once a frame has run.
        Truck.Pause(true);
        Play("wait 1");
        Assert.Equal((1800f, 1800f, 1800f, 1800f, 0f), (Brake(0), Brake(1), Brake(2), Brake(3), Motor(2)));
        Play("key Escape");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void TouchPadsDriveTheTruck()
    {
        // Android makes the pads read touches. The same press and release commands then drive
        // through that path.
        Application.platform = RuntimePlatform.Android;
        DriveFirstLevel();
        Play("press GasPad");
        Assert.Equal(300f, Motor(2));
        Play("release");
        Assert.Equal(0f, Motor(2));
        Play("press BreakPad");
        Assert.Equal(-300f, Motor(2));
        Play("release", "press GearPad", "release");
        Assert.False(Truck.isForwardGear);
        Play("press Horn", "release");
        Assert.Equal("horn", Truck.carIdle_audio.lastOneShot.name);
    }

    [Fact]
    public void IdleSoundStartsAfterTwoSecondsAndRevsWithTheGas()
    {
        // The idle clip stays silent until 2 s have passed. Half a second of gas lifts its pitch
        // above 1.25.
        DriveFirstLevel();
        var idle = Truck.carIdle_audio;
        Assert.Equal("Car Idle", idle.clip.name);
        Assert.False(idle.isPlaying);
        Play("wait 2");
        Assert.True(idle.isPlaying);
        Play("press GasPad", "wait 0.5");
        Assert.True(idle.pitch > 1.25f);
    }

    [Fact]
    public void DashboardShowsGearSpeedAndNeedle()
    {
        DriveFirstLevel();
        // Dashboard draw slots: 1 is the needle (rotation motorRPM / 20 − 175), 2 the gear letter,
        // 4 the speed.
        Assert.Equal("N", GUI.drawn[2].text);
        Play("press GasPad", "wait 3");
        Assert.Equal(("1", "6"), (GUI.drawn[2].text, GUI.drawn[4].text));
        Assert.Equal(Truck.motorRPM / 20 - 175, GUI.drawn[1].rotation, 0.01);
        Assert.True(Truck.motorRPM > 30);
        Play("release", "press GearPad", "release");
        Assert.Equal("R", GUI.drawn[2].text);
    }

    [Fact]
    public void CamerasFollowOnlyTheSelectedTruck()
    {
        PlayerPrefs.SetString("SelectedTruck", "Truck1");
        Start(3);
        // The tuple compares through Object's implicit bool conversion: both unselected trucks are
        // absent.
        Assert.Equal((false, false), (Find("Truck0"), Find("Truck2")));
        var camera = Find("MainCamera");
        Assert.Same(Find("Truck1").transform, camera.GetComponent<SmoothLookAt>().target);
        Play("wait 3");
        Assert.Equal(9.4f, camera.transform.position.y, 0.01);
        Assert.Equal(-15.7f, camera.transform.position.z, 0.01);
    }

    [Fact]
    public void CoinsHideOnTheirEventAndTheBannerHidesItself()
    {
        Start(3);
        // Tapping Coin1 hides only that coin. The banner is still up 1.9 s after OK and gone by
        // 2.1 s.
        Play("tap Coin1");
        Assert.Equal((false, true), (Find("Coin1"), Find("Coin2")));
        Play("tap OK", "wait 1.9");
        Assert.NotNull(Find("StartBanner"));
        Play("wait 0.2");
        Assert.Null(Find("StartBanner"));
    }

    [Fact]
    public void UtilsScaleFromThe800x480ScreenAndReadTheBackKey()
    {
        // 400 and 240, half the 800x480 reference, map to 800 and 480 on the test screen.
        Assert.Equal((800f, 480f, 800f, 480f), (Utils.percX(400), Utils.percY(240), Utils.getX(400), Utils.getY(240)));
        Input.keysDown.Add(KeyCode.Escape);
        Assert.True(new Utils().isBackKeyPressed());
        Start(0);
        // After a frame has run, the Escape added before it no longer counts as pressed.
        Assert.False(new Utils().isBackKeyPressed());
    }

    [Fact]
    public void DrivingRules()
    {
        // Four-wheel drive drives the steered front wheels too.
        PlayerPrefs.SetInt("fourwheeldrive", 1);
        // Four-wheel drive adds the front wheels 0 and 1, so they get the same 300.
        DriveFirstLevel();
        Play("press GasPad");
        Assert.Equal((300f, 300f), (Motor(0), Motor(1)));

        // A release away from the pads leaves the pedal latched; one over a pad clears both pedals.
        Input.mousePosition = Vector3.zero;
        Play("release");
        Assert.Equal(300f, Motor(2));
        Play("press BreakPad", "release");
        Assert.Equal((0f, 0f), (Motor(2), Brake(2)));

        // Gas at speed after going in reverse brakes for a frame before it drives.
        Truck.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -4);
        Play("press GasPad");
        Assert.Equal((10f, 0f), (Brake(2), Motor(2)));
        Play("wait 0.1");
        Assert.Equal((0f, 300f), (Brake(2), Motor(2)));
    }
}
