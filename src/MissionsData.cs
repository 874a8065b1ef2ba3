/*
 * Asset data for missions: the countdown length in seconds, the sub-mission pool, the reward
 * types, and the gem range x to y.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DefaultMissionsData", menuName = "MissionsData")]
public class MissionsData : ScriptableObject
{
    public int missionsDuration;

    public List<SubMission> availableSubmissions;
    public List<GlobalData.RewardsType> availableRewards;

    public Vector2 possibleGemsRewards;
}
