/*
 * Keeps running totals of penguins for a world: each penguin is worth 2 to the power of its order,
 * and values are split into arrived, bought and sold, with per-order counts beside them.
 * OnPenguinSpawn and OnPenguinDespawn route by mergeable type and by spawn or despawn type to
 * private handlers that update totals and counts. Arrivals and sales also send analytics events.
 * The grid value and its peak derive from the three value totals.
 */
using GlobalData;
using System.Collections.Generic;

namespace SaveGame
{
	[System.Serializable]
	public class PenguinsData
	{
		/// <summary>
		/// Starts at -1 so the first spawn of order 0 counts as new.
		/// </summary>
		public int MaxUnlockedPenguinOrder = -1;
		public ulong MaxGridPenguinsValue = 0;
		public ulong ArrivedPenguinsValue = 0;
		public ulong SoldPenguinsValue = 0;
		public ulong BoughtPenguinsValue = 0;

		public bool isNewPenguin = false;

		public Dictionary<int, int> PenguinsCount = new Dictionary<int, int>();
		public Dictionary<int, int> ArrivedPenguinsCount = new Dictionary<int, int>();
		public Dictionary<int, int> SoldPenguinsCount = new Dictionary<int, int>();
		public Dictionary<int, int> BoughtPenguinsCount = new Dictionary<int, int>();

		public void OnPenguinSpawn(int order, SpawnType spawnType, MergeableType mergeableType)
		{
			// Runs for every mergeable type, so a gift box of a higher order also raises the max
			// and sets isNewPenguin.
			if (MaxUnlockedPenguinOrder < order)
			{
				MaxUnlockedPenguinOrder = order;
				isNewPenguin = true;
			}
			else
			{
				isNewPenguin = false;
			}

            if (mergeableType == MergeableType.Character)
            {
				OnPenguinCharacterSpawn(order, spawnType);
			}
			
			if (mergeableType == MergeableType.GiftBox)
			{
				OnPenguinGiftBoxSpawn(order, spawnType);
			}
		}

		private void OnPenguinCharacterSpawn(int order, SpawnType spawnType)
		{
			var value = PenguinValue(order);
			switch (spawnType)
            {
                // Only created characters add value; merges and gift-box openings just count the
                // penguin on the grid.
                case SpawnType.ByCreate:
                    ArrivedPenguinsValue += value;
					// Checked after adding, so MaxGridPenguinsValue holds the peak grid value
					// reached at a creation.
					if (GridPenguinsValue > MaxGridPenguinsValue)
					{
						MaxGridPenguinsValue = GridPenguinsValue;
					}
					AddArrivedPenguin(order);
                    AddPenguinCount(order, 1);
                    break;
                case SpawnType.ByMerge:
					AddPenguinCount(order, 1);
					break;
                case SpawnType.ByOpenGiftbox:
					AddPenguinCount(order, 1);
					break;
			}
		}

		private void OnPenguinGiftBoxSpawn(int order, SpawnType spawnType)
		{
			var value = PenguinValue(order);
			switch (spawnType)
			{
				// A created gift box adds to the bought value and bought counts but not to
				// PenguinsCount; other spawn types are ignored.
				case SpawnType.ByCreate:
					BoughtPenguinsValue += value;
					if (GridPenguinsValue > MaxGridPenguinsValue)
					{
						MaxGridPenguinsValue = GridPenguinsValue;
					}
					AddBoughtPenguinCount(order);
					break;
			}
		}

		public void OnPenguinDespawn(int order, DespawnType despawnType, MergeableType mergeableType)
		{
			if (mergeableType == MergeableType.Character)
			{
				OnPenguinCharacterDespawn(order, despawnType);
			}

			if (mergeableType == MergeableType.GiftBox)
			{
				OnPenguinGiftBoxDespawn(order, despawnType);
			}
		}

		private void OnPenguinCharacterDespawn(int order, DespawnType despawnType)
		{
			var value = PenguinValue(order);
			switch (despawnType)
            {
                case DespawnType.ByMerge:
					AddPenguinCount(order, -1);
					break;
                // Only recycling adds to the sold value; a merge just removes the penguin from the
                // grid count.
                case DespawnType.ByRecycle:
					SoldPenguinsValue += value;
					AddSoldPenguin(order);
                    AddPenguinCount(order, -1);
                    break;
            }
		}

		private void OnPenguinGiftBoxDespawn(int order, DespawnType despawnType)
		{

		}

		/// <summary>
		/// Doubles with each order: order 0 is 1, order 3 is 8; order must be 0 to 63 for the
		/// result to fit a ulong.
		/// </summary>
		public static ulong PenguinValue(int order) => (ulong)System.Numerics.BigInteger.Pow(2, order);

		public ulong GridPenguinsValue
		{
			get
			{
				// Example: arrived 8, bought 4 and sold 2 give 10.
				return ArrivedPenguinsValue + BoughtPenguinsValue - SoldPenguinsValue;
			}
		}

		private void AddArrivedPenguin(int order)
		{
			if (ArrivedPenguinsCount.ContainsKey(order))
			{
				ArrivedPenguinsCount[order] = ArrivedPenguinsCount[order] + 1;
			}
			else
			{
				ArrivedPenguinsCount.Add(order, 1);
			}

			// Sent after the count change, with MaxUnlockedPenguinOrder already updated by
			// OnPenguinSpawn.
			Singleton<UnityAnalyticsManager>.Instance.ArrivePenguinEvent(
				Singleton<PingusManager>.Instance.GetPenguinIdByOrder(order),
				order,
				Singleton<GameDataManager>.Instance.CurrentWorldId,
				MaxUnlockedPenguinOrder
				);
		}

		private void AddSoldPenguin(int order)
		{
			if (SoldPenguinsCount.ContainsKey(order))
			{
				SoldPenguinsCount[order] = SoldPenguinsCount[order] + 1;
            }
            else
            {
				SoldPenguinsCount.Add(order, 1);
			}

			Singleton<UnityAnalyticsManager>.Instance.SellPenguinEvent(
				Singleton<PingusManager>.Instance.GetPenguinIdByOrder(order),
				order,
				Singleton<GameDataManager>.Instance.CurrentWorldId,
				MaxUnlockedPenguinOrder
				);
		}

		/// <summary>
		/// Adds count to the order's tally, or creates the key at count, so a first call with -1
		/// leaves -1.
		/// </summary>
		private void AddPenguinCount(int order, int count)
		{
            if (PenguinsCount.ContainsKey(order))
            {
				PenguinsCount[order] = PenguinsCount[order] + count;
			}
            else
			{
				PenguinsCount.Add(order, count);
			}
		}

		private void AddBoughtPenguinCount(int order)
		{
			if (BoughtPenguinsCount.ContainsKey(order))
			{
				BoughtPenguinsCount[order] = BoughtPenguinsCount[order] + 1;
			}
			else
			{
				BoughtPenguinsCount.Add(order, 1);
			}
		}
	}
}
