/*
 * Shows the missed-word overlay as an NGUI list. MissedWordView.Awake builds the MissedWordModel,
 * fetches the MissedWordController from the same GameObject and links all three together.
 * LateAwake then hands the view parameters to the model and adds one MissedWordCell per word. The
 * model reads the word list from those parameters under the view's WordsKey, so a subclass can
 * override WordsKey and ShowWord to list other items with the same prefab. The close button goes
 * through the controller to AppController.OverlayHide.
 */
using System.Collections.Generic;
using UnityEngine;

using Belvovo;

#region Classes.
/// <summary>
/// The view's Awake finds this controller with GetComponent, so the prefab must carry both
/// components on one GameObject.
/// </summary>
[RequireComponent(typeof(MissedWordView))]
public class MissedWordController : MonoBehaviour
{
	#region Fields.
	[HideInInspector]
	public MissedWordView cView;
	public MissedWordModel cModel;
	#endregion

	#region Event Handler.
	public void OnCloseButton()
	{
		AppController.OverlayHide(cView);
	}
	#endregion

	#region Public Methods.
	public void LinkGroup(MissedWordView view, MissedWordModel model)
	{
		this.cView = view;
		this.cModel = model;
	}
	#endregion
}

public class MissedWordModel
{
	#region Fields.
	public MissedWordView cView;
	public MissedWordController cController;
	public ObjectMap cPrevParameters;
	#endregion

	#region Properties.
	public List<Word> Words
	{
		// The list is read from the parameters on every access, so LinkParameters must run first;
		// before that cPrevParameters is null and this throws.
		get { return cPrevParameters.GetValue<List<Word>>(cView.WordsKey, new List<Word>()); }
	}
	#endregion

	#region Public Methods.
	public void LinkParameters(ObjectMap parameters)
	{
		this.cPrevParameters = parameters;
	}

	public void LinkGroup(MissedWordView view, MissedWordController controller)
	{
		this.cView = view;
		this.cController = controller;
	}

	/// <summary>
	/// The word's meanings, its extra meanings after the first, without the data's markers.
	/// </summary>
	public static string GetMeanings(Word word)
	{
		string meanings = word.szDefinition;
		for (int i = 0; i < word.lcAlternatives.Count; i++)
			meanings += ", " + word.lcAlternatives[i].szDefinition;
		// Example: szDefinition "to%run" with one alternative "a@race" joins to "to%run, a@race",
		// then becomes "torun, a race".
		return meanings.Replace("%", string.Empty).Replace("@", " ");
	}
	#endregion
}

/// <summary>
/// One row of the missed-word and missed-sentence lists.
/// </summary>
public class MissedWordCell : MonoBehaviour
{
	public UILabel ulWord;
	public UILabel ulText;

	public void Initialize(string word, string text)
	{
		ulWord.text = word;
		ulText.text = text;
	}
}
#endregion

/// <summary>
/// Lists the words missed in the exam just finished, with their meanings, over the result.
/// </summary>
public class MissedWordView : BaseView
{
	#region Static Fields.
	[Space(35)]
	public static MissedWordView I;
	#endregion

	#region Members.
	public MissedWordModel cModel;
	[HideInInspector]
	public MissedWordController cController;
	#endregion

	#region Resource Path.
	private const string cszResourcePath = "P_MissedWordView";
	#endregion

	#region UI Item Members.
	public GameObject pfCell;
	public UIGrid ugHolder;
	public UIScrollView usvHolder;
	#endregion

	#region Life Cycle.
	public override void Awake()
	{
		// The instance is set before base.Awake, so anything reached from there already sees it;
		// the view that woke last is the one held here.
		MissedWordView.I = this;

		base.Awake();

		cModel = new MissedWordModel();
		cController = GetComponent<MissedWordController>();

		// Both links must be in place before LateAwake, because the model's Words reads
		// cView.WordsKey.
		cModel.LinkGroup(this, cController);
		cController.LinkGroup(this, cModel);
	}

	public override void LateAwake(ObjectMap parameters)
	{
		base.LateAwake(parameters);

		cModel.LinkParameters(parameters);

		// Each word gets a fresh cell instantiated under the grid. Reposition then lays the cells
		// out, and ResetPosition returns the scroll view to its start.
		List<Word> words = cModel.Words;
		for (int i = 0; i < words.Count; i++)
			ShowWord(words[i], NGUITools.AddChild(ugHolder.gameObject, pfCell).GetComponent<MissedWordCell>());

		ugHolder.Reposition();
		usvHolder.ResetPosition();
	}

	public override void OnDestroy()
	{
	}
	#endregion

	#region Public Methods.
	public override ViewTypes GetViewType()
	{
		return ViewTypes.MissedWordView;
	}

	/// <summary>
	/// The parameter that holds the words to list.
	/// </summary>
	public virtual string WordsKey { get { return MapKeys.MissedWord_Words; } }

	/// <summary>
	/// Virtual so that a subclass can fill the same cell with other text; here the cell shows the
	/// word and its joined meanings.
	/// </summary>
	protected virtual void ShowWord(Word word, MissedWordCell cell)
	{
		cell.Initialize(word.szWord, MissedWordModel.GetMeanings(word));
	}
	#endregion

	#region Static Methods.
	public static BaseView Initializer(ObjectMap parameters)
	{
		// The view's parameters reach it only after loading, through CallLateAwake, so Awake
		// cannot use them.
		MissedWordView view = ResourceLoader.LoadUI(Root.Object, MissedWordView.cszResourcePath).GetComponent<MissedWordView>();
		view.CallLateAwake(parameters);

		return view;
	}

	public static ObjectMap Destroyer()
	{
		return null;
	}
	#endregion
}
