/*
 * Closes the notice popup from a button or from the Escape key by clearing AppController.isPopUp
 * and hiding the linked view as an overlay. NoticePopUpView.Awake supplies the view and model
 * through LinkGroup.
 */
using Belvovo;
using UnityEngine;

namespace Stores.Connect
{
    [RequireComponent(typeof(NoticePopUpView))]
    public class NoticePopUpController : MonoBehaviour
    {
        [HideInInspector]
        public NoticePopUpView cView;
        public NoticePopUpModel cModel;

        // Per frame
        private void Update()
        {
            // Checked every frame, so Escape closes the popup whenever this component is enabled.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnCloseButton();
            }
        }

        // Close the popup
        public void OnCloseButton()
        {
            AppController.isPopUp = false;
            AppController.OverlayHide(cView);
        }

        // - Private Methods -
        public void LinkGroup(NoticePopUpView view, NoticePopUpModel model)
        {
            cView = view;
            cModel = model;
        }
    }
}
