/*
 * Holds the notice popup's links to its view and controller, which NoticePopUpView.Awake sets, and
 * the parameters handed over in LateAwake through LinkParameters.
 */
using Belvovo;
using UnityEngine;

namespace Stores.Connect
{
    public class NoticePopUpModel
    {
        public NoticePopUpView cView;
        public NoticePopUpController cController;
        public ObjectMap cPrevParameters;
        
        // - Public Methods -
        public void LinkParameters(ObjectMap parameters) 
        { 
            cPrevParameters = parameters; 
        }

        // - Private Methods -
        public void LinkGroup(NoticePopUpView view, NoticePopUpController controller) 
        { 
            cView = view; 
            cController = controller; 
        }
    }
}
