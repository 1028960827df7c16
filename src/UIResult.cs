/*
 * Shows the end-of-level result. Init must get a bool, true for a win; it picks the message and
 * sound and clears the fade and the progress fill. AnimateIn vibrates, plays confetti on a win,
 * fills the progress bar and fades in. When the fade ends it picks the button, saves, reports
 * analytics and may open the rating prompt. Next moves on to gameplay and can open the chest room.
 */
using Brasanix;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

public class UIResult : Brasanix.Scene
{
    [SerializeField]
    private Text nextLevelText;

    [SerializeField]
    private Text resultText;

    [SerializeField]
    private GameObject loadingGO;

    [SerializeField]
    private Button nextButton;

    [SerializeField]
    private Button restartButton;

    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private Image fill;

    [SerializeField]
    private ParticleSystem confetti;

    private bool finished;

    private bool won;

    public static UIResult Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public override void Init(object data)
    {
        loadingGO.SetActive(false);

        finished = false;

        // The data must be a boxed bool; any other value, null included, makes this cast throw.
        won = (bool)data;

        // A loss with FinishedLength 0 or below gets the walls hint; any positive value gets the
        // corners hint.
        resultText.text = won
            ? "YOU WON!"
            : (Gameplay.Instance.FinishedLength <= 0
                ? "WATCH OUT FOR THE WALLS!"
                : "WATCH OUT FOR THE CORNERS!");

        AudioManager.Play(won ? "Win" : "Fail");

        canvasGroup.alpha = 0;

        fill.fillAmount = 0;

        nextLevelText.text = Level.LevelPrefix + (Profile.I.Level + 1);
    }

    public override void AnimateIn()
    {
        if (Config.DrawVibrate)
            MMVibrationManager.Haptic(HapticTypes.HeavyImpact);

        if (won)
        {
            confetti.Play();
        }

        // Input is blocked during the fade and released in its completion callback.
        SceneShield.Instance.RayBlockerActive = true;

        Manager.CloseScreens();

        if (won)
        {
            // The fill target is the share of the path covered, and the duration grows with the
            // level: finished 4 plus current 6 over total 10 fills to 1.0 in 18 s.
            fill.DOFillAmount((Gameplay.Instance.FinishedLength + Gameplay.Instance.CurrentPathLength) / Gameplay.Instance.TotalLength,
                Gameplay.Instance.TotalLength * 1.8f);
        }

        SceneShield.Instance.Blur(true);

        canvasGroup.DOFade(1, 0.3f).OnComplete(
            delegate
            {
                // The buttons appear only after the fade: next on a win, restart on a loss.
                nextButton.gameObject.SetActive(won);
                restartButton.gameObject.SetActive(!won);

                SceneShield.Instance.RayBlockerActive = false;

                Manager.Find<UIGlobal>()
                    .RefreshUI();

                Profile.I.RequestSave();

                Analytics.LevelComplete(Profile.LevelNumber, Profile.Coin, won);

                // Every GamesForRating results the rate prompt opens, until the player has rated.
                if (!Profile.I.IsRated && ++Profile.I.Games >= Config.I.GamesForRating)
                {
                    // The counter restarts, so with GamesForRating 5 every fifth result prompts
                    // again.
                    Profile.I.Games = 0;
                    Open<UIRate>();
                }
            }
        );
    }

    public override void AnimateOut()
    {
        SceneShield.Instance.Blur(false);

        canvasGroup.DOFade(0, 0.15f).OnComplete(delegate { Manager.Hide<UIResult>(); });
    }

    public void Next()
    {
        // Stops a fill tween that may still be running before the screen closes.
        fill.DOKill();

        finished = true;

        Close();
        Manager.Show<GameplayScene>(null);

        // Three keys collected open the chest room over the next level.
        if (Profile.I.KeyAmount >= 3)
        {
            // Only three keys are used, so a player with 4 keys keeps 1 for the next chest.
            Profile.I.KeyAmount -= 3;
            Open<UIChestRoom>();
        }
    }
}
