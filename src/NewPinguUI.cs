/*
 * Menu screen that presents the newest unlocked penguin. Show picks the penguin at the highest
 * unlocked order, loads its sprite asynchronously, and fills a row of NewPenguinUIObject entries
 * with the penguins of its category. Entries after the current order are drawn as unknown. When
 * the hide animation ends, it releases the large sprite and every row sprite before the base
 * handler runs.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using UnityEngine.UI;


public class NewPinguUI : MenuScreen
{
    public Image          pinguImage;
    public Text           pinguName;
    public Text           pinguDescription;
    public List<NewPenguinUIObject> penguinObjects;
    public Animator newPinguAnimator;


    private PingusManager pinguManager;
    private PenguinSO     currentPinguSO;
    
    List<PenguinSO> pingusInCurrentCategory;
    
    private const string outAnimationKey = "Out_NewPingulingu";

    public override MenuScreenId ScreenId
    {
        get { return MenuScreenId.NewPenguin; }
    }
    
    public override void Show(float scaleTime, TransitionDirection direction = TransitionDirection.Forward)
    {
        base.Show(scaleTime, direction);

        // Fetched lazily on the first Show and reused afterwards.
        if (pinguManager == null)
            pinguManager = Singleton<PingusManager>.Instance;

        // The current penguin is always the one at the highest unlocked order in the saved world
        // data.
        currentPinguSO = pinguManager.GetPenguinDataByOrder(Singleton<GameDataManager>.Instance.GetWorldSavedData().PenguinsData.MaxUnlockedPenguinOrder);
        pingusInCurrentCategory = pinguManager.GetPenguinListByCategory(currentPinguSO.category.categoryId);
        

        SetCurrentPinguAssets();
        SetRemainingPinguAssets();
    }
    

    protected override void HandleFinishHideAnimation()
    {
        Sprite oldSprite = pinguImage.sprite;
        pinguImage.sprite = null;
        Addressables.ReleaseAsset(oldSprite);

        for (int i = 0; i < penguinObjects.Count; i++)
        {
            penguinObjects[i].ReleaseMemory();
        }
        
        base.HandleFinishHideAnimation();
    }
    
    private void SetCurrentPinguAssets()
    {
        // The sprite arrives later through OnFinishLoadingSprite. HandleFinishHideAnimation
        // releases whatever sprite pinguImage holds at that time.
        currentPinguSO.SpriteReference.LoadAsset<Sprite>().Completed += OnFinishLoadingSprite;
        pinguName.text        = currentPinguSO.penguinName;
        pinguDescription.text = "He spends a looot of time in the bathtub ♥";
    }

    private void SetRemainingPinguAssets()
    {
        for (int i = 0; i < penguinObjects.Count; i++)
        {
            // The category list must have at least as many entries as penguinObjects. With orders
            // 4, 5 and 6 and current order 5, the first two entries are shown, the second one
            // shines, and the third gets null, which shows the unknown sprite.
            PenguinSO pinguSO = pingusInCurrentCategory[i].order <= currentPinguSO.order ? pingusInCurrentCategory[i] : null;
            bool isShining = pingusInCurrentCategory[i].order == currentPinguSO.order;
            
            penguinObjects[i].SetPinguAssets(pinguSO, isShining);
        }
    }
    private void OnFinishLoadingSprite(IAsyncOperation<Sprite> myLoadedSprite)
    {
        pinguImage.sprite = myLoadedSprite.Result;
    }

    public void PlayOutroAnimation()
    {
        // Plays the outro by the animator state name held in outAnimationKey.
        newPinguAnimator.Play(outAnimationKey);
    }
    public void CloseWindow()
    {
        MenuController.instance.GoBack();
    }
}
