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
    private List<Word> lcWords = new List<Word>();
    /// <summary>
    /// Playlist entries per word: the settings' repeat count, each time with the sentence after the
    /// word when both are to be played.
    /// </summary>
    private int iEntriesPerWord = 1;

    public EditorVocaAudio()
    {
        this.cAudio = EditorVocaAudioSource.Initialize();
    }

    public override void PlayAudio(string path)
    {
        // A single path is sent as a one-item playlist with singleAudio set, so previous, next and
        // the clip's end stop playback instead of advancing.
        this.iEntriesPerWord = 1;
        this.cAudio.Play(new[] { path }, true);
    }

    /// <summary>
    /// The word list's playlist follows the settings, as the phone players do: each word is played
    /// AudioRepeatCount times, and unless AudioWordOnly is set its sentence follows it each time.
    /// </summary>
    public override void PlayAudio(String[] paths)
    {
        bool withSentence = !PlayerData.AudioWordOnly && lcWords.Count == paths.Length;
        iEntriesPerWord = PlayerData.AudioRepeatCount * (withSentence ? 2 : 1);

        List<string> playlist = new List<string>();
        for (int i = 0; i < paths.Length; i++)
        {
            for (int r = 0; r < PlayerData.AudioRepeatCount; r++)
            {
                playlist.Add(paths[i]);
                if (withSentence)
                {
                    // A word with no sentence audio plays its word again in its place.
                    playlist.Add(string.IsNullOrEmpty(lcWords[i].szSentenceAudioFile) ? paths[i] : AppPath.GetSentenceAudioPath(lcWords[i]));
                }
            }
        }
        this.cAudio.Play(playlist.ToArray(), false);
    }

    public override void SetupWords(List<Word> words)
    {
        this.lcWords = words;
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

    /// <summary>
    /// The word being played: playlist entries come iEntriesPerWord to a word.
    /// </summary>
    public override int CurrentIndex()
    {
        return this.cAudio.iCurIndex / iEntriesPerWord;
    }
}
