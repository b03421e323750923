/*
 * Maps a material id to its sprite name; 7 gives item_0007_th_s.
 */
using System;

namespace Belvonix.Convert
{
	public static class MaterialId
	{
		public static string ToSpriteName(int id)
		{
			return "item_" + id.ToString("D4") + "_th_s";
		}
	}
}
