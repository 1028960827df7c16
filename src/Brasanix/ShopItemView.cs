using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
    /// <summary>
    /// One skin in the shop's scroll: its button selects it, a lock shows while the skin is not owned.
    /// </summary>
    internal class ShopItemView : MonoBehaviour
    {
        public Button button;

        [SerializeField]
        private GameObject lockIcon;

        [SerializeField]
        private GameObject selection;

        public CharacterSkin CharacterSkin { get; set; }

        public void Init(Action<ShopItemView> select, Action unlockRandom, Action watchAd)
        {
            button.image.sprite = CharacterSkin.downloadedSprite;
            lockIcon.SetActive(!Profile.IsSkinUnlocked(CharacterSkin));
            SetSelected(false);
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => select(this));
        }

        public void SetSelected(bool selected)
        {
            selection.SetActive(selected);
        }

        /// <summary>Owns the skin; the lock goes too unless quiet (the shop lifts it once it has scrolled there).</summary>
        public void Unlock(bool quiet = false)
        {
            Profile.UnlockSkin(CharacterSkin);
            if (!quiet)
                lockIcon.SetActive(false);
        }
    }
}
