using DG.Tweening;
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

		/// <summary>
		/// The obstacle stops reacting, fades out over half a second and is then destroyed.
		/// </summary>
		public void Destroy()
		{
			DisableTrigger();
			tweener = DOTween.To(() => Alpha, a => Alpha = a, 0f, 0.5f);
			tweener.OnComplete(() => Destroy(gameObject));
		}

		/// <summary>
		/// The bag's tip entering the obstacle pushes the surface's current path back.
		/// </summary>
		private void OnTriggerEnter(global::UnityEngine.Collider other)
		{
			if (other.GetComponentInParent<global::Brasanix.PastryBag>())
			{
				var surface = GetComponentInParent<global::Brasanix.CakeSurface>();
				surface.CurrentPath.FallBack(this);
				(surface.ProgressListener as global::Brasanix.Gameplay)?.Obstacle(this);
			}
		}
	}
}
