/*
 * Holds the parameters passed to the exam result view and reads its display mode from them.
 * ViewMode falls back to 0 when the exam_result_modes key is absent.
 */
using UnityEngine;

public class ExamResultModel
{
	public ExamResultView cView;
	public ExamResultController cController;

	public Belvovo.ObjectMap cPrevParameters;

	// Serveral properties are defined here.
	public int ViewMode
	{
		get { return cPrevParameters.GetValue<int>("exam_result_modes", 0); }
	}

	public void LinkParameters(Belvovo.ObjectMap parameters)
	{
		cPrevParameters = parameters;
	}

	public void LinkGroup(ExamResultView view, ExamResultController controller)
	{
		cView = view;
		cController = controller;
	}
}
