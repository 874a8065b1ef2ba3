/*
 * Serializable save state for one world: its id, unlock flag, room and penguin data, coins and
 * gems. Properties wrap the fields, and the three data getters create an empty object whenever the
 * field is null, so callers never get null from them.
 */
using UnityEngine;

namespace SaveGame
{
	[System.Serializable]
	public class WorldData
	{
		[SerializeField] int idWorld;
        [SerializeField] bool isUnlocked;
        [SerializeField] RoomData roomData;
        [SerializeField] PenguinsData penguinsData;
        [SerializeField] CoinsData coinsData;
        [SerializeField] int gems;

		public WorldData()
		{
			// Coins data stays null here and is created on the first read of CoinsData.
			roomData = new RoomData();
			penguinsData = new PenguinsData();
		}

		public int IdWorld
		{
			get => idWorld;
			set => idWorld = value;
		}

		public bool IsUnlocked
		{
			get => isUnlocked;
			set => isUnlocked = value;
		}

		public RoomData RoomData
		{
			get
			{
				if (roomData == null)
				{
					roomData = new RoomData();
				}
				return roomData;
			}
			set => roomData = value;
		}

		public PenguinsData PenguinsData
		{
			get
			{
				if (penguinsData == null)
				{
					penguinsData = new PenguinsData();
				}
				return penguinsData;
			}
			set => penguinsData = value;
		}

		public CoinsData CoinsData
		{
			get
			{
				if (coinsData == null)
				{
					coinsData = new CoinsData();
				}
				return coinsData;
			}
			set => coinsData = value;
		}

		public int Gems
		{
			get => gems;
			set => gems = value;
		}

		/// <summary>
		/// Builds a new instance on each access, with id 0 and unlocked.
		/// </summary>
		public static WorldData FirstWorldInstance => new WorldData()
		{
			idWorld = 0,
			isUnlocked = true
		};
	}
}
