/*
 * Runs a single level, from choosing it to filling its cake box and ending it. Init picks the
 * level and its cake box, sets up the upgrade and back UI, copies the key count and switches the
 * state manager to the init state. Play asks the pastry producer for pastries and fills boxItem up
 * to its current count, calling itself again if the number of placed cakes comes out wrong. Pause,
 * Resume, Win and Lose switch between the state components that Awake gets through AddAsk on the
 * same GameObject. Win and Lose also send analytics for early levels, and Obstacle sends a hit
 * obstacle to a skip-by-ad path, a revive path or Lose.
 */
using System;
using DG.Tweening;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Brasanix
{
	public class Gameplay : ProgressListener
	{
		[SerializeField]
		private Camera camera;
		public Camera Camera => camera;

		[SerializeField]
		private CameraController cameraController;
		public CameraController CameraController => cameraController;

		[SerializeField]
		private GameObject winFx;

		[SerializeField]
		private Text levelName;

		[SerializeField]
		private Text typeText;

		[SerializeField]
		private Light light;
		public Light Light => light;

		[SerializeField]
		private Vector3 lightRotation;
		public Vector3 LightRotation => lightRotation;

		[SerializeField]
		private PastryBag pastryBag;
		public PastryBag PastryBag => pastryBag;

		[SerializeField]
		private Transform pastryBagHolder;
		public Transform PastryBagHolder => pastryBagHolder;

		[SerializeField]
		private Renderer table;

		[SerializeField]
		private CanvasGroup boxProgress;

		[SerializeField]
		private Transform boxProgressDots;

		[SerializeField]
		private KeyGroup keyGroup;

		[SerializeField]
		[Tooltip("This prefab is not a pool")]
		private GameObject upgradeBoxUI;

		[SerializeField]
		private Transform upgradeButton;

		[SerializeField]
		private Transform noUpgrade;

		[SerializeField]
		private GameObject continueButton;

		[SerializeField]
		private GameObject backUI;

		public void SetBackUI(bool show) => backUI.SetActive(show);

		public int KeyAmount { get; set; }

		public CakeBox CakeBox { get; private set; }

		public Level Level { get; private set; }

		private GameStateManager stateManager;

		private InitState initState;

		private PlayState playState;

		private PauseState pauseState;

		private WinState winState;

		private LoseState loseState;

		private BoxState boxState;

		private Profile.BoxItem boxItem;

		/// <summary>
		/// Static, so it is shared by every Gameplay; Awake sets it to true each time one wakes.
		/// </summary>
		public static bool FirstSight;

		/// <summary>
		/// LevelNumber 0 shows "Normal"; any other value shows "Hard".
		/// </summary>
		private void UpdateType()
		{
			(Profile.LevelNumber == 0
				? "Normal"
				: "Hard").With(typeText.Set);
		}

		public void ToggleType()
		{
			// XOR with 1 swaps 0 and 1, and for other values flips only the low bit (4 becomes 5).
			// Init then reloads the level for the new number.
			Profile.LevelNumber ^= 1;
			UpdateType();
			Init();
		}

		public void HideBoxProgress()
		{
			// Kills every tween targeted at this, not only the fade. That includes the delayed
			// destroy from ShowWinFx and the delayed revive in Obstacle.
			DOTween.Kill(this);
			boxProgress.alpha = 0;
		}

		public void ShowBoxProgress()
		{
			DOTween.Kill(this);
			boxProgressDots.gameObject.Activate();
			// Fades the group out, waits, then fades it back in. SetTarget(this) lets
			// HideBoxProgress or a repeat call cancel the chain.
			boxProgress
				.FadeOut(1, 0.1f, 0)
				.Delay(1)
				.FadeIn(1, 0.1f, 2)
				.SetTarget(this)
			;
		}

		/// <summary>
		/// Resets the end-of-level buttons, produces pastries when the deck allows it, then fills
		/// boxItem until it holds boxItem.CurrentCount pastries.
		/// </summary>
		public void Play()
		{
			upgradeButton.gameObject.Deactivate();
			noUpgrade.gameObject.Deactivate();
			continueButton.gameObject.Activate();
			HideBoxProgress();
			cameraController.Mode = CameraMode.Random;
			var count = boxItem.CurrentCount;
			// autoLevel holds while Autolevel is under 40. pastryByAutolevel is also true when
			// RemendedKey is under four times Autolevel; for example, Autolevel 10 and RemendedKey
			// 30 give 30 < 40.
			bool autoLevel = LevelModel.Autolevel < 40;
			bool autoLevelPass = autoLevel && LevelModel.ExpectedPass >= LevelModel.Autolevel;
			bool pastryByAutolevel = autoLevelPass || (autoLevel && Profile.RemendedKey < LevelModel.Autolevel * 4);
			if (Profile.Deck.CanProduce)
			{
				var pastryLimit = GameplayConfigure.PastryLimit;
				if (autoLevel)
				{
					if (pastryByAutolevel)
					{
						// When auto-levelled production is allowed, the limit is raised to 99.
						pastryLimit = 99;
					}
					else
					{
						// Otherwise the limit comes from Autolevel + 4, combined with 8 and with
						// 30 minus four per deck layer.
						pastryLimit = (LevelModel.Autolevel + 4)
							.With((8).Max)
							.With((30 - Profile.Deck.CurrentLayer * 4).Max);
					}
				}
				// The layer argument is CurrentLayer minus 1 unless SpecialLevelNumber is a
				// multiple of 5. For example, layer 3 gives 2 at special level 7 and 3 at special
				// level 10.
				PastryProducer.Instance.Produce((Profile.Deck.CurrentLayer - (Profile.SpecialLevelNumber % 5 != 0).ConvertToInt())
					.With((LevelModel.Autolevel - 25) / 10 + 0)
					.With((8).Max)
					.Round(0.8f), pastryLimit);
			}
			cameraController.ZoomToDefault();
			var antiPastries = BuffManager.I.Only<AntiPastryBuff>();
			var cakeInBox = 0;
			// Only PutCakeInBox adds to boxItem.pastries, so the loop runs until enough producer
			// calls return something other than NoMatch.
			while (boxItem.pastries.Count < count)
			{
				Pastry pastry;
				// The last 1 + GetNotSaveBoxMemoryCount slots use the special draw. For example,
				// count 6 with a memory count of 1 takes this branch once 4 pastries are in the
				// box.
				if (boxItem.pastries.Count >= count - 1 - BuffManager.I.GetNotSaveBoxMemoryCount())
				{
					// An anti-pastry is considered only up to level 75, with ExpectedPass of at
					// least 50 and a buff count above 5.
					var antiPastry = antiPastries
						.With(a => Profile.CurrentLevelNumber <= 75 && (pastryByAutolevel || Profile.RemendedKey >= a.Count - 30) && LevelModel.ExpectedPass >= 50 && a.Count > 5)
						.Next();
					if (antiPastry)
					{
						// Drawing an anti-pastry costs one key from this level's KeyAmount.
						KeyAmount--;
						pastry = PastryProducer.Instance.Draw(antiPastry.Keyless().GetComponent<Pastry>());
					}
					else if (Profile.CurrentLevelNumber > 200)
					{
						pastry = PastryProducer.Instance.RandomPastry();
					}
					else
					{
						pastry = PastryProducer.Instance.RandomNonAntiPastry();
						// Rejected draws go back to PastryHouse until PassBuff accepts one.
						while (!PastryProducer.PassBuff(pastry))
						{
							PastryHouse.I.Put(pastry);
							pastry = PastryProducer.Instance.RandomNonAntiPastry();
						}
					}
				}
				else
				{
					pastry = PastryProducer.Instance.RandomPastry();
				}
				// The drawn pastry is only checked for null. The pastry that enters the box comes
				// from PutCakeInBox.
				if (pastry != null)
				{
					if (PutCakeInBox())
					{
						cakeInBox++;
					}
					else
					{
						// A false result, either NoMatch or an added but non-Found pastry, is
						// counted as remaining production.
						PastryProducer.Instance.produceRemain++;
					}
				}
			}
			if (Profile.CurrentLevelNumber % 10 != 0)
			{
				TutorialManager.I.LoadAPastry(0.1f, false);
			}
			// cakeInBox counts only Found results, while the box also receives other non-NoMatch
			// results or earlier contents. Any mismatch clears the box and runs Play again from
			// the start.
			if (cakeInBox != boxItem.CurrentCount)
			{
				DebugManager.I.Log($"Error: spawn cake error--{cakeInBox}, {boxItem.CurrentCount}");
				boxItem.pastries.Clear();
				Play();
				return;
			}
			// CakeSpawn grows only after a fill whose count matches.
			Profile.CakeSpawn += cakeInBox;
		}

		public void Pause()
		{
			stateManager.Switch(pauseState);
			HideBoxProgress();
		}

		public void Resume()
		{
			stateManager.Switch(playState);
			ShowBoxProgress();
		}

		public void Win()
		{
			// On a first win of this level number, it records the beat, advances
			// SpecialLevelNumber, resets RemendedKey and unlocks the box item's id.
			var firstTimeWin = !Profile.BeatenLevels.Contains(Profile.LevelNumber);
			if (firstTimeWin)
			{
				Profile.LevelBeaten = Profile.LevelNumber;
				LevelModel.NewWin(Profile.SpecialLevelNumber + 1);
				Profile.RemendedKey = 0;
				Profile.SpecialLevelNumber++;
				Profile.UnlockedItems.Add(boxItem.id);
			}
			stateManager.Switch(winState);
			// Analytics are sent only for levels up to 20.
			if (Profile.CurrentLevelNumber <= 20)
			{
				Analytics.SendKey();
				Analytics.SendAdjust(firstTimeWin ? Analytics.first_time_win : Analytics.replay);
				Analytics.firstTime(firstTimeWin ? Analytics.win_first : Analytics.replay_win);
			}
		}

		public void Lose()
		{
			stateManager.Switch(loseState);
			if (Profile.CurrentLevelNumber <= 20)
			{
				Analytics.SendKey();
				Analytics.SendAdjust(Analytics.lose);
			}
		}

		/// <summary>
		/// Makes at most three upgrade parents: min(3, MaxLayer / 5 - 1), with integer division.
		/// MaxLayer 12 gives 1 and MaxLayer 25 gives 3. Each parent keeps MaxLayer * 6 items: extra
		/// children are hidden and missing ones created.
		/// </summary>
		public void DecorateBox()
		{
			var producer = PastryProducer.Instance;
			for (var i = 0; i < Math.Min(3, PastryProducer.Instance.MaxLayer / 5 - 1); i++)
			{
				var parent = CakeBox.cakeBoxUpgrade.BoxParent(i);
				if (i < 3)
				{
					var childCount = parent.childCount;
					for (var j = producer.MaxLayer * 6; j < childCount; j++)
					{
						parent.GetChild(j).Hide();
					}
					for (var j = childCount; j < producer.MaxLayer * 6; j++)
					{
						CakeBox.cakeBoxUpgrade.CreateUpgradeItem(i, j, parent);
					}
				}
				else
				{
					var childCount = parent.childCount;
					for (var j = producer.MaxLayer; j < childCount; j++)
					{
						parent.GetChild(j).Hide();
					}
					for (var j = childCount; j < producer.MaxLayer * 6; j++)
					{
						CakeBox.cakeBoxUpgrade.CreateUpgradeItem(i, j, parent);
					}
				}
			}
		}

		/// <summary>
		/// NoMatch returns false and adds nothing. Any other result adds the pastry, but only Found
		/// returns true.
		/// </summary>
		public bool PutCakeInBox()
		{
			var result = PastryProducer.Instance.Pastry(out Pastry pastry);
			if (result is PastryProducer.Result.NoMatch)
			{
				return false;
			}
			boxItem.pastries.Add(pastry);
			return result is PastryProducer.Result.Found;
		}

		public bool Playing => stateManager.CurrentState is PlayState;

		public void Init()
		{
			// Integer division: MaxLayer 12 gives 12 / 5 * 6 = 12.
			PastryProducer.Instance.AntiPastryLimit = PastryProducer.Instance.MaxLayer / 5 * 6;
			// ObtainedLevel 0 gives no item, 1 to 3 find the matching UI child, and any other
			// value throws.
			var upgradeItem = BuffManager.I.ObtainedLevel.With(i => i switch
			{
				0 => null,
				1 => upgradeBoxUI.Find("Canvas").Find("Item Parent").Find("Item 1"),
				2 => upgradeBoxUI.Find("Canvas").Find("Item Parent").Find("Item 2"),
				3 => upgradeBoxUI.Find("Canvas").Find("Item Parent").Find("Item 3"),
				_ => throw new ArgumentException($"unknown obtained level {i}")
			});
			// A null upgradeItem converts to false, so only one of the upgrade and no-upgrade
			// buttons is shown.
			upgradeButton.gameObject.SetActive(upgradeItem);
			noUpgrade.gameObject.SetActive(!upgradeItem);
			SetBackUI(true);
			// KeyAmount starts from the profile each level, and Play may lower it.
			KeyAmount = Profile.Key;
			BuffManager.I.ResetProxy();
			keyGroup.BuffActived = Profile.RemendedKey >= LevelModel.ModifiedKey;
			var defaultLevelNumber = Profile.DefaultLevelNumber;
			if (defaultLevelNumber == 1)
			{
				// A DefaultLevelNumber of 1 picks the player's level, carried on by the buff count. Any other value indexes
				// the level list at value minus 2.
				Level = LevelList.I.GetLevelf(BuffManager.I.BuffCount);
			}
			else
			{
				Level = LevelList.I.GetLevel(defaultLevelNumber - 2);
			}
			// Play and DecorateBox use CakeBox, so it must be set before the init state runs.
			CakeBox = Level.GetComponentInChildren<CakeBox>();
			// Shown one-based: LevelNumber 0 displays as prefix + "1".
			levelName.text = Level.LevelPrefix + (Profile.LevelNumber + 1);
			UpdateType();
			stateManager.Switch(initState);
		}

		public void ShowWinFx()
		{
			// The effect is destroyed after 5 seconds, but a DOTween.Kill(this) before then
			// cancels that call.
			var fx = winFx.Clone<GameObject>(null, false);
			fx.SetActive(true);
			AudioManager.I.PlayWinSoundDelayed();
			DOVirtual.DelayedCall(5, delegate
			{
				DestroyImmediate(fx);
			}).SetTarget(this);
		}

		/// <summary>
		/// Raised by each handled failure; Obstacle loses on the sixth.
		/// </summary>
		public int FailCount { get; set; }

		public void Obstacle(Obstacle obstacle)
		{
			// At GetHard 5, jelly obstacles are ignored entirely.
			if (obstacle is Jelly && BuffManager.I.GetHard == 5)
			{
				return;
			}
			// At GetHard 6, frosting is skipped only if the rewarded video reports SkipFrosting.
			// Skipping destroys the obstacle, redecorates the box and replays.
			if (obstacle is Frosting && BuffManager.I.GetHard == 6)
			{
				void skipFrosting()
				{
					obstacle.Destroy();
					DecorateBox();
					Play();
				}
				AdsManager.I.ShowRewardedVideo(RewardedVideoState.SkipFrosting, delegate(RewardedVideoState state)
				{
					if (state == RewardedVideoState.SkipFrosting)
					{
						skipFrosting();
					}
				});
			}
			else
			{
				void handleFail()
				{
					FailCount++;
					// Loses when Number[22] is 1, on the sixth failure, or with no revive ad.
					// Otherwise it plays the oops sound, then after 2 seconds clears the obstacle
					// and calls Play.
					if (BuffManager.I.Number[22] == 1 || FailCount > 5 || !AdsManager.I.IsAvailable(RewardedVideoState.Revise))
					{
						Lose();
					}
					else
					{
						var fx = Instantiate(winFx);
						fx.SetActive(true);
						AudioManager.I.WinSource.Stop();
						AudioManager.I.WinSource.JustPlay(AudioManager.I.OopsClip, 1);
						DOVirtual.DelayedCall(2, delegate
						{
							DestroyImmediate(fx);
							obstacle.Destroy();
							DecorateBox();
							Play();
						}).SetTarget(this);
					}
				}
				// With Number[22] set to 1 or no revive ad available, no ad is shown and handleFail goes
				// straight to Lose.
				if (BuffManager.I.Number[22] == 1 || !AdsManager.I.IsAvailable(RewardedVideoState.Revise))
				{
					handleFail();
				}
				else
				{
					void revive()
					{
						handleFail();
					}
					// handleFail runs only when the callback reports Revise; any other state
					// leaves the level as it is.
					AdsManager.I.ShowRewardedVideo(RewardedVideoState.Revise, delegate(RewardedVideoState state)
					{
						if (state == RewardedVideoState.Revise)
						{
							revive();
						}
					});
				}
			}
		}

		/// <summary>
		/// Set in Awake and cleared in OnDestroy.
		/// </summary>
		public static Gameplay Instance { get; private set; }

		public KeyGroup KeyGroup
		{
			get
			{
				return keyGroup;
			}
			set
			{
				keyGroup = value;
			}
		}

		/// <summary>
		/// Pause, Resume, Win, Lose, Init and Play use these states and boxItem, so Awake must run
		/// before any of them.
		/// </summary>
		private void Awake()
		{
			FirstSight = true;
			Instance = this;
			stateManager = gameObject.AddAsk<GameStateManager>();
			initState = gameObject.AddAsk<InitState>();
			playState = gameObject.AddAsk<PlayState>();
			pauseState = gameObject.AddAsk<PauseState>();
			winState = gameObject.AddAsk<WinState>();
			loseState = gameObject.AddAsk<LoseState>();
			boxState = gameObject.AddAsk<BoxState>();
			boxItem = new Profile.BoxItem();
		}

		private void OnDestroy()
		{
			Instance = null;
			// Switching to null leaves the current state before the object goes away.
			stateManager.Switch(null);
		}

		private void Update()
		{
			// The pastry producer is ticked once per frame through this component.
			PastryProducer.Instance.Update();
		}
	}
}
