/*
 * Settings screen that hosts the sub-panels and the on/off toggles. Awake links the model and
 * controller and configures the top menu. LateAwake, reached through Initializer, passes the
 * parameters to the model, then SetupView initialises every sub-panel and loads the toggles,
 * language name and login text from PlayerData and PDLogin. Toggle states are written back to
 * PlayerData only in Destroyer, so sound, push and data-link changes are saved when the view is
 * torn down.
 */
using UnityEngine;
using Belvovo;
using static Themes;
using System;
using SettingsGroup;
using Stores.Connect;

public class SettingsView : BaseView
{
	[Space(35)]
    #region Traits

    public static SettingsView I;
    public SettingsModel cModel;
    [HideInInspector]
    public SettingsController cController;

    #endregion

    #region Object References

    public SettingsGroup.SettingsAudioRepeat cAudioRepeat;
    public SettingsGroup.SettingsAudioType cAudioType;
    public SettingsGroup.SettingsPurchaseLog cPurchaseLog;
    public SettingsGroup.SettingsStudyReset cStudyReset;
    public SettingsLanguageType cLanguageType;
    public SettingsTermsOfUse cTermsOfUse;
    public UIToggle utgUseSfx;
    public UIToggle utgUsePush;
    public UIToggle utDataLink;
    public UILabel ulLanguage;
    public UILabel ulLoginInfo;

    #endregion

    #region Constants

    const string cszResourcePath = "P_SettingsView";

    #endregion

    #region Lifecycle

    public override void Awake()
    {
        // The static instance is what the static Destroyer uses to read the toggles.
        I = this;

        base.Awake();

        cModel = new SettingsModel();
        cController = GetComponent<SettingsController>();

        // Both are linked after the controller is fetched, so each one holds references to the
        // other two.
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);

        TopMenuController.SetInterfaceTypes(TopMenuLeft.BackButton, TopMenuRight.None, TopMenuTitle.TextTitle);
        TopMenuController.SetTextTitle("설정");
		TopMenuController.SetBackButtonCallback(AppController.TransitionToMain);
    }

    public override void LateAwake(ObjectMap parameters)
    {
        base.LateAwake(parameters);

        cModel.LinkParameters(parameters);

        SetupView();
    }

    public override void OnDestroy()
    {
    }

    #endregion

    #region Interface

    public override ViewTypes GetViewType()
    {
        return ViewTypes.SettingsView;
    }

    public override void ApplyThemeColor(BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    #endregion

    #region Methods

    void SetupView()
    {
        cAudioRepeat.Initialize();
        cAudioType.Initialize();
        cPurchaseLog.Initialize();
        cStudyReset.Initialize();
        cLanguageType.Initialize();
        cTermsOfUse.Initialize();

        utgUseSfx.value = PlayerData.SettingsSFX;
        utgUsePush.value = PlayerData.SettingsPush;
        utDataLink.value = PlayerData.SettingsDataLink;

        print(PlayerData.SettingsDataLink);
        print(AppController.isDatalink);

        // A language index outside 0–3 leaves the label as it was in the prefab.
        switch (PlayerData.SettingsLanguage)
        {
            case 0:
                ulLanguage.text = "Korean";
                break;
            case 1:
                ulLanguage.text = "Chinese";
                break;
            case 2:
                ulLanguage.text = "Japanese";
                break;
            case 3:
                ulLanguage.text = "Spanish";
                break;
        }

        if (!PDLogin.isLogin)
        {
            ulLoginInfo.text = "Login";
        }
        else
        {
            // Login info is refreshed before user_name is read for the greeting.
            PDLogin.GetLoginInfo();

            ulLoginInfo.text = "Hello! " + PDLogin.user_name + " Logout";
        }
    }

    #endregion

    #region AppController Bridge

    /// <summary>
    /// Loads the view prefab, then runs its late-awake step with the given parameters.
    /// </summary>
    public static BaseView Initializer(ObjectMap parameters)
    {
        SettingsView view = ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<SettingsView>();
        view.CallLateAwake(parameters);
        return view;
    }

    /// <summary>
    /// Saves the three toggles back to PlayerData through the static instance and returns no
    /// parameters.
    /// </summary>
    public static ObjectMap Destroyer()
    {
        PlayerData.SettingsSFX = I.utgUseSfx.value;
        PlayerData.SettingsPush = I.utgUsePush.value;
        PlayerData.SettingsDataLink = I.utDataLink.value;

        print(PlayerData.SettingsDataLink);
        print(AppController.isDatalink);

        return null;
    }

    #endregion
}
