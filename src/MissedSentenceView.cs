using Belvovo;

/// <summary>
/// Lists the sentences missed in the exam just finished, with their translations, over the result.
/// It is the missed-word list, with each word's sentence in place of the word.
/// </summary>
public class MissedSentenceView : MissedWordView
{
	#region Resource Path.
	private const string cszResourcePath = "P_MissedSentenceView";
	#endregion

	#region Public Methods.
	public override ViewTypes GetViewType()
	{
		return ViewTypes.MissedSentenceView;
	}

	public override string WordsKey { get { return MapKeys.MissedSentence_Words; } }

	protected override void ShowWord(Word word, MissedWordCell cell)
	{
		cell.Initialize(word.szSentence, word.szSentenceTrans);
	}
	#endregion

	#region Static Methods.
	public new static BaseView Initializer(ObjectMap parameters)
	{
		MissedSentenceView view = ResourceLoader.LoadUI(Root.Object, MissedSentenceView.cszResourcePath).GetComponent<MissedSentenceView>();
		view.CallLateAwake(parameters);

		return view;
	}

	public new static ObjectMap Destroyer()
	{
		return null;
	}
	#endregion
}
