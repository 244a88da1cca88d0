using UnityEngine;

[RequireComponent(typeof(ExamSentenceView))]
public class ExamSentenceController : MonoBehaviour
{
	[HideInInspector] public ExamSentenceView cView;
	public ExamSentenceModel cModel;

	public void OnAudioPreview()
	{
		VocaAudio.I.SetVolume(1);
		VocaAudio.I.PlayAudio(AppPath.GetSentenceAudioPath(cModel.Reference.cWord));
	}

	public void OnKeypadPress()
	{
		string name = UIButton.current.name;
		// The button name must end in one digit from 0 to 8, the index of its word in acWords.
		int inx = int.Parse(name.Substring(name.Length - 1));
		// Gray buttons, already placed in the sentence, are darker than 0.75 red; white ones are
		// not.
		bool appended = UIButton.current.defaultColor.r < 0.75f;

		// Whether the selected word is appended or not, it should be changed by the state.
		if (appended == false)
			cModel.AddWordToSentence(inx);
		else
			cModel.RemoveWordFromSentence(inx);
		
		// Do something after the user appended one of the words.
		cModel.CheckWordToSentence();
	}

	public void LinkGroup(ExamSentenceView view, ExamSentenceModel model)
	{
		cView = view;
		cModel = model;
	}
}
