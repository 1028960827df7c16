using UnityEngine;

namespace Brasanix
{
	public class Obstacle : global::UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Assigned in the inspector; color and tweener are not serialized and hold runtime state
		/// only.
		/// </summary>
		[global::UnityEngine.SerializeField]
		private global::UnityEngine.Collider collider;

		[global::UnityEngine.SerializeField]
		private global::UnityEngine.MeshRenderer meshRenderer;

		private global::UnityEngine.Color color;

		private global::DG.Tweening.Tweener tweener;

		public float Alpha
		{
			get { return meshRenderer.material.color.a; }
			set { color = meshRenderer.material.color; color.a = value; meshRenderer.material.color = color; }
		}

		public void DisableTrigger()
		{
			collider.enabled = false;
		}
	}
}
