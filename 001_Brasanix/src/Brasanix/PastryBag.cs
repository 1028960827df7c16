using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

namespace Brasanix
{
	/// <summary>
	/// A bag's look: its brush tip sprites, one per skin index.
	/// </summary>
	[global::System.Serializable]
	public class PastrySkin
	{
		public global::UnityEngine.Sprite[] brushTipSprites;
	}

	public class PastryBag : global::UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Skin can only be assigned from inside this class.
		/// </summary>
		public global::Brasanix.PastrySkin Skin { get; private set; }

		/// <summary>
		/// These four references are assigned in the inspector; finished, anim and color are not
		/// serialized and hold runtime state.
		/// </summary>
		[global::UnityEngine.SerializeField]
		private global::UnityEngine.Transform bagTransform;

		[global::UnityEngine.SerializeField]
		private global::UnityEngine.ParticleSystem fx;

		[global::UnityEngine.SerializeField]
		private global::UnityEngine.GameObject tip;

		[global::UnityEngine.SerializeField]
		private global::UnityEngine.Transform rotateTransform;

		private bool finished;

		private global::DG.Tweening.Sequence anim;

		private global::UnityEngine.Color color;
	}
}
