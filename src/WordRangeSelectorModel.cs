/*
 * Links the range selector's view and controller; LinkParameters receives the view's parameters
 * but stores nothing from them.
 */
using Belvovo;

public class WordRangeSelectorModel
{
    public WordRangeSelectorView cView;
    public WordRangeSelectorController cController;

    public WordRangeSelectorModel()
	{
	}

    public void LinkParameters(ObjectMap parameters)
    {

    }

    public void LinkGroup(WordRangeSelectorView view, WordRangeSelectorController controller)
    {
        this.cView = view;
        this.cController = controller;
    }
}
