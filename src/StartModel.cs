/*
 * Holds the parameters StartView was opened with and derives the start mode from them; that mode
 * picks both the panel the view shows and the top-menu title.
 */
using Belvovo;
using SimpleJSON;

public class StartModel
{
    // MVC references
    public StartView cView;
    public StartController cController;

    // container data
    public ObjectMap cPrevParameters;
    
    /// <summary>
    /// Reads "start_view_modes" and defaults to 0, which is ShortTermIdiomStart.
    /// </summary>
    public int StartViewMode
    {
        get
        {
            return cPrevParameters.GetValue<int>( "start_view_modes", 0 );
        }
    }

    /// <summary>
    /// LinkGroup must run first, because this calls cView.SetupView straight away.
    /// </summary>
    public void LinkParameters( ObjectMap parameters )
    {
        cPrevParameters = parameters;

		cView.SetupView( StartViewMode );
    }

    public ObjectMap GetParameters()
    {
        return cPrevParameters;
    }

    public string GetTopMenuTitle()
    {
		switch(StartViewMode)
		{
			case (int)StartView.NextModes.ShortTermIdiomStart:
                return "Irregular Verb Test";
            case (int)StartView.NextModes.RandomExamStart:
                return "자기 주도 테스트";
            case (int)StartView.NextModes.ShortTermWordStart:
                return "Weekly Review";
            case (int)StartView.NextModes.LongTermWordStart:
                return "Long-Term Review";
			case (int)StartView.NextModes.Retry:
				return "틀린 단어 학습";
			case (int)StartView.NextModes.WritingPracticeStart:
				return "문장 연습";
			case (int)StartView.NextModes.NormalStart:
				return "단어 학습";
            case (int)StartView.NextModes.LongTermIdiomStart:
                return "Phrasal Verb Test";
        }

		// Any mode value outside NextModes gets this fallback title.
		return "Test";
    }

	public void LinkGroup( StartView view, StartController controller )
	{
		cView = view;
		cController = controller;
	}
}
