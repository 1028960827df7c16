/*
 * Covers the skin shop and the chest room. Get reads private instance fields by name. OpenShop
 * starts the game with a chosen skin, coin amount and owned skins, opens Home and presses Shop.
 * OpenRoom sets VIP and four keys, opens the result screen and presses Next into the chest room.
 * The tests then drive taps and ad fill and check the profile's coins, locked skins and selection.
 */
using System;
using System.Linq;
using Brasanix;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ShopTests : EngineTest
    {
        /// <summary>
        /// BindingFlags.NonPublic | Instance does not find private fields declared on a base class;
        /// GetField then returns null and the call throws.
        /// </summary>
        private static T Get<T>(object o, string field) =>
            (T)o.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);

        private (UIShop, ShopItemView[]) OpenShop(int selected = 0, int coins = 0, params int[] owned)
        {
            StartGame();
            Profile.SelectedIndex = selected;
            Profile.I.CoinAmount = coins;
            foreach (var i in owned)
                Profile.UnlockSkin(Game.GetModel<CharacterSkinModel>().Query(i));
            // Home is opened so the Shop press reaches it.
            Brasanix.Scene.Open<UIHome>();
            Host.Do("press Shop");
            var shop = SceneController.I.Find<UIShop>();
            return (shop, Get<ShopItemView[]>(shop, "characterItems"));
        }

        /// <summary>
        /// A skin counts as selected when its "selection" object is active.
        /// </summary>
        private static bool Selected(ShopItemView item) => Get<GameObject>(item, "selection").activeSelf;

        [Fact]
        public void ShopOpensOnTheSelectedSkinAndScrollingSelectsTheItemNearestTheCentre()
        {
            // The shop opens with only skin 2 selected.
            var (shop, items) = OpenShop(2);
            Assert.Equal(new[] { 2 }, items.Where(Selected).Select(i => i.CharacterSkin.index));
            // An x of -205 * 3 - 40 = -655 is expected to put item 3 nearest the centre, so one
            // frame later the profile selects 3.
            Get<ScrollRect>(shop, "scroll").content.anchoredPosition = new Vector2(-205 * 3 - 40, 80);
            Engine.Step();
            Assert.Equal(3, Profile.SelectedIndex);
            Assert.Equal(new[] { 3 }, items.Where(Selected).Select(i => i.CharacterSkin.index));
            // Each dot keeps the one scroll sequence: the next scroll stops the last.
            Assert.Equal(1, DG.Tweening.DOTween.Kill(Get<Image[]>(shop, "dots")[0]));
        }

        [Fact]
        public void LockedSkinOffersTheAdTheRandomSlotThePrice()
        {
            // Skin 0 selected, 5 coins, skin 1 owned; the random-unlock button starts hidden.
            var (shop, items) = OpenShop(0, 5, 1);
            var button = Get<Button>(shop, "unlockRandomButton");
            Assert.False(button.gameObject.activeSelf);
            // Tapping locked item 2 shows the button, active and interactable, with an empty
            // price.
            items[2].button.onClick.Invoke();
            Assert.True(button.gameObject.activeSelf && button.interactable);
            Assert.Equal("", Get<Text>(shop, "priceText").text);
            // The last item shows a price of 20 and disables the button.
            items[^1].button.onClick.Invoke();
            Assert.Equal("20", Get<Text>(shop, "priceText").text);
            Assert.False(button.interactable);
        }

        [Fact]
        public void RandomUnlockTakesTheCoinsOrOpensTheCoinReward()
        {
            // Skin 5 selected, 0 coins, skin 1 owned. The first press leaves 20 coins and 4 locked
            // skins; the second spends them and, after 60 frames, 3 are locked.
            OpenShop(5, 0, 1);
            Host.Do("press UnlockRandom");
            Assert.Equal((20, 4), (Profile.I.CoinAmount, Profile.LockedSkinIndex.Count));
            Host.Do("press UnlockRandom");
            Host.Do("wait 60");
            Assert.Equal((0, 3), (Profile.I.CoinAmount, Profile.LockedSkinIndex.Count));
        }

        [Fact]
        public void WatchingTheAdUnlocksTheFirstLockedSkinAndCloseGoesBack()
        {
            var (shop, items) = OpenShop(3);
            // The ad path unlocks items[1], the first locked skin, and selects it.
            Host.Do("press UnlockRandom");
            Host.Do("wait 60");
            Assert.True(Profile.IsSkinUnlocked(items[1].CharacterSkin));
            Assert.Equal((1, 4), (Profile.SelectedIndex, Profile.LockedSkinIndex.Count));
            // Close takes 30 frames to return to Home.
            Host.Do("press Close");
            Host.Do("wait 30");
            Assert.True(!shop.Opened && UIHome.Instance.Opened);
        }

        private UIChestRoom OpenRoom(bool vip = false)
        {
            StartGame();
            Profile.I.VIP = vip;
            Profile.I.KeyAmount = 4;
            Brasanix.Scene.Open<UIResult>(true);
            Host.Do("press Next");
            // Pressing Next with four keys is expected to leave one.
            Assert.Equal(1, Profile.I.KeyAmount);
            return SceneController.I.Find<UIChestRoom>();
        }

        [Fact]
        public void ChestsPayAfterTheAdTheFifthASkinFromTheSeventhTheStoredRewardWithoutAd()
        {
            var room = OpenRoom();
            var chests = Get<ChestItemView[]>(room, "chestArray");
            // With keys left, the key group shows and the watch-ads group is hidden.
            Assert.True(Get<GameObject>(room, "keyGroup").activeSelf && !Get<GameObject>(room, "watchAdsGroup").activeSelf);
            Assert.All(chests, c => Assert.True(c.gameObject.activeSelf));
            // The stored best reward, read before any chest is opened.
            var best = Get<RewardItem>(room, "rewardItem").characterSkin;
            var locked = Profile.LockedSkinIndex.Count;
            for (int open = 1; open <= 7; open++)
            {
                // Three keys a round: with none left a chest stays shut until the keys are got again.
                if (open % 3 == 1 && open > 1)
                {
                    // With no keys left, this chest must not open; GetKey then refills them for
                    // the next round.
                    chests[0].Open();
                    Assert.False(Get<ParticleSystem>(chests[0], "particle").isPlaying);
                    room.GetKey();
                }
                // No fill on the 2nd and 7th chests; the other chests are opened with an ad
                // available.
                AdNetwork.Fill = open != 2 && open != 7;
                int coins = Profile.I.CoinAmount, bonus = Profile.I.GetBonusCoin();
                var chest = chests[open];
                chest.Open();
                Assert.True(Get<GameObject>(chest, "OpenedGO").activeSelf && Get<ParticleSystem>(chest, "particle").isPlaying);
                // Trace: chests 2, 5 and 7 pay no coins; every other chest pays the bonus that was
                // read just before it.
                Assert.Equal(coins + (open == 2 || open == 5 || open == 7 ? 0 : bonus), Profile.I.CoinAmount);
                // From the 5th chest on, one skin fewer is locked, since the 5th pays a skin; the
                // 7th is checked only through the best skin after the loop.
                if (open < 7)
                    Assert.Equal(open >= 5 ? locked - 1 : locked, Profile.LockedSkinIndex.Count);
            }
            // The seventh pays the stored best reward, whatever the ads paid before it.
            Assert.True(Profile.IsSkinUnlocked(best));
        }

        [Fact]
        public void VipPaysTheBestRewardAtOnceAndClosesWithoutAnAd()
        {
            // A VIP room with no fill must still pay at once: opening chest 4 unlocks a skin.
            var room = OpenRoom(true);
            Firebase.Analytics.FirebaseAnalytics.Events.Clear();
            AdNetwork.Fill = false;
            var locked = Profile.LockedSkinIndex.Count;
            Get<ChestItemView[]>(room, "chestArray")[4].Open();
            Assert.Equal(locked - 1, Profile.LockedSkinIndex.Count);
            AdNetwork.Fill = true;
            // Fill is back and 60 frames pass, yet closing the VIP room must log no ad impression.
            Engine.Step(60);
            room.Close();
            Assert.DoesNotContain(Firebase.Analytics.FirebaseAnalytics.Events, e => e.Name == "ad_impression");
        }

        [Fact]
        public void GetKeyShowsTheKeysAndCloseGoesThroughTheInterstitialOnceAChestIsOpened()
        {
            var room = OpenRoom();
            room.GetKey();
            // GetKey shows every key.
            Assert.All(Get<GameObject[]>(room, "keyArray"), k => Assert.True(k.activeSelf));
            int shown = 0;
            Action<string> count = s => shown++;
            // AdNetwork.ImpressionTracked is a static event; the finally removes the handler so it
            // does not outlive the test.
            AdNetwork.ImpressionTracked += count;
            try
            {
                Get<ChestItemView[]>(room, "chestArray")[5].Open();
                Engine.Step(60);
                // The count is reset after the chest opening and its frames, so only the
                // impression from Close is counted.
                shown = 0;
                room.Close();
                Assert.Equal(1, shown);
                Assert.False(room.Opened);
                Brasanix.Scene.Open<UIChestRoom>();
                // Without fill, Close shows no ad but the room must still close.
                AdNetwork.Fill = false;
                room.Close();
                Assert.Equal(1, shown);
                Assert.False(room.Opened);
            }
            finally { AdNetwork.ImpressionTracked -= count; }
        }
    }
}
