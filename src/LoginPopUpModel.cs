/*
 * Holds links to the pop-up's view and controller and the parameters passed at LateAwake, from
 * which ViewMode reads the "game_dialog_modes" entry as an int.
 */
using Belvovo;

public class LoginPopUpModel
{
    public LoginPopUpView cView;
    public LoginPopUpController cController;


    public Belvovo.ObjectMap cPrevParameters;
    public int ViewMode { get { return cPrevParameters.GetValue<int>("game_dialog_modes", 0); } }
    public void LinkParameters(Belvovo.ObjectMap parameters)
    {
        cPrevParameters = parameters;
    }

    public void LinkGroup(LoginPopUpView view, LoginPopUpController controller)
    {
        cView = view;
        cController = controller;
    }
}
