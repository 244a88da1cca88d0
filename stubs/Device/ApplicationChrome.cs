// Stand-in for the Android status bar plug-in ApplicationChrome: there is no status bar here, so
// the states are only kept.
public static class ApplicationChrome
{
    public enum States { Unknown, Visible, VisibleOverContent, TranslucentOverContent, Hidden }

    public static States statusBarState { get; set; }
    public static States navigationBarState { get; set; }
}
