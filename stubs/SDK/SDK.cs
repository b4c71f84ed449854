// Stand-in for the ad network's SDK: no ad is fetched; every video is reported watched to the end.
using System;
using UnityEngine;

public class SDK
{
    private static readonly SDK instance = new SDK();

    public static SDK GetInstence()
    {
        return instance;
    }

    public void ShowADVideo(Action onFinished, Action onFailed)
    {
        Debug.Log("SDK: video shown, watched to the end");
        onFinished?.Invoke();
    }
}
