/*
 * Chooses a single audio player for the running Unity platform and keeps it in the static I. Every
 * player implements the same abstract playback controls. The protected builders join word and
 * definition fields with '^' for players that take them as single strings.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///   This class abstracts away the audio player of Android, iOS, and the Editor.
///   Audio functionality across all 3 platforms are wildly different from each other.
/// </summary>
public abstract class VocaAudio
{
    /// <summary>
    /// Set by the first Initialize call that succeeds, and returned by every later call. It stays
    /// null on an unsupported platform, so each later call tries again.
    /// </summary>
    public static VocaAudio I;

    protected const char cchBuildStringSeparator = '^';

    public abstract void PlayAudio(string path);
    public abstract void PlayAudio(string[] paths);
    public abstract void SetupWords(List<Word> words);

    public abstract void UnpauseAudio();
    public abstract void PauseAudio();
    public abstract void StopAudio();
    public abstract void PrevAudio();
    public abstract void NextAudio();

    public abstract void SetVolume(float volume);
    public abstract void SetRepeat(bool repeat);
    public abstract bool IsPlaying();

    public abstract int CurrentIndex();

    protected VocaAudio() { }

    protected string BuildWordsString(List<Word> words)
    {
        // Two words "cat" and "dog" give "cat^dog". One word gives just that word, and an empty
        // list gives an empty string.
        string szWords = string.Empty;
        for (int i = 0; i < words.Count; ++i)
        {
            if (i != 0)
            {
                szWords += cchBuildStringSeparator;
            }
            szWords += words[i].szWord;
        }
        return szWords;
    }
    protected string BuildDefinitionsString(List<Word> words)
    {
        // Built the same way as the words string, so the nth definition sits in the same
        // '^'-separated position as the nth word.
        string szDefinitions = string.Empty;
        for (int i = 0; i < words.Count; ++i)
        {
            if (i != 0)
            {
                szDefinitions += cchBuildStringSeparator;
            }
            szDefinitions += words[i].szDefinition;
        }
        return szDefinitions;
    }

    public static VocaAudio Initialize()
    {
        if (I != null)
        {
            return I;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            var cAndroid = new AndroidVocaAudio();
            I = cAndroid;
            return cAndroid;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            var cIPhone = new iOSVocaAudio();
            I = cIPhone;
            return cIPhone;
        }
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            var cEditor = new EditorVocaAudio();
            I = cEditor;
            return cEditor;
        }

        // Callers get null on any other platform and must handle it.
        Debug.LogWarning(string.Format("{0}.{1} - Failed to initialize for platform: {2}", "VocaAudio", "Initialize", Application.platform));
        return null;
    }
}
