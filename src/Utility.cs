/// <summary>
/// Language numbers as PlayerData.SettingsLanguage stores them (see SettingsLanguageType).
/// </summary>
public static class Utility
{
    public enum LANGUAGE_NATIONS
    {
        KR,
        CH,
        JP,
        ES
    }
}

public static class Language
{
    public const int JPN = (int)Utility.LANGUAGE_NATIONS.JP;
}
