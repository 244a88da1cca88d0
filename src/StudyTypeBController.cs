/*
 * Holds StudyTypeBView and its model. LinkGroup sets both references, and no other behaviour is
 * defined here.
 */
#region

using System;
using Belvovo;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

/// <summary>
/// 철자 학습 컨트롤러
/// </summary>
[RequireComponent( typeof(StudyTypeBView))]
public class StudyTypeBController : MonoBehaviour
{

	[HideInInspector]
	public StudyTypeBView cView;
	public StudyTypeBModel cModel;



	/// Models & Controllers
	
	public void LinkGroup (StudyTypeBView view, StudyTypeBModel model)
	{
		cView = view;
		cModel = model;
	}
}
