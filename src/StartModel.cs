using Belvovo;
using SimpleJSON;

public class StartModel
{
    // MVC references
    public StartView cView;
    public StartController cController;

    // container data
    public ObjectMap cPrevParameters;
    
    public int StartViewMode
    {
        get
        {
            return cPrevParameters.GetValue<int>( "start_view_modes", 0 );
        }
    }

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
			case 0:
                return "Irregular Verb Test";
            case 1:
                return "자기 주도 테스트";
            case 2:
                return "Weekly Review";
            case 3:
                return "Long-Term Review";
			case 4:
				return "틀린 단어 학습";
			case 5:
				return "문장 연습";
			case 6:
				return "단어 학습";
            case 7:
                return "Phrasal Verb Test";
        }

		return "Test";
    }

	public void LinkGroup( StartView view, StartController controller )
	{
		cView = view;
		cController = controller;
	}
}
