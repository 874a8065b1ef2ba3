using System.Collections.Generic;
using UnityEngine;

namespace GlobalData
{
	/// <summary>
	/// Animator parameter ids, hashed once per name.
	/// </summary>
	public static class AnimatorParameters
	{
		private static Dictionary<string, int> ids = new Dictionary<string, int>();

		public static int GetId(string parameterName)
		{
			if (!ids.ContainsKey(parameterName))
			{
				ids.Add(parameterName, Animator.StringToHash(parameterName));
			}
			return ids[parameterName];
		}
	}
}
