// Rule tests: the game's own rules that the jobs rest on, run in-process on the stand-in engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GlobalData;
using SaveGame;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Every test starts with no objects, no listeners of the world's events and an empty PlayerPrefs
    /// file in one temp folder for the whole run (set before anything reads Application.persistentDataPath).
    /// </summary>
    public abstract class RuleTest : IDisposable
    {
        /// <summary>
        /// The folder name carries the process id, so two test runs at once on one machine never
        /// share a save folder; it is computed once per process.
        /// </summary>
        static readonly string SaveDir = Path.Combine(Path.GetTempPath(), "penguin-rule-tests-" + Environment.ProcessId);

        /// <summary>
        /// Runs once, before the first RuleTest is built, so the variable is in place for every
        /// test in the process.
        /// </summary>
        static RuleTest()
        {
            Directory.CreateDirectory(SaveDir);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveDir);
            // The save folder is removed when the process exits. An IOException, such as a file
            // still held open, is swallowed so shutdown does not fail; other exception types are
            // not caught.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(SaveDir, true); } catch (IOException) { } };
        }

        /// <summary>
        /// xUnit builds a new instance for each test method, so this reset runs before every test.
        /// </summary>
        protected RuleTest()
        {
            Engine.Reset();
            // Saved keys from an earlier test, such as the offline timestamp, would otherwise leak
            // into the next one.
            PlayerPrefs.DeleteAll();
            // Scripts of an earlier test would still hear the world's static events.
            foreach (string name in new[] { "OnStartChangingWorld", "OnEndLoadingWorld" })
                typeof(GameDataManager).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// xUnit calls Dispose after each test, so the engine is cleared both before and after
        /// every test.
        /// </summary>
        public void Dispose() { Engine.Reset(); }

        /// <summary>
        /// Each call makes its own GameObject named after the component type and returns only the
        /// component.
        /// </summary>
        protected static T Add<T>() where T : Component { return new GameObject(typeof(T).Name).AddComponent<T>(); }

        /// <summary>
        /// Sums 2^order over the list, so duplicates count twice: {3, 0} gives 8 + 1 = 9, and {3,
        /// 3} gives 16.
        /// </summary>
        protected static ulong Value(IEnumerable<int> orders) { return orders.Aggregate(0UL, (s, o) => s + (1UL << o)); }

        /// <summary>PingusManager with penguins of orders 0..maxOrder (id 100+order, entry payment 10*order+1).</summary>
        protected static void Penguins(int maxOrder)
        {
            var data = ScriptableObject.CreateInstance<PingusDataSO>();
            data.penguins = new List<PenguinSO>();
            // The bound is inclusive, so Penguins(10) creates 11 entries, orders 0 through 10.
            for (int o = 0; o <= maxOrder; o++)
            {
                var p = ScriptableObject.CreateInstance<PenguinSO>();
                // With entry payment 10 * order + 1, order 3 costs 31; the batch test checks
                // prices against this formula.
                p.id = 100 + o; p.order = o; p.entryPayment = 10 * o + 1; p.category = new PenguinCategoryData();
                data.penguins.Add(p);
            }
            // Code that looks up penguins by order finds only the orders built here.
            Add<PingusManager>().pingusData = data;
        }

        /// <summary>
        /// Coins are set by replacing coinsData outright. Gems go through AddGems, and only when
        /// positive, so a gems argument of 0 makes no call.
        /// </summary>
        protected static CurrencyManager Currency(int coins, int gems)
        {
            var cm = Singleton<CurrencyManager>.Instance;
            cm.coinsData = new CoinsData { totalCoins = coins };
            if (gems > 0) cm.AddGems(gems);
            return cm;
        }

        /// <summary>
        /// Reads the saved game's diamond count, so tests can check that gem changes reach it.
        /// </summary>
        protected static int Diamonds { get { return Singleton<GameDataManager>.Instance.Diamonds; } }
    }

    public class BatchRules : RuleTest
    {
        /// <summary>
        /// Every test gets its own BatchData with a fresh, empty PenguinsConfigData.
        /// </summary>
        static BatchData NewBatchData()
        {
            var bd = ScriptableObject.CreateInstance<BatchData>();
            bd.penguinsConfigData = new PenguinsConfigData();
            return bd;
        }

        [Fact]
        public void BatchValueSplitsIntoPowersOfTwoThatFillTheSpaces()
        {
            var bd = NewBatchData();
            // Tier floor(log2(grid / 45)) + 1, at least 1 (documented: 360 -> 4, below 90 -> 1).
            Assert.Equal(new[] { 1, 1, 2, 2, 3, 4 }, new ulong[] { 0, 89, 90, 179, 180, 360 }.Select(bd.CalculateConfigIndex));
            // At grid value 0 the batch value is 5.
            Assert.Equal(5UL, bd.CalculateBatchValue(0));
            Assert.Equal(9UL, bd.CalculateBatchValue(50));   // documented: 5 + 50/5 * 0.4
            // 15 + 6 * 1.2 is 22.2; only the whole 22 comes back.
            Assert.Equal(22UL, bd.CalculateBatchValue(90));  // tier 2: 15 + 90/15 * 1.2

            // Greedy powers of two from the max order down, 9 orders at most; what is left below is dropped.
            Assert.Equal(new[] { 3, 0 }, bd.FactorizePenguinsFromValue(9, 3));
            // Each order-3 piece is worth 8, so 40 splits into five order-3 pieces.
            Assert.Equal(new[] { 3, 3, 3, 3, 3 }, bd.FactorizePenguinsFromValue(40, 3));
            // A max order of -1 still yields order-0 pieces: value 3 gives three of them.
            Assert.Equal(new[] { 0, 0, 0 }, bd.FactorizePenguinsFromValue(3, -1));
            // 1023 with max 9 takes 512 + 256 + … + 2 = 1022 in nine pieces. The 9-order limit is
            // then reached, so the last 1 is dropped.
            Assert.Equal(new[] { 9, 8, 7, 6, 5, 4, 3, 2, 1 }, bd.FactorizePenguinsFromValue(1023, 9));

            // Halving until the spaces fill, never below max-8; lists already full stay as they are.
            Assert.Equal(new[] { 0, 0, 1, 2, 0 }, bd.DistributeSpaces(new List<int> { 3, 0 }, 5, 3));
            // With 5 spaces, {3, 0} (value 9) is split into {0, 0, 1, 2, 0}, still 1 + 1 + 2 + 4 +
            // 1 = 9. With 2 spaces the list already fills them and comes back unchanged.
            Assert.Equal(new[] { 3, 0 }, bd.DistributeSpaces(new List<int> { 3, 0 }, 2, 3));
            // The floor is max - 8 = 1, so one order-9 piece halves only down to order 1: 256
            // pieces of value 2 (256 * 2 = 512). The other spaces stay empty.
            var deep = bd.DistributeSpaces(new List<int> { 9 }, 1000, 9);
            Assert.Equal(256, deep.Count);
            Assert.All(deep, o => Assert.Equal(1, o));

            // The whole pipeline keeps the batch value while the window reaches order 0.
            foreach (ulong grid in new ulong[] { 0, 50, 90, 200, 1000, 5000, 20000 })
                foreach (int spaces in new[] { 1, 5, 8, 12 })
                {
                    // Capping the max at 8 keeps the floor max - 8 at order 0, so no remainder is
                    // dropped and the value must survive exactly.
                    int max = Math.Min(bd.MaxUnlockedByGrid(grid), 8);
                    ulong value = bd.CalculateBatchValue(grid);
                    var penguins = bd.GetBatchPenguins(grid, spaces, max);
                    Assert.Equal(value, Value(penguins));
                    Assert.All(penguins, o => Assert.InRange(o, 0, max));
                    // Below this, the value is too small to fill every space with order-0 pieces.
                    // Above it, the count is the larger of the spaces and the greedy split; for
                    // example, value 9 in 1 space gives the 2 pieces {3, 0}.
                    if (value >= (ulong)spaces)
                        Assert.Equal(Math.Max(spaces, bd.FactorizePenguinsFromValue(value, max).Count), penguins.Count);
                }
        }

        [Fact]
        public void BatchesGrowWithinAKeyBatchResetOnTheNextAndClampAtTheLast()
        {
            Penguins(10);
            var saved = Singleton<GameDataManager>.Instance.GetWorldSavedData().PenguinsData;
            saved.MaxGridPenguinsValue = 200;   // batch value 41 = 32 + 8 + 1
            // The batch orders checked below stay within this unlocked maximum.
            saved.MaxUnlockedPenguinOrder = 5;
            var bd = NewBatchData();
            bd.maximumAdsToAccelerate = 3;
            // Three key batches: the first two are passed after a few batches, and the last, at
            // 1000, is never passed in this run.
            bd.keyBatches = new List<BatchKey>
            {
                new BatchKey { keyBatch = 3, initialTime = 10, timeIncrease = 5, penguinsPerBatch = 4, penguinIncrease = 0.5f },
                new BatchKey { keyBatch = 6, initialTime = 100, timeIncrease = 20, penguinsPerBatch = 6, penguinIncrease = 1f },
                new BatchKey { keyBatch = 1000, initialTime = 1000, timeIncrease = 300, penguinsPerBatch = 7, maxTime = 1500,
                               minMaxPenguinsPerBatch = new Vector2(8, 9) },
            };
            var batch = new Batch();
            var table = new PinguTable();
            // (max time, quantity, key batch, ads left) after each batch; a new Batch adds 5 s and 0.4 per batch.
            var expected = new (float time, float qty, int key, int ads)[]
            {
                (5, 5.4f, 0, -1), (10, 5.8f, 0, 3), (100, 6, 1, 3), (120, 7, 1, 3), (140, 8, 1, 3),
                (1000, 7, 2, 3), (1300, -1, 2, 3), (1500, -1, 2, 3), (1500, -1, 2, 3),
            };
            // On entering key 1, time and quantity restart from its initialTime 100 and
            // penguinsPerBatch 6, then grow by 20 and 1 each batch. Key 2 restarts at 1000 and 7,
            // grows by 300 to 1300, then stays at its maxTime 1500. Rows with quantity -1 are
            // those where the quantity is only range-checked.
            foreach (var e in expected)
            {
                batch.GenerateNewBatch(table, bd);
                Assert.Equal(e.key, batch.currentKeyBatch);
                Assert.Equal(e.time, batch.maxBatchTime, 3);
                // A new batch starts with its timer full.
                Assert.Equal(batch.maxBatchTime, batch.batchTime);
                if (e.qty >= 0) Assert.Equal(e.qty, batch.currentBatchQuantity, 3);
                else Assert.InRange(batch.currentBatchQuantity, 8f, 10f);
                Assert.Equal(e.ads, batch.currentAdsToAccelerate);
                var penguins = batch.BatchData.Cast<PenguinBatchObject>().ToList();
                // The count is the quantity rounded up (5.4 gives 6), but never below 3. Value 41
                // is 32 + 8 + 1, so it needs at least three pieces.
                Assert.Equal(Math.Max(3, (int)Math.Ceiling(batch.currentBatchQuantity)), penguins.Count);
                // However many pieces a batch has, together they are always worth 41.
                Assert.Equal(41UL, Value(penguins.Select(p => p.order)));
                Assert.All(penguins, p => Assert.Equal(10 * p.order + 1, p.penguinPrice));
            }
            // Ads: used down to 0 (never below), then -1 for one batch, then refilled.
            for (int i = 0; i < 4; i++) batch.ReduceAccelerateAds();
            // Four reductions from 3 stop at 0.
            Assert.Equal(0, batch.currentAdsToAccelerate);
            batch.GenerateNewBatch(table, bd);
            // After the ads run out, the next batch shows -1 instead of refilling.
            Assert.Equal(-1, batch.currentAdsToAccelerate);
            batch.GenerateNewBatch(table, bd);
            // The batch after that refills the ads to maximumAdsToAccelerate.
            Assert.Equal(3, batch.currentAdsToAccelerate);
        }

        [Fact]
        public void PenguinsDataFollowsCreateMergeGiftBoxAndRecycle()
        {
            Penguins(10);
            var d = new PenguinsData();
            const MergeableType C = MergeableType.Character;
            // The first order-0 creation marks the penguin as new and unlocks order 0.
            d.OnPenguinSpawn(0, SpawnType.ByCreate, C);
            Assert.True(d.isNewPenguin);
            Assert.Equal(0, d.MaxUnlockedPenguinOrder);
            d.OnPenguinSpawn(0, SpawnType.ByCreate, C);
            Assert.False(d.isNewPenguin);
            // Two order-0 penguins are worth 1 each.
            Assert.Equal(2UL, d.MaxGridPenguinsValue);
            Assert.Equal(2, d.ArrivedPenguinsCount[0]);

            // A merge moves the counts and keeps the value.
            d.OnPenguinDespawn(0, DespawnType.ByMerge, C);
            // Two order-0 penguins (1 + 1) become one order-1 penguin (2), so the grid value stays
            // 2.
            d.OnPenguinDespawn(0, DespawnType.ByMerge, C);
            d.OnPenguinSpawn(1, SpawnType.ByMerge, C);
            Assert.True(d.isNewPenguin);
            Assert.Equal(1, d.MaxUnlockedPenguinOrder);
            Assert.Equal(0, d.PenguinsCount[0]);
            Assert.Equal(1, d.PenguinsCount[1]);
            Assert.Equal(2UL, d.GridPenguinsValue);

            // A bought gift box adds its value; opening it adds the penguin count only.
            d.OnPenguinSpawn(3, SpawnType.ByCreate, MergeableType.GiftBox);
            // A bought order-3 gift box adds 8: 2 + 8 = 10.
            Assert.Equal(10UL, d.MaxGridPenguinsValue);
            Assert.Equal(1, d.BoughtPenguinsCount[3]);
            Assert.False(d.PenguinsCount.ContainsKey(3));
            // Opening the box adds the penguin to the counts without adding its value again, so
            // the value stays 10.
            d.OnPenguinSpawn(3, SpawnType.ByOpenGiftbox, C);
            Assert.Equal(1, d.PenguinsCount[3]);
            Assert.Equal(10UL, d.GridPenguinsValue);

            // Recycling lowers the grid value, never its maximum.
            d.OnPenguinDespawn(3, DespawnType.ByRecycle, C);
            // Recycling the order-3 penguin takes away its 8: 10 - 8 = 2.
            Assert.Equal(2UL, d.GridPenguinsValue);
            Assert.Equal(10UL, d.MaxGridPenguinsValue);
            Assert.Equal(1, d.SoldPenguinsCount[3]);
            Assert.Equal(0, d.PenguinsCount[3]);
            // Order 1 is already unlocked, so this creation is not new. The grid value rises to 4,
            // still below the maximum of 10.
            d.OnPenguinSpawn(1, SpawnType.ByCreate, C);
            Assert.False(d.isNewPenguin);
            Assert.Equal(10UL, d.MaxGridPenguinsValue);
            // Adding 16 gives 4 + 16 = 20, a new maximum; order 4 also becomes the highest
            // unlocked order.
            d.OnPenguinSpawn(4, SpawnType.ByCreate, C);
            Assert.True(d.isNewPenguin);
            Assert.Equal(4, d.MaxUnlockedPenguinOrder);
            Assert.Equal(20UL, d.MaxGridPenguinsValue);
            // Order 63 is the top bit of a ulong.
            Assert.Equal(1UL << 63, PenguinsData.PenguinValue(63));
        }
    }

    public class MergeRules : RuleTest
    {
        [Fact]
        public void PenguinsMergeWithTheirOwnOrderWhileANextOrderExists()
        {
            // Only orders 0 to 2 exist, so order 2 is the top order.
            Penguins(2);
            // Passes the field name "order" and the value to Wire, then hands back the component.
            Pingu Make<T>(int order) where T : Pingu { return Player.SceneBuilder.Wire(Add<T>(), "order", order); }
            Pingu low = Make<Pingu>(1), top = Make<Pingu>(2);
            Assert.True(low.CanMerge(Make<Pingu>(1)));
            // A penguin cannot merge with itself.
            Assert.False(low.CanMerge(low));
            Assert.False(low.CanMerge(top));
            // A gift box of the same order does not count as a merge partner.
            Assert.False(low.CanMerge(Make<PinguGiftBox>(1)));
            Assert.False(top.CanMerge(Make<Pingu>(2)));   // no order 3: the drag swaps them
        }
    }

    public class EconomyRules : RuleTest
    {
        [Fact]
        public void CurrencyCountersEndOnTheBalanceAfterOverlappingChanges()
        {
            var cm = Currency(1100, 0);
            var ui = Add<CurrencyUI>();
            ui.coinsText = new GameObject("CoinsText").AddComponent<UnityEngine.UI.Text>();
            ui.gemsText = new GameObject("GemsText").AddComponent<UnityEngine.UI.Text>();
            Engine.Step(0.05f);   // Start listens
            // The coin change takes 1100 - 100 = 1000.
            cm.RemoveCoins(100);   // scrambles into 1000 for 2 s
            cm.AddGems(50);
            Engine.Advance(0.25f);
            // This second removal starts while the first count is still running; the balance
            // becomes 0.
            cm.RemoveCoins(1000);   // into 0, done sooner
            cm.RemoveGems(1);   // set at once
            Engine.Advance(5f);
            // Both texts end on the final balances: 1100 - 1100 = 0 coins, and 50 - 1 = 49 gems.
            Assert.Equal(("0", "49"), (ui.coinsText.text, ui.gemsText.text));
        }

        [Fact]
        public void CurrencyConvertsRemovesAndChecksBalances()
        {
            var cm = Currency(50, 0);
            // With no gems, the conversion is refused and the coins stay at 50.
            Assert.False(cm.ConvertGemsToCoins());
            Assert.Equal(50, cm.TotalCoins);
            cm.AddGems(2);
            // One gem converts to 100 coins: 50 + 100 = 150, and gems go from 2 to 1.
            Assert.True(cm.ConvertGemsToCoins());
            Assert.Equal(150, cm.TotalCoins);
            Assert.Equal(1, cm.Gems);
            Assert.Equal(1, Diamonds);
            // Removing more gems than are held stops at 0.
            cm.RemoveGems(5);
            Assert.Equal(0, cm.Gems);
            Assert.Equal(0, Diamonds);
            // Both balance checks are inclusive: an amount equal to the balance is enough.
            Assert.True(cm.HasEnoughCoins(150));
            Assert.False(cm.HasEnoughCoins(151));
            Assert.True(cm.HasEnoughGems(0));
            Assert.False(cm.HasEnoughGems(1));

            cm.AddGems(3);
            // 150 - 40 leaves 110 coins.
            cm.RemoveByType(40, CURRENCY_TYPE.Coins);
            // 3 - 1 leaves 2 diamonds.
            cm.RemoveByType(1, CURRENCY_TYPE.Diamonds);
            // Removing by SeeAd changes no balance, and its balance reads 0.
            cm.RemoveByType(5, CURRENCY_TYPE.SeeAd);
            Assert.Equal(110, cm.GetCurrencyByType(CURRENCY_TYPE.Coins));
            Assert.Equal(2, cm.GetCurrencyByType(CURRENCY_TYPE.Diamonds));
            Assert.Equal(0, cm.GetCurrencyByType(CURRENCY_TYPE.SeeAd));
            Assert.Equal(2, Diamonds);
        }

        static SubMission Sub(MissionDifficulty d, MissionsType t, int goal, RewardsType r, int amount)
        {
            var s = new SubMission();
            s.SetData(d, t, goal, r, amount);
            return s;
        }

        [Fact]
        public void MissionsAdvanceTheirTypePayRewardsAndResetOnePerDifficulty()
        {
            var cm = Currency(0, 0);
            var m = new Mission { rewardType = RewardsType.Gems, rewardAmount = 4 };
            m.subMissions.Add(Sub(MissionDifficulty.Easy, MissionsType.CollectBatch, 2, RewardsType.Coins, 30));
            m.subMissions.Add(Sub(MissionDifficulty.Normal, MissionsType.CollectSparkle, 3, RewardsType.Gems, 2));
            m.subMissions.Add(Sub(MissionDifficulty.Hard, MissionsType.CollectBatch, 1, RewardsType.Coins, 5));
            // Three CollectBatch updates stop the easy sub-mission at its goal of 2. They leave
            // the CollectSparkle one at 0, and the hard one at its goal of 1.
            for (int i = 0; i < 3; i++) m.UpdateMissions(MissionsType.CollectBatch);
            Assert.Equal(new[] { 2, 0, 1 }, m.subMissions.Select(s => s.currentAmount));
            Assert.True(m.subMissions[0].IsSubMissionDone());
            Assert.False(m.subMissions[1].IsSubMissionDone());

            m.subMissions[0].ClaimReward();
            m.subMissions[1].ClaimReward();
            // Only the easy sub-mission's 30 coins have been paid so far.
            Assert.Equal(30, cm.TotalCoins);
            Assert.Equal(2, cm.Gems);
            Assert.False(m.HasFinishedAllSubMissions());
            m.subMissions[2].ClaimReward();
            Assert.True(m.HasFinishedAllSubMissions());
            // The mission's own reward is 4 gems: 2 + 4 = 6 diamonds. The hard sub-mission added 5
            // coins: 30 + 5 = 35.
            m.ClaimReward();
            Assert.Equal(35, cm.TotalCoins);
            Assert.Equal(6, Diamonds);

            var data = ScriptableObject.CreateInstance<MissionsData>();
            data.missionsDuration = 3600;
            data.availableRewards = new List<RewardsType> { RewardsType.Gems };
            data.possibleGemsRewards = new Vector2(5, 10);
            data.availableSubmissions = new List<SubMission>();
            foreach (MissionDifficulty d in Enum.GetValues(typeof(MissionDifficulty)))
                foreach (MissionsType t in new[] { MissionsType.CollectToy, MissionsType.CollectPenguins })
                    data.availableSubmissions.Add(Sub(d, t, 1 + (int)d, RewardsType.Coins, 10));
            // Picks and rewards are random, so the reset is repeated to exercise many draws.
            for (int i = 0; i < 20; i++)
            {
                m.ResetMission(data);
                Assert.False(m.hasClaimedReward);
                Assert.Equal(3600, m.remainingTime);
                // A reset makes one sub-mission per difficulty, in the order Easy, Normal, Hard.
                Assert.Equal(new[] { MissionDifficulty.Easy, MissionDifficulty.Normal, MissionDifficulty.Hard }, m.subMissions.Select(s => s.difficulty));
                Assert.All(m.subMissions, s => Assert.False(s.hasClaimedReward || s.currentAmount > 0));
                Assert.All(m.subMissions, s => Assert.Equal(1 + (int)s.difficulty, s.goalAmount));
                Assert.Equal(RewardsType.Gems, m.rewardType);
                // The gem reward stays inside both ends of possibleGemsRewards, 5 to 10.
                Assert.InRange(m.rewardAmount, 5, 10);
            }
        }

        [Fact]
        public void UpgradesLevelUpOrActivateUpToTheirMaximumPaidFromCurrency()
        {
            // 600 coins is exactly 100 + 500, the coin prices of the first two levels.
            var cm = Currency(600, 0);
            var permanent = Add<UpgradePermanent>();
            permanent.data = ScriptableObject.CreateInstance<UpgradeDataSO>();
            permanent.data.sellForCoins = permanent.data.sellForDiamonds = true;
            permanent.data.levels = new[]
            {
                new UpgradeLevel { upgradeValue = 10, coinPrice = 100, diamondPrice = 2 },
                new UpgradeLevel { upgradeValue = 20, coinPrice = 500, diamondPrice = 5 },
                new UpgradeLevel { upgradeValue = 30, coinPrice = 2000, diamondPrice = 10 },
            };
            permanent.Init();
            // There are no gems yet, and the upgrade is not sold for ads.
            Assert.False(permanent.CanBePurchasedBy(CURRENCY_TYPE.Diamonds));
            Assert.False(permanent.CanBePurchasedBy(CURRENCY_TYPE.SeeAd));
            permanent.PurchaseUpgrade(CURRENCY_TYPE.Diamonds);
            Assert.Equal(0, permanent.currentLevelId);
            // Levels 1 and 2 cost 100 and 500, which spends all 600 coins; currentLevelId then
            // counts 2 levels bought.
            permanent.PurchaseUpgrade(CURRENCY_TYPE.Coins);
            permanent.PurchaseUpgrade(CURRENCY_TYPE.Coins);
            Assert.Equal(2, permanent.currentLevelId);
            Assert.Equal(0, cm.TotalCoins);
            Assert.True(permanent.isUpgradeActived);
            permanent.PurchaseUpgrade(CURRENCY_TYPE.Coins);   // 2000 needed: refused
            Assert.Equal(2, permanent.currentLevelId);
            Assert.Equal(0, cm.TotalCoins);
            cm.AddGems(20);
            // Level 3 costs 10 diamonds, so 20 - 10 leaves 10.
            permanent.PurchaseUpgrade(CURRENCY_TYPE.Diamonds);
            Assert.True(permanent.MaxLevelReached);
            Assert.Equal(10, cm.Gems);
            Assert.False(permanent.CanBePurchasedBy(CURRENCY_TYPE.Diamonds));
            // Buying past the last level changes neither the level nor the gems.
            permanent.PurchaseUpgrade(CURRENCY_TYPE.Diamonds);
            Assert.Equal(3, permanent.currentLevelId);
            Assert.Equal(10, cm.Gems);

            // Reactivable: each purchase adds one activation and its duration, up to maxActivatedTimes.
            cm.AddCoins(700);
            // The coins now stand at 0 + 700 = 700.
            var durable = Add<UpgradeDurable>();
            durable.data = ScriptableObject.CreateInstance<UpgradeDataSO>();
            durable.data.sellForCoins = durable.data.sellForAds = true;
            durable.data.maxActivatedTimes = 3;
            durable.data.levels = new[] { new UpgradeLevel { upgradeValue = 300, coinPrice = 200, diamondPrice = 3 } };
            durable.Init();
            Assert.False(durable.CanBePurchasedBy(CURRENCY_TYPE.Diamonds));
            durable.PurchaseUpgrade(CURRENCY_TYPE.Coins);
            durable.PurchaseUpgrade(CURRENCY_TYPE.SeeAd);
            // Two coin purchases at 200 leave 700 - 400 = 300 coins. Each activation, the ad one
            // included, adds 300 s, so 3 * 300 = 900; the level stays 0.
            durable.PurchaseUpgrade(CURRENCY_TYPE.Coins);
            Assert.Equal((3, 900, 300, 0), (durable.activatedTimes, durable.remainingTime, cm.TotalCoins, durable.currentLevelId));
            // At maxActivatedTimes, no payment type is accepted.
            Assert.False(durable.CanBePurchasedBy(CURRENCY_TYPE.Coins));
            durable.PurchaseUpgrade(CURRENCY_TYPE.Coins);
            Assert.Equal((3, 900, 300), (durable.activatedTimes, durable.remainingTime, cm.TotalCoins));

            // Time runs down; activations are the purchases the remaining time still covers.
            durable.ElapseSeconds(250);
            // 900 - 250 = 650 s, and 650 s still covers three 300 s purchases (650 / 300 rounded
            // up is 3).
            Assert.Equal((3, 650), (durable.activatedTimes, durable.remainingTime));
            durable.ElapseSeconds(100);
            // 550 s covers only two (550 / 300 rounded up is 2).
            Assert.Equal((2, 550), (durable.activatedTimes, durable.remainingTime));
            durable.PurchaseUpgrade(CURRENCY_TYPE.Coins);
            // A purchase adds 300 s (550 + 300 = 850) and one activation, for 200 coins: 300 - 200
            // = 100.
            Assert.Equal((3, 850, 100), (durable.activatedTimes, durable.remainingTime, cm.TotalCoins));
            durable.ElapseSeconds(850);
            Assert.Equal((0, false), (durable.activatedTimes, durable.isUpgradeActived));
            durable.ElapseSeconds(10);
            // Further time leaves the remaining time at 0, never below.
            Assert.Equal(0, durable.remainingTime);
        }
    }

    public class ScreenRules : RuleTest
    {
        [Fact]
        public void AShowDuringAHideEndsShown()
        {
            var screen = Add<MENUPopup>();
            screen.Show(0.1f);
            Engine.Advance(1f);
            screen.Hide(0.1f);
            // The hide is only halfway through its 0.1 s when the next show begins.
            Engine.Advance(0.05f);
            screen.Show(0.1f);
            Engine.Advance(1f);
            // The later show wins: the popup stays active at full scale.
            Assert.Equal((true, Vector3.one), (screen.gameObject.activeSelf, screen.transform.localScale));
        }

        [Fact]
        public void ANewPenguinRowSpinsOnlyWhileItShines()
        {
            var row = Add<NewPenguinUIObject>();
            row.penguinImage = new GameObject("Image").AddComponent<UnityEngine.UI.Image>();
            row.shiningSprite = new GameObject("Shine").AddComponent<UnityEngine.UI.Image>();
            // The spin is stopped in two ways: by setting the assets again with false, and by
            // deactivating the row.
            foreach (bool setUpAgain in new[] { true, false })
            {
                row.gameObject.SetActive(true);
                // The second argument true makes the row shine, and so spin, for a second.
                row.SetPinguAssets(null, true);
                Engine.Advance(1f);
                if (setUpAgain) row.SetPinguAssets(null, false);
                else row.gameObject.SetActive(false);
                Vector3 angles = row.transform.eulerAngles;
                Engine.Advance(1f);
                // Angles taken after stopping stay the same over one more second.
                Assert.Equal(angles, row.transform.eulerAngles);
            }
        }

        [Fact]
        public void TheLoadingScreenOpenedAloneActivatesTheLoadedSceneAndUnloadsItself()
        {
            UnityEngine.SceneManagement.SceneManager.RegisterScene("Boot", () => { });
            // The loading scene builds a fader, a fade manager wired to it, and the loading
            // manager.
            UnityEngine.SceneManagement.SceneManager.RegisterScene("LoadingScreen", () =>
            {
                var fader = Add<CanvasGroup>();
                fader.gameObject.AddComponent<UnityEngine.UI.Image>();
                Player.SceneBuilder.Wire(Add<Misc.GUI.GUIFadeManager>(), "fader", fader);
                Add<LoadingScreen.LoadingSceneManager>();
            });
            UnityEngine.SceneManagement.SceneManager.RegisterScene("Game", () => new GameObject("Game"));
            LoadingScreen.LoadingSceneManager.LoadScene("Game");
            Engine.Advance(1f);
            // After one second Game is active and is the only loaded scene, so the loading scene
            // has unloaded itself.
            Assert.Equal(("Game", 1), (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, UnityEngine.SceneManagement.SceneManager.sceneCount));
        }
    }

    public class FindingRules : RuleTest
    {
        [Fact]
        public void PuzzlePiecesGoPendingThenUnlockedAndAreDrawnOnlyWhileMissing()
        {
            var p = new PinguPuzzle();
            p.GeneratePuzzlePieces(5);
            // A fresh puzzle of 5 pieces has pieces that can still be drawn.
            Assert.True(p.HasPendingPieces());
            var a = p.GetRandomMissingPuzzlePiece();
            p.SetPendingPiece(a);
            // A pending piece is no longer drawn, so the second draw differs from a.
            var b = p.GetRandomMissingPuzzlePiece();
            Assert.NotSame(a, b);
            p.SetPendingPiece(b);
            // Unlocking a removes it from the pending list; b stays pending.
            p.UnlockPuzzlePiece(a.index);
            Assert.True(a.isUnlocked);
            Assert.Equal(new[] { b }, p.pendingPieces);
            // A hundred draws never return an unlocked or a pending piece.
            for (int i = 0; i < 100; i++)
            {
                var m = p.GetRandomMissingPuzzlePiece();
                Assert.False(m.isUnlocked || p.pendingPieces.Contains(m));
            }
            var loaded = JsonUtility.FromJson<PinguPuzzle>(JsonUtility.ToJson(p));   // its pending piece is another object
            // The copy still never draws b's index, although its pending piece is a different
            // object from its own list entry.
            for (int i = 0; i < 30; i++) Assert.NotEqual(b.index, loaded.GetRandomMissingPuzzlePiece().index);
            var never = p.puzzlePieces.First(x => x != a && x != b);
            p.UnlockPuzzlePiece(never.index);   // a piece that never was pending unlocks too
            Assert.True(never.isUnlocked);
            // Unlocking a piece that was never pending leaves the pending list as it was.
            Assert.Equal(new[] { b }, p.pendingPieces);

            var so = ScriptableObject.CreateInstance<PinguPuzzleSO>();
            so.puzzles = new List<PinguPuzzleData>
            {
                new PinguPuzzleData { puzzleName = "A", numberOfPieces = 3 },
                new PinguPuzzleData { puzzleName = "B", numberOfPieces = 2 },
            };
            var data = new PuzzleData();
            data.InitPuzzles(so);
            // A second InitPuzzles adds nothing: 2 puzzles and 3 + 2 = 5 pieces to find.
            data.InitPuzzles(so);
            Assert.Equal((2, 5), (data.puzzles.Count, data.remainingPiecesAmount));
            var save = new PuzzleData { remainingPiecesAmount = 1 };
            save.puzzles.Add(new PinguPuzzle { puzzleName = "A" });
            save.InitPuzzles(so);
            // Saved puzzle A is kept and not added again. Only B is added, so its 2 pieces join
            // the saved 1: 1 + 2 = 3.
            Assert.Equal((2, 3), (save.puzzles.Count, save.remainingPiecesAmount));

            // A finished puzzle and an all-pending puzzle are never drawn.
            var pa = data.puzzles.Single(x => x.puzzleName == "A");
            var pb = data.puzzles.Single(x => x.puzzleName == "B");
            foreach (var piece in pa.puzzlePieces) pa.SetPendingPiece(piece);
            foreach (var piece in pa.puzzlePieces) pa.UnlockPuzzlePiece(piece.index);
            // Every piece of A is unlocked, so A is finished.
            Assert.True(pa.IsPuzzleFinished());
            // Finished A is never drawn, so twenty draws all return B.
            for (int i = 0; i < 20; i++) Assert.Same(pb, data.GetRandomUnfinishedPuzzle());
            foreach (var piece in pb.puzzlePieces) pb.SetPendingPiece(piece);
            // Once every locked piece of B is pending, B has nothing left to draw.
            Assert.False(pb.HasPendingPieces());
            Assert.Null(data.GetRandomUnfinishedPuzzle());
            pb.UnlockPuzzlePiece(pb.puzzlePieces[0].index);   // one locked piece left, and it is pending
            Assert.False(pb.HasPendingPieces());
            Assert.Null(data.GetRandomUnfinishedPuzzle());
            Assert.False(data.HasAvailablePuzzles());
            // A's pending pieces were all unlocked, so only B's one remains pending.
            Assert.Equal(1, data.GetPendingPiecesAmount());
        }

        [Fact]
        public void RewardsLeaveOutPiecesAndCollectiblesThatCannotBeGranted()
        {
            var puzzles = ScriptableObject.CreateInstance<PinguPuzzleSO>();
            puzzles.puzzles = new List<PinguPuzzleData> { new PinguPuzzleData { puzzleName = "A", numberOfPieces = 2 } };
            var found = new PuzzleData();
            found.InitPuzzles(puzzles);
            // Saved with no pieces left to find.
            found.remainingPiecesAmount = 0;
            SaveManager.Instance.SavePuzzlesData(found);
            var collectibles = ScriptableObject.CreateInstance<CollectibleSO>();
            collectibles.collectibles = new List<CollectibleData> { new CollectibleData { id = 1 }, new CollectibleData { id = 2 } };
            SaveManager.Instance.SaveCollectibles(new List<Collectible>
            {
                new Collectible { collectibleId = 1 }, new Collectible { collectibleId = 2, isPending = true },
            });
            Add<PuzzleController>().pinguPuzzleSO = puzzles;
            Add<CollectiblesController>().collectibleSO = collectibles;
            // One step lets both controllers start and read the saved data.
            Engine.Step(0.05f);
            Assert.False(PuzzleController.instance.HasRemainingPieces());
            Assert.True(CollectiblesController.instance.HasAllCollectibles());

            // The two rewards that cannot be granted carry almost all the weight.
            var rewards = new List<RewardObject>
            {
                new RewardObject { rewardType = RewardsType.Coins, probability = 0.01f },
                new RewardObject { rewardType = RewardsType.PuzzlePiece, probability = 100 },
                new RewardObject { rewardType = RewardsType.Collectible, probability = 100 },
            };
            // Fifty draws all give coins, so the excluded entries get no share of the probability.
            for (int i = 0; i < 50; i++)
                Assert.Equal(RewardsType.Coins, Rewards.GetReward(rewards).rewardType);
        }

        [Fact]
        public void FishermanRunsOneTimerThatEndsOnce()
        {
            Currency(0, 2);
            Add<OfflineTimeManager>();
            // The saved fisherman timer has 5 s left.
            SaveManager.Instance.SaveFishermanData(new FishermanInfo { remainingTime = 5 });
            var fisherman = Add<FishermanController>();
            fisherman.fishermanData = ScriptableObject.CreateInstance<FishermanData>();
            fisherman.fishermanData.fishingTime = 100;
            int ends = 0;
            fisherman.FishermanTimerEnd += () => ends++;
            Engine.Advance(1.5f);   // the timer of Start counts down
            // Starting to fish restarts the timer at the fishingTime of 100 s.
            fisherman.StartFishing();
            Engine.Advance(10f);
            // 10 s later 90 s remain, so the saved 5 s timer is not running down alongside.
            Assert.Equal(90f, fisherman.RemainingTime);
            Engine.Advance(0.5f);
            Assert.True(fisherman.AccelerateTimer());
            Engine.Advance(2f);
            // Acceleration ends the timer at 0, and the end event fired once in all 14 s.
            Assert.Equal((1, 0f), (ends, fisherman.RemainingTime));
        }

        [Fact]
        public void OfflineSecondsCountFromTheLastPauseAndHoldUntilTheNext()
        {
            var offline = Add<OfflineTimeManager>();
            // With no stored timestamp, nothing counts as offline.
            Assert.Equal(0f, offline.GetSecondsOffline());
            // The stored value is UTC ticks written as a string, here set to 120 s in the past.
            PlayerPrefs.SetString("OfflineTimeLastTime", DateTime.UtcNow.AddSeconds(-120).Ticks.ToString());
            Assert.Equal(0f, offline.GetSecondsOffline());   // worked out once per start or resume

            Engine.Pause(true);
            // Pausing writes the timestamp.
            Assert.True(PlayerPrefs.HasKey("OfflineTimeLastTime"));
            PlayerPrefs.SetString("OfflineTimeLastTime", DateTime.UtcNow.AddSeconds(-120).Ticks.ToString());
            // The resume counts offline time from the overwritten timestamp.
            Engine.Pause(false);
            float seconds = offline.GetSecondsOffline();
            // The range leaves slack for time spent running the test.
            Assert.InRange(seconds, 119f, 125f);
            System.Threading.Thread.Sleep(30);
            // 30 ms later the same value comes back, so it is held until the next pause and
            // resume.
            Assert.Equal(seconds, offline.GetSecondsOffline());

            Engine.Quit();
            // After Quit, a new manager reads at most 5 s, not the 120 s written before the
            // resume.
            Assert.InRange(Add<OfflineTimeManager>().GetSecondsOffline(), 0f, 5f);
        }
    }
}
