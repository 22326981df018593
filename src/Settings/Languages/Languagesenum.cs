namespace AotPC.Settings.Languages
{
    /// <summary>Menu languages; the int value indexes {"English", "Svenska", "Suomi"}.</summary>
    public enum Languagesenum
    {
        Engslish,
        Svenska,
        Suomi
    }
}
