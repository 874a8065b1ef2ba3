using System.Collections;
using UnityEngine;
using UnityEngine.ResourceManagement;
using SaveGame;

/// <summary>
/// Loads the saved world and its assets, and saves it (or deletes the save game) when the app pauses or quits.
/// </summary>
public class GameDataManager : Singleton<GameDataManager>
{
    public delegate void OnWorldEvent();
    public static event OnWorldEvent OnStartChangingWorld;
    public static event OnWorldEvent OnEndLoadingWorld;

    public AllWorldsAssetRefSO allWorldsAssetReferences;

    /// <summary>
    /// While set, pausing or quitting deletes the save game instead of writing it.
    /// </summary>
    public bool CanDeleteSaveGame { get; set; }

    public int CurrentWorldId { get; private set; }

    public WorldAssetRefSO CurrentWorldAssetReferences { get; private set; }

    private WorldData worldData;

    public int Diamonds
    {
        get { return GetWorldSavedData().Gems; }
        set { GetWorldSavedData().Gems = value; }
    }

    private void Start()
    {
        StartCoroutine(LoadWorldCoroutine());
    }

    /// <summary>
    /// The save is read on first use, so scripts can ask for it before the world's assets have loaded.
    /// </summary>
    public WorldData GetWorldSavedData()
    {
        if (worldData == null)
        {
            worldData = SaveManager.Instance.LoadWorldData(CurrentWorldId) ?? WorldData.FirstWorldInstance;
        }
        return worldData;
    }

    private IEnumerator LoadWorldCoroutine()
    {
        OnStartChangingWorld?.Invoke();
        CurrentWorldId = GetWorldSavedData().IdWorld;

        IAsyncOperation<WorldAssetRefSO> loadingWorld = allWorldsAssetReferences.GetWorldReferenceById(CurrentWorldId).LoadAsset<WorldAssetRefSO>();
        yield return loadingWorld;
        CurrentWorldAssetReferences = loadingWorld.Result;
        yield return CurrentWorldAssetReferences.LoadAllCoroutine();

        OnEndLoadingWorld?.Invoke();
    }

    private void SaveWorld()
    {
        if (CanDeleteSaveGame)
        {
            SaveManager.Instance.DeleteSaveGame();
            return;
        }
        SaveManager.Instance.SaveWorldData(GetWorldSavedData());
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause) SaveWorld();
    }

    private void OnApplicationQuit()
    {
        SaveWorld();
    }
}
