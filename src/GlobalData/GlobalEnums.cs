/*
 * Shared enums and a notification payload for the GlobalData namespace: currencies, reward kinds,
 * mission types and difficulties, camera rooms, upgrade kinds and game events.
 */
namespace GlobalData
{
	public enum CURRENCY_TYPE
	{
		Coins,
		Diamonds,
		SeeAd
	}

	public enum RewardsType
	{
		None,
		Coins,
		Gems,
		Collectible,
		PuzzlePiece
	}

	public enum MissionsType
	{
		AccelerateBatch,
		CollectBatch,
		CollectFishermanGift,
		CollectPenguins,
		CollectPuzzlePiece,
		CollectSparkle,
		CollectToy
	}

	public enum MissionDifficulty
	{
		Easy,
		Normal,
		Hard
	}

	/// <summary>
	/// The value is the room's index in CameraMovement.
	/// </summary>
	public enum CameraRoomsIndex
	{
		MainRoom,
		FishermanRoom
	}

	public enum UPGRADE_TYPE
	{
		Permanent,
		Durable,
		MiracleOfLife
	}

	public enum GAME_EVENTS
	{
		/// <summary>
		/// Events of this type are posted with a Notification through
		/// NotificationsManager.PostNotification.
		/// </summary>
		ON_UPGRADE_INITIALIZATION
	}

	public struct Notification
	{
		public UnityEngine.Object sender;
	}
}
