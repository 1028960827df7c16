/*
 * Runs the home screen scene. Enabling it resets time, shows the next level number and shows a
 * badge while a new skin item is available. AnimateIn fades the overlay away and starts gameplay
 * once the fade ends. AnimateOut fades it back in and then shows the gameplay scene. The Start
 * button, Settings and the back button share one settings panel, which pauses time while it is
 * open.
 */
using Brasanix;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

internal class UIHome : Brasanix.Scene
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private Text levelText;

    [SerializeField]
    private GameObject settingsGO;

    [SerializeField]
    private Button shopButton;

    [SerializeField]
    private GameObject notification;

    [SerializeField]
    private Animator shopButtonAnim;

    /// <summary>
    /// Becomes true on enable and is never cleared here, so from then on it lets Update react to
    /// Start.
    /// </summary>
    private bool active;

    public static UIHome Instance { get; private set; }

    private void Awake()
    {
        // Holds the most recently awakened home screen; a later one replaces it.
        Instance = this;
    }

    private void OnEnable()
    {
        // Restores normal speed in case the screen was left with settings open and time frozen.
        Time.timeScale = 1.0f;
        AudioManager.Play("UIButton");

        active = true;

        // The level is zero-based, so level 0 shows "Level 1".
        levelText.text = Level.LevelPrefix + (Profile.I.Level + 1);
        // The shop button animation and the badge both follow the same availability check.
        shopButtonAnim.enabled = Game.GetModel<CharacterSkinModel>().IsNewItemAvailable();
        notification.SetActive(Game.GetModel<CharacterSkinModel>().IsNewItemAvailable());
    }

    public override void AnimateIn()
    {
        settingsGO.SetActive(false);

        SceneShield.Instance.RayBlockerActive = false;

        // Gameplay is initialised here but only set playing after the fade completes.
        Gameplay.Instance.Init();

        SceneShield.Instance.RequestHarmonized();

        SceneShield.Instance.Blur(false);

        AudioManager.PlayLoop("InGameBGM");

        // Fades from opaque to clear over 0.2 s after a 0.25 s delay, so play starts about 0.45 s
        // after AnimateIn.
        canvasGroup.DOFade(0, 0.2f).From(1).SetDelay(0.25f).OnComplete(
            delegate
            {
                // Lets touches pass through the faded overlay to the gameplay underneath.
                canvasGroup.blocksRaycasts = false;

                SceneShield.Instance.RayBlockerActive = false;

                Gameplay.Instance.Play();
            }
        );
    }

    public override void AnimateOut()
    {
        TutorialHand.I.Disable();

        canvasGroup.DOFade(1, 0.2f).From(0).OnComplete(
            delegate
            {
                Manager.Show<GameplayScene>(null);
            }
        );
    }

    private void Update()
    {
        // Start toggles the panel: time scale 0 while it is open, 1 once it closes.
        if (active && Input.GetButtonDown("Start"))
        {
            settingsGO.SetActive(!settingsGO.activeSelf);

            Time.timeScale = settingsGO.activeSelf ? 0.0f : 1.0f;
        }
    }

    public void Rate()
    {
        AudioManager.Play("UIButton");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.qualato.chickarush");
    }

    public void Shop()
    {
        AudioManager.Play("UIButton");
        Manager.Show<UIShop>(null);
    }

    public void Academy()
    {
        AudioManager.Play("UIButton");
        Manager.Show<AcademyGameplayScene>(null);
    }

    public void Settings()
    {
        AudioManager.Play("UIButton");
        // Opening through this method leaves the time scale as it is; only closing sets it back to
        // 1.
        settingsGO.SetActive(!settingsGO.activeSelf);

        // Closing settings resumes the time that opening them with Start froze.
        if (!settingsGO.activeSelf)
            Time.timeScale = 1.0f;
    }

    public override void OnBackButtonPressed()
    {
        // Back closes an open settings panel, which also resumes time; otherwise it opens the exit
        // dialog.
        if (settingsGO.activeSelf)
        {
            Settings();
        }
        else
        {
            Scene.Open<UIExit>();
        }
    }
}
