/*
 * Keeps one music player alive across scene loads and gives clip, seek, play and volume control
 * over its AudioSource. The first instance to wake becomes the static instance and survives loads.
 * A later copy placed in a new scene only passes its scene-start settings on to that instance and
 * then destroys itself. The AudioSource is fetched in Start, so the other methods need Start to
 * have run on the surviving instance.
 */
using UnityEngine;

public class BackgroundMusicPlayer : MonoBehaviour
{
    public static BackgroundMusicPlayer instance;
    public AudioClip[] audioClips;
    private AudioSource audioSource;
    public bool stopAudioAtSceneStart;
    public AudioClip playThisAudioClipAtSceneStart;
    public float startSeekTime;


    void Awake()
    {
        // The first instance claims the static slot; `!instance` also treats a destroyed instance
        // as empty, so a new one can take over.
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (stopAudioAtSceneStart)
                instance.Stop();

            // The track is changed only when it differs from the current clip. When the same clip
            // is requested, the surviving player keeps playing from where it is.
            if (playThisAudioClipAtSceneStart != null && playThisAudioClipAtSceneStart != instance.GetAudioClip())
            {
                instance.SetAudioClip(playThisAudioClipAtSceneStart);
                // A copy with no seek time rewinds the new clip to 0, because the AudioSource may
                // still hold a position from the previous clip.
                if (startSeekTime > 0)
                    instance.SeekTime(startSeekTime);
                else
                    instance.SeekTime(0);
                instance.Play();
            }


            // Only the copy is destroyed. The shared instance and its playback continue.
            Destroy(gameObject);
        }
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();

        if (playThisAudioClipAtSceneStart != null)
        {
            SetAudioClip(playThisAudioClipAtSceneStart);
            Play();
            // The seek is applied after Play here, while the Awake branch seeks before Play.
            if (startSeekTime > 0)
                SeekTime(startSeekTime);
        }
    }

    void Update()
    {
    }

    public void SetAudioClip(AudioClip audioClip)
    {
        audioSource.clip = audioClip;
    }

    public AudioClip GetAudioClip()
    {
        return audioSource.clip;
    }

    public string GetAudioClipName()
    {
        return audioSource.clip.name;
    }

    public void ChangeAudioClip(string audioClipName)
    {
        // Scans the whole array and keeps the last clip whose name matches. With no match the
        // current clip stays unchanged.
        for (int i = 0; i < audioClips.Length; i++)
        {
            if (audioClips[i].name == audioClipName)
                audioSource.clip = audioClips[i];
        }
    }

    public void SeekTime(float seekTime)
    {
        audioSource.time = seekTime;
    }

    public void PlayAnotherAudioClipAndSeekTime(string audioClipName, float seekTime)
    {
        if (audioSource.clip == null)
        {
            ChangeAudioClip(audioClipName);
            SeekTime(seekTime);
            Play();
        }
            
        else
        {
            // Calling again with the playing clip's name does nothing, so the track is not
            // restarted or re-seeked.
            if (audioSource.clip.name != audioClipName)
            {
                ChangeAudioClip(audioClipName);
                SeekTime(seekTime);
                Play();
            }
        }
    }

    public void PlayAudioClip(string audioClipName)
    {
        ChangeAudioClip(audioClipName);
        Play();
    }

    public void Play()
    {
        // The volume is re-read from PlayerPrefs before every Play, so a changed setting takes
        // effect on the next start.
        UpdateVolume();
        audioSource.Play();
    }

    public void Stop()
    {
        audioSource.Stop();
    }

    public void UpdateVolume()
    {
        // A missing MusicVolume key reads as full volume, 1.0.
        SetVolume(PlayerPrefs.GetFloat("MusicVolume", 1.0f));
    }

    public void SetVolume(float volume)
    {
        audioSource.volume = volume;
    }
}
