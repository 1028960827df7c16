/*
 * Plays DOTween sequences on a cake box and swaps its materials. When the cake has no surfaces,
 * the sequence rotates and scales the box and its cap, shrinks the cake, and then destroys the
 * box. Otherwise the sequence drops the box's surface into place, moves the cake surface with the
 * highest Order into it, and keeps that surface's pastry bag. In that case the box is destroyed
 * only when the cake had at most one surface. Upgrade, Downgrade and Init set the material of the
 * first child's renderer, and Init also tints child renderers named band and label.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
namespace Brasanix
{
    public class CakeBox : MonoBehaviour
    {
        [SerializeField] private Color strapColor;
        [SerializeField] private Color capColor;
        [SerializeField] private Color color;
        [SerializeField] private Material upgrade;
        [SerializeField] private Transform cap;
        [SerializeField] private CakeSurface surface;
        public CakeSurface Surface => surface;
        /// <summary>
        /// Set only in Animate, from the surface once a cake surface has moved in; null before
        /// that.
        /// </summary>
        public PastryBag PastryBag { get; private set; }
        public CakeBoxUpgrade cakeBoxUpgrade;

        public void Animate(Cake cake)
        {
            if (cake.Surfaces.Length == 0)
            {
                // Timeline in seconds: the box snaps to a spin and squash at 0, unspins and grows
                // from 0.25, the cap turns at 0.65 and flattens at 1.0, and the box shrinks to
                // nothing at 2.0.
                Sequence sequence = DOTween.Sequence();
                sequence.Insert(0.0f, transform.DORotate(new Vector3(0, 0, -300), 0, RotateMode.FastBeyond360).SetEase(Ease.Linear));
                sequence.Insert(0.25f, transform.DORotate(new Vector3(0, 0, 0), 1, RotateMode.WorldAxisAdd).SetEase(Ease.OutBack));
                sequence.Insert(0.25f, transform.DOScale(new Vector3(1, 0.1f, 0.1f), 0.2f));
                sequence.Insert(0.25f, transform.DOScale(new Vector3(1, 1, 1), 0.75f));
                surface.transform.localPosition = new Vector3(0, 0, 0);
                sequence.Insert(0.25f, surface.transform.DOLocalMove(new Vector3(0, -85, 0), 0.75f));
                sequence.Insert(0.65f, cap.DOLocalRotate(new Vector3(-60.25f, 0.0f, -180), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
                sequence.Insert(1.0f, cap.DOScale(new Vector3(1, 0.01f, 1), 0.2f).SetEase(Ease.OutBack));

                // These cake tweens run outside the sequence. The disk snaps to zero width, then
                // grows over 0.5 s while the cake moves 18 units back along the camera's forward
                // axis from CameraPosition.
                cake.Disk.transform.DOScale(new Vector3(0.0f, 0.0f, 8.0f), 0.0f);
                Vector3 position = cake.CameraPosition;
                cake.Disk.transform.DOScale(new Vector3(1, 1, 8.6572f), 0.5f);
                cake.transform.DOMove(position - Camera.main.transform.forward * 18f, 0.5f);
                cake.transform.DORotate(Quaternion.identity.eulerAngles, 0.5f, RotateMode.Fast);

                sequence.Insert(1.0f, transform.DOMove(transform.position, 0)); // waits a bit
                sequence.Insert(1.0f, cake.transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 0.5f));
                sequence.Insert(2.0f, transform.DOScale(new Vector3(0, 0, 0), 0.2f));
                sequence.Insert(2.0f, transform.DOMove(transform.position, 0)); // waits a bit
                // Appended after the longest tween, so the box is destroyed once the 2.0 s shrink
                // ends, at about 2.2 s.
                sequence.AppendCallback(() => Destroy(gameObject));
                sequence.Play();
            }
            else
            {
                Sequence sequence = DOTween.Sequence();
                sequence.Insert(0.0f, transform.DORotate(new Vector3(0, 0, -300), 0, RotateMode.FastBeyond360).SetEase(Ease.Linear));
                sequence.Insert(0.0f, transform.DOScale(new Vector3(1, 0.1f, 0.1f), 0.0f));
                sequence.Insert(0.25f, transform.DORotate(new Vector3(0, 0, 0), 1, RotateMode.WorldAxisAdd).SetEase(Ease.OutBack));
                sequence.Insert(0.25f, transform.DOScale(new Vector3(1, 1, 1), 0.75f));
                sequence.Insert(0.65f, cap.DOLocalRotate(new Vector3(-60.25f, 0.0f, -180), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
                sequence.Insert(1.0f, cap.DOScale(new Vector3(1, 0.0f, 1), 0.2f).SetEase(Ease.OutBack));
                // The surface starts 200 units up and drops to -200 with an overshoot over 0.75 s.
                surface.transform.localPosition = new Vector3(0, 200.0f, 0); // container
                sequence.Insert(0.25f, surface.transform.DOLocalMove(new Vector3(0, -200, 0), 0.75f).SetEase(Ease.OutBack)); // container
                sequence.Insert(1.0f, surface.transform.DOLocalMove(new Vector3(0, -200, 0), 0.25f)); // hide
                // Last would throw on an empty Surfaces, which the outer check rules out.
                cake.Surfaces.OrderBy(delegate (CakeSurface a) { return a.Order; }).Last().MoveToCakeBox(surface, this);
                PastryBag = surface.PastryBag;
                // Only when the cake has at most one surface is the box shrunk and destroyed after
                // 2.2 s, with the disk collapsed outside the sequence.
                if (cake.Surfaces.Length <= 1)
                {
                    sequence.Insert(2.0f, transform.DORotate(new Vector3(0, 0, -300), 0, RotateMode.FastBeyond360).SetEase(Ease.Linear));
                    sequence.Insert(2.0f, transform.DOScale(new Vector3(1, 0.1f, 0.1f), 0.2f));
                    sequence.Insert(2.0f, transform.DOScale(new Vector3(0, 0, 0), 0.2f));
                    sequence.Insert(2.0f, transform.DOMove(transform.position, 0)); // waits a bit
                    sequence.AppendCallback(() => Destroy(gameObject));
                    cake.Disk.transform.DOScale(new Vector3(0.0f, 0.0f, 120.0f), 0.2f);
                }
                sequence.Play();
            }
        }

        public void Upgrade()
        {
            // The frosting gets a two-key gradient from byte values divided by 255, fully opaque
            // at both ends.
            ParticleSystem.MainModule main = surface.Frosting.main;
            Gradient gradient = new Gradient();
            gradient.SetKeys(new GradientColorKey[] {
                new GradientColorKey(new Color(0 / (float)0xFF, 187 / (float)0xFF, 250 / (float)0xFF), 0.0f),
                new GradientColorKey(new Color(0 / (float)0xFF, 137 / (float)0xFF, 234 / (float)0xFF), 1.0f) },
            new GradientAlphaKey[] {
                new GradientAlphaKey(1.0f, 0.0f),
                new GradientAlphaKey(1.0f, 1.0f)
            });

            // MainModule is a handle onto the particle system, so setting startColor on this local
            // copy still takes effect.
            main.startColor = new ParticleSystem.MinMaxGradient(gradient);
            transform.GetChild(0).GetComponent<Renderer>().material = upgrade;
        }

        public void Downgrade(Material template)
        {
            transform.GetChild(0).GetComponent<Renderer>().material = template;
        }

        public void Init(bool upgraded)
        {
            if (upgraded)
            {
                transform.GetChild(0).GetComponent<Renderer>().material = upgrade;
            }
            // Tints renderers found under the first grandchild by exact name: band gets strapColor
            // and label gets white, while the others keep their colours. Reading renderer.material
            // gives each renderer its own material instance.
            foreach (Renderer renderer in transform.GetChild(0).GetChild(0).GetComponentsInChildren<Renderer>())
            {
                if (renderer.name == "band")
                    renderer.material.color = strapColor;
                if (renderer.name == "label")
                    renderer.material.color = new Color(1f, 1f, 1f, 1);
            }
        }
    }
}
