using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// Class for loading and storing user profiles.
    /// All the local user data are stored and encrypted in local files.
    /// </summary>
    internal class Profile : Singleton<Profile>
    {
        private UserData data;

        private bool vip;

        /// <summary>VIP status of player</summary>
        public bool VIP
        {
            get
            {
                return vip;
            }
            set
            {
                vip = value;
                modifed = true;
            }
        }

        private const string PASSPHASE = "<PASSPHRASE>";
        private const string SAVE_FILE = "/save.dat";

        /// <summary>The skin that the active character is using.</summary>
        public CharacterSkin CharacterSkin { get; private set; }
        private bool modifed;
        private void Awake()
        {
            Initialize();
        }

        private void Initialize()
        {
            LoadLocal();

            UpdateCharacterSkin();
        }

        /// <summary>Amount of gold the player have.</summary>
        public int CoinAmount
        {
            get
            {
                return data.nCoins;
            }
            set
            {
                modifed = true;
                data.nCoins = value;
            }
        }

        /// <summary>Amount of gems the player have.</summary>
        public int KeyAmount
        {
            get
            {
                return data.keyAmount;
            }
            set
            {
                data.keyAmount = value;
                modifed = true;
            }
        }

        /// <summary>Current Level.</summary>
        public int Level
        {
            get
            {
                return data.level;
            }
            set
            {
                if (data.level != value)
                {
                    data.level = value;
                }
            }
        }

        /// <summary>Current Rewarded AD Level.</summary>
        public int RWLevel
        {
            get
            {
                return data.rwLevel;
            }
            set
            {
                if (data.rwLevel != value)
                {
                    data.rwLevel = value;
                }
            }
        }

        /// <summary>Current Purchase count.</summary>
        public int BuyCount
        {
            get
            {
                return data.buyCount;
            }
            set
            {
                if (data.buyCount != value)
                {
                    data.buyCount = value;
                }
            }
        }

        /// <summary>Name string of skin applied to currently active character.</summary>
        public string CharacterSkinName
        {
            get
            {
                return data.characterSkin;
            }
            set
            {
                data.characterSkin = value;
                modifed = true;
                UpdateCharacterSkin();
            }
        }

        /// <summary>Get a list of unlocked skins.</summary>
        public List<CharacterSkin> GetAvailableSkins()
        {
            var list = data.characterSkins;
            var model = Game.GetModel<CharacterSkinModel>();
            var result = new List<CharacterSkin>();
            foreach (var cname in list)
            {
                var cskin = model.Query(cname);
                if (cskin != null)
                    result.Add(cskin);
            }
            return result;
        }

        /// <summary>
        /// Randomize the skin as the rewarded AD has been watched by the player.
        /// </summary>
        public CharacterSkin RandomizeRewardedSkin()
        {
            var model = Game.GetModel<CharacterSkinModel>();
            var mall = model.Query();
            if (mall.Count == 0)
                return null;
            var list = data.characterSkins;
            var idx = new List<int>();
            for (int i = 0; i < mall.Count; i++)
            {
                var item = mall[i];
                if (!list.Contains(item.name))
                    idx.Add(i);
            }
            if (idx.Count == 0)
                return null;
            var n = idx[UnityEngine.Random.Range(0, idx.Count)];
            return mall[n];
        }

        private void UpdateCharacterSkin()
        {
            var model = Game.GetModel<CharacterSkinModel>();
            var cskin = model.Query(data.characterSkin);
            if (cskin == null)
                cskin = model.Query(0);
            CharacterSkin = cskin;
        }

        /// <summary>
        /// Add a skin to the user data.
        /// Called after a successful purchase of a skin.
        /// </summary>
        public void AddCharacterSkin(string characterSkin)
        {
            if (string.IsNullOrEmpty(characterSkin))
                return;
            var list = data.characterSkins;
            if (!list.Contains(characterSkin))
            {
                list.Add(characterSkin);
                modifed = true;
            }
        }

        /// <summary>Is the skin owned by the player ?</summary>
        public bool CharacterSkinOwned(string characterSkin)
        {
            return data.characterSkins.Contains(characterSkin);
        }

        /// <summary>The amount of skins that are available.</summary>
        public int CharacterSkinAmount
        {
            get
            {
                return QC.GetModel<CharacterSkinModel>().Query().Count - 1;
            }
        }

        /// <summary>
        /// The price of skin.
        /// Can be used for upgrade system.
        /// </summary>
        public int CharacterPrice
        {
            get
            {
                return data.characterSkins.Count * 10;
            }
        }

        /// <summary>
        /// The time or the first open.
        /// Can be used for new user drop system.
        /// </summary>
        public DateTime FirstOpenTime
        {
            get
            {
                return data.firstOpenTime;
            }
        }

        [Serializable]
        public class BoxItem
        {
            public string name;
            public bool upgraded;
        }

        [Serializable]
        private class UserData
        {
            public int nCoins;
            public int level;
            public int rwLevel;
            public DateTime firstOpenTime;
            public string characterSkin;
            public List<string> characterSkins;
            public int keyAmount;
            public List<BoxItem> boxes;
            public int buyCount;
        }

        private void LoadLocal()
        {
            if (data == null)
            {
                data = new UserData()
                {
                    firstOpenTime = DateTime.Now,
                    characterSkins = new List<string>(),
                    boxes = new List<BoxItem>()
                };
            }
        }

        public List<BoxItem> OwnedBoxes
        {
            get
            {
                return data.boxes;
            }
        }

        public BoxItem UnlockBox(string name)
        {
            var list = OwnedBoxes;
            foreach (var item in list)
            {
                if (item.name == name)
                    return item;
            }
            var newItem = new BoxItem()
            {
                name = name
            };
            list.Add(newItem);
            modifed = true;
            return newItem;
        }

        public void UpgradeBox(BoxItem box)
        {
            if (box != null)
            {
                box.upgraded = true;
                modifed = true;
            }
        }
        /// <summary>
        /// Tells the profile system that the game data needs to be flushed into storage.
        /// Called when a game index information has been changed by player interaction.
        /// </summary>
        public void RequestSave()
        {
            modifed = true;
        }

        private void Update()
        {
            if (modifed)
            {
                SaveLocal();
            }
        }

        private void SaveLocal()
        {
            modifed = false;
        }
    }
}
