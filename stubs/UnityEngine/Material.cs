// Stand-in for UnityEngine's Material (Unity engine is not available here); texture scales kept by property name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
		public Vector2 GetTextureScale(string name) { return scales.TryGetValue(name, out Vector2 value) ? value : Vector2.one; }
	}
}
