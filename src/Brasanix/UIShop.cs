/*
 * Drives the skin shop screen: a horizontal scroll of skin items with matching page dots, a
 * preview cake surface the player can draw on, and one button that unlocks skins either for coins
 * or through a rewarded ad. Init wires each item's callbacks and restores the profile's selected
 * skin. After that, every scroll change picks the item nearest the viewport centre and routes it
 * through ChangeSkin, which writes Profile.SelectedIndex, updates the preview and refreshes the
 * button. The last RANDOM_COUNT items form a coin-bought random block handled by UnlockRandom,
 * while earlier items are unlocked one at a time by WatchAd. Both tween the scroll to the newly
 * unlocked item and select it when the tween completes.
 */
using System;
using URandom = UnityEngine.Random;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Brasanix
{
    class UIShop : Scene
    {
        /// <summary>
        /// Array position must equal each item's CharacterSkin.index, because Profile.SelectedIndex
        /// is set from that index and then used directly to index this array; dots needs at least
        /// as many entries.
        /// </summary>
        [SerializeField]
        private ShopItemView[] characterItems;

        /// <summary>
        /// Panel scaled by AnimateIn and AnimateOut for the open and close pop effect.
        /// </summary>
        [SerializeField]
        private RectTransform animation;

        [SerializeField]
        private Text priceText;

        [SerializeField]
        private Button unlockRandomButton;

        [SerializeField]
        private ScrollRect scroll;

        [SerializeField]
        private Image[] dots;

        [SerializeField]
        private PastryBag pastryBag;

        [SerializeField]
        private CakeSurface surface;

        [SerializeField]
        private BrushTip previewTip;

        /// <summary>
        /// Set in Awake; OnDestroy clears it only while it still points to this object, so a newer
        /// shop's registration survives an older one being destroyed.
        /// </summary>
        public static UIShop Instance { get; private set; }

        private bool reloadOnClose;

        private bool initialized;

        private bool finished;

        private CharacterSkin previousSkin;

        private int _page;

        private ShopItemView selectedSkin;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        public void PlaySample()
        {
            pastryBag?.PlaySample();
        }

        /// <summary>
        /// Items get their callbacks before ChangeSkin restores the saved selection, and OnScroll
        /// is attached afterwards; RemoveAllListeners first keeps repeated Init calls from stacking
        /// duplicate scroll handlers.
        /// </summary>
        public override void Init(object data)
        {
            base.Init(data);

            AudioManager.I.PlayMusic(AudioManager.SOUND_TYPE.MUSIC_MAIN);

            // Each open resets content to x 0 and y 80; the _page block below may then move x.
            scroll.content.anchoredPosition = new Vector2(0, 80);

            for (int i = 0; i < characterItems.Length; i++)
            {
                var item = characterItems[i];
                item.Init(ChangeSkin, UnlockRandom, WatchAd);
            }

            // Selection is restored from Profile.SelectedIndex, so that index must lie within
            // characterItems or this throws.
            ChangeSkin(characterItems[Profile.SelectedIndex]);
            scroll.onValueChanged.RemoveAllListeners();
            scroll.onValueChanged.AddListener(OnScroll);
            RefreshUnlockButton();

            // Announces the restored skin without setSkinAsActive, unlike the event ChangeSkin
            // posts.
            EventManager.I.Add(EVENT_TYPE.OPEN_SHOP, new SelectSkinEventData(this.selectedSkin.CharacterSkin));

            if (_page > 0)
            {
                Rect scrollRect = scroll.GetComponent<RectTransform>().rect;
                // Each page step is 200 + 2 × 2.5 = 205 units, plus 10, minus half the viewport
                // width; e.g. _page 2 with a 600-wide viewport gives x = 10 + 410 − 300 = 120.
                Vector2 relativePosition = new Vector2(10 + ((200 + 2.5f * 2) * _page) - (scrollRect.width / 2), scroll.content.anchoredPosition.y);
                scroll.content.anchoredPosition = relativePosition;
            }
        }

        /// <summary>
        /// Chooses the button's mode from the selected index: with 12 items and RANDOM_COUNT 3,
        /// indices 9–11 use the coin branch and 0–8 the ad branch. The button is hidden when a
        /// coin-block item is selected but fewer than RANDOM_COUNT skins remain locked, or when an
        /// ad-block item is already unlocked.
        /// </summary>
        public void RefreshUnlockButton()
        {
            if (Profile.SelectedIndex >= characterItems.Length - RewardHelper.RANDOM_COUNT)
            {
                if (Profile.LockedSkinIndex.Count >= RewardHelper.RANDOM_COUNT)
                {
                    unlockRandomButton.gameObject.SetActive(true);
                    // Coin mode: clickable only if the player can afford the current price, which
                    // is also shown as the label.
                    unlockRandomButton.interactable = Profile.I.CoinAmount >= Profile.I.CharacterPrice;
                    priceText.text = "" + Profile.I.CharacterPrice;
                    return;
                }
            }
            else
            {
                if (!Profile.IsSkinUnlocked(characterItems[Profile.SelectedIndex].CharacterSkin))
                {
                    unlockRandomButton.gameObject.SetActive(true);

                    var buttonInstructions = unlockRandomButton.GetComponent<AdButtonInstructions>();
                    // Ad mode: the highlight is changed only for buttons set to the GetCoin
                    // action, and clicking needs a loaded rewarded ad for this placement.
                    if (buttonInstructions.Action == AdButtonInstructions.AdAction.GetCoin)
                    {
                        buttonInstructions.Highlight.enabled = FreeCoinEligibilityChecker.IsEligible();
                    }

                    unlockRandomButton.interactable = AdsManager.IsRewardedLoaded(RewardedAdPlacement.ShopPopupGetCoinButton);
                    priceText.text = string.Empty;
                    return;
                }
            }

            unlockRandomButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Called both by item taps and by every OnScroll, so each scroll event also writes the
        /// profile, logs analytics and posts an OPEN_SHOP event. newSelectedItem must be an element
        /// of characterItems: otherwise FindIndex returns -1 and dots[-1] throws.
        /// </summary>
        public void ChangeSkin(ShopItemView newSelectedItem)
        {
            SceneController.I.showDontShowAgain = false;

            if (selectedSkin != null)
            {
                selectedSkin.SetSelected(false);
            }

            this.selectedSkin = newSelectedItem;

            int index = Array.FindIndex(characterItems, item => item == this.selectedSkin);
            this.selectedSkin.SetSelected(true);
            dots[index].color = Color.white;

            CharacterSkin newActiveSkin = selectedSkin.CharacterSkin;
            surface.skinRenderer.sprite = newActiveSkin.downloadedSprite;


            // Read before Profile.SelectedIndex is overwritten on the next line, so it holds the
            // skin that was selected before this call.
            this.previousSkin = characterItems[Profile.SelectedIndex].CharacterSkin;
            Profile.SelectedIndex = this.selectedSkin.CharacterSkin.index;

            surface.skinRenderer.color = newActiveSkin.color;

            // Skins whose index has no sprite in the default brush tip keep whatever brush tip
            // data and index the bag already had.
            if (newActiveSkin.index < PastryBag.DEFAULT_BRUSH_TIP.brushTipSprites.Length)
            {
                pastryBag.brushTipData = PastryBag.DEFAULT_BRUSH_TIP;
                pastryBag.brushTipDataIndex = newActiveSkin.index;
            }

            Analytics.I.ChangedSkinTo(newActiveSkin.index);
            EventManager.I.Add(EVENT_TYPE.OPEN_SHOP, new SelectSkinEventData(this.selectedSkin.CharacterSkin, setSkinAsActive: true));

            RefreshUnlockButton();
        }

        /// <summary>
        /// Picks the item whose horizontal centre is closest to the viewport position; the strict
        /// &lt; keeps the earlier item on a tie. It also resets every dot's look and scrubs its
        /// scale tween from the item's position, then hands the winner to ChangeSkin, which turns
        /// that dot white.
        /// </summary>
        void OnScroll(Vector2 scrollPosition)
        {
            ShopItemView itemView = null;
            float distanceFromCenter = float.MaxValue;

            Rect scrollRect = scroll.GetComponent<RectTransform>().rect;

            for (int i = 0; i < characterItems.Length; i++)
            {
                var viewPoint = new Vector2(0.5f, 0.5f);
                var item = characterItems[i];
                RectTransform rt = item.GetComponent<RectTransform>();

                // With cam null, the viewport's world position is passed through as the screen
                // point and compared with the items' world corner x values below; without a
                // viewport the point stays (0.5, 0.5).
                if (this.scroll.viewport != null)
                {
                    viewPoint = RectTransformUtility.WorldToScreenPoint(
                        cam: null,
                        worldPoint: this.scroll.viewport.position
                    );
                }

                Vector3[] corners = new Vector3[4];
                item.GetComponent<RectTransform>().GetWorldCorners(corners);
                // Corners 0 and 2 are bottom-left and top-right, so their mean x is the item's
                // horizontal centre.
                float d = Mathf.Abs((corners[0].x + corners[2].x) * 0.5f - viewPoint.x);

                if (d < distanceFromCenter)
                {
                    distanceFromCenter = d;
                    itemView = item;
                }
                else if ((this.selectedSkin != null) && (this.selectedSkin == item))
                {
                    // A selected item that loses the distance test is deselected here; the white
                    // set on its dot is overwritten a few lines down.
                    this.selectedSkin.SetSelected(false);
                    dots[i].color = Color.white;
                }

                // Every dot ends each pass at alpha 0.5, because the 0.3 value is replaced just
                // below; only ChangeSkin's later call makes the chosen dot white again.
                dots[i].color = new Color(1f, 1f, 1f, 0.3f);

                var colors = dots[i].color;
                colors.a = 0.5f;
                dots[i].color = colors;

                // The sequence is the dot's, so that the next scroll's Kill stops it.
                DOTween.Kill(dots[i]);
                var sequence = DOTween.Sequence().SetTarget(dots[i]);
                sequence.Insert(0f, dots[i].transform.DOScale(1f, 0.25f));
                sequence.Insert(0.25f, dots[i].transform.DOScale(0.66f, 0.25f));

                // p is the item's x offset from the content as a fraction of the viewport width,
                // folded so that an offset of half the width gives 1; e.g. an offset of 0.25 width
                // gives 1 − 0.25 = 0.75 and Goto(1.5).
                float p = (rt.anchoredPosition.x - this.scroll.content.anchoredPosition.x) / scrollRect.width;
                p = 1 - Mathf.Abs(p - 0.5f);
                // Time scale 0 stops the sequence from advancing on its own, so only Goto sets the
                // dot's scale.
                sequence.timeScale = 0;
                sequence.Goto(2 * p);
            }

            ChangeSkin(itemView);
        }

        /// <summary>
        /// While the shop is enabled, coin changes refresh the unlock button and the global overlay
        /// is kept closed; OnDisable undoes both and also closes the home and result screens if
        /// they are open.
        /// </summary>
        private void OnEnable()
        {
            EventManager.I.AddListener(EVENT_TYPE.ADD_COIN, (data) => RefreshUnlockButton());

            if (UIGlobal.Instance != null)
                UIGlobal.Instance.Close();
        }

        private void OnDisable()
        {
            // Removal is by event type alone, not by the handler added in OnEnable.
            EventManager.I.RemoveListener(EVENT_TYPE.ADD_COIN);

            if ((UIHome.Instance != null) && (UIHome.Instance.Opened))
                UIHome.Instance.Close();

            if ((UIResult.Instance != null) && (UIResult.Instance.Opened))
                UIResult.Instance.Close();

            if ((UIGlobal.Instance != null) && (!UIGlobal.Instance.Opened))
                UIGlobal.Instance.Open();
        }

        /// <summary>
        /// Opening takes 0.3 s: the panel grows to 1.1 over 0.2 s, then settles to 1 over 0.1 s,
        /// after which uiOpenAction runs if set.
        /// </summary>
        public override void AnimateIn()
        {
            base.AnimateIn();

            if (pastryBag != null)
            {
                pastryBag.enabled = true;
            }

            // The shrink is done at once, so the popup grows from zero.
            var popupScale = animation.DOScale(0f, 0.2f);
            popupScale.Goto(0.2f);
            var sequence = DOTween.Sequence();
            sequence.Insert(0f, animation.DOScale(1.1f, 0.2f));
            sequence.Insert(0.2f, animation.DOScale(1, 0.1f));
            sequence.onComplete = () =>
            {
                if (uiOpenAction != null)
                {
                    this.uiOpenAction();
                }
            };
        }

        /// <summary>
        /// The panel grows to 1.1 by 0.2 s, then shrinks to 0 by 0.3 s; the close callback and the
        /// optional main-game reload wait for that end.
        /// </summary>
        public override void AnimateOut()
        {
            float timeAnim = 0f;
            var sequence = DOTween.Sequence();
            sequence.Insert(timeAnim, animation.DOScale(1.1f, 0.2f));
            sequence.Insert(timeAnim + 0.2f, animation.DOScale(0, 0.1f));

            // The home screen behind the shop is reopened at the start of the closing animation, not
            // once it finishes.
            if (SceneController.I.LastScene is UIHome home)
            {
                home.Open(false);
            }

            sequence.onComplete = () =>
            {
                if (this.uiCloseAction != null)
                {
                    this.uiCloseAction();
                }

                if (reloadOnClose)
                    SceneController.I.LoadMainGame();
            };
        }

        /// <summary>
        /// Coin path for the last RANDOM_COUNT items; a selection outside that block is sent to
        /// WatchAd. With enough coins it unlocks up to RANDOM_COUNT random locked skins, each with
        /// its own scroll tween. Otherwise it opens the coin reward popup and refreshes the button
        /// whatever the result.
        /// </summary>
        public void UnlockRandom()
        {
            AudioManager.I.PlaySound(AudioManager.SOUND_TYPE.UNLOCK);

            if (Profile.SelectedIndex < characterItems.Length - RewardHelper.RANDOM_COUNT)
            {
                WatchAd();

                return;
            }

            int price = Profile.I.CharacterPrice;
            if (Profile.I.CoinAmount >= price)
            {
                int count = 0;

                for (int i = 0; i < RewardHelper.RANDOM_COUNT; i++)
                {
                    // Range with int bounds excludes the upper bound, so randomIndex is a valid
                    // position while LockedSkinIndex is not empty; the check after the inner loop
                    // stops picking once it is empty.
                    int randomIndex = URandom.Range(0, Profile.LockedSkinIndex.Count);
                    int characterSkinIndex = Profile.LockedSkinIndex[randomIndex];

                    foreach (ShopItemView shopItemView in characterItems)
                    {
                        if (shopItemView.CharacterSkin.index == characterSkinIndex)
                        {
                            // Each pick is unlocked at once with Unlock(true), then again with
                            // Unlock() when its tween starts.
                            shopItemView.Unlock(true);
                            characterItems[Profile.SelectedIndex].SetSelected(false);

                            Sequence mySequence = DOTween.Sequence();
                            // Targets content x at minus the item's local x, minus its button
                            // width, plus count, which grows by 10 for each later pick: 0, 10, 20.
                            mySequence.Append((this.scroll.content.DOMoveX(-shopItemView.transform.localPosition.x - shopItemView.button.image.rectTransform.sizeDelta.x + count, 0.5f)));
                            count += 10;
                            mySequence.onPlay += () =>
                            {
                                shopItemView.Unlock();
                                // The price is deducted inside onPlay, once for each sequence that
                                // starts.
                                UIGlobal.Instance.AddCoins(-price, true);
                                RefreshUnlockButton();
                                surface.gameObject.SetActive(false);
                                unlockRandomButton.interactable = false;
                                priceText.text = "";
                                unlockRandomButton.image.enabled = false;
                            };
                            mySequence.onComplete += () =>
                            {
                                surface.gameObject.SetActive(true);
                                ChangeSkin(shopItemView);

                                // Set after ChangeSkin, so it overrides the interactable state
                                // RefreshUnlockButton just chose.
                                unlockRandomButton.interactable = true;
                                unlockRandomButton.image.enabled = true;
                            };
                            break;
                        }
                    }

                    if (Profile.LockedSkinIndex.Count <= 0)
                        break;
                }
            }
            else
            {
                UIGlobal.Instance.GetCoinRewardPopup((data) =>
                {
                    RefreshUnlockButton();
                }, true);
            }

            Analytics.I.ClickedRandomSkinUnlock();
            // Runs right away, so it reports the skin selected before any unlock tween has
            // finished; the new skin is selected only in onComplete.
            EventManager.I.Add(EVENT_TYPE.OPEN_SHOP, new SelectSkinEventData(this.selectedSkin.CharacterSkin));
        }

        /// <summary>
        /// After the reward popup reports completion, and only while an ad-block item is selected,
        /// it finds the first locked item in array order and tweens the scroll to it: onPlay
        /// unlocks it and onComplete selects it. Nothing is unlocked when state.complete is false.
        /// </summary>
        public void WatchAd()
        {
            UIGlobal.Instance.GetCoinRewardPopup((state) =>
            {
                if (state.complete)
                {
                    ShopItemView unlockedItem = null;

                    if (Profile.SelectedIndex < characterItems.Length - RewardHelper.RANDOM_COUNT)
                    {
                        // The closures read i after the loop; the break right after setting them
                        // up keeps i on the found item.
                        for (int i = 0; i < characterItems.Length; i++)
                        {
                            if (!Profile.IsSkinUnlocked(characterItems[i].CharacterSkin))
                            {

                                characterItems[Profile.SelectedIndex].SetSelected(false);

                                Sequence mySequence = DOTween.Sequence();
                                mySequence.Append((this.scroll.content.DOMoveX(-characterItems[i].transform.localPosition.x - characterItems[i].button.image.rectTransform.sizeDelta.x, 0.5f)));

                                mySequence.onPlay += () =>
                                {
                                    unlockedItem = characterItems[i];
                                    characterItems[i].Unlock();

                                    surface.gameObject.SetActive(false);
                                    unlockRandomButton.interactable = false;
                                    priceText.text = "";
                                    unlockRandomButton.image.enabled = false;
                                };
                                mySequence.onComplete += () =>
                                {
                                    surface.gameObject.SetActive(true);
                                    ChangeSkin(characterItems[i]);

                                    // interactable is left to RefreshUnlockButton, which
                                    // ChangeSkin has just called.
                                    unlockRandomButton.image.enabled = true;
                                };

                                break;
                            }
                        }
                    }

                    // unlockedItem is assigned only in onPlay, so this branch runs only if that
                    // callback has already fired; otherwise the button is refreshed and onComplete
                    // does the selection.
                    if (unlockedItem != null)
                        ChangeSkin(unlockedItem);
                    else
                    {
                        this.RefreshUnlockButton();
                    }

                    EventManager.I.Add(EVENT_TYPE.OPEN_SHOP, new SelectSkinEventData(this.selectedSkin.CharacterSkin));
                }
            });
        }

        public void Close()
        {
            Close(null);
        }

        /// <summary>
        /// The back button closes the shop through Close(null).
        /// </summary>
        public override void OnBackButtonPressed()
        {
            Close();
        }

        /// <summary>
        /// Draws on the preview surface every frame the primary button is held. On the release
        /// frame GetMouseButton is already false, so no draw happens and the flags and
        /// surface.lastPoint are reset instead.
        /// </summary>
        void Update()
        {
            if (Input.GetMouseButton(0))
            {
                this.finished = false;
                surface.Draw();
            }

            if (Input.GetMouseButtonUp(0))
            {
                this.initialized = false;
                this.finished = true;
                surface.lastPoint = Vector3.zero;
            }
        }
    }
}
