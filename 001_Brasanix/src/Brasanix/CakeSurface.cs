using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using RayFire;
using UnityEngine;

namespace Brasanix
{
	public class CakeSurface : MonoBehaviour
	{
		public enum Type
		{
			Flat,
			Round
		}

		[SerializeField]
		private Type type;
		[SerializeField]
		private Transform setting;
		private Obstacle[] obstacles;
		private int iPath;

		public PastryBag PastryBag { get; private set; }

		public Vector3 CameraPosition { get; }

		public Vector3 LightRotation { get; }

		public Path CurrentPath { get; }

		public Path[] Paths { get; private set; }

		public ProgressListener ProgressListener { get; private set; }

		public float Radius { get; private set; }

		public bool Finished { get; }

		public float TotalLength { get; private set; }

		public void Init(bool preview = false, bool addKey = true) {
		}
		/// <summary>
		/// Obstacles are hidden before the paths are destroyed, and Init then rebuilds them from
		/// scratch.
		/// </summary>
		internal void StartOver()
		{
			HideObstacles();

			for (var i = 0; i < Paths.Length; i++)
			{
				Destroy(Paths[i].gameObject);
			}

			Init();
		}

		private IEnumerator IERefreshPreview()
		{
			foreach (var path in Paths)
			{
				path.Paint(1f);
				path.Line.UpdatePoints();
				// Yields after each path, so repainting and updating lines is spread over one
				// frame per path.
				yield return null;
			}
		}

		public void Begin(PastryBag pastryBag, ProgressListener listener)
		{
			PastryBag = pastryBag;
			ProgressListener = listener;
			ShowObstacles();
		}

		public void ShowObstacles()
		{
			foreach (var obstacle in obstacles)
			{
				obstacle.gameObject.SetActive(true);
			}
		}

		public void HideObstacles()
		{
			foreach (var obstacle in obstacles)
			{
				obstacle.gameObject.SetActive(false);
				// Copy into a local so the delayed fade lambda targets this obstacle rather than a
				// shared loop variable.
				var n = obstacle;
				var destroyObjects = obstacle.GetComponentsInChildren<RayfireRigid>();
				foreach(var desObj in destroyObjects)
				{
					desObj.Explode(0.1F);
				}
				// Explode first, then after 3 seconds fade Alpha to zero over half a second so the
				// debris lingers before vanishing.
				DOVirtual.DelayedCall(3f, () => DOTween.To(() => n.Alpha, delegate (float f) { n.Alpha = f; }, 0f, 0.5f));
			}
		}

		public void DisableObstacleTriggers()
		{
			foreach (var obstacle in obstacles)
			{
				obstacle.DisableTrigger();
			}
		}

		public void DoFrame()
		{
			// Only the path at iPath advances per call, so iPath must stay within Paths.
			Paths[iPath].DoFrame();
		}
	}
}
