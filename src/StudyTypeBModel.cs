/*
 * Keeps the parameters StudyTypeBView received. TargetWord reads "study_types_word" and gives null
 * when it is absent; LinkParameters must run before it is read.
 */
#region

using Belvovo;

#endregion

public class StudyTypeBModel
{

	public StudyTypeBView cView;
	public StudyTypeBController cController;

	public ObjectMap cPrevParameters;

	/// 구현 변수



	/// 구현 함수



	public Word TargetWord {
		get {
			return cPrevParameters.GetValue<Word> ( "study_types_word", null );
		}
	}



	/// Parameters & Controllers
	
	public void LinkParameters (ObjectMap parameters)
	{
		cPrevParameters = parameters;
	}
	
	public void LinkGroup (StudyTypeBView view, StudyTypeBController controller)
	{
		cView = view;
		cController = controller;
	}
}
