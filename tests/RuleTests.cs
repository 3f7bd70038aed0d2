/*
 * Checks the branches the job tests depend on: level unlocking and the ticked level, free mode,
 * the station's speed limit, doors that wait for every passenger, snow tied to the environment,
 * sound restore and the green materials. Each test starts from Reset, directly or through a Game
 * helper, because the scenes keep saved and static state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void FinishedLevelsOpenUnderTheMenusKeysAndTheHighestIsTicked()
    {
        Level(0);
        // Each NextLevelBtn saves the next level's key (levelTwo, then levelThere), and after the
        // wait the next route is active.
        Do("click GameplayController.NextLevelBtn", "wait 1.5");
        Assert.Equal(1, PlayerPrefs.GetInt("levelTwo"));
        Assert.True(Find<RouteController>().Routes[1].activeSelf);
        Do("click GameplayController.NextLevelBtn", "wait 1.5");
        Assert.Equal(1, PlayerPrefs.GetInt("levelThere"));
        Do("click GameplayController.HomeBtn");
        var toggles = Find<LevelLockManager>().buttons.Select(b => b.GetComponent<Toggle>()).ToArray();
        // After two levels are finished, buttons 0 to 2 are interactable, and only 2, the highest
        // open level, is ticked.
        Assert.Equal(new[] { 0, 1, 2 }, Enumerable.Range(0, 10).Where(i => toggles[i].interactable));
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(i => toggles[i].isOn));
    }

    [Fact]
    public void FreeModeGoesStraightToLoadingAndPastTheLastLevelNothingIsTicked()
    {
        Reset();
        PlayerPrefs.SetInt("FreeMode", 1);
        // currentLevel 10 is past the ten buttons, so none is ticked; with FreeMode set, Go opens
        // loading directly.
        PlayerPositionManager.currentLevel = 10;
        Open("MainMenu");
        Assert.DoesNotContain(Find<LevelLockManager>().buttons, b => b.GetComponent<Toggle>().isOn);
        Do("click LevelLockManager.GoBtnClick");
        Assert.Equal("loading", Engine.loadedScene);
    }

    [Fact]
    public void ATrainAboveTenRunsPastTheStationAndFails()
    {
        // At speed 11 the train misses the stop: the station never finishes, its camera stays off
        // and the level fails.
        Drive(11);
        Assert.False(Station.Done);
        Assert.False(Station.MyCam.activeSelf);
        Assert.True(Manager.levelFailedMenu.activeSelf);
    }

    [Fact]
    public void TheStationDoorWaitsForEveryPassengerAndPaysOnce()
    {
        Drive(8);
        // Stopping one passenger's agent keeps it from arriving; the pay is still 700, as in the
        // full drop-off, but the door stays open and the level does not complete.
        Station.characters[2].GetComponent<NavMeshAgent>().speed = 0;
        Do("click GameplayController.DestinationDoorOpen", "wait 20");
        Assert.Equal(700, PlayerPrefs.GetInt("TotalCoins"));
        Assert.False(Station.isDoorClosed);
        Assert.False(Manager.levelCompleteMenu.activeSelf);
    }

    [Fact]
    public void ThePickDoorWaitsForEveryPassenger()
    {
        Level();
        var pick = Find<PassengerPickHandler>();
        // The same holds for pickup: with one passenger stuck, the pick camera stays on and the
        // controls are not handed over.
        pick.Characters[2].GetComponent<NavMeshAgent>().speed = 0;
        Board();
        Assert.True(pick.MyCamera.activeSelf);
        Assert.False(Gameplay.TrainControls.activeSelf);
    }

    [Fact]
    public void SnowFallsOnlyInTheSnowyEnvironment()
    {
        Reset();
        // Weather 3 alone leaves environment 0, so even the snow button shows no snow.
        Do("select weather 3");
        Open(Scenes.Level);
        Do("click EnviormentSetting.SnowFalling");
        Assert.False(Looks.Snow.activeSelf);
        Assert.NotSame(Looks.snowy, RenderSettings.skybox);
    }

    [Fact]
    public void SoundChoiceOneRestoresTheListener()
    {
        Reset();
        Do("select sound 0");
        Open(Scenes.Level);
        // A second opening with sound 1 must undo the mute from the first.
        Do("select sound 1");
        Open(Scenes.Level);
        Assert.Equal(1, AudioListener.volume);
        Assert.True(Looks.settings[1].GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void GreenEnvironmentAppliesItsMaterials()
    {
        Level();
        Do("click EnviormentSetting.RainFalling", "click EnviormentSetting.GreenEnviorment");
        Assert.False(Looks.Rain.activeSelf || RenderSettings.fog);
        Assert.Same(Looks.sunny, RenderSettings.skybox);
        var groups = new[] { Looks.Road, Looks.Ground, Looks.Trees, Looks.Wood, Looks.ParkingArea, Looks.RoadEnd, Looks.Rocks, Looks.Homes };
        var green = new[] { Looks.GreenRoad, Looks.GreenGround, Looks.GreenTrees, Looks.GreenWood, Looks.GreenParkingArea, Looks.GreenRoadEnd, Looks.GreenRocks, Looks.GreenHomes };
        // groups and green are paired by index, and only the first renderer of each group is
        // checked.
        for (int i = 0; i < groups.Length; i++) Assert.Same(green[i], groups[i][0].GetComponent<Renderer>().material);
    }
}
