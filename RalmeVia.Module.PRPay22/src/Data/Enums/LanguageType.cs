namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The application's language (Preferences.LanguageId): English 1, Spanish 2.
    /// </summary>
    public enum LanguageType
    {
        English = 1,
        Spanish = 2
    }
}
