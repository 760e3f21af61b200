// Stand-in for UnityEngine's Renderer and MeshRenderer (Unity engine is not available here).
using System.Runtime.CompilerServices;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// Kept outside the fields so a clone made by Instantiate makes its own copy, as in Unity.
		private static readonly ConditionalWeakTable<Renderer, Material> instances = new ConditionalWeakTable<Renderer, Material>();

		public bool enabled { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public Material sharedMaterial { get; set; }

		/// <summary>This renderer's own copy of the shared material, made on first use as Unity does.</summary>
		public Material material
		{
			get
			{
				Material instance;
				if (!instances.TryGetValue(this, out instance) || sharedMaterial != instance)
				{
					instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					sharedMaterial = instance;
					instances.AddOrUpdate(this, instance);
				}
				return instance;
			}
			set
			{
				sharedMaterial = value;
				instances.AddOrUpdate(this, value);
			}
		}
	}

	public class MeshRenderer : Renderer { }
}
