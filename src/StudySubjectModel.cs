/*
 * Holds the parameters the subject view was opened with and the subjects currently listed.
 * TargetMode reads "study_subject_modes" and falls back to StudyGradeA; it needs LinkParameters to
 * have run first.
 */
#region

using System.Collections.Generic;
using Belvovo;

#endregion

public class StudySubjectModel
{

	public StudySubjectView cView;
	public StudySubjectController cController;

	public ObjectMap cPrevParameters;

	/// 구현 변수



	public List<Subject> lcSubjects;

	public StudySubjectModel ()
	{
		lcSubjects = new List<Subject> ();
	}
	
	
	/// 구현 함수
	
	


	
	public ViewTargets TargetMode {
		get {
			return cPrevParameters.GetValue ("study_subject_modes", ViewTargets.StudyGradeA);
		}
	}



	/// Parameters & Controllers
	
	public void LinkParameters (ObjectMap parameters)
	{
		cPrevParameters = parameters;
	}
	
	public void LinkGroup (StudySubjectView view, StudySubjectController controller)
	{
		cView = view;
		cController = controller;
	}
}
