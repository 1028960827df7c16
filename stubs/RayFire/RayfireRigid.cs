// Stand-in for RayFire's RayfireRigid: records that it was exploded; nothing is shattered or deactivated.
using UnityEngine;

namespace RayFire
{
    public class RayfireRigid : MonoBehaviour
    {
        public bool Exploded { get; private set; }
        public void Explode(float delayTime) => Exploded = true;
    }
}
