/*
 * Keeps the parameters StudyTypeAView was opened with. TargetWord reads "study_types_word" from
 * them, returns null when the key is missing, and needs LinkParameters to have run first.
 */
#region

using Belvovo;

#endregion

public class StudyTypeAModel
{

	public StudyTypeAView cView;
	public StudyTypeAController cController;

	public ObjectMap cPrevParameters;

	/// 구현 변수



	/// 구현 함수



	public Word TargetWord {
		get {
			return cPrevParameters.GetValue<Word> ("study_types_word", null); 
		}
	}



	/// Parameters & Controllers
	
	public void LinkParameters (ObjectMap parameters)
	{
		cPrevParameters = parameters;
	}
	
	public void LinkGroup (StudyTypeAView view, StudyTypeAController controller)
	{
		cView = view;
		cController = controller;
	}
}
