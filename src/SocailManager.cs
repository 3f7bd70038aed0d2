/// <summary>
/// The menu's sound choice: 1 is on, 0 is off.
/// </summary>
public class SocailManager
{
    public static int SOUND = 1;
}
