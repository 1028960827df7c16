using DG.Tweening;
using UnityEngine;

/// <summary>
/// Plays the game's music and sounds (clips by name from Resources/Sounds); the saved sound setting mutes them.
/// </summary>
public class AudioManager : Brasanix.Singleton<AudioManager>
{
    public enum SOUND_TYPE { MUSIC_MAIN, UNLOCK, RANDOM_BOX_OPEN }

    private const string SOUND = "Sound";

    public AudioSource WinSource;

    public AudioClip OopsClip;

    [SerializeField]
    private AudioSource music;

    [SerializeField]
    private AudioSource sfx;

    /// <summary>
    /// Off mutes every source and one-shot sounds are not played.
    /// </summary>
    public static bool SoundOn
    {
        get => PlayerPrefs.GetInt(SOUND, 1) == 1;
        set
        {
            PlayerPrefs.SetInt(SOUND, value ? 1 : 0);
            I.Mute();
        }
    }

    private void Awake() => Mute();

    private void Mute()
    {
        foreach (var source in GetComponentsInChildren<AudioSource>(true))
            source.mute = !SoundOn;
    }

    private static AudioClip Clip(string name) => Resources.Load<AudioClip>("Sounds/" + name);

    public static void Play(string name)
    {
        if (SoundOn)
            I.sfx.JustPlay(Clip(name), 1);
    }

    /// <summary>
    /// Loops stay on while muted, so they are heard again once the sound is back on.
    /// </summary>
    public static void PlayLoop(string name)
    {
        I.music.loop = true;
        I.music.JustPlay(Clip(name), 1);
    }

    public void PlayMusic(SOUND_TYPE type) => PlayLoop(type.ToString());

    public void PlaySound(SOUND_TYPE type) => Play(type.ToString());

    public void PlayWinSoundDelayed()
    {
        DOVirtual.DelayedCall(0.5f, () => WinSource.JustPlay(Clip("Win"), 1));
    }
}
