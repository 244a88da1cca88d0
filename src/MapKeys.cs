/// <summary>
/// Holds fixed string keys, grouped by the screen or step each name starts with, followed by enums
/// for screens, menu slots, study flows and word kinds. Each key's text is distinct, so no two
/// constants collide. Enums without explicit values count from zero in declaration order, so the
/// first member of each is also its default value.
/// </summary>
public static class MapKeys
{
    // --------------- Key chain string 종류 ---------------
    public const string WordAudio_Words = "word_audio_words";
    public const string WordAudio_Modes = "word_audio_modes";
    public const string WordsList_Modes = "words_list_modes";

    public const string GradeSelector_Modes = "grade_selector_modes";
    public const string GradeSelector_Selections = "grade_selector_selections";
    /// <summary>
    /// Its text is subject_selector_last_view, not the _modes pattern of the keys around it, so
    /// code must use this constant rather than build the key from its name.
    /// </summary>
    public const string SubjectSelector_Modes = "subject_selector_last_view";

    public const string StudySubject_Modes = "study_subject_modes";

    public const string GameDialog_Modes = "game_dialog_modes";

    public const string Process_Mode = "cur_process_mode";
    public const string Process_Words = "cur_process_words";
    public const string Process_Subject = "cur_process_subject";
    public const string Process_Term = "cur_process_term";

    public const string Start_Modes = "start_view_modes";

    public const string StudyContainer_StudyA = "study_container_study_a";
    public const string StudyContainer_StudyB = "study_container_study_b";
    public const string StudyContainer_StudyC = "study_container_study_c";
    public const string StudyContainer_StudyD = "study_container_study_d";

    public const string StudyTypes_Word = "study_types_word";

    public const string StudyTypeD_IsFromSearch = "study_type_d_is_from_search";

    public const string ExamContainer_ExamA = "exam_container_exam_a";
    public const string ExamContainer_ExamB = "exam_container_exam_b";
    public const string ExamContainer_ExamC = "exam_container_exam_c";
    public const string ExamContainer_ExamD = "exam_container_exam_d";
    public const string ExamContainer_ExamE = "exam_container_exam_e";
    public const string ExamContainer_ExamSentence = "exam_container_exam_sentence";

    public const string ExamTypes_Word = "exam_types_word";
    
    public const string ExamResult_Modes = "exam_result_modes";

    public const string MissedWord_Words = "missed_word_words";
    public const string MissedSentence_Words = "missed_sentence_words";
}

public enum Categories
{
    Standard,
    Phrasal,
    Irregular
}

/// <summary>
/// None comes last with value 5, so default(ProcessTypes) is Normal, not None.
/// </summary>
public enum ProcessTypes
{
    Normal,
    ShortTerm,
    LongTerm,
    RandomExam,
    WritingPractice,
    None
}

public enum ThemeTypes
{
    Home,
    GradeA,
    GradeB,
    GradeC,
    GradeD,
    Dark
}

/// <summary>
/// None is 4, so a zeroed value means BackButton, not None.
/// </summary>
public enum TopMenuLeft
{
    BackButton,
    HomeButton,
    MenuButton,
    HomeBackButton,
    None
}

public enum TopMenuRight
{
    SearchButton,
    None
}

/// <summary>
/// A zeroed value is SearchBar; None is 3.
/// </summary>
public enum TopMenuTitle
{
    SearchBar,
    MainTitle,
    TextTitle,
    None
}

/// <summary>
/// Main is 0 and the default; the grade targets run from StudyGradeA at 2 to StudyGradeD at 5.
/// </summary>
public enum ViewTargets
{
    Main,
    Study,
    StudyGradeA,
    StudyGradeB,
    StudyGradeC,
    StudyGradeD,
    RandomExam,
    WritingPractice,
    Exam,
    ExamA,
    ExamB,
    ExamC,
    ExamD,
    ExamSentence
}

/// <summary>
/// Values follow declaration order from SplashView at 0 to None at 44, so inserting a member shifts
/// the number of every member after it.
/// </summary>
public enum ViewTypes
{
    SplashView,
    MainView,
    SearchView,
    StudySubjectView, //Study
    GradeSelectorView, //Study
    SubjectSelectorView, //Study
    QCountSelectorView, //Study
    WordRangeSelectorView, //Study
    ProcessView,
    StartView,

    StudyContainerView,
    StudyTypeAView,
    StudyTypeBView,
    StudyTypeCView,
    StudyTypeDView,
    CardGameView,

    ExamContainerView,
    ExamTypeAView,
    ExamTypeBView,
    ExamTypeCView,
    ExamTypeDView,
    ExamTypeEView,
    ExamSentenceView,
    ExamResultView,
    
    MyPageView,
    WordsListView,
    WordAudioView,
    SettingsView,
    MoreAppsView,
    MissedWordView,
    MissedSentenceView,

    TopMenuView,
    SideMenuView,
    GameDialogView,
    LoginPopUpView,
    MyPageSubView,
    BadgeCollectionView,
    NoticeView,
    FAQView,
    MoreAppsPopUp,
    StudyGuideView,

    NoticeListView,
    NoticePopUpView,

    TemplateView,
    None
}

/// <summary>
/// None is 0 and therefore the default; End is 8, one past Conjunction, so the named parts of
/// speech span 1 to 7.
/// </summary>
public enum WordType
{
    None,
    Noun,	// 명사        Noun
    Adjective,  // 형용사       Adjective
    Verb,    // 동사        Verb
    Adverb,  // 부사        Adverb
    Pronoun,  // 대명사       Pronoun
    PriPosition,  // 전치사   Preposition
    Conjunction,   // 접속사      Conjunction
    End
}

public enum GradeSelectorModes
{
    RandomExam,
    WritingPractice,
    Home
}

public enum LearningViewModes
{
    Test,
    Writing,
    Spelling
}

public enum WordAudioModes
{
    Custom,
    SubjectInGrade
}

public enum WordsListModes
{
    AllWords,
    Missed,
    Bookmarked
}

/// <summary>
/// The word book's grade filter: ALL keeps every word, 1 to 4 keep one grade each (see
/// WordsListModel.FilterWords).
/// </summary>
public enum WordPopupFilter
{
    ALL = 0,
    /// <summary>
    /// Values 1 to 3 have no named member here; casting them still yields a valid WordPopupFilter
    /// whose ToString prints the bare digit.
    /// </summary>
    ANSWER = 4
}
