// Stand-in for the app's prefabs (not in this repo): the plain table that Resources.Load builds
// them from. One entry per path the code loads: the component types on the root (a view's
// controller brings its view through RequireComponent, and every view is an NGUI panel), the cell
// prefab a GameObject field holds, the array lengths and named children the code assumes, and what
// starts hidden. Every other serialized field gets a blank placeholder child named after it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PrefabTable
    {
        static PrefabEntry View<TController>() { return new PrefabEntry(typeof(UIPanel), typeof(TController)); }

        static PrefabEntry Cell<TCell>() { return new PrefabEntry(typeof(TCell)); }

        /// <summary>An exam page: its question and three choices sit in a scroll view, the first child.</summary>
        static PrefabEntry Choices<TController>(string question)
        {
            PrefabEntry e = View<TController>().Child("Scroll View", typeof(UIScrollView)).Child("Scroll View/" + question, typeof(UILabel));
            foreach (string c in new[] { "A", "B", "C" }) e.Child("Scroll View/ubSelection" + c + "/ulSelection" + c, typeof(UILabel));
            return e;
        }

        /// <summary>The grade selector: a row per grade, its highlight first and its arrow fourth.</summary>
        static PrefabEntry GradeRows()
        {
            PrefabEntry e = View<GradeSelectorController>();
            foreach (string g in new[] { "A", "B", "C", "D" })
                e.Child("Grade" + g + "/usSelected" + g, typeof(UISprite)).Child("Grade" + g + "/Title").Child("Grade" + g + "/Icon").Child("Grade" + g + "/Arrow");
            return e;
        }

        /// <summary>Settings: each panel's content sits in its view object, which the panel shows and hides.</summary>
        static PrefabEntry Settings()
        {
            PrefabEntry e = View<Stores.Connect.SettingsController>();
            foreach (string panel in new[] { "cAudioRepeat/objView/ulCount", "cAudioType/objView/utgWord", "cAudioType/objView/utgBoth", "cPurchaseLog/objView/ulMessage",
                "cPurchaseLog/objView/ulButtonText", "cStudyReset/objView", "cLanguageType/ulLanguage", "cTermsOfUse/objView/scrollBar" })
                e.Child(panel);
            return e;
        }

        /// <summary>The FAQ: under the table a header, then each entry's title row (its arrow fourth) and its hidden contents.</summary>
        static PrefabEntry Faq()
        {
            PrefabEntry e = View<FAQController>().Child("table/Header");
            for (int i = 0; i < 3; i++)
                e.Child("table/_FAQTitle" + i + "/Background").Child("table/_FAQTitle" + i + "/Label").Child("table/_FAQTitle" + i + "/Icon").Child("table/_FAQTitle" + i + "/_FAQArrow" + i)
                    .Child("table/_FAQContents" + i).Hidden("table/_FAQContents" + i);
            return e;
        }

        /// <summary>The badges: a panel per grade holding its word, weekly and long-term badges, as many as the controller reads.</summary>
        static PrefabEntry Badges()
        {
            PrefabEntry e = View<BadgeCollectionController>().Length("grade", 3).Length("scrollbar", 3).Length("trophy", 3);
            int[] words = { 40, 40, 20 }, weeks = { 8, 8, 4 }, longs = { 7, 7, 3 };
            for (int g = 0; g < 3; g++)
            {
                string grade = "ABC".Substring(g, 1), panel = "grade" + g + "/";
                for (int i = 0; i < words[g]; i++) e.Child(panel + "word" + grade + "/word" + grade + "Sprite" + i, typeof(UI2DSprite));
                for (int i = 0; i < weeks[g]; i++) e.Child(panel + "weekly" + grade + "/weekly" + grade + "Sprite" + i, typeof(UI2DSprite));
                for (int i = 0; i < longs[g]; i++) e.Child(panel + "long" + grade + "/Long" + grade + "Sprite" + i, typeof(UI2DSprite));
            }
            return e;
        }

        /// <summary>The study guide: five pages, each with its scroll bar; pages two to five show one picture at a time and a dot per picture.</summary>
        static PrefabEntry StudyGuide()
        {
            int[] pictures = { 2, 8, 5, 3 };
            PrefabEntry e = View<StudyGuideController>().Length("ut_guide", 4).Length("guide_dots", 4).Child("guides0/scrollbar0", typeof(UIScrollBar));
            for (int g = 1; g < 5; g++)
            {
                e.Length("guide" + (g + 1) + "Img", pictures[g - 1]).Child("guides" + g + "/scrollbar" + g, typeof(UIScrollBar)).Child("guides" + g + "/ut_guide" + (g - 1), typeof(UI2DSprite));
                for (int i = 0; i < pictures[g - 1]; i++) e.Child("guides" + g + "/guide_dots" + (g - 1) + "/dot" + i, typeof(UI2DSprite));
            }
            return e;
        }

        /// <summary>The result: fourteen layouts (see ExamContainerController), each with its score and confirm button.</summary>
        static PrefabEntry Result()
        {
            PrefabEntry e = View<ExamResultController>().Length("aobjViewTypes", 14).Length("aulScoreLabel", 14).Length("aubConfirm", 14);
            for (int i = 0; i < 14; i++) e.Child("aobjViewTypes" + i + "/aulScoreLabel" + i, typeof(UILabel)).Child("aobjViewTypes" + i + "/aubConfirm" + i, typeof(UIButton));
            return e;
        }

        /// <summary>The sentence page: nine word buttons, each with its label, wired to the keypad handler.</summary>
        static PrefabEntry Sentence()
        {
            PrefabEntry e = View<ExamSentenceController>().Length("aubSelections", 9).Length("aulSelections", 9).On("aubSelections", "onClick", "OnKeypadPress");
            for (int i = 0; i < 9; i++) e.Child("aubSelections" + i + "/aulSelections" + i, typeof(UILabel));
            return e;
        }

        /// <summary>The word card: each meaning row is [type icon, meaning], each relation row [type, word].</summary>
        static PrefabEntry WordCard()
        {
            PrefabEntry e = View<StudyTypeDController>().Length("aobjAlters", 8).Length("aulAlters", 8).Length("aobjRels", 3).Length("ausRelTypes", 3).Length("aulRelWords", 3)
                .Child("upWordMode/ulWord", typeof(UILabel));
            for (int i = 0; i < 8; i++) e.Child("upWordMode/objStandardMode/utAlterStand/aobjAlters" + i + "/usType", typeof(UISprite)).Child("upWordMode/objStandardMode/utAlterStand/aobjAlters" + i + "/aulAlters" + i, typeof(UILabel));
            for (int i = 0; i < 3; i++) e.Child("upWordMode/objStandardMode/utAlterStand/aobjRels" + i + "/ausRelTypes" + i, typeof(UISprite)).Child("upWordMode/objStandardMode/utAlterStand/aobjRels" + i + "/aulRelWords" + i, typeof(UILabel));
            foreach (string f in new[] { "ulPhrasalDefinition", "transPhrasal", "utAlter" }) e.Child("upWordMode/objPhrasalMode/" + f);
            foreach (string f in new[] { "ulIrregularBase", "ulIrregularPast", "ulIrregularCont", "ulIrregularDefinition" }) e.Child("upWordMode/objIrregularMode/" + f, typeof(UILabel));
            foreach (string f in new[] { "ulSentence", "ulSentenceTrans", "ulSentenceTrans2" }) e.Child("upSentenceMode/" + f);
            return e.Child("objToggle/ubMode", typeof(UIButton)).Child("objProcessModeOnly/ulProgress", typeof(UILabel)).Child("objProcessModeOnly/ubPrevWord", typeof(UIButton)).Child("objProcessModeOnly/ubNextWord", typeof(UIButton));
        }

        /// <summary>
        /// A path missing from this table makes Resources.Load in this stub log a warning and
        /// return null, while Unity loads any asset kept under a Resources folder.
        /// </summary>
        public static readonly Dictionary<string, PrefabEntry> Entries = new Dictionary<string, PrefabEntry>
        {
            { "_UI/P_SplashView", View<SplashController>().Hidden("uslProgress").Hidden("ulProgress") },
            { "_UI/P_TopMenuView", View<TopMenuController>().Child("objTitle_Text/ulTitle_Text", typeof(UILabel)).Child("objTitle_Search/uiTitle_Search", typeof(UIInput)).Child("objLeft_Home", typeof(UIButton)) },
            { "_UI/P_MainView", View<MainController>() },
            { "_UI/P_MessageBox_OkCancel", new PrefabEntry(typeof(UIPanel), typeof(MessageBox)).Child("LB_Message", typeof(UILabel)).Child("B_Ok/ulButtonLabel0", typeof(UILabel)).Child("B_Cancel/ulButtonLabel1", typeof(UILabel)).Child("B_Ok", typeof(UIButton)).Child("B_Cancel", typeof(UIButton)) },
            { "_UI/P_MessageBox_Ok", new PrefabEntry(typeof(UIPanel), typeof(MessageBoxOK)).Child("ulTitle", typeof(UILabel)).Child("Scroll View/LB_Message", typeof(UILabel)).Child("B_Ok", typeof(UIButton)) },
            { "_UI/P_SearchView", View<Stores.Connect.SearchController>().Prefab("pfSearchCell", "_UI/P_SearchCell") },
            { "_UI/P_SearchCell", Cell<Stores.Connect.SearchGroup.SearchCell>() },
            { "_UI/P_StudySubjectView", View<StudySubjectController>().Prefab("pfCell", "_UI/P_StudySubjectCell").Hidden("dark") },
            { "_UI/P_StudySubjectCell", Cell<StudySubjectGroup.StudySubjectCell>() },
            { "_UI/P_GradeSelectorView", GradeRows() },
            { "_UI/P_SubjectSelectorView", View<SubjectSelectorController>().Prefab("pfCell", "_UI/P_SubjectSelectorCell") },
            { "_UI/P_SubjectSelectorCell", Cell<SubjectSelectorGroup.SubjectSelectorCell>() },
            { "_UI/P_QCountSelectorView", View<Stores.Connect.QCountSelectorController>() },
            { "_UI/P_WordRangeSelectorView", View<WordRangeSelectorController>() },
            { "_UI/P_ProcessView", View<Stores.Connect.ProcessController>() },
            { "_UI/P_StartView", View<StartController>().Length("aobjViewTypes", 8) },
            { "_UI/P_StudyContainerView", View<StudyContainerController>() },
            { "_UI/P_StudyTypeAView", View<StudyTypeAController>() },
            { "_UI/P_StudyTypeBView", View<StudyTypeBController>() },
            { "_UI/P_StudyTypeCView", View<StudyTypeCController>() },
            { "_UI/P_StudyTypeDView", WordCard() },
            { "_UI/P_CardGameView", View<CardGameController>().Length("cMain/acCard", 16) },
            { "_UI/P_ExamContainerView", View<ExamContainerController>() },
            { "_UI/P_ExamTypeAView", Choices<ExamTypeAController>("ulWord") },
            { "_UI/P_ExamTypeBView", Choices<ExamTypeBController>("ulWord") },
            { "_UI/P_ExamTypeCView", View<ExamTypeCController>().Length("aubKeypads", 9).On("aubKeypads", "onClick", "OnKeypadPress") },
            { "_UI/P_ExamTypeDView", Choices<ExamTypeDController>("ulTranslate") },
            { "_UI/P_ExamTypeEView", Choices<ExamTypeEController>("ulWord").Length("aulGuides", 3) },
            { "_UI/P_ExamSentenceView", Sentence() },
            { "_UI/P_ExamResultView", Result() },
            { "_UI/P_MissedWordView", View<MissedWordController>().Prefab("pfCell", "_UI/P_MissedWordCell") },
            { "_UI/P_MissedSentenceView", new PrefabEntry(typeof(UIPanel), typeof(MissedSentenceView), typeof(MissedWordController)).Prefab("pfCell", "_UI/P_MissedWordCell") },
            { "_UI/P_MissedWordCell", Cell<MissedWordCell>() },
            { "_UI/P_MyPageView", View<MyPageController>() },
            { "_UI/P_MyPageSubView", View<MyPageSubController>().Child("webView", typeof(WebViewController)) },
            { "_UI/P_WordsListView", View<WordsListController>().Prefab("udpHolder/ItemPrefab", "_UI/P_WordsListCell")
                .Set("uplGradeSelection", "items", new List<string> { "전체", "3, 4학년", "5, 6학년", "예비 중학", "불규칙 변화 동사 / 구동사" }).On("uplGradeSelection", "onChange", "OnGradeSelection").Child("bottomView1/selectAll1", typeof(UILabel)).Child("bottomView2/selectAll2", typeof(UILabel)) },
            { "_UI/P_WordsListCell", Cell<WordsListGroup.WordsListCell>().On("utgSelect", "onChange", "OnToggled") },
            { "_UI/P_WordAudioView", View<WordAudioController>().Set("uslVolume", "value", 1f).Set("usRepeat", "enabled", false).On("uslVolume", "onChange", "OnVolumeChange") },
            { "_UI/P_SettingsView", Settings() },
            { "_UI/P_MoreAppsView", View<MoreAppsController>().Prefab("moreAppCell", "_UI/P_MoreAppCell").Child("popup", typeof(MoreAppsPopUpController)).Hidden("popup") },
            { "_UI/P_MoreAppCell", Cell<MoreAppCell>() },
            { "_UI/P_MoreAppPopUpView", View<MoreAppsPopUpController>() },
            { "_UI/P_SideMenuView", View<SideMenuController>().Child("Background").Child("Scroll View", typeof(UIScrollView)).Child("Scroll View/ulLastTime", typeof(UILabel)).Child("Scroll View/ulCount", typeof(UILabel)) },
            { "_UI/P_GameDialogView", View<GameDialogController>() },
            { "_UI/P_LoginPopUpView", View<LoginPopUpController>().Child("loginPopUp0/idLB", typeof(UIInput)).Child("loginPopUp0/pwLB", typeof(UIInput)).Child("loginPopUp1/couponNum", typeof(UIInput)) },
            { "_UI/P_BadgeCollectionView", Badges() },
            { "_UI/P_NoticeView", View<NoticeController>() },
            { "_UI/P_NoticeListView", View<NoticeListController>().Prefab("noticeCell", "_UI/P_NoticeCell").Child("ulgrid", typeof(UIGrid)) },
            { "_UI/P_NoticeCell", Cell<SetUrl>() },
            { "_UI/P_NoticePopUp", View<Stores.Connect.NoticePopUpController>().Child("webView", typeof(WebViewController)) },
            { "_UI/P_FAQView", Faq() },
            { "_UI/P_StudyGuideView", StudyGuide() },
        };
    }
}
