using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Brasanix
{
    [Serializable]
    public class CharacterSkin
    {
        public string name;
        public int index;
        public Color color;
        public Sprite downloadedSprite;
    }

    /// <summary>
    /// The skin list (the shop's and the profile's), read from Resources/Skins.csv: one skin a line, name and colour (red, green, blue from 0 to 1).
    /// </summary>
    public class CharacterSkinModel
    {
        private readonly List<CharacterSkin> skins = new List<CharacterSkin>();

        public CharacterSkinModel()
        {
            var csv = new CSVReader("Skins");
            for (int i = 0; i < csv.RowCount; i++)
            {
                float F(int col) => float.Parse(csv.Get(i, col), CultureInfo.InvariantCulture);
                skins.Add(new CharacterSkin { name = csv.Get(i, 0), index = i, color = new Color(F(1), F(2), F(3)) });
            }
        }

        public List<CharacterSkin> Query() => skins;

        public CharacterSkin Query(string name) => skins.Find(s => s.name == name);

        public CharacterSkin Query(int index) => skins[index];

        /// <summary>A locked skin is there and the coins reach the unlock price.</summary>
        public bool IsNewItemAvailable() => skins.Exists(s => !Profile.IsSkinUnlocked(s)) && Profile.I.CoinAmount >= Profile.I.CharacterPrice;
    }
}
