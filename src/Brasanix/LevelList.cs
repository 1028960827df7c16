using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// The levels shipped with the game, the prefabs Resources/Levels/0, 1, ...; the one asked for is copied into the
    /// scene in place of the last.
    /// </summary>
    public class LevelList : Singleton<LevelList>
    {
        private Level current;

        private int count;

        /// <summary>How many levels are shipped.</summary>
        public int Count
        {
            get
            {
                while (Resources.Load<TextAsset>("Levels/" + count))
                    count++;
                return count;
            }
        }

        /// <summary>
        /// Any index: the list repeats.
        /// </summary>
        public Level GetLevel(int i)
        {
            var count = Count;
            if (current)
                Destroy(current.gameObject);
            return current = Instantiate(Resources.Load<Level>("Levels/" + (i % count + count) % count));
        }

        /// <summary>
        /// The player's level; the more buffs in force, the further on the level.
        /// </summary>
        public Level GetLevelf(int buffCount) => GetLevel(Profile.I.Level + buffCount);
    }
}
