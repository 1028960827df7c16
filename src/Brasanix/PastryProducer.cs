using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brasanix
{
    public static class GameplayConfigure
    {
        public const int PastryLimit = 30;
    }

    public class Pastry : MonoBehaviour
    {
        public int Layer;
    }

    /// <summary>
    /// A pastry locked by a key; Count is what it weighs in the box (six slots a layer).
    /// </summary>
    public class AntiPastryBuff : MonoBehaviour
    {
        public int Count;

        /// <summary>
        /// Takes the lock off: the buff goes at once and the pastry's object is left.
        /// </summary>
        public GameObject Keyless()
        {
            var go = gameObject;
            DestroyImmediate(this);
            return go;
        }
    }

    /// <summary>
    /// Where made pastries wait, first in first out, until they are drawn.
    /// </summary>
    public class PastryHouse : Singleton<PastryHouse>
    {
        private readonly Queue<Pastry> pastries = new Queue<Pastry>();

        public void Put(Pastry pastry) => pastries.Enqueue(pastry);

        public Pastry Take()
        {
            while (pastries.Count > 0)
            {
                var pastry = pastries.Dequeue();
                if (pastry)
                    return pastry;
            }
            return null;
        }
    }

    /// <summary>
    /// Makes the pastries of 1 to MaxLayer layers that fill the cake box; the last one drawn is the one handed out.
    /// </summary>
    public class PastryProducer
    {
        public enum Result { Found, NoMatch }

        public static PastryProducer Instance { get; } = new PastryProducer();

        public int MaxLayer, AntiPastryLimit, produceRemain;

        private Pastry drawn;

        /// <summary>
        /// Limit pastries are made ahead into the house, one a frame.
        /// </summary>
        public void Produce(int layer, int limit)
        {
            MaxLayer = layer;
            produceRemain = limit;
        }

        /// <summary>
        /// While fewer than AntiPastryLimit are about, the pastry drawn is a new one locked by a key.
        /// </summary>
        public Pastry RandomPastry()
        {
            if (BuffManager.I.Only<AntiPastryBuff>().Count() >= AntiPastryLimit)
                return RandomNonAntiPastry();
            drawn = Make();
            drawn.gameObject.AddComponent<AntiPastryBuff>().Count = drawn.Layer * 6;
            return drawn;
        }

        public Pastry RandomNonAntiPastry() => drawn = PastryHouse.I.Take() ?? Make();

        /// <summary>
        /// A pastry picked elsewhere, such as a key-locked one taken, is the one handed out next.
        /// </summary>
        public Pastry Draw(Pastry pastry) => drawn = pastry;

        public static bool PassBuff(Pastry pastry) => !pastry.GetComponent<AntiPastryBuff>();

        public Result Pastry(out Pastry pastry)
        {
            pastry = drawn;
            drawn = null;
            return pastry ? Result.Found : Result.NoMatch;
        }

        public void Update()
        {
            if (produceRemain > 0)
            {
                produceRemain--;
                PastryHouse.I.Put(Make());
            }
        }

        private Pastry Make()
        {
            var pastry = new GameObject("Pastry").AddComponent<Pastry>();
            pastry.Layer = Random.Range(1, MaxLayer + 1);
            return pastry;
        }
    }

    /// <summary>
    /// The buffs in force, each a value by id in Number: 0 the hard mode (5 lets jelly pass, 6 offers an ad to skip
    /// frosting), 1 the box upgrade obtained (0 to 3), 2 the box slots not kept, 22 revives off.
    /// </summary>
    public class BuffManager : Singleton<BuffManager>
    {
        public readonly int[] Number = new int[32];

        public int GetHard => Number[0];

        public int ObtainedLevel => Number[1];

        public int GetNotSaveBoxMemoryCount() => Number[2];

        public int BuffCount => Number.Count(n => n != 0);

        public IEnumerable<T> Only<T>() where T : Object => FindObjectsOfType<T>();

        /// <summary>
        /// The key-locked pastries left from the last level go.
        /// </summary>
        public void ResetProxy()
        {
            foreach (var buff in Only<AntiPastryBuff>())
                DestroyImmediate(buff);
        }
    }

    /// <summary>
    /// The keys' row, shown while the buff is on.
    /// </summary>
    public class KeyGroup : MonoBehaviour
    {
        public bool BuffActived
        {
            get => gameObject.activeSelf;
            set => gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// The upgraded box's slots: parents filled with copies of an item.
    /// </summary>
    public class CakeBoxUpgrade : MonoBehaviour
    {
        [SerializeField] private Transform[] parents;
        [SerializeField] private GameObject item;

        public Transform BoxParent(int i) => parents[i];

        public void CreateUpgradeItem(int i, int j, Transform parent) => Instantiate(item, parent).name = $"Item {i}-{j}";
    }

    public class Jelly : Obstacle
    {
    }

    public class Frosting : Obstacle
    {
    }
}
