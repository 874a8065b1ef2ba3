/*
 * Editor-created asset that holds the full list of collectible definitions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

[CreateAssetMenu(fileName = "DefaultCollectible", menuName = "Collectibles Data")]
public class CollectibleSO : ScriptableObject
{
    [SerializeField]
    public List<CollectibleData> collectibles;
}
