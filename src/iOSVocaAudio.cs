using System.Runtime.InteropServices;
using System.Collections.Generic;
using Belvovo;

public class iOSVocaAudio : VocaAudio
{
    [DllImport("__Internal")]
    private extern static void _Audio_Init();
    [DllImport("__Internal")]
    private extern static void _Audio_PlayAudioOnce(string path);
    [DllImport("__Internal")]
    private extern static void _Audio_PlayAudio(string path);
    [DllImport("__Internal")]
    private extern static void _Audio_SetupWords(string words, string definitions);
    [DllImport("__Internal")]
    private extern static void _Audio_Unpause();
    [DllImport("__Internal")]
    private extern static void _Audio_Pause();
    [DllImport("__Internal")]
    private extern static void _Audio_Stop();
    [DllImport("__Internal")]
    private extern static void _Audio_Prev();
    [DllImport("__Internal")]
    private extern static void _Audio_Next();
    [DllImport("__Internal")]
    private extern static void _Audio_SetVolume(float volume);
    [DllImport("__Internal")]
    private extern static void _Audio_SetRepeat(bool repeat);
    [DllImport("__Internal")]
    private extern static bool _Audio_IsPlaying();
    [DllImport("__Internal")]
    private extern static int _Audio_CurIndex();

    public iOSVocaAudio()
    {
        _Audio_Init();
    }

    public override void PlayAudio(string path)
    {
        // A single path uses its own native entry point, separate from the playlist one.
        _Audio_PlayAudioOnce("file://" + path.EscapeForURL());
    }

    public override void PlayAudio(string[] paths)
    {
        string szPaths = string.Empty;
        for (int i = 0; i < paths.Length; ++i)
        {
            if (i != 0)
            {
                szPaths += "*";
            }
            szPaths += "file://" + paths[i].EscapeForURL();
        }
        _Audio_PlayAudio(szPaths);
    }

    public override void SetupWords(List<Word> words)
    {
        // Words and definitions go across as two '^'-joined strings whose positions match.
        _Audio_SetupWords(BuildWordsString(words), BuildDefinitionsString(words));
    }

    public override void UnpauseAudio()
    {
        _Audio_Unpause();
    }

    public override void PauseAudio()
    {
        _Audio_Pause();
    }

    public override void StopAudio()
    {
        _Audio_Stop();
    }

    public override void PrevAudio()
    {
        _Audio_Prev();
    }

    public override void NextAudio()
    {
        _Audio_Next();
    }

    public override void SetVolume(float volume)
    {
        _Audio_SetVolume(volume);
    }

    public override void SetRepeat(bool repeat)
    {
        _Audio_SetRepeat(repeat);
    }

    public override bool IsPlaying()
    {
        return _Audio_IsPlaying();
    }

    public override int CurrentIndex()
    {
        // The index comes back as the native player reports it, with no conversion here.
        return _Audio_CurIndex();
    }
}
