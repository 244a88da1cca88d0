/*
 * Reads the current ExamCheatA from the view's parameters under exam_types_word and records the
 * chosen answer on it, so the choice stays on the shared answer record. SetSelection then redraws
 * the view.
 */
using UnityEngine;

public class ExamTypeAModel
{
	public ExamTypeAView cView;
	public ExamTypeAController cController;

	public Belvovo.ObjectMap cPrevParameters;

	// Serveral properties are defined here.
	public ExamCheatA Reference
	{
		get { return cPrevParameters.GetValue<ExamCheatA>("exam_types_word"); }
	}

	public void LinkParameters(Belvovo.ObjectMap parameters)
	{
		cPrevParameters = parameters;
	}

	public void SetSelection(int inx)
	{
		Reference.iSelection = inx;
		cView.SetupSelection(Reference);
	}

	public void LinkGroup(ExamTypeAView view, ExamTypeAController controller)
	{
		cView = view;
		cController = controller;
	}
}
