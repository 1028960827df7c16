using DG.Tweening;
using UnityEngine;

namespace Brasanix
{
	public class Obstacle : MonoBehaviour
	{
		/// <summary>
		/// Assigned in the inspector; color and tweener are not serialized and hold runtime state
		/// only.
		/// </summary>
		[SerializeField]
		private Collider collider;

		[SerializeField]
		private MeshRenderer meshRenderer;

		private Color color;

		private Tweener tweener;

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
		private void OnTriggerEnter(Collider other)
		{
			if (other.GetComponentInParent<PastryBag>())
			{
				var surface = GetComponentInParent<CakeSurface>();
				surface.CurrentPath.FallBack(this);
				(surface.ProgressListener as Gameplay)?.Obstacle(this);
			}
		}
	}
}
