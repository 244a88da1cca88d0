/*
 * Sound step of a study run. Awake links the model and controller and sets a top menu with a home
 * button titled Sound, and LateAwake starts SoundProcess. That coroutine plays the target word's
 * audio, waits, then hides the view and reports success to
 * StudyContainerController.OnStudyTypeFinished.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Belvovo;

#endregion

//참고: 
//static 변수: 어디서든지 참조 가능

public class StudyTypeAView : BaseView
{

    [Space(35f)]
    public static StudyTypeAView I;

    public StudyTypeAModel cModel;
    [HideInInspector]
    public StudyTypeAController cController;
    const string cszResourcePath = "P_StudyTypeAView";

    public UISprite usEffect;


    public override void Awake()
    {
        I = this;

        base.Awake();


        cModel = new StudyTypeAModel();
        cController = GetComponent<StudyTypeAController>();
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);


        TopMenuController.SetInterfaceTypes(TopMenuLeft.HomeButton, TopMenuRight.None, TopMenuTitle.TextTitle);
        TopMenuController.SetHomeButton(false);

        TopMenuController.SetTextTitle("Sound");
        TopMenuController.SetBackButtonCallback(null);
    }


    public override void LateAwake(ObjectMap parameters)
    {
        base.LateAwake(parameters);

        cModel.LinkParameters(parameters);

        // Started by name so that OnDestroy can stop it by the same string.
        StartCoroutine("SoundProcess");
    }


    public override void OnDestroy()
    {
        StopCoroutine("SoundProcess");
    }


    public override ViewTypes GetViewType()
    {
        return ViewTypes.StudyTypeAView;
    }


    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }


    #region 화면

    IEnumerator SoundProcess()
    {
        // Every tweener on the effect sprite is reset, so its animation replays from the start
        // each time the step opens.
        UITweener[] tweeners = usEffect.GetComponents<UITweener>();
        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].ResetToBeginning();
        }

        yield return new WaitForSeconds(1f);

        // word.emCategory is read directly below, so the parameters must carry a word.
        Word word = cModel.TargetWord;
        
        VocaAudio.I.SetVolume(1.0f);
        VocaAudio.I.PlayAudio(AppPath.GetAudioPath(word));

        // After the audio starts, the minimum wait is 2 s for Standard and Phrasal words and 4 s
        // for Irregular ones; the loop then waits until playback ends. For example, a 3 s
        // Irregular clip has finished within the 4 s, so the step closes about 1 + 4 + 1 = 6 s
        // after opening.
        if (word.emCategory == Categories.Standard || word.emCategory == Categories.Phrasal)
        {
            yield return new WaitForSeconds(2f);
        }
        else if (word.emCategory == Categories.Irregular)
        {
            yield return new WaitForSeconds(4f);
        }

        while (VocaAudio.I.IsPlaying())
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);
        yield return new WaitForEndOfFrame();
        AppController.TransitionHide(this);
        StudyContainerController.OnStudyTypeFinished(true);
    }

    #endregion

    public static BaseView Initializer(ObjectMap parameters)
    {
        StudyTypeAView view = ResourceLoader.LoadUI(
            Root.Object,
            cszResourcePath
        ).GetComponent<StudyTypeAView>();

        view.CallLateAwake(parameters);
        return view;
    }
    public static ObjectMap Destroyer()
    {
        return null;
    }
}
