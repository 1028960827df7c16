using System.Linq;

namespace Brasanix
{
    /// <summary>
    /// Picks the chest room's rewards and pays them out. RANDOM_COUNT is how many skins one random unlock in the shop gives
    /// (the shop's last RANDOM_COUNT items are its random slot).
    /// </summary>
    internal class RewardHelper
    {
        public const int RANDOM_COUNT = 1;

        /// <summary>What the chests hold: the bonus coins each.</summary>
        public RewardItem[] ChestRewardItems { get; } = Enumerable.Range(0, 9).Select(i => new RewardItem(Profile.I.GetBonusCoin())).ToArray();

        /// <summary>The best reward: a locked skin, else three chests' coins.</summary>
        public RewardItem RandomReward()
        {
            var skin = CoinRandomSkin();
            return skin != null ? new RewardItem(skin) : new RewardItem(Profile.I.GetBonusCoin() * 3);
        }

        /// <summary>A random locked skin, none when all are owned.</summary>
        public CharacterSkin CoinRandomSkin()
        {
            var locked = Profile.LockedSkinIndex;
            return locked.Count > 0 ? Game.GetModel<CharacterSkinModel>().Query(locked.GetRandomElement()) : null;
        }

        public static void GetReward(RewardItem item)
        {
            UIGlobal.Instance.AddCoins(item.coinVal, true);
        }
    }
}
