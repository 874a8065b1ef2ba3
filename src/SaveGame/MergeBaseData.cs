/*
 * Serializable state of one merge base: bought flag, whether it holds a mergeable, and its order
 * and type; GetCopy duplicates each field.
 */
using UnityEngine;

namespace SaveGame
{
	[System.Serializable]
	public class MergeBaseData
	{
		public bool bought;
		public bool hasMergeable;
		public int mergeableOrder;
		public MergeableType mergeableType;

		public MergeBaseData GetCopy()
		{
			return new MergeBaseData(){
				bought = this.bought,
				hasMergeable = this.hasMergeable,
				mergeableOrder = this.mergeableOrder,
				mergeableType = this.mergeableType,
			};
		}
	}
}
