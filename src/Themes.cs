/*
 * Keeps one shared instance of each UI theme, plus a Current selection that screens read colors
 * and sprite names from. Every theme derives from BaseTheme and overrides getter-only properties
 * with fixed values, so each theme is only a lookup table. The color getter builds a new Color
 * from a hex string on each read. Current stays null until SetCurrent is first called.
 */
using UnityEngine;

public class Themes
{
    /// <summary>
    /// These instances are created once, when the class is first used. SetCurrent hands out these
    /// same instances, so reference comparisons against them hold.
    /// </summary>
    public static HomeTheme Home = new HomeTheme();
    public static GradeATheme GradeA = new GradeATheme();
    public static GradeBTheme GradeB = new GradeBTheme();
    public static GradeCTheme GradeC = new GradeCTheme();
    public static GradeDTheme GradeD = new GradeDTheme();
    public static DarkTheme Dark = new DarkTheme();

    /// <summary>
    /// The setter is private, so only SetCurrent changes the selection.
    /// </summary>
    public static BaseTheme Current { get; private set; }

    /// <summary>
    /// Any enum value without its own case falls back to Home.
    /// </summary>
    public static void SetCurrent(ThemeTypes type)
    {
        switch (type)
        {
            case ThemeTypes.Home: Current = Home; break;
            case ThemeTypes.GradeA: Current = GradeA; break;
            case ThemeTypes.GradeB: Current = GradeB; break;
            case ThemeTypes.GradeC: Current = GradeC; break;
            case ThemeTypes.GradeD: Current = GradeD; break;
            case ThemeTypes.Dark: Current = Dark; break;
            default: Current = Home; break;
        }
    }

    /// <summary>
    /// These getter-only auto-properties have no initializer. A subclass that skips an override
    /// therefore yields null for a string property and the default Color, with all channels zero,
    /// for color.
    /// </summary>
    public class BaseTheme
    {
        public virtual Color color { get; }
        public virtual string topMenuBG { get; }
        public virtual string bottomNextButton { get; }
        public virtual string bottomPrevButton { get; }
        public virtual string learningBottomButton { get; }
        public virtual string listShortTermIcon { get; }
        public virtual string listLongTermIcon { get; }
        public virtual string listIrregularTermIcon { get; }
        public virtual string listPhrasalTermIcon { get; }
        public virtual string mainCenterButton { get; }
        public virtual string sentenceBottomButton { get; }
        public virtual string sentenceKeypadOn { get; }
    }

    public class HomeTheme : BaseTheme
    {
        /// <summary>
        /// Each theme passes an eight-digit hex string to the shared HexColor helper.
        /// </summary>
        public override Color color { get { return Belvovo.HexColor.Create("FF720AFF"); } }
        /// <summary>
        /// Only this property and color differ from GradeATheme; every other sprite name is the
        /// same in both.
        /// </summary>
        public override string topMenuBG { get { return "main_top_title_bg"; } }
        public override string bottomNextButton { get { return "bottom_next_btn_o"; } }
        public override string bottomPrevButton { get { return "bottom_prev_btn_o"; } }
        public override string learningBottomButton { get { return "learning_bottom_btn_bg_o"; } }
        public override string listShortTermIcon { get { return "list_st_icon_o"; } }
        public override string listLongTermIcon { get { return "list_lt_icon_o"; } }
        /// <summary>
        /// The irregular and phrasal icons use the same two sprite names in all five non-dark
        /// themes.
        /// </summary>
        public override string listIrregularTermIcon { get { return "list_it_icon_r"; } }
        public override string listPhrasalTermIcon { get { return "list_pt_icon_r"; } }
        public override string mainCenterButton { get { return "main_center_btn_01"; } }
        public override string sentenceBottomButton { get { return "sentence_test_bottom_btn_o"; } }
        public override string sentenceKeypadOn { get { return "sentence_test_keypad_on_o"; } }
    }

    public class GradeATheme : BaseTheme
    {
        /// <summary>
        /// In GradeA through GradeC, the sprite names share one suffix per theme. mainCenterButton
        /// goes 01 for Home and GradeA, then 02, 03 and 04 for GradeB, GradeC and GradeD.
        /// </summary>
        public override Color color { get { return Belvovo.HexColor.Create("FF971CFF"); } }
        public override string topMenuBG { get { return "top_title_bg_o"; } }
        public override string bottomNextButton { get { return "bottom_next_btn_o"; } }
        public override string bottomPrevButton { get { return "bottom_prev_btn_o"; } }
        public override string learningBottomButton { get { return "learning_bottom_btn_bg_o"; } }
        public override string listShortTermIcon { get { return "list_st_icon_o"; } }
        public override string listLongTermIcon { get { return "list_lt_icon_o"; } }
        public override string listIrregularTermIcon { get { return "list_it_icon_r"; } }
        public override string listPhrasalTermIcon { get { return "list_pt_icon_r"; } }
        public override string mainCenterButton { get { return "main_center_btn_01"; } }
        public override string sentenceBottomButton { get { return "sentence_test_bottom_btn_o"; } }
        public override string sentenceKeypadOn { get { return "sentence_test_keypad_on_o"; } }
    }

    public class GradeBTheme : BaseTheme
    {
        /// <summary>
        /// Every sprite here ends in _g, except the shared irregular and phrasal icons.
        /// </summary>
        public override Color color { get { return Belvovo.HexColor.Create("8CC34BFF"); } }
        public override string topMenuBG { get { return "top_title_bg_g"; } }
        public override string bottomNextButton { get { return "bottom_next_btn_g"; } }
        public override string bottomPrevButton { get { return "bottom_prev_btn_g"; } }
        public override string learningBottomButton { get { return "learning_bottom_btn_bg_g"; } }
        public override string listShortTermIcon { get { return "list_st_icon_g"; } }
        public override string listLongTermIcon { get { return "list_lt_icon_g"; } }
        public override string listIrregularTermIcon { get { return "list_it_icon_r"; } }
        public override string listPhrasalTermIcon { get { return "list_pt_icon_r"; } }
        public override string mainCenterButton { get { return "main_center_btn_02"; } }
        public override string sentenceBottomButton { get { return "sentence_test_bottom_btn_g"; } }
        public override string sentenceKeypadOn { get { return "sentence_test_keypad_on_g"; } }
    }

    public class GradeCTheme : BaseTheme
    {
        /// <summary>
        /// Same pattern as GradeB, with a _b suffix.
        /// </summary>
        public override Color color { get { return Belvovo.HexColor.Create("1A75BBFF"); } }
        public override string topMenuBG { get { return "top_title_bg_b"; } }
        public override string bottomNextButton { get { return "bottom_next_btn_b"; } }
        public override string bottomPrevButton { get { return "bottom_prev_btn_b"; } }
        public override string learningBottomButton { get { return "learning_bottom_btn_bg_b"; } }
        public override string listShortTermIcon { get { return "list_st_icon_b"; } }
        public override string listLongTermIcon { get { return "list_lt_icon_b"; } }
        public override string listIrregularTermIcon { get { return "list_it_icon_r"; } }
        public override string listPhrasalTermIcon { get { return "list_pt_icon_r"; } }
        public override string mainCenterButton { get { return "main_center_btn_03"; } }
        public override string sentenceBottomButton { get { return "sentence_test_bottom_btn_b"; } }
        public override string sentenceKeypadOn { get { return "sentence_test_keypad_on_b"; } }
    }

    public class GradeDTheme : BaseTheme
    {
        /// <summary>
        /// Breaks the suffix pattern for the navigation and sentence sprites, which use random_test
        /// and sentence_test_btn names. The title and list sprites keep the _r suffix.
        /// </summary>
        public override Color color { get { return Belvovo.HexColor.Create("BB1F20FF"); } }
        public override string topMenuBG { get { return "top_title_bg_r"; } }
        public override string bottomNextButton { get { return "random_test_bottom_next_btn"; } }
        public override string bottomPrevButton { get { return "random_test_bottom_prev_btn"; } }
        public override string learningBottomButton { get { return "learning_bottom_btn_bg_r"; } }
        public override string listShortTermIcon { get { return "list_st_icon_r"; } }
        public override string listLongTermIcon { get { return "list_lt_icon_r"; } }
        public override string listIrregularTermIcon { get { return "list_it_icon_r"; } }
        public override string listPhrasalTermIcon { get { return "list_pt_icon_r"; } }
        public override string mainCenterButton { get { return "main_center_btn_04"; } }
        public override string sentenceBottomButton { get { return "sentence_test_btn_0"; } }
        public override string sentenceKeypadOn { get { return "random_test_theme_03"; } }
    }

    /// <summary>
    /// Every overridden sprite name here is an empty string. listIrregularTermIcon and
    /// listPhrasalTermIcon are not overridden, so they come back null from BaseTheme instead.
    /// </summary>
    public class DarkTheme : BaseTheme
    {
        public override Color color { get { return Belvovo.HexColor.Create("3A3A3AFF"); } }
        public override string topMenuBG { get { return "voca_sub_title_bg"; } }
        public override string bottomNextButton { get { return string.Empty; } }
        public override string bottomPrevButton { get { return string.Empty; } }
        public override string learningBottomButton { get { return string.Empty; } }
        public override string listShortTermIcon { get { return string.Empty; } }
        public override string listLongTermIcon { get { return string.Empty; } }
        public override string mainCenterButton { get { return string.Empty; } }
        public override string sentenceBottomButton { get { return string.Empty; } }
        public override string sentenceKeypadOn { get { return string.Empty; } }
    }
}
