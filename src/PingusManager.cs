using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "DefaultPingusData", menuName = "Penguins/All Penguins")]
public class PingusDataSO : ScriptableObject
{
    public List<PenguinSO> penguins;
}

/// <summary>
/// The penguins' data, and the spawn and despawn of penguins, which the world's save data follows.
/// </summary>
public class PingusManager : Singleton<PingusManager>
{
    public PingusDataSO pingusData;

    public delegate void OnPenguinSpawnEvent(int order, SpawnType spawnType, MergeableType mergeableType);
    public event OnPenguinSpawnEvent OnPenguinSpawn;

    public PenguinSO GetPenguinDataByOrder(int order)
    {
        return pingusData.penguins.Find(x => x.order == order);
    }

    public int GetPenguinIdByOrder(int order)
    {
        return GetPenguinDataByOrder(order).id;
    }

    public List<PenguinSO> GetPenguinListByCategory(PenguinCategory category)
    {
        return pingusData.penguins.FindAll(x => x.category.categoryId == category).OrderBy(x => x.order).ToList();
    }

    public List<PenguinCategory> GetAllPenguinCategories()
    {
        return pingusData.penguins.Select(x => x.category.categoryId).Distinct().ToList();
    }

    /// <summary>
    /// The save data is updated before the event, so listeners read the new grid value.
    /// </summary>
    public void PenguinSpawned(int order, SpawnType spawnType, MergeableType mergeableType)
    {
        Singleton<GameDataManager>.Instance.GetWorldSavedData().PenguinsData.OnPenguinSpawn(order, spawnType, mergeableType);
        OnPenguinSpawn?.Invoke(order, spawnType, mergeableType);
    }

    public void PenguinDespawned(int order, DespawnType despawnType, MergeableType mergeableType)
    {
        Singleton<GameDataManager>.Instance.GetWorldSavedData().PenguinsData.OnPenguinDespawn(order, despawnType, mergeableType);
    }
}
