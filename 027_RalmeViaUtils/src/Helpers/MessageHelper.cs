namespace RalmeVia.Utils.Helpers
{
    /// <summary>
    /// Messages the modules answer with, in the user's language.
    /// </summary>
    public static class MessageHelper
    {
        /// <summary>
        /// The notice for a report or form with no data: Spanish for language 2, English otherwise.
        /// </summary>
        public static string NoData(int languageId)
        {
            return languageId == 2
                ? "No se encontraron datos con los criterios de selección."
                : "No data was found with the selection criteria.";
        }
    }
}
