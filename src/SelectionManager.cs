/// <summary>
/// The menu's saved choices, read by the gameplay scene.
/// </summary>
public class SelectionManager
{
    public static int SELECTED_WEATHER;
    public static int SELECTED_ENVIRNMENT;
    public static int SELECTED_TRAIN;
    public static int SELECTED_CART;
}
