using System;
using System.Linq;
using Brasanix;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ShopTests : EngineTest
    {
        private static T Get<T>(object o, string field) =>
            (T)o.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);

        private UIChestRoom OpenRoom(bool ignoreAds = false)
        {
            PlayerPrefs.SetInt("PolicyDate", 1);
            Host.Start(DataDir);
            AdsManager.I.IgnoreAds = ignoreAds;
            var room = Brasanix.Scene.Open<UIChestRoom>();
            Engine.Step();
            return room;
        }

        [Fact]
        public void ChestsPayAfterTheAdTheFifthASkinFromTheSeventhTheStoredRewardWithoutAd()
        {
            var chests = Get<ChestItemView[]>(OpenRoom(), "chestArray");
            var locked = Profile.LockedSkinIndex.Count;
            for (int open = 1; open <= 7; open++)
            {
                AdNetwork.Fill = open != 2 && open != 7;
                int coins = Profile.I.CoinAmount, bonus = Profile.I.GetBonusCoin();
                var chest = chests[open % 6 + 3];
                chest.Open();
                Assert.True(Get<GameObject>(chest, "OpenedGO").activeSelf && Get<ParticleSystem>(chest, "particle").isPlaying);
                Assert.Equal(coins + (open == 2 || open == 5 ? 0 : bonus), Profile.I.CoinAmount);
                Assert.Equal(open >= 5 ? locked - 1 : locked, Profile.LockedSkinIndex.Count);
            }
        }

        [Fact]
        public void IgnoreAdsPaysTheBestRewardAtOnce()
        {
            var chests = Get<ChestItemView[]>(OpenRoom(true), "chestArray");
            AdNetwork.Fill = false;
            var locked = Profile.LockedSkinIndex.Count;
            chests[4].Open();
            Assert.Equal(locked - 1, Profile.LockedSkinIndex.Count);
        }

        [Fact]
        public void GetKeyShowsTheKeysAndCloseGoesThroughTheInterstitialOnceAChestIsOpened()
        {
            var room = OpenRoom();
            room.GetKey();
            Assert.All(Get<GameObject[]>(room, "keyArray"), k => Assert.True(k.activeSelf));
            int shown = 0;
            Action<string> count = s => shown++;
            AdNetwork.ImpressionTracked += count;
            try
            {
                Get<ChestItemView[]>(room, "chestArray")[5].Open();
                Engine.Step(60);
                shown = 0;
                room.Close();
                Assert.Equal(1, shown);
                Assert.False(room.Opened);
                Brasanix.Scene.Open<UIChestRoom>();
                AdNetwork.Fill = false;
                room.Close();
                Assert.Equal(1, shown);
                Assert.False(room.Opened);
            }
            finally { AdNetwork.ImpressionTracked -= count; }
        }
    }
}
