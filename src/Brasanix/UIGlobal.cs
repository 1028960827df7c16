using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
    /// <summary>
    /// The coin overlay over every screen: shows the player's coins, adds to them and offers coins for a rewarded ad.
    /// </summary>
    internal class UIGlobal : Scene
    {
        public record struct RewardState(bool complete);

        [SerializeField]
        private Text coinText;

        public static UIGlobal Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        public override void Init(object data)
        {
            RefreshUI();
        }

        public void RefreshUI()
        {
            coinText.text = Profile.I.CoinAmount.ToString();
        }

        public void AddCoins(int amount, bool animate)
        {
            Profile.I.CoinAmount += amount;
            RefreshUI();
            if (animate)
                coinText.transform.DOScale(1.2f, 0.15f).SetLoops(2, LoopType.Yoyo);
            EventManager.I.Add(EVENT_TYPE.ADD_COIN, amount);
        }

        /// <summary>
        /// Plays a rewarded ad; once it is watched the bonus coins are added when addCoins is set. The callback learns whether it was.
        /// </summary>
        public void GetCoinRewardPopup(Action<RewardState> callback, bool addCoins = false)
        {
            AdsManager.I.ShowRewardedVideo(RewardedVideoState.Watched, state =>
            {
                var complete = state == RewardedVideoState.Watched;
                if (complete && addCoins)
                    AddCoins(Profile.I.GetBonusCoin(), true);
                callback(new RewardState(complete));
            });
        }
    }
}
