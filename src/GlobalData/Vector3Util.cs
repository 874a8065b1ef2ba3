using System.Globalization;
using UnityEngine;

namespace GlobalData
{
	public static class Vector3Util
	{
		public static Vector3 stringToVector3(string cadena)
		{
			// Drops the first and last characters, then splits on commas: "(1,2.5,3)" gives 1, 2.5
			// and 3, read with dot decimals whatever the device's locale. Fewer than three parts throws.
			string[] coords = cadena.Substring(1, cadena.Length-2).Split(',');
			return new Vector3(
				float.Parse(coords[0], CultureInfo.InvariantCulture),
				float.Parse(coords[1], CultureInfo.InvariantCulture),
				float.Parse(coords[2], CultureInfo.InvariantCulture));
		}
	}
}
