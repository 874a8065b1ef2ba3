using System;
using UnityEngine;

/// <summary>
/// Seconds the app spent closed or in the background: from the last pause or quit to this start or resume.
/// </summary>
public class OfflineTimeManager : MonoBehaviour
{
    public static OfflineTimeManager instance;

    private const string LastTimeKey = "OfflineTimeLastTime";
    private float secondsOffline;
    private bool isSecondsOfflineSet;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Worked out at the first call after a start or resume; later calls get the same value until the next pause.
    /// </summary>
    public float GetSecondsOffline()
    {
        if (!isSecondsOfflineSet)
        {
            secondsOffline = 0;
            if (PlayerPrefs.HasKey(LastTimeKey))
            {
                DateTime lastTime = new DateTime(long.Parse(PlayerPrefs.GetString(LastTimeKey)), DateTimeKind.Utc);
                secondsOffline = Mathf.Max(0, (float)(DateTime.UtcNow - lastTime).TotalSeconds);
            }
            isSecondsOfflineSet = true;
        }
        return secondsOffline;
    }

    private void SaveLastTime()
    {
        PlayerPrefs.SetString(LastTimeKey, DateTime.UtcNow.Ticks.ToString());
        PlayerPrefs.Save();
        isSecondsOfflineSet = false;
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause) SaveLastTime();
    }

    private void OnApplicationQuit()
    {
        SaveLastTime();
    }
}
