public class Username
{
    // The local player's name, that ScreenName sends
    public static string Name;
}
