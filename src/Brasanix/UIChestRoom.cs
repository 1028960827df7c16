/*
 * Runs a chest-opening room in which the player spends keys to open chests for coins or skins.
 * OnEnable resets the keys and the open count and points every ChestItemView's callback at
 * OpenChest, and Start then draws a stored prize and a fallback skin from RewardHelper and fills
 * the chests. A tap reaches OpenChest through ChestItemView.Open, which spends a key, plays that
 * chest's effect and, depending on the open count and whether ads are skipped, either grants the
 * stored prize or waits on a rewarded ad. CollectRewardItem animates and grants the prize and
 * flings the chests away, and Close chooses whether an interstitial follows.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using URandom = UnityEngine.Random;

namespace Brasanix
{
    /// <summary>
    /// Does not open itself when tapped: Open hands this view to the room's callback, which decides
    /// whether a key is spent and whether OpenEffect runs.
    /// </summary>
    public class ChestItemView : MonoBehaviour
    {
        [SerializeField]
        private Text coinText;
        [SerializeField]
        private Image skinImage;
        [SerializeField]
        private GameObject OpenedGO;
        [SerializeField]
        private GameObject DefaultGO;
        [SerializeField]
        private ParticleSystem particle;
        [SerializeField]
        private GameObject bestGroup;

        private bool opened;

        /// <summary>
        /// Stays null until Init is called, and Open does nothing until then.
        /// </summary>
        private Action<ChestItemView> OpenAction;

        /// <summary>
        /// A reward can show coins, a skin, both or neither; each part is visible only when
        /// present.
        /// </summary>
        public void SetItem(RewardItem item)
        {
            // Toggles the label's parent, so the whole coin group hides rather than only its text.
            coinText.transform.parent.gameObject.SetActive(item.coinVal > 0);

            if (item.coinVal > 0)
                coinText.text = item.coinVal.ToString();

            skinImage.gameObject.SetActive(item.characterSkin != null);

            if (item.characterSkin != null)
            {
                skinImage.sprite = item.characterSkin.downloadedSprite;
            }
        }

        public void Open()
        {
            if (this.OpenAction != null)
            {
                this.OpenAction(this);
            }
        }

        /// <summary>
        /// Called by the room only after a key has been spent, so a tap with no keys left shows no
        /// effect.
        /// </summary>
        public void OpenEffect()
        {
            DefaultGO.gameObject.SetActive(false);
            OpenedGO.gameObject.SetActive(true);
            particle.Play();
            opened = true;
        }

        public void Init(Action<ChestItemView> openAction)
        {
            this.OpenAction = openAction;
        }

    }

    public class UIChestRoom : Scene
    {
        [SerializeField]
        private ChestItemView[] chestArray;

        [SerializeField]
        private GameObject[] keyArray;

        [SerializeField]
        private GameObject keyGroup;

        [SerializeField]
        private GameObject watchAdsGroup;

        [SerializeField]
        private GameObject closeGroup;

        [SerializeField]
        private GameObject bestCoin;
        [SerializeField]
        private Image bestSkin;
        [SerializeField]
        private Text cointext;

        [SerializeField]
        private ParticleSystem confetti;

        /// <summary>
        /// Keys left to spend; OnEnable and GetKey both set it back to three.
        /// </summary>
        private int keyAmount;
        /// <summary>
        /// Opens counted since the last Refresh; the first open makes it 1.
        /// </summary>
        private int openCount;
        private bool ignoreAds;

        private int openCountToSpecial1;
        private int openCountToSpecial2;

        private RewardItem rewardItem;
        private CharacterSkin randomSkin;

        /// <summary>
        /// Holds only the most recently built sequence, because CollectRewardItem overwrites it
        /// once per chest.
        /// </summary>
        private Sequence mySequence;

        private void OnEnable()
        {
            AudioManager.I.PlayMusic(AudioManager.SOUND_TYPE.MUSIC_MAIN);

            // Every time the room is shown it starts with three keys and no chests opened.
            keyAmount = 3;
            openCount = 0;

            keyGroup.SetActive(true);
            watchAdsGroup.SetActive(true);

            closeGroup.SetActive(false);

            bestCoin.SetActive(false);

            cointext.transform.parent.gameObject.SetActive(false);

            foreach (ChestItemView chest in chestArray)
            {
                // Init replaces the callback instead of adding one, so enabling the room again
                // does not make a tap fire twice.
                chest.Init(this.OpenChest);
            }

            // With three keys this hides the ads group that was just shown, hides the close group,
            // stops the confetti and zeroes openCount again.
            Refresh();
        }

        private void Start()
        {
            RewardHelper rewardHelper = new RewardHelper();
            // Drawn once in Start, so enabling the room again keeps the same stored prize.
            this.rewardItem = rewardHelper.RandomReward();

            cointext.transform.parent.gameObject.SetActive(rewardItem.coinVal > 0);
            bestCoin.SetActive(rewardItem.coinVal > 0);

            if (rewardItem.coinVal > 0)
            {
                cointext.gameObject.SetActive(true);
                cointext.text = rewardItem.coinVal.ToString();
            }

            if (rewardItem.characterSkin != null)
                bestSkin.sprite = rewardItem.characterSkin.downloadedSprite;


            this.randomSkin = rewardHelper.CoinRandomSkin();

            // Assumes chestArray has at least as many entries as ChestRewardItems.
            int rewardCount = rewardHelper.ChestRewardItems.Length;

            for (int i = 0; i < rewardCount; i++)
            {
                RewardItem reward = rewardHelper.ChestRewardItems[i];
                // Chest i shows chest reward i; any extra chests keep whatever they already
                // display.
                chestArray[i].SetItem(reward);
            }

            this.confetti.transform.localPosition = this.bestSkin.transform.localPosition = new Vector3(0, 300, 0);

            this.bestSkin.enabled = false;
            this.cointext.enabled = false;

            // The first three chests are switched on here, so chestArray needs at least three
            // entries.
            this.chestArray[0].gameObject.SetActive(true);
            this.chestArray[1].gameObject.SetActive(true);
            this.chestArray[2].gameObject.SetActive(true);

            // The fifth open gives the skin after a rewarded ad; from the seventh open on, the
            // stored reward is granted without an ad.
            openCountToSpecial1 = 5;
            // For example, 5 + 2 = 7, so opens five and six still go through the ad path.
            openCountToSpecial2 = openCountToSpecial1 + 2;

            // When IgnoreAds is set, chests skip the rewarded ad and grant the stored reward
            // straight away.
            this.ignoreAds = AdsManager.I.IgnoreAds;
        }

        public void OpenChest(ChestItemView chest)
        {
            // Each open takes a key; without one the chest stays shut.
            if (keyAmount == 0)
                return;
            keyAmount--;
            AudioManager.I.PlaySound(AudioManager.SOUND_TYPE.RANDOM_BOX_OPEN);

            chest.OpenEffect();
            // Counted before any reward is chosen. With three keys per batch, a seventh open needs
            // a third batch of keys from GetKey.
            this.openCount++;
            // Counts opens before the check, so the seventh open is the first to reach this
            // branch.
            if (this.openCount >= this.openCountToSpecial2)
            {
                CollectRewardItem(this.rewardItem);
                Analytics.I.ChestOpened(openCount, this.rewardItem);
                return;
            }

            if (!this.ignoreAds)
            {
                // Traced with ads on: opens 1 to 4 and 6 give bonus coins, open 5 gives
                // randomSkin, and from open 7 the stored prize is granted.
                UIGlobal.Instance.GetCoinRewardPopup((state) =>
                {
                    if (state.complete)
                    {
                        // The reward is picked only after the ad completes, so a skipped ad grants
                        // nothing even though the chest already played its open effect.
                        // Kept apart from the stored reward, which the seventh open still grants.
                        var reward = (this.openCount == this.openCountToSpecial1) ? new RewardItem(this.randomSkin) : new RewardItem(Profile.I.GetBonusCoin());
                        CollectRewardItem(reward);
                        Analytics.I.ChestOpened(openCount, reward);
                    }
                });
            }
            else
            {
                CollectRewardItem(this.rewardItem);
                Analytics.I.ChestOpened(openCount, this.rewardItem);
            }
        }

        void CollectRewardItem(RewardItem item)
        {
            // Hides the ads group and both prize visuals first, so only the newly won part
            // reappears below.
            confetti.Play();
            watchAdsGroup.SetActive(false);

            this.bestSkin.enabled = false;
            this.cointext.enabled = false;

            this.confetti.transform.localPosition = this.bestSkin.transform.localPosition = new Vector3(0, 300, 0);

            this.bestSkin.gameObject.SetActive(item.characterSkin != null);

            if (item.characterSkin != null)
            {
                this.bestSkin.enabled = true;

                this.bestSkin.transform.localPosition = new Vector3(0, 300, 0);

                // The skin slides down from y 300 to -120 over 0.8 seconds.
                this.bestSkin.transform.DOLocalMoveY(-120f, 0.8f);
                // The skin is unlocked in the profile here, before RewardHelper.GetReward handles
                // the whole item.
                Profile.UnlockSkin(item.characterSkin);
            }

            this.cointext.enabled = false;
            this.cointext.gameObject.SetActive(item.coinVal > 0);
            if (item.coinVal > 0)
            {
                cointext.enabled = true;
                this.cointext.transform.localPosition = new Vector3(0, 0, 0);
                // The coin text drops from its centre to y -200 over 0.8 seconds.
                this.cointext.transform.DOLocalMoveY(-200, 0.8f);
            }

            RewardHelper.GetReward(item);
            // The close button appears once any reward has been collected.
            closeGroup.SetActive(true);

            // Each chest's x scale pulses to 1.6 and then settles at 2.
            float scaleX = 1.6f;

            foreach (var chest in chestArray)
            {
                // Each chest gets its own sequence; it stays paused while steps are appended and
                // then plays.
                mySequence = DOTween.Sequence();
                mySequence.Pause();

                mySequence.Append(chest.transform.DOScaleX(scaleX, 0.1f));
                mySequence.Append(chest.transform.DOScaleX(2, 0.1f).SetEase(Ease.OutCirc));

                mySequence.AppendCallback(() =>
                {
                    // Swaps draw order so the animated chest moves between sibling slot 1 and the
                    // top.
                    if (chest.transform.GetSiblingIndex() == 1)
                        chest.transform.SetAsLastSibling();
                    else
                        chest.transform.SetSiblingIndex(1);
                });

                // Moves each chest toward a world x equal to the current resolution's width after
                // 0.2 seconds.
                mySequence.Join(chest.transform.DOMoveX(Screen.currentResolution.width, 0.4f).SetDelay(0.2f));
                // Range(1, 3) returns 1 or 2, so the chest tilts 25 degrees one way or the other
                // with equal chance.
                mySequence.Join(chest.transform.DOLocalRotate(new Vector3(0, 0, URandom.Range(1, 3) % 2 == 0 ? -25f : 25f), 0.4f).SetDelay(0.3f));

                // Range(0, 2) returns 0 or 1, so each chest starts either at once or 0.3 seconds
                // later.
                mySequence.SetDelay(URandom.Range(0, 2) * 0.3f);
                mySequence.Play();
            }
        }

        public void GetKey()
        {
            RewardHelper.GetReward(new RewardItem());
            // Refills to three keys. The loop then re-shows the first three key icons, so keyArray
            // needs at least three entries.
            keyAmount = 3;

            for (int i = 0; i < keyAmount; i++)
            {
                this.keyArray[i].SetActive(true);
            }
        }

        private void Refresh()
        {
            // Shows keys while any remain and offers the ads group only when none are left.
            keyGroup.SetActive(keyAmount > 0);
            watchAdsGroup.SetActive(keyAmount == 0);

            closeGroup.SetActive(false);
            confetti.Stop();

            openCount = 0;
        }

        public void Close()
        {
            // Sibling index is the only test used; the opened flag on ChestItemView is not read
            // here.
            bool anyChestOpen = false;

            foreach (var chest in this.chestArray)
            {
                // A chest at sibling index 1 is treated as opened, since the reward animation
                // moves chests there.
                if (chest.transform.GetSiblingIndex() == 1)
                    anyChestOpen = true;
            }

            // After an open, the interstitial placement is used only if loaded; otherwise the room
            // closes directly.
            if (anyChestOpen)
            {
                // After an open the interstitial is attempted only when already loaded; with no
                // open, BeforeAdPopupClose is called whether or not one is loaded.
                if (AdsManager.IsInterstitialLoaded(InterstitialAdPlacement.ChestPopupAtClose))
                {
                    this.BeforeAdPopupClose();
                }
                else
                {
                    this.Close(null);
                }
            }
            else
            {
                this.BeforeAdPopupClose();
            }
        }

        /// <summary>Closes the room, then the interstitial shows.</summary>
        private void BeforeAdPopupClose()
        {
            // Closes the room through the inherited Close before asking AdsManager to show the
            // interstitial.
            this.Close(null);
            AdsManager.I.ShowInterstitial();
        }

        /// <summary>
        /// Replays a short scale pulse on every chest, from 1.4 back to 2, each starting at random
        /// after 0 or 0.3 seconds.
        /// </summary>
        private void ChestWaveEffect()
        {
            float scaleX;

            foreach (var chest in chestArray)
            {
                // Kills tweens targeting the chest's transform and the last stored sequence, so a
                // new pulse does not fight a running one.
                DOTween.Kill(chest.transform);
                mySequence?.Kill();

                mySequence = DOTween.Sequence();
                scaleX = 1.4f;

                mySequence.Append(chest.transform.DOScaleX(scaleX, 0.1f));
                mySequence.Append(chest.transform.DOScaleX(2, 0.1f).SetEase(Ease.OutCirc));

                mySequence.SetDelay(URandom.Range(0, 2) * 0.3f);
                mySequence.Play();
            }
        }
    }
}
