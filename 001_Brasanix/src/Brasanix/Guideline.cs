namespace Brasanix
{
	/// <summary>
	/// Holds the guide line's back and front meshes and their renderer; Length can be set from
	/// outside.
	/// </summary>
	public class Guideline : global::UnityEngine.MonoBehaviour
	{
		public float Length { get; set; }

		public global::UnityEngine.MeshFilter back;

		public global::UnityEngine.MeshFilter front;

		public global::UnityEngine.MeshRenderer renderer;

		private float t;
	}
}
