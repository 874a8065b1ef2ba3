using System.Collections.Generic;
using GlobalData;
using UnityEngine;
using UnityEngine.UI;
using static Player.SceneBuilder;

namespace Player
{
    /// <summary>
    /// The Game scene's UI: counters, room panels, batch timer, floating buttons and the menu screens.
    /// Its root stays inactive until the scene's controllers are awake.
    /// </summary>
    public class GameCanvas
    {
        public Transform root;
        public Text coinsText;
        public Text gemsText;
        public Transform floatingContent;
        public TrashcanPopup trashcanPopup;
        public FishermanUI fishermanUI;

        private Transform screensParent;

        public GameCanvas(Transform sceneRoot)
        {
            root = Make("Canvas", sceneRoot).transform;
            root.gameObject.SetActive(false);
            CurrencyUI currencyUI = Make<CurrencyUI>("CurrencyUI", root, 0, 9);
            coinsText = currencyUI.coinsText = MakeText("CoinsText", currencyUI.transform);
            gemsText = currencyUI.gemsText = MakeText("GemsText", currencyUI.transform);
            FloatingUIController floatingUI = Make<FloatingUIController>("FloatingUIController", root);
            floatingContent = Make("FloatingContent", floatingUI.transform, 6, 0).transform;
            Wire(floatingUI, "floatingContent", floatingContent);
            screensParent = Make("MenuController", root).transform;
            trashcanPopup = MakeScreen<TrashcanPopup>("TrashcanPopup", screensParent);
            Wire(trashcanPopup, "penguinSellCoinText", MakeText("TrashcanPriceText", trashcanPopup.transform));
        }

        public void Build()
        {
            Make<FloatingUI_UnlockableHandler>("PendingCollectiblesHandler", root).buttonId = FloatingButtonId.PendingCollectibles;
            Make<FloatingUI_UnlockableHandler>("PendingPuzzlesHandler", root).buttonId = FloatingButtonId.PendingPuzzles;
            MakeMainRoom();
            MakeReduceBatchTimer();
            MakeFishermanRoom();
            MakeScreens();
        }

        private CameraRoomUI MakeRoom(string name, CameraRoomsIndex room, bool activeByDefault)
        {
            CameraRoomUI roomUI = Make<CameraRoomUI>(name, root);
            roomUI.cameraRoomItBelongs = room;
            roomUI.activeByDefault = activeByDefault;
            roomUI.uiContents = Make(name.Replace("UI", "Contents"), roomUI.transform);
            roomUI.uiContents.SetActive(activeByDefault);
            return roomUI;
        }

        private void MakeMainRoom()
        {
            Transform contents = MakeRoom("MainRoomUI", CameraRoomsIndex.MainRoom, true).uiContents.transform;

            BatchTimer batchTimer = Make<BatchTimer>("BatchTimer", contents);
            batchTimer.batchAnimator = batchTimer.gameObject.AddComponent<Animator>();
            batchTimer.batchAnimator.AddEvent("Out_BatchTimer", "OnEndAnimationFinish", 0.3f);
            batchTimer.timerHolder = Make("TimerHolder", batchTimer.transform);
            batchTimer.timerText = MakeText("BatchTimerText", batchTimer.timerHolder.transform);
            batchTimer.timerAnimator = batchTimer.timerHolder.AddComponent<Animator>();
            batchTimer.accelerateButton = MakeButton("AccelerateButton", batchTimer.transform).OnClick(batchTimer.ShowAcceleratorPopUp);
            batchTimer.accelerateButton.gameObject.AddComponent<BatchAcceleratorUI>();
            batchTimer.accelerateButtonImage = Make("AccelerateButtonImage", batchTimer.accelerateButton.transform);
            batchTimer.tutorialHand = Make("AccelerateTutorialHand", batchTimer.transform);
            batchTimer.tutorialHand.SetActive(false);

            MakeMenuButton("StoreButton", contents, MenuScreenId.PenguinStoreUI);
            MakeMenuButton("PingudexButton", contents, MenuScreenId.PingudexUI);
            MakeMenuButton("MissionsButton", contents, MenuScreenId.MissionsUI);
            MakeMenuButton("ShopButton", contents, MenuScreenId.InAppStoreUI);
            MakeMenuButton("MenuButton", contents, MenuScreenId.MenuUI);
            MakeRoomButton("GoToFishermanButton", contents, CameraRoomsIndex.FishermanRoom);
        }

        private void MakeReduceBatchTimer()
        {
            ReduceBatchTimer reduceTimer = Make<ReduceBatchTimer>("ReduceBatchTimer", root);
            reduceTimer.cameraRoomItBelongs = CameraRoomsIndex.MainRoom;
            reduceTimer.reduceTimerAnimator = reduceTimer.gameObject.AddComponent<Animator>();
            reduceTimer.reduceTimerAnimator.AddEvent("Out_Accelerate", "OnEndAnimationFinished", 0.3f);
            reduceTimer.reduceBatchTimerButton = MakeButton("ReduceTimerButton", reduceTimer.transform).OnClick(reduceTimer.ReduceTimer).gameObject;
            reduceTimer.reduceBatchTimerButton.SetActive(false);
            reduceTimer.handTutorial = Make("ReduceTimerHand", reduceTimer.transform);
        }

        private void MakeFishermanRoom()
        {
            CameraRoomUI roomUI = MakeRoom("FishermanRoomUI", CameraRoomsIndex.FishermanRoom, false);
            Transform contents = roomUI.uiContents.transform;
            fishermanUI.roomUI = roomUI;
            fishermanUI.uiAnimator = roomUI.gameObject.AddComponent<Animator>();
            fishermanUI.fishermanRemainingTimeText = MakeText("FishermanTimeText", contents);
            fishermanUI.claimButton = MakeButton("ClaimButton", contents).OnClick(fishermanUI.TapToClaimReward).gameObject;
            fishermanUI.claimButton.SetActive(false);
            fishermanUI.duplicateButton = MakeButton("DuplicateButton", contents).OnClick(fishermanUI.DuplicateReward).gameObject;
            fishermanUI.duplicateButton.SetActive(false);
            fishermanUI.duplicateRemainingTimeText = MakeText("DuplicateTimeText", contents);
            fishermanUI.startFishingFrame = Make("StartFishingFrame", contents);
            MakeButton("StartFishingButton", fishermanUI.startFishingFrame.transform).OnClick(fishermanUI.StartFishingAction);
            MakeButton("AccelerateFishermanButton", contents).OnClick(fishermanUI.AccelerateTimer);
            fishermanUI.rewardAmountText = MakeText("RewardAmountText", contents);
            fishermanUI.rewardImage = MakeImage("RewardImage", contents);
            fishermanUI.puzzleSprite = Blank<Sprite>("puzzle_piece");
            fishermanUI.collectibleSprite = Blank<Sprite>("collectible");
            fishermanUI.coinSprite = Blank<Sprite>("coin");
            MakeSecureRewardButton("SecureCoinsButton", contents, RewardsType.Coins);
            MakeSecureRewardButton("SecureCollectibleButton", contents, RewardsType.Collectible);
            MakeSecureRewardButton("SecurePuzzleButton", contents, RewardsType.PuzzlePiece);
            MakeRoomButton("GoToMainRoomButton", contents, CameraRoomsIndex.MainRoom);
        }

        private void MakeRoomButton(string name, Transform parent, CameraRoomsIndex room)
        {
            Button button = MakeButton(name, parent);
            ChangeCameraRoomButton roomButton = button.gameObject.AddComponent<ChangeCameraRoomButton>();
            roomButton.roomToChange = room;
            button.OnClick(roomButton.ChangeRoom);
        }

        private void MakeSecureRewardButton(string name, Transform parent, RewardsType rewardType)
        {
            Button button = MakeButton(name, parent, "reward_button");
            FishermanRewardUI rewardUI = button.gameObject.AddComponent<FishermanRewardUI>();
            rewardUI.rewardButtonImage = button.image;
            rewardUI.originalSprite = button.image.sprite;
            rewardUI.askingSprite = Blank<Sprite>("reward_button_asking");
            rewardUI.rewardType = rewardType;
            button.OnClick(rewardUI.OnButtonClick);
            rewardUI.askingPriceText = MakeText(name.Replace("Button", "Price"), button.transform, "2").gameObject;
            rewardUI.gemImage = MakeImage(name.Replace("Button", "Gem"), button.transform).gameObject;
        }

        private void MakeMenuButton(string name, Transform parent, MenuScreenId screenId)
        {
            Button button = MakeButton(name, parent);
            MenuButton menuButton = button.gameObject.AddComponent<MenuButton>();
            menuButton.menuId = screenId;
            button.OnClick(menuButton.OnButtonClick);
        }

        private void MakeBackButton(string name, MenuScreen screen)
        {
            Button button = MakeButton(name, screen.transform);
            button.OnClick(button.gameObject.AddComponent<BackButton>().OnClickButton);
        }

        #region Screens

        private void MakeScreens()
        {
            MenuController menuController = screensParent.gameObject.AddComponent<MenuController>();
            menuController.screens = new List<MenuScreen>
            {
                trashcanPopup, MakeAcceleratorPopUp(), MakeIAPPopUp(), MakeMENUPopup(), MakeMissionsUI(), MakeNewFloatieUI(),
                MakeNewPinguUI(), MakePenguinStoreUI(), MakePingudexUI(), MakeSettingsUI()
            };
            PinguCardUI pinguCard = MakeScreen<PinguCardUI>("PinguCardUI", screensParent);
            MakeBackButton("PinguCardBackButton", pinguCard);
            menuController.screens.Add(pinguCard);
            MakeButton("TrashcanConfirmButton", trashcanPopup.transform).OnClick(trashcanPopup.Confirm);
            MakeButton("TrashcanCancelButton", trashcanPopup.transform).OnClick(trashcanPopup.Cancel);
        }

        private AcceleratorPopUp MakeAcceleratorPopUp()
        {
            AcceleratorPopUp popUp = MakeScreen<AcceleratorPopUp>("AcceleratorPopUp", screensParent);
            popUp.priceText = MakeText("AcceleratorPriceText", popUp.transform);
            popUp.remainingTimeText = MakeText("AcceleratorTimeText", popUp.transform);
            popUp.remainingAdsCounter = MakeText("AcceleratorAdsText", popUp.transform);
            popUp.adButton = MakeButton("AdButton", popUp.transform).OnClick(popUp.TryToAccelerateWithAd);
            popUp.gemButton = MakeButton("GemButton", popUp.transform).OnClick(popUp.AccelerateBatchWithGems);
            popUp.normalAdButton = Blank<Sprite>("ad_button");
            popUp.blockedAdButton = Blank<Sprite>("ad_button_blocked");
            popUp.normalGemButton = Blank<Sprite>("gem_button");
            popUp.blockedGemButton = Blank<Sprite>("gem_button_blocked");
            MakeButton("AcceleratorCloseButton", popUp.transform).OnClick(popUp.CloseAcceleratorPopUp);
            return popUp;
        }

        private IAPPopUp MakeIAPPopUp()
        {
            IAPPopUp popUp = MakeScreen<IAPPopUp>("IAPPopUp", screensParent);
            popUp.buttonConvertGemsButton = MakeButton("ConvertGemsButton", popUp.transform).OnClick(popUp.TurnGemsIntoCoins);
            foreach (StoreProduct product in System.Enum.GetValues(typeof(StoreProduct)))
            {
                MakeButton(product + "Button", popUp.transform).OnClick(() => popUp.BuyProduct((int)product));
            }
            MakeButton("IAPCloseButton", popUp.transform).OnClick(popUp.CloseIAPPopUp);
            return popUp;
        }

        private MENUPopup MakeMENUPopup()
        {
            MENUPopup popUp = MakeScreen<MENUPopup>("MENUPopup", screensParent);
            MakeButton("DeleteSaveButton", popUp.transform).OnClick(popUp.OnClickDeleteSavegame);
            MakeMenuButton("SettingsButton", popUp.transform, MenuScreenId.SettingsUI);
            Button closeAll = MakeButton("CloseAllButton", popUp.transform);
            closeAll.OnClick(closeAll.gameObject.AddComponent<CloseAllButton>().OnClickCloseAllButton);
            MakeButton("MenuCloseButton", popUp.transform).OnClick(popUp.CloseMENUPopUp);
            return popUp;
        }

        private MissionsUI MakeMissionsUI()
        {
            MissionsUI missions = MakeScreen<MissionsUI>("MissionsUI", screensParent);
            missions.remainingTimeText = MakeText("MissionsTimeText", missions.transform);
            missions.subMissionsCounterText = MakeText("MissionsCounterText", missions.transform);
            missions.rewardImage = MakeImage("MissionsRewardImage", missions.transform);
            missions.rewardAmountText = MakeText("MissionsRewardText", missions.transform);
            missions.claimRewardButton = MakeButton("MissionsClaimButton", missions.transform).OnClick(missions.ClaimReward);
            missions.coinSprite = Blank<Sprite>("coin");
            missions.gemSprite = Blank<Sprite>("gem");
            missions.puzzleSprite = Blank<Sprite>("puzzle_piece");
            missions.subMissionsUI = new List<SubMissionsUI>();
            for (int i = 0; i < 3; i++)
            {
                string name = "SubMission" + i;
                SubMissionsUI row = Make<SubMissionsUI>(name, missions.transform);
                row.descriptionText = MakeText(name + "Description", row.transform);
                row.counterText = MakeText(name + "Counter", row.transform);
                row.rewardAmountText = MakeText(name + "Reward", row.transform);
                row.rewardImage = MakeImage(name + "RewardImage", row.transform);
                row.claimButton = MakeButton(name + "ClaimButton", row.transform).OnClick(row.ClaimReward);
                missions.subMissionsUI.Add(row);
            }
            MakeBackButton("MissionsBackButton", missions);
            return missions;
        }

        private NewFloatieUI MakeNewFloatieUI()
        {
            NewFloatieUI floatieUI = MakeScreen<NewFloatieUI>("NewFloatieUI", screensParent);
            floatieUI.newFlotiAnimator = floatieUI.gameObject.AddComponent<Animator>();
            Wire(floatieUI, "flotiImage", MakeImage("NewFloatieImage", floatieUI.transform));
            MakeText("NewFloatieTitle", floatieUI.transform, "New floatie!");
            MakeButton("NewFloatieOkButton", floatieUI.transform).OnClick(floatieUI.OnOkButtonClick);
            return floatieUI;
        }

        private NewPinguUI MakeNewPinguUI()
        {
            NewPinguUI pinguUI = MakeScreen<NewPinguUI>("NewPinguUI", screensParent);
            pinguUI.pinguImage = MakeImage("NewPinguImage", pinguUI.transform);
            pinguUI.pinguName = MakeText("NewPinguName", pinguUI.transform);
            pinguUI.pinguDescription = MakeText("NewPinguDescription", pinguUI.transform);
            pinguUI.newPinguAnimator = pinguUI.gameObject.AddComponent<Animator>();
            pinguUI.penguinObjects = new List<NewPenguinUIObject>();
            for (int i = 0; i < 4; i++)
            {
                NewPenguinUIObject row = Make<NewPenguinUIObject>("NewPinguRow" + i, pinguUI.transform);
                row.penguinImage = MakeImage("NewPinguRow" + i + "Image", row.transform);
                row.shiningSprite = MakeImage("NewPinguRow" + i + "Shine", row.transform);
                row.unknowPinguSprite = Blank<Sprite>("unknown_pingu");
                pinguUI.penguinObjects.Add(row);
            }
            MakeButton("NewPinguCloseButton", pinguUI.transform).OnClick(pinguUI.CloseWindow);
            return pinguUI;
        }

        private PenguinStoreUI MakePenguinStoreUI()
        {
            PenguinStoreUI store = MakeScreen<PenguinStoreUI>("PenguinStoreUI", screensParent);
            var categories = new PenguinStoreCategory[4];
            for (int c = 0; c < categories.Length; c++)
            {
                categories[c] = Make<PenguinStoreCategory>("StoreCategory" + c, store.transform);
                var slots = new PenguinStoreSlot[4];
                for (int s = 0; s < slots.Length; s++)
                {
                    string name = "StoreSlot" + c + "_" + s;
                    slots[s] = Make<PenguinStoreSlot>(name, categories[c].transform);
                    Button buyButton = MakeButton(name + "BuyButton", slots[s].transform).OnClick(slots[s].OnClickBuyPenguin);
                    Wire(slots[s], "penguinImage", MakeImage(name + "Image", slots[s].transform), "penguinIdText", MakeText(name + "Id", slots[s].transform),
                        "penguinNameText", MakeText(name + "Name", slots[s].transform), "buyButtonSprite", buyButton.image, "buyButton", buyButton,
                        "buyPriceText", MakeText(name + "Price", buyButton.transform), "unknownPenguinText", MakeText(name + "Unknown", slots[s].transform, "???"),
                        "coinButtonEnabled", Blank<Sprite>("coin_button"), "coinButtonDisabled", Blank<Sprite>("coin_button_disabled"),
                        "diamondButtonEnabled", Blank<Sprite>("diamond_button"), "diamondButtonDisabled", Blank<Sprite>("diamond_button_disabled"),
                        "textEnabledColor", Color.white, "textDisabledColor", Color.black, "fullPenguinsButton", Blank<Sprite>("full_grid_button"));
                }
                Wire(categories[c], "penguinSlots", slots, "categoryTitle", MakeText("StoreCategory" + c + "Title", categories[c].transform));
            }
            Wire(store, "penguinStoreCategories", categories);
            MakeBackButton("StoreBackButton", store);
            return store;
        }

        private PingudexUI MakePingudexUI()
        {
            PingudexUI pingudex = MakeScreen<PingudexUI>("PingudexUI", screensParent);
            var slots = new PingudexSlotUI[4];
            for (int c = 0; c < slots.Length; c++)
            {
                slots[c] = Make<PingudexSlotUI>("DexCategory" + c, pingudex.transform);
                var buttons = new PingudexPinguButton[4];
                for (int p = 0; p < buttons.Length; p++)
                {
                    string name = "DexPingu" + c + "_" + p;
                    Button button = MakeButton(name, slots[c].transform);
                    buttons[p] = button.gameObject.AddComponent<PingudexPinguButton>();
                    button.OnClick(buttons[p].OnClick);
                    Wire(buttons[p], "penguinImage", MakeImage(name + "Image", buttons[p].transform), "unknownPenguinText", MakeText(name + "Unknown", buttons[p].transform, "?"));
                }
                Wire(slots[c], "penguinButtons", buttons, "categoryText", MakeText("DexCategory" + c + "Title", slots[c].transform));
            }
            Wire(pingudex, "penguinsCounterText", MakeText("DexPenguinsCounter", pingudex.transform), "completedPuzzlesCounterText", MakeText("DexPuzzlesCounter", pingudex.transform), "pinguSlots", slots);
            MakeBackButton("PingudexBackButton", pingudex);
            return pingudex;
        }

        private SettingsUI MakeSettingsUI()
        {
            SettingsUI settings = MakeScreen<SettingsUI>("SettingsUI", screensParent);
            settings.musicButton = MakeButton("MusicButton", settings.transform).OnClick(settings.ToggleMusic);
            settings.fxButton = MakeButton("FxButton", settings.transform).OnClick(settings.ToggleFX);
            settings.enabledButtonSprite = Blank<Sprite>("button_on");
            settings.disabledButtonSprite = Blank<Sprite>("button_off");
            MakeBackButton("SettingsBackButton", settings);
            return settings;
        }

        #endregion
    }
}
