using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;

/// <summary>
/// One row of the new-penguin popup; it tracks whether its sprite came from Addressables so that
/// only loaded sprites get released.
/// </summary>
public class NewPenguinUIObject : MonoBehaviour
{

    public Image penguinImage;
    public Image shiningSprite;
    public Sprite unknowPinguSprite;
    private bool loadedPenguinSprite = false;
    public void SetPinguAssets(PenguinSO pinguSO, bool isShining)
    {
        // Reset first, because the placeholder sprite is a serialized asset and must never be
        // handed to Addressables.ReleaseAsset.
        loadedPenguinSprite = false;
        if (pinguSO == null)
        {
            penguinImage.sprite = unknowPinguSprite;
        }
        else
        {
            SetPinguSprite(pinguSO);
        }

        // The spin tweens the transform, so it is killed by that target, here and in OnDisable.
        DOTween.Kill(transform);
        shiningSprite.enabled = isShining;
        if (isShining)
        {
            // Spins a full turn every 4 seconds and loops forever; the tween stays alive until
            // it is set up again or OnDisable kills it.
            transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360)
                .SetLoops(-1)
                .SetEase(Ease.Linear);
        }
    }

    private void OnDisable()
    {
        DOTween.Kill(transform);
    }

    private void SetPinguSprite(PenguinSO pinguSO)
    {
        pinguSO.SpriteReference.LoadAsset<Sprite>().Completed += OnFinishLoadingSprite;
    }

    private void OnFinishLoadingSprite(IAsyncOperation<Sprite> myLoadedSprite)
    {
        penguinImage.sprite = myLoadedSprite.Result;
        loadedPenguinSprite = true;
    }

    /// <summary>
    /// Releases only when a load has finished, so a pending or placeholder sprite is never
    /// released.
    /// </summary>
    public void ReleaseMemory()
    {
        if (loadedPenguinSprite)
        {
            Sprite oldSprite = penguinImage.sprite;
            penguinImage.sprite = null;
            
            Addressables.ReleaseAsset(oldSprite);
        }

        loadedPenguinSprite = false;
    }
}
