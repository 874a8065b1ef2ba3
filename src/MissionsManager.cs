/*
 * A scene singleton that owns the current Mission and its countdown. Start loads the saved
 * mission, and SetRemainingTime subtracts the offline seconds, resetting an expired mission before
 * it starts a coroutine that counts down once per second. MissionTimerUpdate fires on each tick
 * and MissionUpdated after every content change. Pausing saves the mission, and resuming
 * recomputes the time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionsManager : MonoBehaviour
{
    public MissionsData missionData;

    public static MissionsManager instance;

    Mission currentMission;

    public int GetMissionRemainingTime { get { return currentMission.remainingTime; } }

    public Mission CurrentMission { get { return currentMission; } }

    #region Actions Events
    public delegate void OnMissionTimerUpdate(int time);
    public event OnMissionTimerUpdate MissionTimerUpdate;

    public delegate void OnMissionUpdated();
    public event OnMissionUpdated MissionUpdated;

    #endregion

    private void Awake()
    {
        // The instance is set in Awake so that other objects can reach it from their Start.
        instance = this;
    }

    void Start()
    {
        currentMission = SaveManager.Instance.LoadCurrentMission();
        SetRemainingTime();
    }

    private void SetRemainingTime()
    {
        float secondsOffline = OfflineTimeManager.instance.GetSecondsOffline();
        // For example, 300 seconds left with 120 seconds offline gives 180.
        int remainingTime = currentMission.remainingTime - (int)secondsOffline;

        if (remainingTime <= 0)
        {
            // An expired mission that is fully done but not yet claimed is held at zero so its
            // reward can still be claimed. Returning early skips restarting the timer.
            if (currentMission.subMissions.Count > 0 && currentMission.HasFinishedAllSubMissions() && !currentMission.hasClaimedReward)
            {
                currentMission.remainingTime = 0;
                return;
            }
            else
            {
                currentMission.ResetMission(missionData);

                //Invoke event to update the view (optimization, avoid Update)
                MissionUpdated?.Invoke();
            }
        }
        else
        {
            currentMission.remainingTime = remainingTime;
        }

        // Stopping by name before starting ensures that only one countdown runs.
        StopCoroutine("MissionTimerCoroutine");
        StartCoroutine("MissionTimerCoroutine");
    }

    private IEnumerator MissionTimerCoroutine()
    {
        while (currentMission.remainingTime > 0)
        {
            yield return new WaitForSeconds(1f);

            currentMission.remainingTime--;

            //Invoke event to update the view (optimization, avoid Update)
            MissionTimerUpdate?.Invoke(currentMission.remainingTime);
        }


        // At zero, an unfinished mission is rebuilt and timed again. A finished one is left at
        // zero until ClaimMainMissionReward.
        if (!currentMission.HasFinishedAllSubMissions())
        {
            currentMission.ResetMission(missionData);

            //Invoke event to update the view (optimization, avoid Update)
            MissionUpdated?.Invoke();

            StopCoroutine("MissionTimerCoroutine");
            StartCoroutine("MissionTimerCoroutine");
        }
    }

    public void UpdateMissions(GlobalData.MissionsType missionType)
    {
        currentMission.UpdateMissions(missionType);

        //Invoke event to update the view (optimization, avoid Update)
        MissionUpdated?.Invoke();
    }

    public void ClaimMainMissionReward()
    {
        currentMission.ClaimReward();
        // The reward is paid before the reset, which overwrites rewardType and rewardAmount.
        currentMission.ResetMission(missionData);

        //Invoke event to update the view (optimization, avoid Update)
        MissionUpdated?.Invoke();

        StopCoroutine("MissionTimerCoroutine");
        StartCoroutine("MissionTimerCoroutine");
    }

    /// <summary>
    /// The index follows SetMissions' order: 0 is easy, 1 is normal and 2 is hard.
    /// </summary>
    public void ClaimSubMissionReward(int subMissionIndex)
    {
        currentMission.subMissions[subMissionIndex].ClaimReward();

        //Invoke event to update the view (optimization, avoid Update)
        MissionUpdated?.Invoke();
    }

    private void OnApplicationPause(bool pause)
    {
        // currentMission is null until Start has loaded it.
        if (currentMission == null)
        {
            return;
        }

        if (!pause)
        {
            // Resuming applies the time spent away. Pausing stores the mission through
            // SaveManager.
            SetRemainingTime();
        }
        else
        {
            SaveManager.Instance.SaveCurrentMission(currentMission);
        }
    }

    private void OnApplicationQuit()
    {
    }
}
