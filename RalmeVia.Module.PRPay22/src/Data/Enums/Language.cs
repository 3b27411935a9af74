namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The language of a form or of the application. None means not chosen yet.
    /// </summary>
    public enum Language
    {
        None,
        English,
        Spanish
    }
}
