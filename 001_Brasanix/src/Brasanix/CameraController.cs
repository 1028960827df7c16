using DG.Tweening;
using UnityEngine;

namespace Brasanix
{
	public class CameraController : MonoBehaviour
	{
		private Tweener shakeTween;

		private Sequence cameraAnimation;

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
