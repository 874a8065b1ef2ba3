/*
 * Tracks which collectibles the player owns and how many are still pending. Start loads the owned
 * list from the save, and each unlock saves the whole list again. CollectiblePending reports the
 * pending count after loading and after every unlock. Random unlocks pick from asset ids that are
 * not owned yet.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

[System.Serializable]
public class Collectible
{
    public int collectibleId;
    public bool isPending;

    public Collectible()
    {
        collectibleId = 0;
        isPending = false;
    }
}
public class CollectiblesController : MonoBehaviour
{
    public CollectibleSO collectibleSO;
    public static CollectiblesController instance; 
    /// <summary>
    /// Holds the last id picked by UnlockRandomCollectible, including -1 when none was left.
    /// </summary>
    private int CurrentCollectibleIndexDiscovered {get; set;}

    public delegate void OnCollectiblePending(int pendingCollectibles);
    public event OnCollectiblePending CollectiblePending;

    private List<Collectible> collectibles;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        collectibles = SaveManager.Instance.LoadCollectibles();
        CollectiblePending?.Invoke(GetPendingCollectibles());
    }

    private void UnlockCollectible(int collectibleIndex, bool _isPending = true)
    {
        Collectible collectible = new Collectible()
        {
            collectibleId = collectibleIndex,
            isPending = _isPending
        };

        // Each unlock updates missions, saves the whole list and then reports the new pending
        // count.
        collectibles.Add(collectible);
        MissionsManager.instance.UpdateMissions(GlobalData.MissionsType.CollectToy);
        SaveManager.Instance.SaveCollectibles(collectibles);
        CollectiblePending?.Invoke(GetPendingCollectibles());
    }

    public int GetRandomCollectibleIndex()
    {

            var allIndexes = collectibleSO.collectibles.Select(x => x.id).ToList();
            var pendingIndexes = collectibles.FindAll(x => x.isPending == true).Select(x => x.collectibleId).ToList();
            var unlockedIndexes = collectibles.Select(x => x.collectibleId).ToList();

            // Candidates are asset ids not yet in the owned list. With asset ids 1, 2, 3 and id 2
            // owned, the pick is 1 or 3; with all owned, the method returns -1.
            var allExceptUnlocked = allIndexes.Except(unlockedIndexes).ToList();
            var allExceptPending = allExceptUnlocked.Except(pendingIndexes).ToList();

            int randomIndex = -1;
            if (allExceptPending.Count > 0)
            {
                randomIndex = Random.Range(0, allExceptUnlocked.Count);
                return allExceptPending[randomIndex];
            }

            return randomIndex;
        
    }

    public void UnlockRandomCollectible()
    {
        int randomCollectible = GetRandomCollectibleIndex();
        CurrentCollectibleIndexDiscovered = randomCollectible;
        if(randomCollectible >= 0)
        {
            UnlockCollectible(randomCollectible, true);
        } 
    }

    public bool HasAllCollectibles()
    {
        // Only the counts are compared, not the ids.
        return collectibles.Count == collectibleSO.collectibles.Count;
    }

    public CollectibleData GetCollectibleData(int collectibleIndex)
    {
        // List.Find returns null when no asset entry has that id.
        return collectibleSO.collectibles.Find(x => x.id == collectibleIndex);
    }

    private int GetPendingCollectibles()
    {
        return collectibles.FindAll(x => x.isPending == true).Count;
    }

}
