/*
 * Provides a three-part view skeleton: a TemplateController component, a plain TemplateModel
 * object and a TemplateView that derives from BaseView. The view's Awake builds the model, finds
 * the controller on the same GameObject and links all three to each other. It also resets the top
 * menu to an empty state. The static Initializer loads the view's UI resource, then hands the
 * opening parameters to LateAwake, which stores them in the model.
 */
using UnityEngine;

using Belvovo;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

#region Classes.
/// <summary>
/// Unity adds a TemplateView when this component is added, and the view's Awake in turn expects
/// this controller on the same GameObject.
/// </summary>
[RequireComponent(typeof(TemplateView))]
public class TemplateController : MonoBehaviour
{
	#region Fields.
	[HideInInspector]
	public TemplateView cView;
	public TemplateModel cModel;
	#endregion

	#region Public Methods.
	public void LinkGroup(TemplateView view, TemplateModel model)
	{
		this.cView = view;
		this.cModel = model;
	}
	#endregion
}

/// <summary>
/// Plain data holder linked to its view and controller; the view creates it in Awake rather than
/// Unity.
/// </summary>
public class TemplateModel
{
	#region Fields.
	public TemplateView cView;
	public TemplateController cController;
	public ObjectMap cPrevParameters;
	#endregion

	#region Constructor/Destructor.
	public TemplateModel()
	{
	}
	#endregion

	#region Public Methods.
	/// <summary>
	/// Keeps the parameters the view was opened with, so the model can read them after LateAwake.
	/// </summary>
	public void LinkParameters(ObjectMap parameters)
	{
		this.cPrevParameters = parameters;
	}

	public void LinkGroup(TemplateView view, TemplateController controller)
	{
		this.cView = view;
		this.cController = controller;
	}
	#endregion
}
#endregion

public class TemplateView : BaseView
{
	#region Static Fields.
	[Space(35)]
	public static TemplateView I;
	#endregion

	#region Members.
	public TemplateModel cModel;
	[HideInInspector]
	public TemplateController cController;
	#endregion

	#region Resource Path.
	private const string cszResourcePath = "P_TemplateView";
	#endregion

	#region UI Item Members.
	#endregion

	#region Life Cycle.
	public override void Awake()
	{
		// The static instance is set before base.Awake, so it is available during the base class's
		// setup; the newest instance replaces any earlier one.
		TemplateView.I = this;

		base.Awake();
		
		cModel = new TemplateModel();
		cController = GetComponent<TemplateController>();
		
		// Both links are made here, so the model and the controller reference each other and the
		// view before LateAwake runs.
		cModel.LinkGroup(this, cController);
		cController.LinkGroup(this, cModel);

		// Clears the top menu: no left or right buttons, no title type, an empty title text and no
		// back-button callback.
		TopMenuController.SetInterfaceTypes(TopMenuLeft.None, TopMenuRight.None, TopMenuTitle.None);
		TopMenuController.SetTextTitle(string.Empty);
		TopMenuController.SetBackButtonCallback(null);
	}

	public override void LateAwake(ObjectMap parameters)
	{
		base.LateAwake(parameters);

		// Runs after base.LateAwake, so the model receives the parameters once the base view has
		// processed them.
		cModel.LinkParameters(parameters);
	}

	public override void OnDestroy()
	{
	}
	#endregion

	#region Event Handler.		
	#endregion

	#region Public Methods.
	public override ViewTypes GetViewType ()
	{
		return ViewTypes.TemplateView;
	}

	public override void ApplyThemeColor(Themes.BaseTheme theme)
	{
		base.ApplyThemeColor(theme);
		
	}
	#endregion

	#region Static Methods/Props/Members.
	#endregion

	#region Static Methods.
	public static BaseView Initializer(ObjectMap parameters)
	{
		// Instantiates the "P_TemplateView" resource under Root.Object, takes its TemplateView,
		// and triggers LateAwake with the given parameters before returning it.
		TemplateView view = ResourceLoader.LoadUI(Root.Object, TemplateView.cszResourcePath).GetComponent<TemplateView>();
		view.CallLateAwake(parameters);
		
		return view;
	}

	public static ObjectMap Destroyer()
	{
		// Hands back no parameters when the view is torn down.
		return null;
	}
	#endregion
}
