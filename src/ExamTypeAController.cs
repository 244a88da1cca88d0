/*
 * Maps the three answer buttons to selections 1, 2 and 3 in the model, which stores the choice and
 * redraws the view.
 */
using UnityEngine;

[RequireComponent(typeof(ExamTypeAView))]
public class ExamTypeAController : MonoBehaviour
{
	[HideInInspector] public ExamTypeAView cView;
	public ExamTypeAModel cModel;

	public void OnSelectionA()
	{
		cModel.SetSelection(1);
	}

	public void OnSelectionB()
	{
		cModel.SetSelection(2);
	}

	public void OnSelectionC()
	{
		cModel.SetSelection(3);
	}

	public void LinkGroup(ExamTypeAView view, ExamTypeAModel model)
	{
		cView = view;
		cModel = model;
	}
}
