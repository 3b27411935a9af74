namespace RalmeVia.Utils.CustomResponses
{
    /// <summary>
    /// Messages the modules answer with when a report or form has nothing to show.
    /// </summary>
    public static class MessageHelper
    {
        /// <summary>
        /// Language 2 gets the Spanish message; every other id gets English.
        /// </summary>
        public static string NoData(int languageId)
        {
            return languageId == 2
                ? "No hay datos para mostrar."
                : "There is no data to display.";
        }
    }
}
