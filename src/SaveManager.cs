/*
 * Stores each part of the game state under its own PlayerPrefs key. Most parts are serialized to
 * JSON with JsonUtility through Load and Save. Collectibles and multipliers use Newtonsoft, and
 * flags and counters are stored as plain ints. Every loader returns a fresh default when its key
 * is missing, except LoadWorldData, which returns null. Save writes to disk immediately, while the
 * int setters take effect on disk at the next PlayerPrefs.Save.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Reads and writes the save game in PlayerPrefs. Every load gives a fresh default when nothing is saved.
/// </summary>
public class SaveManager
{
    private static SaveManager instance;
    /// <summary>
    /// Created lazily on first access and shared after that.
    /// </summary>
    public static SaveManager Instance { get { return instance ?? (instance = new SaveManager()); } }

    private const string WorldKey = "World_";
    private const string BatchKey = "CurrentBatch";
    private const string FishermanKey = "FishermanInfo";
    private const string HasUsedFishermanKey = "HasUsedFisherman";
    private const string CollectiblesKey = "Collectibles";
    private const string MissionKey = "CurrentMission";
    private const string MultipliersKey = "Multipliers";
    private const string PuzzlesKey = "Puzzles";
    private const string AccelerateHandKey = "AccelerateHandTutorial";
    private const string AccelerateTapKey = "AccelerateTapTutorial";
    private const string MusicKey = "MusicOption";
    private const string FXKey = "FXOption";
    private const string HasAccelerateKey = "HasAccelerateMotorScooter";

    /// <summary>
    /// The batch objects are kept as penguins, so their order and puzzle piece survive a load.
    /// </summary>
    [System.Serializable]
    private class BatchSave
    {
        public Batch batch;
        /// <summary>
        /// JsonUtility serializes a list by its declared element type, so the entries are stored as
        /// PenguinBatchObject to keep their own fields.
        /// </summary>
        public List<PenguinBatchObject> penguins;
    }

    #region World

    public SaveGame.WorldData LoadWorldData(int worldId)
    {
        // Each world has its own key, so world 2 is stored under "World_2".
        return Load<SaveGame.WorldData>(WorldKey + worldId, null);
    }

    public void SaveWorldData(SaveGame.WorldData worldData)
    {
        Save(WorldKey + worldData.IdWorld, worldData);
    }

    public void DeleteSaveGame()
    {
        // Clears every key, including options and tutorial flags.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    #endregion

    #region Batch

    public Batch LoadCurrentBatch()
    {
        BatchSave batchSave = Load<BatchSave>(BatchKey, null);
        if (batchSave == null) return new Batch();

        // The batch's list is rebuilt from the penguin entries on each load.
        batchSave.batch.BatchData = batchSave.penguins.Cast<BatchObject>().ToList();
        return batchSave.batch;
    }

    public void SaveCurrentBatch(Batch batch)
    {
        // Only PenguinBatchObject entries are written; any other BatchObject in the batch is not
        // saved.
        Save(BatchKey, new BatchSave() { batch = batch, penguins = batch.BatchData.OfType<PenguinBatchObject>().ToList() });
    }

    public PinguTable LoadPinguTable()
    {
        // Nothing is read; each call returns a new, empty table.
        return new PinguTable();
    }

    public bool LoadHasAccelerateMotorScooter()
    {
        // Flags are stored as 1 for true and 0 for false, with false as the default.
        return PlayerPrefs.GetInt(HasAccelerateKey, 0) == 1;
    }

    public void SaveHasAccelerateMotorScooter(bool hasAccelerated)
    {
        PlayerPrefs.SetInt(HasAccelerateKey, hasAccelerated ? 1 : 0);
    }

    public bool LoadAccelerateHandTutorial()
    {
        return PlayerPrefs.GetInt(AccelerateHandKey, 0) == 1;
    }

    public void SaveAccelerateHandTutorial(bool seen)
    {
        PlayerPrefs.SetInt(AccelerateHandKey, seen ? 1 : 0);
    }

    public int LoadAccelerateTapTutorial()
    {
        return PlayerPrefs.GetInt(AccelerateTapKey, 0);
    }

    /// <summary>
    /// Counts one more tap.
    /// </summary>
    public void SaveAccelerateTapTutorial()
    {
        // Reads the current count and adds one, so 0 becomes 1.
        PlayerPrefs.SetInt(AccelerateTapKey, LoadAccelerateTapTutorial() + 1);
    }

    #endregion

    #region Fisherman

    public FishermanInfo LoadFishermanInfo()
    {
        // A new FishermanInfo is built on every call, even when the key exists.
        return Load(FishermanKey, new FishermanInfo());
    }

    public void SaveFishermanData(FishermanInfo fishermanInfo)
    {
        Save(FishermanKey, fishermanInfo);
    }

    public bool LoadHasUsedFisherman()
    {
        return PlayerPrefs.GetInt(HasUsedFishermanKey, 0) == 1;
    }

    public void SaveHasUsedFisherman()
    {
        PlayerPrefs.SetInt(HasUsedFishermanKey, 1);
    }

    #endregion

    #region Collectibles, puzzles, missions and multipliers

    public List<Collectible> LoadCollectibles()
    {
        // A missing key parses "[]" into an empty list.
        return JsonConvert.DeserializeObject<List<Collectible>>(PlayerPrefs.GetString(CollectiblesKey, "[]"));
    }

    public void SaveCollectibles(List<Collectible> collectibles)
    {
        PlayerPrefs.SetString(CollectiblesKey, JsonConvert.SerializeObject(collectibles));
    }

    public PuzzleData LoadPuzzleData()
    {
        return Load(PuzzlesKey, new PuzzleData());
    }

    public void SavePuzzlesData(PuzzleData puzzleData)
    {
        Save(PuzzlesKey, puzzleData);
    }

    public Mission LoadCurrentMission()
    {
        return Load(MissionKey, new Mission());
    }

    public void SaveCurrentMission(Mission mission)
    {
        Save(MissionKey, mission);
    }

    public Dictionary<string, float> LoadMultipliersData()
    {
        // Newtonsoft is used here because JsonUtility does not serialize dictionaries. A missing
        // key gives an empty map.
        return JsonConvert.DeserializeObject<Dictionary<string, float>>(PlayerPrefs.GetString(MultipliersKey, "{}"));
    }

    public void SaveMultipliersData(Dictionary<string, float> multipliers)
    {
        PlayerPrefs.SetString(MultipliersKey, JsonConvert.SerializeObject(multipliers));
    }

    #endregion

    #region Options

    public bool LoadMusicOption()
    {
        // Music and effects default to on.
        return PlayerPrefs.GetInt(MusicKey, 1) == 1;
    }

    public void SaveMusicOption(bool isOn)
    {
        PlayerPrefs.SetInt(MusicKey, isOn ? 1 : 0);
    }

    public bool LoadFXOption()
    {
        return PlayerPrefs.GetInt(FXKey, 1) == 1;
    }

    public void SaveFXOption(bool isOn)
    {
        PlayerPrefs.SetInt(FXKey, isOn ? 1 : 0);
    }

    #endregion

    private T Load<T>(string key, T defaultValue)
    {
        if (!PlayerPrefs.HasKey(key)) return defaultValue;
        // Only JsonUtility is used here, so the type needs Unity-serializable fields.
        return JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));
    }

    private void Save(string key, object data)
    {
        PlayerPrefs.SetString(key, JsonUtility.ToJson(data));
        // Flushes all pending PlayerPrefs changes, including earlier SetInt calls.
        PlayerPrefs.Save();
    }
}
