/*
 * A ScriptableObject listing addressable references to world assets, looked up by world id. It
 * also defines the serializable typed reference class that the list needs.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using System;

[CreateAssetMenu(fileName = "AllWorldsFile", menuName = "Worlds/AllWorldsData", order = 9)]
public class AllWorldsAssetRefSO : ScriptableObject
{
    public AssetReferenceWorldSO[] WorldsReferences;

    public AssetReferenceWorldSO GetWorldReferenceById(int worldId)
    {
        // The id is used directly as the array index, so valid ids run from 0 to length minus one;
        // any other value throws IndexOutOfRangeException.
        return WorldsReferences[worldId];
    }
}

[Serializable]
public class AssetReferenceWorldSO : AssetReferenceT<WorldAssetRefSO>
{
        public AssetReferenceWorldSO()
        {
        }
}
