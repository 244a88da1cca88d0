/*
 * Holds the links to StudyGuideView and StudyGuideController and the parameters the guide was
 * opened with; LinkParameters and LinkGroup only store these values.
 */
using UnityEngine;
using Belvovo;
using SimpleJSON;

public class StudyGuideModel
{
    // MVC references
    public StudyGuideView cView;
    public StudyGuideController cController;

    #region Container data

    // container data
    public ObjectMap cPrevParameters;

    #endregion

    #region Methods
    public void LinkParameters(ObjectMap parameters)
    {
        cPrevParameters = parameters;
    }
    #endregion

    public void LinkGroup(StudyGuideView view, StudyGuideController controller)
    {
        cView = view;
        cController = controller;
    }
}
