// Stand-in for UnityEngine's ParticleSystem (Unity engine is not available here): play state and main-module values, no particles.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool playing = true;
		private MinMaxCurve startLifetime = new MinMaxCurve(5f);
		private MinMaxGradient startColor = new MinMaxGradient(Color.white);

		/// <summary>Playing from the start (as with playOnAwake) while its object is active, until Stop.</summary>
		public bool isPlaying => playing && gameObject.activeInHierarchy;

		/// <summary>A view on this system's values; setting through it changes the system (it is a struct, as in Unity).</summary>
		public MainModule main => new MainModule(this);

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
				system.playing = true;
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
				system.playing = false;
		}

		/// <summary>Removes the particles; there are none here.</summary>
		public void Clear(bool withChildren = true) { }

		private ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}

		public struct MainModule
		{
			private readonly ParticleSystem system;

			internal MainModule(ParticleSystem system) { this.system = system; }

			public MinMaxCurve startLifetime { get => system.startLifetime; set => system.startLifetime = value; }
			public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
		}

		public struct MinMaxCurve
		{
			public float constant;

			public MinMaxCurve(float constant) { this.constant = constant; }

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MinMaxGradient
		{
			public Color color;

			public MinMaxGradient(Color color) { this.color = color; }

			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}
}
