// Stand-in for UnityEngine.Animations.PositionConstraint, an engine component a scene holds: after
// Update it keeps its object at the source's position plus an offset on the chosen axes.
namespace UnityEngine.Animations
{
	[System.Flags]
	public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }

	public class PositionConstraint : MonoBehaviour
	{
		public Transform source;
		public Vector3 translationOffset;
		public Axis translationAxis = Axis.X | Axis.Y | Axis.Z;

		void LateUpdate()
		{
			Vector3 target = source.position + translationOffset, position = transform.position;
			transform.position = new Vector3((translationAxis & Axis.X) != 0 ? target.x : position.x,
				(translationAxis & Axis.Y) != 0 ? target.y : position.y, (translationAxis & Axis.Z) != 0 ? target.z : position.z);
		}
	}
}
