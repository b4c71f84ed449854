// Stand-in for Android Native Audio's sound pool: hands out increasing ids and keeps its state, plays nothing.
using System;
using System.Collections.Generic;

public static class AndroidNativeAudio
{
    private static readonly Dictionary<int, string> files = new Dictionary<int, string>();
    private static int lastFileID;
    private static int lastStreamID;

    private static int streams;
    private static bool paused;

    public static void makePool(int maxStreams = 16)
    {
        streams = maxStreams;
    }

    public static int load(string audioFile, bool usePersistentDataPath = false, Action<int> callback = null)
    {
        files[++lastFileID] = audioFile;
        callback?.Invoke(lastFileID);
        return lastFileID;
    }

    // Answers a stream id, or 0 (the device's failure value) for a file that was never loaded.
    public static int play(int fileID, float leftVolume = 1, float rightVolume = -1, int priority = 1, int loop = 0, float rate = 1)
    {
        return files.ContainsKey(fileID) ? ++lastStreamID : 0;
    }

    public static void pauseAll()
    {
        paused = true;
    }

    public static void resumeAll()
    {
        paused = false;
    }
}
