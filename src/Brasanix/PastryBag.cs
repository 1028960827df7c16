using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

namespace Brasanix
{
	/// <summary>
	/// A bag's look: its brush tip sprites, one per skin index.
	/// </summary>
	[System.Serializable]
	public class PastrySkin
	{
		public Sprite[] brushTipSprites;
	}

	public class PastryBag : MonoBehaviour
	{
		/// <summary>
		/// The tips of the first four skins.
		/// </summary>
		public static readonly PastrySkin DEFAULT_BRUSH_TIP = new PastrySkin { brushTipSprites = new Sprite[4] };

		/// <summary>
		/// Skin can only be assigned from inside this class: Begin takes brushTipData.
		/// </summary>
		public PastrySkin Skin { get; private set; }

		public PastrySkin brushTipData = DEFAULT_BRUSH_TIP;

		public int brushTipDataIndex;

		/// <summary>
		/// These four references are assigned in the inspector; finished, anim and color are not
		/// serialized and hold runtime state.
		/// </summary>
		[SerializeField]
		private Transform bagTransform;

		[SerializeField]
		private ParticleSystem fx;

		[SerializeField]
		private GameObject tip;

		[SerializeField]
		private Transform rotateTransform;

		private bool finished;

		private Sequence anim;

		private Color color;

		/// <summary>
		/// Takes up the tip picked last and comes back down, ready to draw.
		/// </summary>
		public void Begin()
		{
			Skin = brushTipData;
			finished = false;
			anim?.Kill();
			bagTransform.localPosition = Vector3.zero;
		}

		/// <summary>
		/// The tip goes to position; the icing fx plays while the touch is held.
		/// </summary>
		public void Follow(Vector3 position)
		{
			transform.position = position;
			if (!Path.Touched || finished)
				fx.Stop();
			else if (!fx.isPlaying)
				fx.Play();
		}

		/// <summary>
		/// The fx stops and the bag lifts off the cake.
		/// </summary>
		public void Finish()
		{
			finished = true;
			fx.Stop();
			anim = DOTween.Sequence().Append(bagTransform.DOLocalMove(Vector3.up * 3f, 0.5f));
		}

		/// <summary>
		/// A short squeeze with the tip picked last, as the shop shows it.
		/// </summary>
		public void PlaySample()
		{
			Begin();
			fx.Play();
			anim = DOTween.Sequence().Append(bagTransform.DOScale(new Vector3(1.2f, 0.8f, 1.2f), 0.25f)).Append(bagTransform.DOScale(Vector3.one, 0.25f)).AppendCallback(fx.Stop);
		}
	}
}
