/*
 * Drives the game's own scenes through the Game helpers, one test per job. Each test resets state
 * or opens a scene, then sends command strings such as clicks, waits, speeds and selections. It
 * then asserts on scene objects, PlayerPrefs, Time.timeScale and the loaded scene name. Tests
 * share static game state, so most start from Reset or from a Game helper that calls it, and test
 * parallelization is turned off for the assembly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>One test for each job of ../shared/JOBS.md, in its order.</summary>
public class JobTests
{
    [Fact]
    public void LevelSelectPicksALevelAndGoesThroughLoading()
    {
        // Reset comes first because PlayerPrefs and the static menu choices carry across scenes
        // and tests; without it, a previous test's saved level or coins would change what the menu
        // shows.
        Reset();
        Open("MainMenu");
        var menu = Find<LevelLockManager>();
        Do("click LevelLockManager.backToMain");
        // The first argument is evaluated before the assignment, so this compares the old manager
        // with the one found after the click and then keeps the new one for the rest of the test.
        Assert.NotSame(menu, menu = Find<LevelLockManager>());
        // With no level saved yet, the first level button is expected to be ticked.
        Assert.True(menu.buttons[0].GetComponent<Toggle>().isOn);
        // Picking button 3 and then Go must save 3 under SelectedLevel and leave the level list
        // showing instead of the selection panel; only LevelGoBtnClick then moves on to loading.
        Do("click LevelLockManager.startLevel 3", "click LevelLockManager.GoBtnClick");
        Assert.Equal(3, PlayerPrefs.GetInt("SelectedLevel"));
        Assert.True(menu.LevelSelection.activeSelf);
        Assert.False(menu.SelectionPanel.activeSelf);
        Do("click LevelLockManager.LevelGoBtnClick");
        Assert.Equal("loading", Engine.loadedScene);
    }

    [Fact]
    public void ShopItemBoughtTakesItsPriceAndStaysBought()
    {
        Reset();
        // Worked numbers: 1200 coins before and 700 after one purchase mean this item costs 500.
        PlayerPrefs.SetInt("TotalCoins", 1200);
        Open("MainMenu");
        Do("click LockController.Purchase");
        Assert.Equal(700, PlayerPrefs.GetInt("TotalCoins"));
        // Reopening the menu and letting a moment pass checks that the purchase was stored, not
        // only shown.
        Open("MainMenu");
        Do("wait 0.1");
        Assert.False(Find<LockController>().islocked);
    }

    [Fact]
    public void LoadingShowsOneFactAndOpensTheLevel()
    {
        Reset();
        Open("loading");
        var loading = Find<LoadingManager>();
        // Exactly one of these five facts should be visible after half a second.
        var facts = new[] { loading.Fact1, loading.Fact2, loading.Fact3, loading.Fact4, loading.Fact5 };
        Do("wait 0.5");
        Assert.Single(facts, f => f.activeSelf);
        // The slider range brackets progress part way through, before the level scene replaces
        // loading about a second later.
        Assert.InRange(loading.loadingSlider.value, 0.3f, 0.8f);
        Do("wait 1");
        Assert.Equal(Scenes.Level, Engine.loadedScene);
    }

    [Fact]
    public void LevelStartUsesTheSelectedRouteAndFreezesUnderTheObjective()
    {
        Reset();
        // Coins are saved before the scene opens, so the level's coin label can be checked against
        // 900.
        PlayerPrefs.SetInt("TotalCoins", 900);
        PlayerPositionManager.currentLevel = 2;
        Open(Scenes.Level);
        var routes = Find<RouteController>().Routes;
        var crossing = routes[2].GetComponent<RouteHandler>().ActiveCrossingInfo[0];
        Assert.Equal(crossing.StartPosition.position, Gameplay.TrainEngine.transform.position);
        Assert.True(crossing.EndObject.activeSelf);
        Assert.True(crossing.CrossingObject.GetComponent<CrossingHandler>().RightTrack.activeSelf);
        // Only route 2 of the first ten routes is active, matching currentLevel 2; Range(0, 10)
        // expects at least ten routes.
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(i => routes[i].activeSelf));
        Assert.True(Gameplay.DoorHelp.activeSelf);
        Assert.True(Gameplay.Objective.activeSelf);
        Assert.False(string.IsNullOrEmpty(Gameplay.ObjectiveText.text));
        // The objective panel holds the game at time scale 0 until it is dismissed.
        Assert.Equal(0, Time.timeScale);
        Do("wait 0.1");
        Assert.Equal("900", Gameplay.CoinsText.text);

        // Dismissing the objective and the door help restores time scale 1; the objective and
        // black-out panels are checked only after a short wait, so they go away a little later.
        Do("click GameplayController.HideO", "click GameplayController.FirstTimeDoorbuttonHelpClose");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Gameplay.DoorHelp.activeSelf);
        Do("wait 0.3");
        Assert.False(Gameplay.Objective.activeSelf);
        Assert.False(Gameplay.BlackOut.activeSelf);
    }

    [Fact]
    public void BoardingTakesEveryPassengerInAndHandsOverTheControls()
    {
        Boarded();
        var pick = Find<PassengerPickHandler>();
        // Each boarded character must be parented to the train named as its ParentTrain, so it
        // moves with that train.
        Assert.All(pick.Characters, c => Assert.Equal(c.GetComponent<MoveCharacter>().ParentTrain.transform, c.transform.parent));
        Assert.False(pick.MyCamera.activeSelf);
        Assert.True(Gameplay.MainCam.activeSelf);
        Assert.True(Gameplay.TrainControls.activeSelf);
    }

    [Fact]
    public void DrivingRunsTheSavedEngineBySliderAndBrakes()
    {
        Reset();
        // Vehicle number 2 is saved before opening, so the level should enable only engine 2 and
        // connect the joint to that engine's body.
        PlayerPrefs.SetInt("MySelectedVehicleNum", 2);
        Open(Scenes.Level);
        var input = Find<TrainInput>();
        Board();
        Assert.Equal(new[] { false, false, true }, input.engine.Select(e => e.gameObject.activeSelf));
        Assert.Equal(input.engine[2], input.MyJointThing.GetComponent<ConfigurableJoint>().connectedBody);

        float from = input.engine[2].transform.position.z;
        Do("speed 8", "wait 1");
        // Worked numbers: at speed 8 for one second of waiting, the engine should move about 8
        // units along z, with half a unit allowed either way.
        Assert.InRange(input.engine[2].transform.position.z - from, 7.5f, 8.5f);
        Do("click TrainInput.ApplyBrake");
        Assert.True(input.soundcontroller.Brake.isPlaying);
        // Braking is expected to zero the speed slider and play the brake sound until the brake is
        // released.
        Assert.Equal(0, input.speedSlider.value);
        Do("click TrainInput.ReleaseBrake");
        Assert.False(input.soundcontroller.Brake.isPlaying);
    }

    [Fact]
    public void StationStopAtTenFreezesAndPlacesTheTrain()
    {
        // Speed 10 is the highest speed that still stops at the station; RuleTests drives at 11 to
        // show the run-past branch.
        Drive(10);
        Assert.True(Station.StopEngine.isKinematic);
        // The station freezes the engine's body and snaps it to the station's own train position
        // rather than where it rolled to.
        Assert.Equal(Station.TrainPos.transform.position, Gameplay.TrainEngine.transform.position);
        Assert.True(Station.MyCam.activeSelf);
        Assert.True(Station.CoinsController.activeSelf);
        Assert.True(Station.CloseDoorBtn.activeSelf);
        Assert.False(Gameplay.MainCam.activeSelf);
        Assert.False(Gameplay.TrainControls.activeSelf);
    }

    [Fact]
    public void DropOffPaysAndCompletesTheLevel()
    {
        Drive(8);
        // The wait gives the passengers time to walk to the destination before the door closes.
        Do("click GameplayController.DestinationDoorOpen", "wait 20");
        Assert.All(Station.characters, c => Assert.Equal(Station.destinationParent.transform, c.transform.parent));
        // Reset cleared the coins, so 700 here is exactly the drop-off payment.
        Assert.Equal(700, PlayerPrefs.GetInt("TotalCoins"));
        Assert.True(Station.isDoorClosed);
        Assert.True(Manager.levelCompleteMenu.activeSelf);
        // Level complete freezes time in the same way the objective panel does.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void LevelFlowPausesCrashesReplaysAndGoesHome()
    {
        Level();
        Do("click GameplayController.HideO", "click GameplayController.PauseBtn");
        Assert.True(Manager.pauseMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Do("click GameplayController.ResumeBtn");
        Assert.False(Manager.pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);

        // A crash shows the crashed screen first; after a little over four seconds, the
        // level-failed menu replaces it.
        Do("click GameManager.Crashed");
        Assert.True(Manager.crashedScreen.activeSelf);
        Do("wait 4.1");
        Assert.True(Manager.levelFailedMenu.activeSelf);
        Assert.False(Manager.crashedScreen.activeSelf);

        var before = Manager;
        Do("click GameplayController.ReplayBtn");
        // Replay reloads the level, so a new GameManager is found and its failed menu starts
        // hidden.
        Assert.NotSame(before, Manager);
        Assert.False(Manager.levelFailedMenu.activeSelf);
    }

    [Fact]
    public void CamerasSwitchViewsAndOnlyTheRearViewOrbits()
    {
        Level();
        var cam = Manager.CameraMain;
        Do("click GameManager.FrontCam");
        // The front view puts the follow camera at height 5.9 and distance 17.1 and moves the
        // first view anchor to camPositions[3]; only the rear view enables drag orbit and pinch
        // zoom.
        Assert.Equal(5.9f, cam.GetComponent<CameraFollow>().height);
        Assert.Equal(17.1f, cam.GetComponent<CameraFollow>().distance);
        Assert.Equal(Manager.camPositions[3].position, Manager.forCamra[0].transform.position);
        Assert.False(cam.GetComponent<DragMouseOrbit>().enabled);
        Do("click GameManager.RearCam");
        Assert.True(cam.GetComponent<DragMouseOrbit>().enabled && cam.GetComponent<PinchZoom>().enabled);
        Do("click GameManager.changeCameraNow");
        // changeCameraNow switches to the first inner camera and hides the main one.
        Assert.True(Manager.CameraInner[0].activeSelf);
        Assert.False(cam.activeSelf);
        Do("click GameManager.PassengerDropCamNow");
        Assert.True(Manager.destinationPassengers.activeSelf);
        // Selecting train 1 before ChangeTrain should show the blue set and hide the brown one.
        Do("select train 1", "click GameManager.ChangeTrain");
        Assert.True(Manager.db_blue.activeSelf);
        Assert.False(Manager.db_brown.activeSelf);
    }

    [Fact]
    public void StartAppliesTheMenuChoices()
    {
        Reset();
        // The choices are made before the level opens: environment 1 with weather 3 gives snow and
        // the snowy skybox, cart 1 gives red cabins, and sound 0 mutes the listener and ticks the
        // first sound toggle.
        Do("select env 1", "select weather 3", "select cart 1", "select sound 0");
        Open(Scenes.Level);
        Assert.True(Looks.Snow.activeSelf);
        Assert.Same(Looks.snowy, RenderSettings.skybox);
        Assert.All(Looks.engineCabinsLeftMeshes, c => Assert.Same(Looks.cabinRed, c.GetComponent<Renderer>().material));
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Looks.weather_subMenu[3].GetComponent<Toggle>().isOn);
        Assert.True(Looks.env_subMenu[1].GetComponent<Toggle>().isOn);
        Assert.True(Looks.settings[0].GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void LooksChangeInPlay()
    {
        Level();
        Do("click EnviormentSetting.RainFalling");
        Assert.True(Looks.Rain.activeSelf);
        Assert.True(Looks.soundController.RainFall.isPlaying);
        // Switching to desert turns the rain off and puts the desert material on the road.
        Do("click EnviormentSetting.DesertEnvironment");
        Assert.False(Looks.Rain.activeSelf);
        Assert.Same(Looks.DesertRoad, Looks.Road[0].GetComponent<Renderer>().material);
        Do("click EnviormentSetting.RustIronSteamEngine");
        Assert.True(Looks.SteamEngine.activeSelf);
        // The steam engine part's second material must share the rust-iron texture.
        Assert.Same(Looks.RustIron_Steam.GetTexture("_MainTex"), Looks.steamEnginePart.GetComponent<Renderer>().materials[1].GetTexture("_MainTex"));
        Do("click EnviormentSetting.BlueTrain");
        Assert.Same(Looks.EngineBlue, Looks.engineTrain.GetComponent<Renderer>().material);
        Assert.True(Looks.db_blue.activeSelf);
        // Orange cabins, followed by train 3 and ChangeTrain, should leave every material on the
        // first vehicle part as blueMat.
        Do("click EnviormentSetting.OrangeCabins", "select train 3", "click EnviormentSetting.ChangeTrain");
        Assert.Same(Looks.cabinOrange, Looks.engineCabinsLeftMeshes[0].GetComponent<Renderer>().material);
        Assert.All(Looks.VehicleParts[0].GetComponent<Renderer>().materials, m => Assert.Same(Looks.blueMat, m));
    }

    [Fact]
    public void RefuelShowsTheFillersForNineSeconds()
    {
        Level();
        Do("click GameplayController.HideO", "click GameManager.FillerBtnClick");
        Assert.True(Manager.filler1.activeSelf && Manager.OilfillingBar.activeSelf);
        // The fill button stays disabled while the fillers are showing.
        Assert.False(Manager.fillBtn.enabled);
        // The waits bracket nine seconds: at 8.8 the continue button is still hidden, and at 9.1
        // the fillers and the bar are gone and it shows.
        Do("wait 8.8");
        Assert.False(Manager.taptoContinueBtn.activeSelf);
        Do("wait 0.3");
        Assert.False(Manager.filler1.activeSelf || Manager.OilfillingBar.activeSelf || Manager.fillerBtn.activeSelf);
        Assert.True(Manager.taptoContinueBtn.activeSelf);
    }

    [Fact]
    public void HornPlaysAndStops()
    {
        Level();
        Do("click GameManager.Horn");
        // Horn and HornStop must keep the button audio source and the IsHornPlaying flag in step.
        Assert.True(Manager.soundController.BtnAudioSource.isPlaying && Manager.IsHornPlaying);
        Do("click GameManager.HornStop");
        Assert.False(Manager.soundController.BtnAudioSource.isPlaying || Manager.IsHornPlaying);
    }

    [Fact]
    public void HelpPopupsClose()
    {
        Level();
        Do("click GameManager.closeRaceBTN", "click GameManager.closeBrakeBTN");
        Assert.False(Manager.forRaceHelp.activeSelf || Manager.forBrakeHelp.activeSelf);
        // Closing the brake help stores 7 under ForBrakeBTN.
        Assert.Equal(7, PlayerPrefs.GetInt("ForBrakeBTN"));
        // The number after each method name is its argument: 0 hides the gameplay UI and 1 shows
        // the pre/post station scene.
        Do("click GameManager.ToggleGamePlayUI 0", "click GameManager.TogglePrePostStationAnimationScene 1");
        Assert.False(Manager.gamePlayUI.activeSelf);
        Assert.True(Manager.prePostStationAnimationScene.activeSelf);
    }

    [Fact]
    public void CrossingBarrierHidesThenShowsAsTheTrainPasses()
    {
        Boarded();
        var barrier = Find<EnableCrossCollider>();
        Assert.False(barrier.EnableCollider.activeSelf);
        // Worked numbers: at speed 8 the barrier collider is still off after 3 seconds and on by
        // 4, so the train clears it somewhere in between.
        Do("speed 8", "wait 3");
        Assert.False(barrier.EnableCollider.activeSelf);
        Do("wait 1");
        Assert.True(barrier.EnableCollider.activeSelf);
    }
}
