/*
 * A serializable typed addressable reference that accepts only FloatiesAssetRefSO assets.
 */
using System;
using UnityEngine.AddressableAssets;

[Serializable]
public class AssetReferenceFloatiesSO : AssetReferenceT<FloatiesAssetRefSO>
{
    public AssetReferenceFloatiesSO()
    {
    }
}
