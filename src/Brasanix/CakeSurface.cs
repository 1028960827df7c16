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
		[SerializeField]
		private ParticleSystem frosting;
		[SerializeField]
		private int order;
		public SpriteRenderer skinRenderer;
		public Vector3 lastPoint;
		private Obstacle[] obstacles;
		private int iPath;

		public ParticleSystem Frosting => frosting;

		public int Order => order;

		public PastryBag PastryBag { get; private set; }

		public Vector3 CameraPosition => setting.position;

		public Vector3 LightRotation => setting.eulerAngles;

		/// <summary>
		/// Once the surface is finished, the last path.
		/// </summary>
		public Path CurrentPath => Paths[Mathf.Min(iPath, Paths.Length - 1)];

		public Path[] Paths { get; private set; }

		public ProgressListener ProgressListener { get; private set; }

		public float Radius { get; private set; }

		public bool Finished => iPath >= Paths.Length;

		public float TotalLength { get; private set; }

		/// <summary>
		/// Where the bag's tip is on the current path.
		/// </summary>
		private Vector3 BagPosition => CurrentPath.transform.TransformPoint(new Vector3(CurrentPath.CurrentPosition.x, 0, CurrentPath.CurrentPosition.y));

		/// <summary>
		/// Takes the paths and obstacles below the surface and readies each path; keys on the
		/// surface show only with addKey.
		/// </summary>
		public void Init(bool preview = false, bool addKey = true) {
			Paths = GetComponentsInChildren<Path>();
			obstacles = GetComponentsInChildren<Obstacle>(true);
			iPath = 0;
			TotalLength = 0;
			foreach (var path in Paths)
			{
				path.Surface = this;
				path.Init(preview);
				TotalLength += path.Length;
			}
			foreach (var key in GetComponentsInChildren<Key>(true))
			{
				key.gameObject.SetActive(addKey);
			}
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
			pastryBag.Begin();
			pastryBag.Follow(BagPosition);
			CurrentPath.BeginDecoration();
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
				// One cleared by a revive is destroyed already.
				if (!obstacle)
					continue;
				foreach (var rigid in obstacle.GetComponentsInChildren<RayfireRigid>())
				{
					rigid.Explode(0.1F);
				}
				// Hidden once its pieces are found, as the lookup skips inactive objects.
				obstacle.gameObject.SetActive(false);
				// Explode first, then after 3 seconds fade Alpha to zero over half a second so the
				// debris lingers before vanishing.
				DOVirtual.DelayedCall(3f, () => DOTween.To(() => obstacle.Alpha, delegate (float f) { obstacle.Alpha = f; }, 0f, 0.5f));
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
			var path = CurrentPath;
			PastryBag.Follow(BagPosition);
			ProgressListener.CurrentPathLength = path.TraveledDistance;
			if (!path.Finished)
				return;
			// A finished path counts in full and the next one begins; after the last the bag is
			// done and the obstacles go.
			path.EndDecoration();
			ProgressListener.FinishedLength += path.Length;
			ProgressListener.CurrentPathLength = 0;
			if (++iPath < Paths.Length)
			{
				CurrentPath.BeginDecoration();
			}
			else
			{
				PastryBag.Finish();
				HideObstacles();
			}
		}

		/// <summary>
		/// Hands the layer to the box: it goes into the box's surface, with its bag, and settles at
		/// its middle in a burst of frosting.
		/// </summary>
		public void MoveToCakeBox(CakeSurface surface, CakeBox box)
		{
			surface.PastryBag = PastryBag;
			transform.SetParent(surface.transform, true);
			transform.DOLocalMove(Vector3.zero, 0.25f);
			surface.Frosting.Play();
		}

		/// <summary>
		/// Free drawing, as the shop's sample: a zero lastPoint starts a stroke at the pointer, and
		/// copies of the skin follow it every 0.1 units from lastPoint, the last copy laid.
		/// </summary>
		public void Draw()
		{
			var camera = Camera.main;
			var point = camera.ScreenToWorldPoint(Input.mousePosition + Vector3.forward * Vector3.Distance(camera.transform.position, transform.position));
			if (lastPoint == Vector3.zero)
				Stamp(lastPoint = point);
			while (Vector3.Distance(lastPoint, point) >= 0.1f)
				Stamp(lastPoint = Vector3.MoveTowards(lastPoint, point, 0.1f));
		}

		private void Stamp(Vector3 position)
		{
			Instantiate(skinRenderer, position, Quaternion.identity).transform.SetParent(transform, true);
		}
	}
}
