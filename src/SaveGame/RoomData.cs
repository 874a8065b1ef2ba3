/*
 * Serializable holder for an array of merge base states.
 */
namespace SaveGame
{
	[System.Serializable]
	public class RoomData
	{
		public MergeBaseData[] mergeBases;
	}
}
