namespace Brasanix
{
    /// <summary>What the shop sends with OPEN_SHOP: the skin chosen, and whether it becomes the active one.</summary>
    internal class SelectSkinEventData
    {
        public CharacterSkin skin;

        public bool setSkinAsActive;

        public SelectSkinEventData(CharacterSkin skin, bool setSkinAsActive = false)
        {
            this.skin = skin;
            this.setSkinAsActive = setSkinAsActive;
        }
    }
}
