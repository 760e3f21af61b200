// Stand-in for the Obi rope physics plug-in (ObiRope, ObiRopeCursor); the rope keeps its values, nothing is simulated.
using UnityEngine;

namespace Obi
{
	public class ObiRope : MonoBehaviour
	{
		public Vector2 uvScale = Vector2.one;

		/// <summary>
		/// Number of particles the rope uses (set by the scene).
		/// </summary>
		public int UsedParticles { get; set; }

		public float RestLength { get; set; }
	}

	/// <summary>
	/// Changes the length of the rope on its own GameObject.
	/// </summary>
	public class ObiRopeCursor : MonoBehaviour
	{
		private ObiRope rope;

		public void ChangeLength(float newLength)
		{
			if (rope == null)
				rope = GetComponent<ObiRope>();

			rope.RestLength = newLength;
		}
	}
}
