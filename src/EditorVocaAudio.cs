using System;
using System.Collections.Generic;
using Belvovo;
using UnityEngine;

/// <summary>
/// Editor implementation. It forwards every call to a hidden scene object that streams the files
/// from disk.
/// </summary>
public class EditorVocaAudio : VocaAudio
{
    private EditorVocaAudioSource cAudio;

    public EditorVocaAudio()
    {
        this.cAudio = EditorVocaAudioSource.Initialize();
    }

    public override void PlayAudio(string path)
    {
        // A single path is sent as a one-item playlist with singleAudio set, so previous, next and
        // the clip's end stop playback instead of advancing.
        this.cAudio.Play(new[] { path }, true);
    }

    public override void PlayAudio(String[] paths)
    {
        this.cAudio.Play(paths, false);
    }

    public override void SetupWords(List<Word> words)
    {
        // The editor has no native player to receive the word list, so it is only logged.
        Debug.Log(string.Format("{0}.SetupWords - Words: {1}\nDefinitions: {2}", GetType().Name, BuildWordsString(words), BuildDefinitionsString(words)));
    }

    public override void UnpauseAudio()
    {
        // Play() resumes when paused. If not paused and nothing is playing, it loads the clip at
        // the current index again.
        this.cAudio.Play();
    }

    public override void PauseAudio()
    {
        this.cAudio.Pause();
    }

    public override void StopAudio()
    {
        this.cAudio.Stop();
    }

    public override void PrevAudio()
    {
        this.cAudio.PrevAudio();
    }

    public override void NextAudio()
    {
        this.cAudio.NextAudio();
    }

    public override void SetVolume(float volume)
    {
        this.cAudio.SetVolume(volume);
    }

    public override void SetRepeat(bool repeat)
    {
        this.cAudio.SetRepeat(repeat);
    }

    public override bool IsPlaying()
    {
        return this.cAudio.IsPlaying();
    }

    public override int CurrentIndex()
    {
        return this.cAudio.iCurIndex;
    }
}
