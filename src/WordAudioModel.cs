/*
 * Keeps the word list and parameters for the audio player screen and hands the list to VocaAudio
 * when the screen opens.
 */
using Belvovo;
using System.Collections.Generic;

public class WordAudioModel
{
    public WordAudioView cView;
    public WordAudioController cController;
    public bool bRepeat;
    public List<Word> lcWords;
    public ObjectMap cPrevParameters;

    public WordAudioModel()
    {
        this.bRepeat = false;
        this.lcWords = new List<Word>();
    }

    public int ViewMode
    {
        // A missing word_audio_modes entry reads as 0.
        get { return this.cPrevParameters.GetValue<int>("word_audio_modes", 0); }
    }

    public void LinkParameters(ObjectMap parameters)
    {
        this.cPrevParameters = parameters;

        List<Word> words = parameters.GetValue<List<Word>>("word_audio_words", null);
        lcWords = words;

        // One path per word in the same order, so player index i matches lcWords[i], which
        // WordAudioView.Update relies on.
        string[] audioPaths = new string[words.Count];
        for(int i = 0; i < words.Count; i++)
        {
            audioPaths[i] = AppPath.GetAudioPath(words[i]);
        }

        VocaAudio.I.SetupWords(words);
        VocaAudio.I.SetVolume(1);
        VocaAudio.I.SetRepeat(this.bRepeat);
        // StopAudio is called straight after PlayAudio, leaving the start of playback to the play
        // button.
        VocaAudio.I.PlayAudio(audioPaths);
        VocaAudio.I.StopAudio();
    }

    public void LinkGroup(WordAudioView view, WordAudioController controller)
    {
        this.cView = view;
        this.cController = controller;
    }
}
