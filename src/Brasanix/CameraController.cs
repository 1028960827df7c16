using DG.Tweening;
using UnityEngine;

namespace Brasanix
{
	public enum CameraMode
	{
		Default,
		Random
	}

	public class CameraController : MonoBehaviour
	{
		private Tweener shakeTween;

		private Sequence cameraAnimation;

		private Vector3 defaultPosition;

		public CameraMode Mode { get; set; }

		private void Awake()
		{
			defaultPosition = transform.position;
		}

		/// <summary>
		/// Goes back to where the camera started, looking at the cake at the origin; in Random mode
		/// that place is first turned up to 30 degrees either way about the vertical axis.
		/// </summary>
		public void ZoomToDefault()
		{
			var turn = Quaternion.Euler(0, Mode == CameraMode.Random ? Random.Range(-30f, 30f) : 0f, 0);
			Move(turn * defaultPosition, Vector3.zero, 0.5f);
		}

		public void Shake()
		{
			// A new shake starts only when none is playing, so repeated calls never stack offsets.
			if (shakeTween == null || !shakeTween.IsPlaying())
			{
				shakeTween = transform.DOShakePosition(0.3f, 0.4f, 20, 0f, false, true);
			}
		}

		public void Move(Vector3 position, Vector3 lookAt, float duration)
		{
			StopAnimation();
			cameraAnimation = DOTween.Sequence();
			cameraAnimation.Append(transform.DOMove(position, duration));
			cameraAnimation.Join(transform.DOLookAt(lookAt, duration));
			// Both completion and kill clear the field, so StopAnimation never kills a finished
			// sequence.
			cameraAnimation.OnComplete(() => cameraAnimation = null);
			cameraAnimation.OnKill(() => cameraAnimation = null);
		}

		private void StopAnimation()
		{
			if (cameraAnimation != null)
			{
				cameraAnimation.Kill();
			}
		}
	}
}
