using System;

namespace Brasanix
{
	[Serializable]
	public class RewardItem
	{
		public string skinId;

		public int diamond;

		public RewardItem()
		{
		}

		public RewardItem(CharacterSkin skin)
		{
			skinId = skin?.name;
		}

		public RewardItem(int coins)
		{
			diamond = coins;
		}

		/// <summary>The coins are the diamond figure, the skin is the one skinId names.</summary>
		public int coinVal => diamond;

		public CharacterSkin characterSkin => Game.GetModel<CharacterSkinModel>().Query(skinId);
	}
}
