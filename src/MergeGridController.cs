/*
 * Keeps a list of bought, empty merge bases and spawns new mergeables on a random one. When a
 * world finishes loading, every base is set up from that world's saved room data, and default
 * entries are created from the floatie assets if none exist; the free list is then rebuilt. After
 * that, bases report when they are occupied or released to keep the list current. Each penguin
 * spawn not loaded from save compares the grid's penguin value with the unlock thresholds, shows a
 * popup for the first reached base not yet bought, and buys it once the popup has hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MergeGridController : Singleton<MergeGridController>
{
    [SerializeField]
    private MergeableBase[] gridBases;

    [SerializeField]
    private UnlockableBase[] unlockables;

    [SerializeField]
    private List<MergeableBase> availableGridBases = new List<MergeableBase>();

    // New Floatie Variables
    private NewFloatieUI newFloatieScreen;
    private MergeableBase newMergeableBase;

    // -- exposed methods

    public void SpawnInRandomBase(int order, MergeableType mergeableType)
    {
        // Needs at least one free base, which HasAvailableBase reports; Range with int bounds
        // excludes the upper one.
        int randomBase = UnityEngine.Random.Range(0, availableGridBases.Count);
        availableGridBases[randomBase].Spawn(order, SpawnType.ByCreate, mergeableType);
    }

    public bool HasAvailableBase { get => availableGridBases.Count > 0; }

    private void Awake()
    {
        // ExecuteInEditMode also runs Awake in the editor; listeners are added only in play.
        if (!Application.isPlaying) return;
        AddListeners();
    }

    private void AddListeners()
    {
        GameDataManager.OnStartChangingWorld += OnStartChangingWorld;
        GameDataManager.OnEndLoadingWorld += OnEndLoadingWorld;

        foreach (var mergeBase in gridBases)
        {
            mergeBase.OnOccuped += OnOccupedBase;
            mergeBase.OnReleased += OnReleasedBase;
        }

        Singleton<PingusManager>.Instance.OnPenguinSpawn += OnPenguinSpawn;
    }

    private void OnDestroy()
    {
        // The world's events are static, so a destroyed grid must leave them.
        GameDataManager.OnStartChangingWorld -= OnStartChangingWorld;
        GameDataManager.OnEndLoadingWorld -= OnEndLoadingWorld;
    }

    private void OnStartChangingWorld()
    {

    }

    private void OnEndLoadingWorld()
    {
        SaveGame.RoomData roomData = Singleton<GameDataManager>.Instance.GetWorldSavedData().RoomData;
        FloatiesAssetRefSO floatieSOAsset = Singleton<GameDataManager>.Instance.CurrentWorldAssetReferences.FloatiesAssets;
        // The free bases are taken again from the world just loaded.
        availableGridBases.Clear();

        // We need to check in case there is no save data
        bool generateSaveData = false;
        // With no saved bases, an array sized to the grid is filled with default entries below.
        if (roomData.mergeBases == null || roomData.mergeBases.Length == 0)
        {
            roomData.mergeBases = new SaveGame.MergeBaseData[gridBases.Length];
            generateSaveData = true;
        }

        for (int i = 0; i < gridBases.Length; i++)
        {
            if (generateSaveData)
            {
                // Floatie asset entries must line up by index with gridBases and be at least as
                // many.
                roomData.mergeBases[i] = floatieSOAsset.Floaties[i].DefaultSaveData.GetCopy();
            }

            gridBases[i].Init(floatieSOAsset.GetFloatDefaultSprite(i), roomData.mergeBases[i]);

            // A base is free when it has been bought and holds no mergeable.
            if (gridBases[i].SaveData.bought && !gridBases[i].SaveData.hasMergeable)
            {
                availableGridBases.Add(gridBases[i]);
            }
        }
    }

    private void OnOccupedBase(MergeableBase mergeBase)
    {
        availableGridBases.Remove(mergeBase);
    }

    private void OnReleasedBase(MergeableBase mergeBase)
    {
        availableGridBases.Add(mergeBase);
    }

    private void OnPenguinSpawn(int order, SpawnType spawnType, MergeableType mergeableType)
    {
        // Penguins restored from save never trigger an unlock.
        if (spawnType == SpawnType.Loaded) return;

        ulong penguinsValue = Singleton<GameDataManager>.Instance.GetWorldSavedData().PenguinsData.GridPenguinsValue;

        // find the next unlockableBase
        int unlockableBaseIndex = Array.FindIndex(unlockables, unlockable => penguinsValue >= unlockable.unlockPenguinValue && !unlockable.mergeBase.SaveData.bought);

        if (unlockableBaseIndex >= 0 && unlockableBaseIndex < unlockables.Length)
        {
            // set up new floati UI

            newMergeableBase = unlockables[unlockableBaseIndex].mergeBase;
            newFloatieScreen = (NewFloatieUI)MenuController.instance.ShowScreen(MenuScreenId.NewFloatieUI);
            newFloatieScreen.SetFloatieSprite(newMergeableBase.defaultSprite);
            newFloatieScreen.OnFinishHideAnimation += OnCloseNewFloatiePopup;

            // trackeo Floatie unlocked
            Singleton<UnityAnalyticsManager>.Instance.UnlockFloatieEvent(unlockableBaseIndex, Singleton<GameDataManager>.Instance.CurrentWorldId);
        }


    }

    private void OnCloseNewFloatiePopup()
    {
        // The null check makes the purchase happen once per popup, and the handler is removed so
        // later hides do nothing.
        if (newFloatieScreen != null)
        {
            newMergeableBase.BuyBase();
            newFloatieScreen.OnFinishHideAnimation -= OnCloseNewFloatiePopup;
            newMergeableBase = null;
            newFloatieScreen = null;
        }
    }
}
