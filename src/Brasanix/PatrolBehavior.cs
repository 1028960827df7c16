/*
 * Tweens the object's local position toward Destination over duration seconds with the chosen
 * ease, looping endlessly until the object is destroyed.
 */
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    public class PatrolBehavior : MonoBehaviour
    {
        [SerializeField]
        public Vector3 Destination;
        
        [Range(1f, 7f), SerializeField]
        private float duration;
        [SerializeField]
        private Ease ease;
        [SerializeField]
        private LoopType loopType;

        private Tweener tween;

        private void Awake()
        {
            // Destination is passed by value here, so changing it later leaves this tween
            // unchanged.
            tween = transform.DOLocalMove(Destination, duration).SetEase(ease).SetLoops(-1, loopType);
        }
        private void OnDestroy()
        {
            tween.Kill();
        }
    }
}
