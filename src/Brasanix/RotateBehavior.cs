/*
 * Rotates the object about its local z axis from 'from' to 'to' degrees over duration seconds,
 * looping endlessly until destroyed.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Brasanix
{
    public class RotateBehavior : MonoBehaviour
    {
        [Range(0.0f, 10.0f), SerializeField]
        private float duration;
        
        [SerializeField]
        private float from;
        [SerializeField]
        private float to;
        [SerializeField]
        private LoopType loopType;
        [SerializeField]
        private Ease ease;

        private Tweener tween;

        private void Awake()
        {
            // Each update sets localRotation outright, so any x or y rotation on the object is
            // replaced with zero.
            tween = DOTween.To(z => transform.localRotation = Quaternion.Euler(0f, 0f, z), from, to, duration)
                .SetEase(ease).SetLoops(-1, loopType);
        }
        private void OnDestroy()
        {
            tween.Kill();
        }
    }
}
