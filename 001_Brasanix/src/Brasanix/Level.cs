using DG.Tweening;
using UnityEngine;

namespace Brasanix
{
	public class Level : global::UnityEngine.MonoBehaviour
	{
		public global::Brasanix.CakeSurface CurrentSurface { get; private set; }

		public global::Brasanix.Cake Cake { get; private set; }

		/// <summary>
		/// Serialized so each level's background colour is set in the inspector.
		/// </summary>
		[global::UnityEngine.SerializeField]
		private global::UnityEngine.Color backgroundColor;

		private global::Brasanix.CakeSurface[] surfaces;

		private int iSurface;

		/// <summary>
		/// Kept as a field so the cake's rotation tween stays reachable after it starts.
		/// </summary>
		private global::DG.Tweening.Tweener rotateTween;
	}
}
