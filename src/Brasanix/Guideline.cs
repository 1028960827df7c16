using UnityEngine;

namespace Brasanix
{
	/// <summary>
	/// Holds the guide line's back and front meshes and their renderer; Length can be set from
	/// outside.
	/// </summary>
	public class Guideline : MonoBehaviour
	{
		public float Length { get; set; }

		public MeshFilter back;

		public MeshFilter front;

		public MeshRenderer renderer;

		private float t;

		/// <summary>
		/// How far past the traveled distance the line reaches.
		/// </summary>
		public float Max { get; set; } = float.MaxValue;

		/// <summary>
		/// The part of Length at fraction t.
		/// </summary>
		public float LengthAt(float t) => t * Length;

		/// <summary>
		/// Both meshes take what the path last built in its shared vertex lists.
		/// </summary>
		public void UpdatePoints()
		{
			back.mesh = front.mesh = new Mesh { vertices = Path.vertices.ToArray(), normals = Path.normals.ToArray(), uv = Path.uvs.ToArray(), triangles = Path.indices.ToArray() };
		}
	}
}
