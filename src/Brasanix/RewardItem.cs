using System;

namespace Brasanix
{
	// Token: 0x020000C1 RID: 193
	[Serializable]
	public class RewardItem
	{
		// Token: 0x04000422 RID: 1058
		public string skinId;

		// Token: 0x04000421 RID: 1057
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
