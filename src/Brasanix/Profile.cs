using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// Class for loading and storing user profiles.
    /// All the local user data are stored in a local file (not encrypted: PASSPHASE is a placeholder).
    /// </summary>
    internal class Profile : Singleton<Profile>
    {
        private UserData data;

        /// <summary>VIP status of player</summary>
        public bool VIP
        {
            get
            {
                return data.vip;
            }
            set
            {
                data.vip = value;
                modifed = true;
                EventManager.I.Add(EVENT_TYPE.VIP_CHANGED, value);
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
                    modifed = true;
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
                    modifed = true;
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
                    modifed = true;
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
            var skins = model.Query();
            if (skins.Count == 0)
                return null;
            var list = data.characterSkins;
            var idx = new List<int>();
            for (int i = 0; i < skins.Count; i++)
            {
                var item = skins[i];
                if (!list.Contains(item.name))
                    idx.Add(i);
            }
            if (idx.Count == 0)
                return null;
            var n = idx[UnityEngine.Random.Range(0, idx.Count)];
            return skins[n];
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

        /// <summary>The shop's selection: the index of the skin in use.</summary>
        public static int SelectedIndex
        {
            get => I.CharacterSkin.index;
            set => I.CharacterSkinName = Game.GetModel<CharacterSkinModel>().Query(value).name;
        }

        public static List<int> LockedSkinIndex => Game.GetModel<CharacterSkinModel>().Query().FindAll(s => !IsSkinUnlocked(s)).ConvertAll(s => s.index);

        /// <summary>The skins the player owns; a new profile owns the first.</summary>
        public static bool IsSkinUnlocked(CharacterSkin skin) => I.CharacterSkinOwned(skin.name);

        public static void UnlockSkin(CharacterSkin skin) => I.AddCharacterSkin(skin.name);

        /// <summary>The coins a rewarded chest or coin reward gives: a random unlock's price, at least 10.</summary>
        public int GetBonusCoin() => Mathf.Max(CharacterPrice, 10);

        /// <summary>The amount of skins that are available.</summary>
        public int CharacterSkinAmount
        {
            get
            {
                return Game.GetModel<CharacterSkinModel>().Query().Count - 1;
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
            public string id => name;
            /// <summary>How many pastries the box holds.</summary>
            public int CurrentCount = 1;
            public List<Component> pastries = new List<Component>();
        }

        [Serializable]
        public class DeckData
        {
            public bool CanProduce = true;
            public int CurrentLayer;
        }

        private static UserData D => I.data;

        private static void Set(ref int field, int value)
        {
            field = value;
            I.modifed = true;
        }

        // The level progress that Gameplay and GameplayScene read and write, saved with the user data.
        public static int LevelNumber { get => I.Level; set => I.Level = value; }
        public static int DefaultLevelNumber { get => D.defaultLevelNumber; set => Set(ref D.defaultLevelNumber, value); }
        public static int SpecialLevelNumber { get => I.Level; set => I.Level = value; }
        public static int CurrentLevelNumber => I.Level;
        /// <summary>The last level beaten; setting it adds it to BeatenLevels.</summary>
        public static int LevelBeaten
        {
            get => D.levelBeaten;
            set
            {
                D.levelBeaten = value;
                if (!D.beatenLevels.Contains(value))
                    D.beatenLevels.Add(value);
                I.modifed = true;
            }
        }
        public static List<int> BeatenLevels => D.beatenLevels;
        public static int LastLevel { get => D.lastLevel; set => Set(ref D.lastLevel, value); }
        public static int TutorialStep { get => D.tutorialStep; set => Set(ref D.tutorialStep, value); }
        public static int BuffLevelNumber { get => D.buffLevelNumber; set => Set(ref D.buffLevelNumber, value); }
        public static int PastryLevelNumber { get => D.pastryLevelNumber; set => Set(ref D.pastryLevelNumber, value); }
        public static int PastryLevel { get => D.pastryLevel; set => Set(ref D.pastryLevel, value); }
        /// <summary>Coins of the level being played.</summary>
        public static int Coin { get => D.coin; set => Set(ref D.coin, value); }
        public static int Key { get => I.KeyAmount; set => I.KeyAmount = value; }
        public static int RemendedKey { get => D.remendedKey; set => Set(ref D.remendedKey, value); }
        public static int CakeSpawn { get => D.cakeSpawn; set => Set(ref D.cakeSpawn, value); }
        public static List<string> UnlockedItems => D.unlockedItems;
        public static DeckData Deck => D.deck;

        public bool IsRated { get => data.isRated; set { data.isRated = value; modifed = true; } }
        public bool IsRateDialogShown { get => data.isRateDialogShown; set { data.isRateDialogShown = value; modifed = true; } }
        /// <summary>Results seen since the rate prompt last opened.</summary>
        public int Games { get => data.games; set { data.games = value; modifed = true; } }
        /// <summary>The attribution's media source, once it has been reported.</summary>
        public string UserAf { get => data.userAf; set { data.userAf = value; modifed = true; } }
        public int SausageFeed => data.sausageFeed;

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
            public bool vip;
            // 1 plays the levels in order (GameplayScene's start-over sets it too).
            public int defaultLevelNumber = 1;
            public int levelBeaten;
            public List<int> beatenLevels = new List<int>();
            public int lastLevel;
            public int tutorialStep;
            public int buffLevelNumber;
            public int pastryLevelNumber;
            public int pastryLevel;
            public int coin;
            public int remendedKey;
            public int cakeSpawn;
            public List<string> unlockedItems = new List<string>();
            public DeckData deck = new DeckData();
            public bool isRated;
            public bool isRateDialogShown;
            public int games;
            public string userAf;
            public int sausageFeed;
        }

        private void LoadLocal()
        {
            var path = Application.persistentDataPath + SAVE_FILE;
            if (File.Exists(path))
                data = JsonUtility.FromJson<UserData>(File.ReadAllText(path));
            if (data == null)
            {
                data = new UserData()
                {
                    firstOpenTime = DateTime.Now,
                    characterSkins = new List<string> { Game.GetModel<CharacterSkinModel>().Query(0).name },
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
            File.WriteAllText(Application.persistentDataPath + SAVE_FILE, JsonUtility.ToJson(data));
        }
    }
}
