/*
 * Plays a playlist of audio file paths one at a time in the editor. Each file is loaded through a
 * Netko session, and the clip goes to an AudioSource added to the same GameObject. Play(paths,
 * singleAudio) replaces the playlist, and Play() requests the clip at iCurIndex. OnAudioLoaded
 * starts that clip once it arrives. Update calls NextAudio whenever the source is idle and nothing
 * is loading, stopped or paused, so both a finished clip and a failed load move on to the next
 * entry. While bIsLoading is set, new requests and Prev/Next calls are ignored.
 */
using Belvovo;
using UnityEngine;

public class EditorVocaAudioSource : MonoBehaviour
{
    private AudioSource cAudio;

    private string[] aszPaths;
    /// <summary>
    /// Index into aszPaths of the entry being loaded or played. EditorVocaAudio reads it to work
    /// out which word is current.
    /// </summary>
    public int iCurIndex;

    private bool bIsPlaying;
    private bool bIsPaused;
    /// <summary>
    /// When set, PrevAudio and NextAudio stop playback instead of moving, so a single clip ends
    /// everything once it finishes.
    /// </summary>
    private bool bSingleAudio;
    private bool bRepeat;

    private Netko.Session cSession;
    private Netko.Item cLoadItem;
    private bool bIsLoading;
    /// <summary>
    /// Keeps Update from restarting playback after Stop. Play() clears it.
    /// </summary>
    private bool bStopped;

    private void Awake()
    {
        this.aszPaths = new string[0];
        this.cAudio = this.gameObject.AddComponent<AudioSource>();
        this.cAudio.loop = false;
        this.cAudio.playOnAwake = false;
        this.cSession = Netko.CreateSession(false);
    }

    private void OnDestroy()
    {
        this.cAudio.Stop();
        if (this.cAudio.clip != null)
        {
            Destroy(this.cAudio.clip);
        }
        Destroy(this.gameObject);

        Netko.TerminateSession(this.cSession);
    }

    private void Update()
    {
        if (this.bIsLoading) { return; }
        if (this.bStopped) { return; }
        if (this.bIsPaused) { return; }

        // The source also reports not playing once a clip has ended, which is what advances the
        // playlist.
        if (this.cAudio.isPlaying == false)
        {
            this.NextAudio();
        }
    }

    public void Play(string[] paths, bool singleAudio)
    {
        this.bSingleAudio = singleAudio;

        // Stop resets iCurIndex to 0 and frees the old clip, so a new playlist always starts at
        // its first path. A clip still loading for the old playlist is dropped.
        this.Stop();
        if (this.bIsLoading)
        {
            Netko.TerminateItem(this.cLoadItem);
            this.bIsLoading = false;
        }

        this.aszPaths = paths;
        this.Play();
    }

    public void Play()
    {
        // A load is pending, and OnAudioLoaded will start playback when it arrives. An empty
        // playlist has nothing to load.
        if (this.bIsLoading || this.aszPaths.Length == 0) { return; }

        this.bIsPlaying = true;
        this.bStopped = false;

        if (this.bIsPaused)
        {
            this.cAudio.Play();
            this.bIsPaused = false;
        }
        else
        {
            // An unpaused source that is still playing keeps its clip. Otherwise the old clip is
            // released before the entry at iCurIndex is requested.
            if (this.cAudio.isPlaying) { return; }

            this.bIsLoading = true;

            this.cAudio.Stop();
            if (this.cAudio.clip != null)
            {
                Destroy(this.cAudio.clip);
            }

            // The path is requested as a local file URL and decoded as MPEG audio. The reply
            // arrives in OnAudioLoaded.
            var item = Netko.RequestAudio(this.cSession, "file://" + this.aszPaths[this.iCurIndex], null, AudioType.MPEG, 1f);
            item.OnFinished += OnAudioLoaded;
            this.cLoadItem = item;
        }
    }

    public void Pause()
    {
        this.cAudio.Pause();
        this.bIsPlaying = false;
        this.bIsPaused = true;
    }

    public void Stop()
    {
        this.bStopped = true;
        this.cAudio.Stop();
        if (this.cAudio.clip != null)
        {
            Destroy(this.cAudio.clip);
        }
        this.bIsPlaying = false;
        this.bIsPaused = false;
        this.iCurIndex = 0;
    }

    public void PrevAudio()
    {
        if (this.bIsLoading) { return; }

        if (this.bSingleAudio)
        {
            this.Stop();
            return;
        }

        int iOldIndex = this.iCurIndex;

        // Stop resets iCurIndex to 0, so the old index is saved first. For example, index 0 in a
        // playlist of three wraps back to 2.
        this.Stop();
        this.iCurIndex = iOldIndex - 1;

        if (this.iCurIndex < 0)
        {
            this.iCurIndex = this.aszPaths.Length - 1;
        }

        this.Play();
    }

    public void NextAudio()
    {
        if (this.bIsLoading) { return; }

        if (this.bSingleAudio)
        {
            this.Stop();
            return;
        }

        int iOldIndex = this.iCurIndex;

        // With three paths at index 2, the index becomes 3 and wraps to 0. Without repeat,
        // playback stops there; with repeat, it restarts at the first path.
        this.Stop();
        this.iCurIndex = iOldIndex + 1;

        if (this.iCurIndex >= this.aszPaths.Length)
        {
            this.iCurIndex = 0;
            if (this.bRepeat == false)
            {
                Stop();
                return;
            }
        }

        this.Play();
    }

    public void SetVolume(float volume)
    {
        this.cAudio.volume = volume;
    }

    public bool IsPlaying()
    {
        // Reports the flag rather than the source, so it stays true while a clip is still loading.
        return this.bIsPlaying;
    }

    public void SetRepeat(bool repeat)
    {
        this.bRepeat = repeat;
    }

    private void OnAudioLoaded(Netko.ResponseData response)
    {
        if (response.isSuccess == false)
        {
            // A file that cannot be loaded ends the load, and Update moves on as after a clip's end.
            this.bIsLoading = false;
            Debug.Log(string.Format("{0}.{1} - {2}", GetType().Name, "OnAudioLoaded", response.errorMessage));
            return;
        }
        this.bIsLoading = false;

        this.cAudio.clip = response.audioData;
        // If Pause or Stop came while the file was loading, the clip is kept but not started. A
        // later Play() resumes a paused clip, or reloads the entry after a stop.
        if (this.bIsPaused == false && this.bStopped == false)
        {
            this.cAudio.Play();
        }
    }

    public static EditorVocaAudioSource Initialize()
    {
        // AddComponent runs Awake at once, so the returned component already has its AudioSource
        // and session.
        var gobj = new GameObject(string.Empty);
        return gobj.AddComponent<EditorVocaAudioSource>();
    }
}
