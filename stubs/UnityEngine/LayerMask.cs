// Stand-in for UnityEngine's LayerMask (Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// Built-in layers keep Unity's numbers; every other name gets the next free number from 8 up, stable per name.
	[Serializable]
	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};
		static int nextLayer = 8;

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m = default(LayerMask); m.m_Mask = intVal; return m; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			lock (layers)
			{
				int layer;
				if (!layers.TryGetValue(layerName, out layer))
				{
					if (nextLayer > 31)
						return -1;
					layer = nextLayer++;
					layers[layerName] = layer;
				}
				return layer;
			}
		}

	}
}
