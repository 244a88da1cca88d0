/*
 * Implements VocaAudio on Android by forwarding every call to one Java object obtained once in the
 * constructor. Word lists, playlists and playback controls all go through that object, and the
 * query methods read playback state back from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AndroidVocaAudio : VocaAudio
{
    public AndroidJavaObject cAudio;

    public AndroidVocaAudio()
    {
        // Attaches the calling thread to the Java VM so that JNI calls made from it can proceed.
        AndroidJNI.AttachCurrentThread();
        // The using block disposes only the class handle; the instance returned by getInstance
        // stays held in cAudio.
        using (var cls = new AndroidJavaClass("eh.pritemex.voca1.VocaActivity"))
            cAudio = cls.CallStatic<AndroidJavaObject>("getInstance");
    }

    public override void PlayAudio(string path)
    {
        cAudio.Call("playAudioOnce", path);
    }

    public override void PlayAudio(string[] paths)
    {
        // Joins the paths with "*" between them, so {"a","b","c"} becomes "a*b*c". An empty array
        // sends an empty string.
        string path = string.Empty;
        for (int i = 0; i < paths.Length; i++)
        {
            if (i != 0)
                path += "*";
            path += paths[i];
        }
        cAudio.Call("playAudio", path);
    }

    public override void SetupWords(List<Word> words)
    {
        cAudio.Call("setupWords", BuildWordsString(words), BuildDefinitionsString(words));
    }

    public override void UnpauseAudio()
    {
        cAudio.Call("unpauseAudio");
    }

    public override void PauseAudio()
    {
        cAudio.Call("pauseAudio");
    }

    public override void StopAudio()
    {
        cAudio.Call("stopAudio");
    }

    public override void PrevAudio()
    {
        cAudio.Call("prevAudio");
    }

    public override void NextAudio()
    {
        cAudio.Call("nextAudio");
    }

    public override void SetVolume(float volume)
    {
        cAudio.Call("setVolume", volume);
    }

    public override void SetRepeat(bool repeat)
    {
        cAudio.Call("setRepeat", repeat);
    }

    public override bool IsPlaying()
    {
        return cAudio.Call<bool>("isPlaying");
    }

    public override int CurrentIndex()
    {
        return cAudio.Call<int>("currentIndex");
    }
}
