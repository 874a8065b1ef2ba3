/*
 * A world asset holding an addressable reference to its floaties data. LoadAllCoroutine must run
 * to completion as a coroutine before FloatiesAssets is read; until then the property is null.
 */
using System.Collections;
using Papae.UnitySDK.Managers;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;

[CreateAssetMenu(fileName = "DefaultWorld", menuName = "Worlds/One World", order = 10)]
public class WorldAssetRefSO : ScriptableObject
{
    [SerializeField]
    private AssetReferenceFloatiesSO floatiesHD;
    public FloatiesAssetRefSO FloatiesAssets { get; private set; }
    public AssetReferenceFloatiesSO FloatiesReference => floatiesHD;
    
    public IEnumerator LoadAllCoroutine()
    {
        IAsyncOperation<FloatiesAssetRefSO> loadingFloaties = FloatiesReference.LoadAsset<FloatiesAssetRefSO>();
        // Yielding the operation suspends the coroutine until the addressable load finishes, so
        // Result is ready on the next line.
        yield return loadingFloaties;
        FloatiesAssets = loadingFloaties.Result;
    }   
    
}
