/*
 * Holds the settings screen's links to its view and controller and the parameters passed in
 * through LinkParameters, with no other state.
 */
using Belvovo;
using UnityEngine;

namespace Stores.Connect
{
    public class SettingsModel
    {
        public SettingsView cView;
        public SettingsController cController;
        public ObjectMap cPrevParameters;

        // - Public Methods -
        public void LinkParameters(ObjectMap parameters)
        {
            cPrevParameters = parameters;
        }

        // - Private Methods -
        public void LinkGroup(SettingsView view, SettingsController controller)
        {
            cView = view;
            cController = controller;
        }
    }
}
