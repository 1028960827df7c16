using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Brasanix
{
	public class Level : MonoBehaviour
	{
		public CakeSurface CurrentSurface { get; private set; }

		public Cake Cake { get; private set; }

		/// <summary>
		/// Serialized so each level's background colour is set in the inspector.
		/// </summary>
		[SerializeField]
		private Color backgroundColor;

		private CakeSurface[] surfaces;

		private int iSurface;

		/// <summary>
		/// Kept as a field so the cake's rotation tween stays reachable after it starts.
		/// </summary>
		private Tweener rotateTween;

		public const string LevelPrefix = "Level ";

		private void Awake()
		{
			Cake = GetComponentInChildren<Cake>();
			surfaces = Cake.Surfaces;
		}

		/// <summary>
		/// Readies every surface and makes the first one current; the background fades to the
		/// level's colour, lighter towards one side.
		/// </summary>
		public void Init(bool preview = false)
		{
			foreach (var surface in surfaces)
			{
				surface.Init(preview);
			}
			iSurface = 0;
			CurrentSurface = surfaces[0];
			var gradient = new Gradient();
			gradient.SetKeys(new[] { new GradientColorKey(backgroundColor, 0), new GradientColorKey(Color.Lerp(backgroundColor, Color.white, 0.5f), 1) }, new GradientAlphaKey[0]);
			FindObjectOfType<GradientBackground>()?.FadeTo(gradient);
		}

		/// <summary>
		/// The listener's total is the whole cake's; the first surface begins with the bag.
		/// </summary>
		public void Begin(PastryBag pastryBag, ProgressListener listener)
		{
			listener.TotalLength = surfaces.Sum(s => s.TotalLength);
			listener.FinishedLength = 0;
			CurrentSurface.Begin(pastryBag, listener);
		}

		/// <summary>
		/// The next surface begins with the bag and listener of the one before; after the last
		/// there is none (false) and the cake makes a full turn to show itself.
		/// </summary>
		public bool NextSurface()
		{
			var last = CurrentSurface;
			if (++iSurface < surfaces.Length)
			{
				CurrentSurface = surfaces[iSurface];
				CurrentSurface.Begin(last.PastryBag, last.ProgressListener);
				return true;
			}
			rotateTween = Cake.transform.DORotate(new Vector3(0, 360, 0), 2f, RotateMode.FastBeyond360);
			return false;
		}
	}
}
