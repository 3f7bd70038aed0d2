using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's own scenes as a player does, from a clean slate: the game keeps PlayerPrefs,
/// the menu's choices and the time scale between scenes.
/// </summary>
static class Game
{
    static Game() => Scenes.Register();

    public static void Reset()
    {
        PlayerPrefs.DeleteAll();
        SelectionManager.SELECTED_WEATHER = SelectionManager.SELECTED_ENVIRNMENT = 0;
        SelectionManager.SELECTED_TRAIN = SelectionManager.SELECTED_CART = 0;
        SocailManager.SOUND = 1;
        GameManager.currentCam = 4;
        Time.timeScale = 1;
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Open(string scene)
    {
        Application.LoadLevel(scene);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>Level n (from 0), started afresh: the objective panel is up.</summary>
    public static void Level(int n = 0)
    {
        Reset();
        PlayerPositionManager.currentLevel = n;
        Open(Scenes.Level);
    }

    public static void Boarded()
    {
        Level();
        Board();
    }

    /// <summary>Dismisses the objective, opens the door and waits for boarding.</summary>
    public static void Board() =>
        Do("click GameplayController.HideO", "click GameplayController.OpenDoor", "wait 12");

    public static void Drive(float speed)
    {
        Boarded();
        Do("speed " + speed, "wait 12");
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Play.Do(command);
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    public static GameManager Manager => Find<GameManager>();
    public static GameplayController Gameplay => Find<GameplayController>();
    public static DestinationHandler Station => Find<DestinationHandler>();
    public static EnviormentSetting Looks => Find<EnviormentSetting>();
}
