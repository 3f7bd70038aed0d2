// Plain stand-in for the ad service that GameManager and GameplayController call: it shows no ad.
public static class AdInitializer
{
    public static void ShowGamePausedAdd() { }
    public static void ShowGameFaillScreenAdd() { }
    public static void ShowBackToMainMenuScreenAdd() { }
    public static void ShowGameStartedAdd() { }
}
