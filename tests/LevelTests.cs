/*
 * Opens the level scene with a chosen level number and drives it through EventManager events, Host
 * taps and static fields. It then checks which panels show, how vehicles are frozen, what money
 * PlayerPrefs holds and how the terrain is painted. Each test first stores levelno and opens build
 * index 3, so the level's scripts find their level when they start. Do takes lines in Host's
 * command form.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    static void Level(int levelno)
    {
        PlayerPrefs.SetInt("levelno", levelno);
        Open(3);
    }

    /// <summary>
    /// Find sees only active objects, so a vehicle must be shown before its constraints can be
    /// read.
    /// </summary>
    static RigidbodyConstraints Constraints(string vehicle) => GameObject.Find(vehicle).GetComponent<Rigidbody>().constraints;

    [Fact]
    public void VehicleChangeShowsAndUnfreezesTheVehicleAndItsTool()
    {
        Level(1);
        Do("event VehicleChangeEvent 1");
        // Child 1 of VehicleToolControls is the Loader's tool, since Scenes.Level adds tools in
        // the order of Scenes.vehicles.
        Assert.True(Shown("Loader") && Find<UIManager>().VehicleToolControls.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(Shown("Excavator"));
        Assert.Equal("Vehicle", GameObject.Find("Loader").tag);
        Assert.Equal(RigidbodyConstraints.None, Constraints("Loader"));
    }

    [Fact]
    public void ToolControlsFreezeTheVehicleAndShowHelpTheFirstTime()
    {
        Level(1);
        Do("event VehicleChangeEvent 0", "event SwitchToolControlsEvent true");
        Assert.True(Shown("VehicleToolControls") && Shown("helpScreen"));
        Assert.False(Shown("VehicleControls"));
        Assert.Equal(RigidbodyConstraints.FreezeAll, Constraints("Excavator"));

        Do("event ShowHelpScreenEvent false", "event SwitchToolControlsEvent false");
        Assert.True(Shown("VehicleControls"));
        Assert.False(Shown("VehicleToolControls"));
        Assert.Equal(RigidbodyConstraints.None, Constraints("Excavator"));
        // The help screen appears only on the first opening of the tool controls.
        Do("event SwitchToolControlsEvent true");
        Assert.False(Shown("helpScreen"));
    }

    [Fact]
    public void LevelSevenFreezesOnlyTheZPosition()
    {
        Level(7);
        Do("event VehicleChangeEvent 2", "event SwitchToolControlsEvent true");
        // On level 7 only the Z position is frozen, rather than every axis as on level 1.
        Assert.Equal(RigidbodyConstraints.FreezePositionZ, Constraints("Truck"));
    }

    [Fact]
    public void SteeringTransmissionAndEngineEventsPlaceTheControls()
    {
        Level(1);
        Do("event SwitchSteerControlEvent SteeringTilt");
        Assert.False(Shown("SteeringWheel") || Shown("SteerButtons"));
        RectTransform brake = (RectTransform)GameObject.Find("BrakeButton").transform;
        Assert.Equal((0f, 50f), (brake.anchorMin.x, brake.anchoredPosition.x));
        Do("event SwitchSteerControlEvent SteeringWheel");
        Assert.True(Shown("SteeringWheel"));
        Assert.Equal((1f, -139.4f), (brake.anchorMax.x, brake.anchoredPosition.x));

        Do("event VehicleTransmitionTypeEvent Manual");
        Assert.True(Shown("gearBox"));
        Assert.False(Shown("HandBrakeButton"));
        Do("event VehicleTransmitionTypeEvent Automatic", "event StartEngineEvent true");
        Assert.True(Shown("HandBrakeButton") && Shown("EngineOnButton"));
        Assert.False(Shown("gearBox"));
    }

    [Fact]
    public void DialogsOpenAndCloseOnTheirEvents()
    {
        Level(1);
        // Host gives ObjectiveDialogeEvent its bool from 'true' and its text from the rest, 'Dig
        // the sand pile'.
        Do("event HowToplayDialogeEvent true", "event ObjectiveDialogeEvent true Dig the sand pile");
        Assert.True(Shown("HowToPlayDialoge") && Shown("ObjectiveDialoge"));
        Assert.Equal("Dig the sand pile", TextOf("objectiveDialogeText"));
        // An open objective dialog stops game time, and closing it restores scale 1.
        Assert.Equal(0f, Time.timeScale);
        Do("event ObjectiveDialogeEvent false");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("ObjectiveDialoge"));

        AudioSource music = Find<SoundManager>().backGroundMusicSource;
        Do("event GamePauseEvent true");
        Assert.True(Shown("PauseDialoge"));
        Assert.False(music.isPlaying);
        Do("event GamePauseEvent false");
        Assert.True(music.isPlaying);

        Do("event GameFailEvent", "event GameTimeUpEvent", "event RateUSEvent");
        Assert.True(Shown("GameFailDialoge") && Shown("TimeUpDialoge") && Shown("RateUsDialoge"));
        Do("event RateUSLikeitEvent");
        Assert.False(Shown("RateUsDialoge"));
        Do("event RateUSEvent", "event RateUSNotNowEvent");
        Assert.False(Shown("RateUsDialoge"));
    }

    [Fact]
    public void ParkingCompletesOnlyWhenTheBarReachesNineTenths()
    {
        Level(1);
        // 'wait 15' is 900 frames, long enough for the bar to settle near its 0.5 target, below
        // the nine tenths that completion needs.
        Do("event ParkingBarActiveEvent true", "event ParkingBarProgressEvent 0.5", "wait 15");
        Assert.True(Shown("parkingBar"));
        Assert.InRange(GameObject.Find("parkingFill").GetComponent<Image>().fillAmount, 0.5f, 0.6f);
        Assert.False(Shown("GameCompleteDialoge"));
        // Leaving the spot and coming back raises the event again; the bar settles at the target.
        Do("event ParkingBarProgressEvent 0", "wait 100", "event ParkingBarProgressEvent 0.5", "wait 15");
        Assert.InRange(GameObject.Find("parkingFill").GetComponent<Image>().fillAmount, 0.5f, 0.55f);
        Assert.False(Shown("GameCompleteDialoge"));
        Do("event ParkingBarProgressEvent 1", "wait 10");
        Assert.True(Shown("GameCompleteDialoge"));
        // The payouts asserted across these tests fit 100 + 20 × (level − 1): 100 for level 1, 120
        // for level 2 and 280 for level 10.
        Assert.Equal(100, PlayerPrefs.GetInt(AdsManager.Money));

        // The bar stops once parked, so the level does not complete again.
        Do("wait 20");
        Assert.Equal(0f, GameObject.Find("parkingFill").GetComponent<Image>().fillAmount);
        Assert.True(Shown("textMoney"));
    }

    [Fact]
    public void FirstCompletionPaysOnceAndTheDoubleButtonPaysAgain()
    {
        Level(2);
        Do("event GameCompleteEvent");
        Assert.True(Shown("GameCompleteDialoge") && Shown("NextLevelButton") && Shown("doubleMoney"));
        Assert.Equal("120钞票", TextOf("textMoney"));
        Assert.Equal(120, PlayerPrefs.GetInt(AdsManager.Money));
        // The two taps double the stored 120 to 240 and close the offer.
        Do("tap doubleManeyHandler", "tap getDoubleMoney");
        Assert.Equal(240, PlayerPrefs.GetInt(AdsManager.Money));
        Assert.False(Shown("doubleMoney") || Shown("popManeyPanel"));

        // After Load(3), completing again leaves the money at 240 and hides both the money label
        // and the double button.
        Load(3);
        Do("event GameCompleteEvent");
        Assert.Equal(240, PlayerPrefs.GetInt(AdsManager.Money));
        Assert.False(Shown("textMoney") || Shown("doubleMoney"));
    }

    [Fact]
    public void LastLevelHasNoNextButtonAndAdsOffNoDoubleButton()
    {
        // ggType 0 is set before the level opens, and with it no double button is shown.
        AdsManager.ggType = 0;
        Level(10);
        Do("event GameCompleteEvent");
        Assert.Equal(280, PlayerPrefs.GetInt(AdsManager.Money));
        Assert.False(Shown("NextLevelButton") || Shown("doubleMoney"));
    }

    [Fact]
    public void DiggingPaintsTheCraterAndQuittingRestoresTheTerrain()
    {
        Level(1);
        TerrainData terrain = Terrain.activeTerrain.terrainData;
        // hitPoint 50,0,25 on the 100 by 100 terrain falls on map column 16 (50/100 × 32) and row
        // 8 (25/100 × 32), which is where dug is checked. Row 24 staying clear shows that the z
        // coordinate picks the row.
        Do("set ExcavatorDiging.hitPoint 50,0,25", "set ExcavatorDiging.isdigg true");
        Assert.True(Host.Crater(terrain) > 0);
        float[,,] dug = terrain.GetAlphamaps(0, 0, 32, 32);
        Assert.True(dug[8, 16, 1] > 0.9f && dug[8, 16, 0] < 0.1f);
        Assert.Equal(0f, dug[24, 16, 1]);

        // A hit past the edge paints at the edge.
        Do("set ExcavatorDiging.hitPoint 500,0,-50");
        Assert.True(terrain.GetAlphamaps(28, 4, 1, 1)[0, 0, 1] > 0);
        // Once digging stops, 'wait 0.1' (6 frames) lets the last paint land, and another 6 frames
        // change nothing.
        Do("set ExcavatorDiging.isdigg false", "wait 0.1");
        float crater = Host.Crater(terrain);
        Do("wait 0.1");
        Assert.Equal(crater, Host.Crater(terrain));

        // Quit sends OnApplicationQuit to every component, and the map must be back to all first
        // layer for Crater to read 0.
        UnityEngine.Application.Quit();
        Assert.Equal(0f, Host.Crater(terrain));
    }

    [Fact]
    public void WaterScrollsItsTexture()
    {
        Level(1);
        // 'wait 1' is 60 frames of game time.
        Do("wait 1");
        Assert.InRange(Find<WaterMovement>().water.mainTextureOffset.x, 0.25f, 0.4f);
    }
}
