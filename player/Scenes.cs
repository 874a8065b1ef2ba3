/*
 * Builds the Boot, LoadingScreen and Game scenes in code. Each Build method makes an inactive
 * root, hangs named GameObjects with the game's components under it, and fills their references,
 * either directly or through Wire with field names and values. Only then does it activate the
 * root. Unity calls Awake when a component's GameObject first becomes active, so fields a
 * component reads in Awake, such as MotorScooter's collectibleInScooter, are set before it wakes.
 * BuildGame shares one GameCanvas among the world builders and registers pooled prefabs under the
 * keys that FloatieBase, MotorScooter and the floating buttons look up.
 */
using System.Collections.Generic;
using GlobalData;
using Lean.Touch;
using LoadingScreen;
using Misc.GUI;
using Papae.UnitySDK.Managers;
using UnityEngine;
using UnityEngine.UI;
using static Player.SceneBuilder;

namespace Player
{
    /// <summary>
    /// The build list: Boot, LoadingScreen and Game, made as their scenes would be, with the real components.
    /// </summary>
    public static class Scenes
    {
        public static void BuildBoot()
        {
            Transform root = MakeRoot("Boot");
            // The Image is what shows on screen; GUIFadeManager.FaderOn tweens this CanvasGroup's
            // alpha to 1 or 0 and leaves its GameObject active only after a fade in.
            CanvasGroup fader = Make<CanvasGroup>("Fader", root);
            fader.gameObject.AddComponent<Image>();
            Wire(Make<GUIFadeManager>("GUIFadeManager", root), "fader", fader);
            Make<OfflineTimeManager>("OfflineTimeManager", root);
            Make<AudioManager>("AudioManager", root).playlist = new List<AudioClip> { Blank<AudioClip>("segundaprueba") };
            Make<PurchasesInAppManager>("PurchasesInAppManager", root);
            Make<AdsController>("AdsController", root);
            Make<UnityAnalyticsManager>("UnityAnalyticsManager", root);
            Make<NotificationsManager>("NotificationsManager", root);
            root.gameObject.SetActive(true);
        }

        public static void BuildLoadingScreen()
        {
            Transform root = MakeRoot("LoadingScreen");
            CanvasGroup progressBar = Make<CanvasGroup>("LoadingProgressBar", root);
            progressBar.gameObject.AddComponent<Image>();
            Wire(Make<LoadingSceneManager>("LoadingSceneManager", root), "LoadingText", MakeText("LoadingText", root, "Loading..."), "LoadingProgressBar", progressBar);
            root.gameObject.SetActive(true);
        }

        public static void BuildGame()
        {
            Transform root = MakeRoot("Game");

            GameObject cameraObject = Make("Main Camera", root);
            // Camera.main looks the camera up by this tag.
            cameraObject.tag = "MainCamera";
            cameraObject.AddComponent<Camera>();
            // Order matters here: index 0 is MainRoomView and index 1 is FishermanRoomView,
            // because CameraMovement.ChangeRoom casts CameraRoomsIndex to an index into this
            // array. FishermanRoomView gets the same 100 argument as the Fisherman object in
            // MakeFisherman.
            Wire(cameraObject.AddComponent<CameraMovement>(), "roomPositions", new[] { Make("MainRoomView", root).transform, Make("FishermanRoomView", root, 100).transform });

            // The canvas is constructed before the world because ParticleManager and
            // MakeRecycleBin take its coin text, gem text, floating content and trashcan popup. It
            // is built only near the end, after MakeFisherman has put a FishermanUI in
            // canvas.fishermanUI.
            GameCanvas canvas = new GameCanvas(root);

            Make<PingusManager>("PingusManager", root).pingusData = Data<PingusDataSO>("PingusData");
            Make<PoolManager>("PoolManager", root).prefabPools = MakePools(root);
            Make<AudioController>("AudioController", root);
            Make<CurrencyManager>("CurrencyManager", root);
            Make<MultiplierController>("MultiplierController", root);
            UpgradesController upgrades = Make<UpgradesController>("UpgradesController", root);
            // The upgrade objects are children of the UpgradesController, and upgradeList keeps
            // them in this order: permanent, durable, then the miracle of life upgrade.
            upgrades.upgradeList = new UpgradeBase[]
            {
                MakeUpgrade<UpgradePermanent>("UpgradeCoinsBoost", upgrades.transform),
                MakeUpgrade<UpgradeDurable>("UpgradeFastScooter", upgrades.transform),
                MakeUpgrade<MiracleOfLifeUpgrade>("UpgradeMiracleOfLife", upgrades.transform)
            };
            Make<PuzzleController>("PuzzleController", root).pinguPuzzleSO = Data<PinguPuzzleSO>("Puzzles");
            Make<CollectiblesController>("CollectiblesController", root).collectibleSO = Data<CollectibleSO>("Collectibles");
            Make<MissionsManager>("MissionsManager", root).missionData = Data<MissionsData>("MissionsData");
            Make<FishermanController>("FishermanController", root).fishermanData = Data<FishermanData>("FishermanData");
            Make<BatchController>("BatchController", root).batchData = Data<BatchData>("BatchData");
            Wire(Make<ParticleManager>("ParticleManager", root), "coinsTarget", canvas.coinsText.transform, "gemsTarget", canvas.gemsText.transform, "sparkleTarget", canvas.floatingContent);
            Make<NewPenguinController>("NewPenguinController", root);

            MakeGrid(root);
            MakeScooter(root);
            MakeRecycleBin(root, canvas.trashcanPopup);
            MakeSparkles(root);
            MakeFisherman(root, canvas);
            canvas.Build();

            // GameDataManager.Start runs LoadWorldCoroutine, which reads the save and loads the
            // current world's asset reference through this AllWorlds asset, so the field is set
            // before the root activates.
            Wire(Make<GameDataManager>("GameDataManager", root), "allWorldsAssetReferences", Data<AllWorldsAssetRefSO>("AllWorlds"));
            root.gameObject.SetActive(true);
            // The UI wakes after the controllers it listens to.
            canvas.root.gameObject.SetActive(true);
        }

        /// <summary>
        /// The root is kept inactive so nothing made under it gets Awake or OnEnable until its
        /// Build method calls SetActive(true).
        /// </summary>
        private static Transform MakeRoot(string name)
        {
            GameObject root = Make(name);
            root.SetActive(false);
            return root.transform;
        }

        /// <summary>
        /// The data asset is fetched under the object's own name, so the UpgradeFastScooter object
        /// gets the UpgradeFastScooter data.
        /// </summary>
        private static T MakeUpgrade<T>(string name, Transform parent) where T : UpgradeBase
        {
            T upgrade = Make<T>(name, parent);
            upgrade.data = Data<UpgradeDataSO>(name);
            return upgrade;
        }

        #region Pools

        /// <summary>
        /// Every key here has to match a lookup elsewhere: FloatieBase.Spawn asks for
        /// PINGU_GIFTBOX_KEY or PINGU_KEY, MotorScooter spawns loaded batches from the literal
        /// MotorScooterPingu key, and each floating button stores its own key in pool_key.
        /// </summary>
        private static List<PrefabPool> MakePools(Transform root)
        {
            GameObject floatingCollectible = MakeFloatingButton(root, "PendingCollectiblesButton", FloatingButtonId.PendingCollectibles, PoolKeys.FLOATING_UI_COLLECTIBLES_KEY);
            GameObject floatingPuzzle = MakeFloatingButton(root, "PendingPuzzlesButton", FloatingButtonId.PendingPuzzles, PoolKeys.FLOATING_UI_PUZZLES_KEY);
            return new List<PrefabPool>
            {
                Pool(PoolKeys.PINGU_KEY, MakePinguPrefab<Pingu>(root, "Pingu")),
                Pool(PoolKeys.PINGU_GIFTBOX_KEY, MakePinguPrefab<PinguGiftBox>(root, "GiftBox")),
                Pool("MotorScooterPingu", MakeScooterPinguPrefab(root)),
                Pool("ReduceTimeParticle", MakeParticle(root, "ReduceTimeParticle")),
                Pool(PoolKeys.SPAWN_PARTICLE_KEY, MakeParticle(root, "SpawnParticle")),
                Pool(PoolKeys.MERGE_PARTICLE_KEY, MakeParticle(root, "MergeParticle")),
                Pool(PoolKeys.COINS_PARTICLE_UI_KEY, MakeParticle(root, "CoinParticle")),
                Pool(PoolKeys.GEM_PARTICLE_UI_KEY, MakeParticle(root, "GemParticle")),
                Pool(PoolKeys.SPARKLE_PARTICLE_UI_KEY, MakeParticle(root, "SparkleParticle")),
                Pool(PoolKeys.SPARKLE_PARTICLE_KEY, MakeSparklePrefab(root)),
                Pool(PoolKeys.FLOATING_UI_COLLECTIBLES_KEY, floatingCollectible),
                Pool(PoolKeys.FLOATING_UI_PUZZLES_KEY, floatingPuzzle)
            };
        }

        private static PrefabPool Pool(string key, GameObject prefab)
        {
            return new PrefabPool() { key = key, prefab = prefab };
        }

        /// <summary>
        /// Prefabs are kept inactive; the pools activate their instances.
        /// </summary>
        private static GameObject MakePrefab(Transform root, string name)
        {
            GameObject prefab = Make(name, root);
            prefab.SetActive(false);
            return prefab;
        }

        private static GameObject MakeParticle(Transform root, string name)
        {
            GameObject particle = MakePrefab(root, name);
            particle.AddComponent<SpriteRenderer>().sprite = Blank<Sprite>(name);
            return particle;
        }

        /// <summary>
        /// The Pingu constraint lets the gift box prefab, built with PinguGiftBox, still satisfy
        /// FloatieBase.Spawn, which calls GetComponent&lt;Pingu&gt;() and Init(order) on whatever
        /// either pool hands out.
        /// </summary>
        private static GameObject MakePinguPrefab<T>(Transform root, string name) where T : Pingu
        {
            GameObject prefab = MakePrefab(root, name);
            SpriteRenderer spriteRenderer = prefab.AddComponent<SpriteRenderer>();
            BoxCollider2D box = AddBox(prefab, PinguLayer, 0.8f);
            Rigidbody2D body = prefab.AddComponent<Rigidbody2D>();
            Animator animator = prefab.AddComponent<Animator>();
            animator.AddEvent("switch", "OnSwitchAnimationFinish", 0.2f);
            LeanSelectable selectable = prefab.AddComponent<LeanSelectable>();
            // mergeLayermask has only the MergeBaseLayer bit set, so a layer index of 8 would give
            // 1 << 8 = 256; bases and the recycle bin put their boxes on that layer.
            Wire(prefab.AddComponent<T>(), "myLeanSelectable", selectable, "collider2d", box, "rigidbody2d", body,
                "mergeLayermask", (LayerMask)(1 << MergeBaseLayer), "animator", animator, "spriteRenderer", spriteRenderer);
            return prefab;
        }

        /// <summary>
        /// No fields are wired here: MotorScooter.SpawnBatch renames, scales and places each
        /// instance and calls ScooterPingu.Init with its batch object.
        /// </summary>
        private static GameObject MakeScooterPinguPrefab(Transform root)
        {
            GameObject prefab = MakePrefab(root, "MotorScooterPingu");
            prefab.AddComponent<SpriteRenderer>();
            AddBox(prefab, 0, 0.8f);
            prefab.AddComponent<LeanSelectable>();
            prefab.AddComponent<ScooterPingu>();
            return prefab;
        }

        private static GameObject MakeSparklePrefab(Transform root)
        {
            GameObject prefab = MakePrefab(root, "Sparkle");
            prefab.AddComponent<SpriteRenderer>().sprite = Blank<Sprite>("sparkle");
            SparkleBehavior sparkle = prefab.AddComponent<SparkleBehavior>();
            sparkle.myAnimator = prefab.AddComponent<Animator>();
            sparkle.myCollider = AddBox(prefab, 0);
            sparkle.mySelectable = prefab.AddComponent<LeanSelectable>();
            return prefab;
        }

        private static GameObject MakeFloatingButton(Transform root, string name, FloatingButtonId id, string poolKey)
        {
            GameObject prefab = MakePrefab(root, name);
            prefab.AddComponent<Image>();
            Button uiButton = prefab.AddComponent<Button>();
            Animator animator = prefab.AddComponent<Animator>();
            animator.AddEvent("despawn", "OnFinishDisappear", 0.3f);
            FloatingUIButton button = prefab.AddComponent<FloatingUIButton>();
            uiButton.OnClick(button.OnClickButton);
            button.myId = id;
            // The key repeats the one MakePools registers this prefab under.
            button.pool_key = poolKey;
            // The counter text's name swaps Button for Count, so PendingPuzzlesButton gets
            // PendingPuzzlesCount.
            Wire(button, "myAnimator", animator, "counterText", MakeText(name.Replace("Button", "Count"), prefab.transform));
            return prefab;
        }

        #endregion

        #region World

        private static void MakeGrid(Transform root)
        {
            MergeGridController grid = Make<MergeGridController>("MergeGrid", root);
            // Four rows of three make 12 bases. The base index is row * 3 + i, so row 2 with i = 1
            // is Base7, and each base is stored both here and in its row's mergeBases.
            var bases = new MergeableBase[12];
            for (int row = 0; row < 4; row++)
            {
                // The last argument is 3 - 2 * row, giving 3, 1, -1 and -3 for rows 0 to 3.
                MergeRowController rowController = Make<MergeRowController>("Row" + row, grid.transform, 0, 3 - 2 * row);
                rowController.mergeBases = new MergeableBase[3];
                for (int i = 0; i < 3; i++)
                {
                    bases[row * 3 + i] = rowController.mergeBases[i] = MakeBase(row * 3 + i, rowController.transform);
                }
                rowController.UpdateSeparation(2f);
            }

            var unlockables = new UnlockableBase[6];
            for (int i = 0; i < unlockables.Length; i++)
            {
                // Unlock values double from 8: i = 0 to 5 gives 8, 16, 32, 64, 128 and 256. They
                // are attached to bases 6 to 11, the last two rows, so the first six bases get no
                // unlockable.
                unlockables[i] = new UnlockableBase() { unlockPenguinValue = 8UL << i, mergeBase = bases[6 + i] };
            }
            Wire(grid, "gridBases", bases, "unlockables", unlockables);
        }

        /// <summary>
        /// Each base gets child points named after it, for example Base4Position, Base4LeftMerge at
        /// -0.3 and Base4RightMerge at 0.3, plus an order text. FloatieBase.Init later swaps in the
        /// sprite, applies defaultColor, enables the renderer only if the save data says bought,
        /// and clears the order text.
        /// </summary>
        private static FloatieBase MakeBase(int index, Transform parent)
        {
            string name = "Base" + index;
            GameObject baseObject = Make(name, parent);
            SpriteRenderer spriteRenderer = baseObject.AddComponent<SpriteRenderer>();
            AddBox(baseObject, MergeBaseLayer);
            Animator animator = baseObject.AddComponent<Animator>();
            animator.AddEvent("merge", "FinishMerge", 0.3f);
            return Wire(baseObject.AddComponent<FloatieBase>(), "defaultColor", Color.white, "targetedColor", new Color(0.7f, 1f, 0.7f, 1f),
                "buyingColor", Color.white, "spriteRenderer", spriteRenderer, "animator", animator,
                "localBasePosition", Make(name + "Position", baseObject.transform).transform,
                "localLeftMergePosition", Make(name + "LeftMerge", baseObject.transform, -0.3f).transform,
                "localRightMergePosition", Make(name + "RightMerge", baseObject.transform, 0.3f).transform,
                "orderText", MakeText(name + "Order", baseObject.transform));
        }

        private static void MakeScooter(Transform root)
        {
            // MotorScooter.Awake subscribes to collectibleInScooter.CollectibleTapped, so that
            // field is assigned at the end of this method, before the Game root activates.
            MotorScooter scooter = Make<MotorScooter>("MotorScooter", root, -6, 6);
            GameObject collectible = Make("CollectibleInScooter", scooter.transform, -1.5f);
            collectible.AddComponent<SpriteRenderer>().sprite = Blank<Sprite>("collectible_box");
            AddBox(collectible, 0);
            collectible.AddComponent<LeanSelectable>();
            scooter.collectibleInScooter = collectible.AddComponent<CollectibleInScooter>();
        }

        private static void MakeRecycleBin(Transform root, TrashcanPopup popup)
        {
            GameObject binObject = Make("RecycleBin", root, 5, -6);
            SpriteRenderer spriteRenderer = binObject.AddComponent<SpriteRenderer>();
            // The box is on MergeBaseLayer, so the bin is caught by the same mask pingus use to
            // find bases.
            AddBox(binObject, MergeBaseLayer, 1.5f);
            LeanSelectable selectable = binObject.AddComponent<LeanSelectable>();
            // The tool tip's CanvasGroup is also handed to ToolTip as myCanvasGroup, and its text
            // sits under it.
            CanvasGroup toolTipGroup = Make<CanvasGroup>("RecycleBinToolTip", binObject.transform, 0, 1.5f);
            MakeText("RecycleBinToolTipText", toolTipGroup.transform, "Drag a penguin here to sell it");
            ToolTip toolTip = Wire(toolTipGroup.gameObject.AddComponent<ToolTip>(), "myCanvasGroup", toolTipGroup);
            RecycleBin bin = binObject.AddComponent<RecycleBin>();
            bin.defaultSprite = Blank<Sprite>("recycle_bin");
            bin.targetedSprite = Blank<Sprite>("recycle_bin_targeted");
            bin.spriteRenderer = spriteRenderer;
            // The popup is the canvas's trashcanPopup, passed in by BuildGame.
            bin.confirmDeletePopup = popup;
            bin.myLeanSelectable = selectable;
            bin.myToolTip = toolTip;
        }

        private static void MakeSparkles(Transform root)
        {
            SparklePositions positions = Make<SparklePositions>("SparklePositions", root);
            for (int i = 0; i < 4; i++)
            {
                // Four sparkle points are placed at -4 + 2.5 * i, which gives -4, -1.5, 1 and 3.5,
                // each with -8 as the second argument.
                positions.availablePositions.Add(Make("SparklePosition" + i, positions.transform, -4 + 2.5f * i, -8).transform);
            }
            Make<SparkleManager>("SparkleManager", root).mySparkleData = Data<SparkleData>("SparkleData");
        }

        private static void MakeFisherman(Transform root, GameCanvas canvas)
        {
            // The fisherman shares the 100 argument with FishermanRoomView, the view
            // CameraMovement uses for FishermanRoom.
            GameObject fisherman = Make("Fisherman", root, 100);
            Make("FishermanObject", fisherman.transform);
            Animator fishermanAnimator = fisherman.AddComponent<Animator>();
            fishermanAnimator.AddEvent("pullfishout", "OnPullOutAnimationFinish", 0.5f);
            canvas.fishermanUI = Wire(fisherman.AddComponent<FishermanUI>(), "fishermanAnimator", fishermanAnimator);
        }

        #endregion
    }
}
