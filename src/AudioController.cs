/*
 * Wraps the Papae AudioManager singleton for music and sound effects and keeps the on/off flags in
 * step with SaveManager. Awake publishes the static instance. Start copies the saved options into
 * both the local flags and the manager, then starts the background track. The toggles flip the
 * local flag, push it to the manager and save it.
 */
using UnityEngine;
using Papae.UnitySDK.Managers;

public class AudioController : MonoBehaviour
{
    public static AudioController instance;
    private AudioManager audioManager;
    private bool isMusicOn = true;
    private bool areFxOn = true;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        audioManager = Papae.UnitySDK.Managers.AudioManager.Instance;
        // The chained assignment gives the saved value to both the manager and the local flag, so
        // they start equal and later toggles keep them consistent.
        isMusicOn = audioManager.IsMusicOn = SaveManager.Instance.LoadMusicOption();
        areFxOn = audioManager.IsSoundOn = SaveManager.Instance.LoadFXOption();

        audioManager.PlayBGM(audioManager.GetClipFromPlaylist("segundaprueba"));
    }

    public void ToggleMusic()
    {
        // This needs Start to have run first, because audioManager is only assigned there.
        isMusicOn = !isMusicOn;
        audioManager.IsMusicOn = isMusicOn;
        SaveManager.Instance.SaveMusicOption(isMusicOn);
    }

    public void ToggleFX()
    {
        areFxOn = !areFxOn;
        audioManager.IsSoundOn = areFxOn;
        SaveManager.Instance.SaveFXOption(areFxOn);
    }

    public bool AreFxOn()
    {
        return areFxOn;
    }

    public bool IsMusicOn()
    {
        return isMusicOn;
    }

    public void PlaySound(string soundKey)
    {
        // The clip is looked up by key in the manager's playlist and played once over whatever is
        // already playing.
        Papae.UnitySDK.Managers.AudioManager.Instance.PlayOneShot(audioManager.GetClipFromPlaylist(soundKey), null);
    }

    public void PlayMusic(string musicKey)
    {
        // Unlike the background track started in Start, this call cross-fades from the current
        // track.
        Papae.UnitySDK.Managers.AudioManager.Instance.PlayBGM(audioManager.GetClipFromPlaylist(musicKey), Papae.UnitySDK.Managers.MusicTransition.CrossFade);
    }
}
