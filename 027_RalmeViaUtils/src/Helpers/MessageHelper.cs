namespace RalmeVia.Utils.Helpers
{
    /// <summary>
    /// Messages the modules answer with, in the application's language (LanguageId 1 English,
    /// any other Spanish).
    /// </summary>
    public static class MessageHelper
    {
        public static string NoData(int languageId)
        {
            return languageId == 1
                ? "No data was found with the selection criteria."
                : "No se encontraron datos con los criterios de selecci&oacute;n";
        }
    }
}
