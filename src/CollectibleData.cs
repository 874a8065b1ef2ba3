/*
 * Serializable description of one collectible: its id, name, description text and addressable HD
 * sprite.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

[System.Serializable]
public class CollectibleData
{
    public int id;

    public string collectibleName;
    public string collectibleDescription;
    public AssetReference spriteReferenceHD;
}
