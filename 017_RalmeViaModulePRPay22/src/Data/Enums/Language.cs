namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The language of a form or of the application. None means not chosen yet; EN_US and ES_PR
    /// are the locale names of English and Spanish.
    /// </summary>
    public enum Language
    {
        None,
        English,
        Spanish,
        EN_US = English,
        ES_PR = Spanish
    }
}
