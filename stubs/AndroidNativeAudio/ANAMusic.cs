// Stand-in for Android Native Audio's music player: keeps the pause state it is told, plays nothing.
public static class ANAMusic
{
    private static bool paused;

    public static void OnApplicationPause(bool isPaused)
    {
        paused = isPaused;
    }
}
