/*
 * Holds the sound-study view and its model. LinkGroup, called from StudyTypeAView.Awake, sets both
 * references, and nothing else is done here.
 */
#region

using System;
using Belvovo;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

/// <summary>
/// 소리 학습 컨트롤러
/// </summary>
[RequireComponent (typeof(StudyTypeAView))]
public class StudyTypeAController : MonoBehaviour
{

	[HideInInspector]
	public StudyTypeAView cView;
	public StudyTypeAModel cModel;



	/// Models & Controllers
	
	public void LinkGroup (StudyTypeAView view, StudyTypeAModel model)
	{
		cView = view;
		cModel = model;
	}
}
