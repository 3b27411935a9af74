/*
 * Maps a month number to its name: English names when the language is English, and lowercase
 * Spanish names for any other value, including None. Numbers outside 1–12 return an empty string
 * instead of throwing.
 */
namespace RalmeVia.Module.PRPay22.Data.Enums
{
    public static class LanguageExtensions
    {
        public static string GetMonthName(this Language language, int monthNumber)
        {
            switch (monthNumber)
            {
                case 1:
                    // Each case tests only for English, so Language.None falls through to Spanish;
                    // for example, None with 3 gives "marzo".
                    return language == Language.English ? "January" : "enero";
                case 2:
                    return language == Language.English ? "February" : "febrero";
                case 3:
                    return language == Language.English ? "March" : "marzo";
                case 4:
                    return language == Language.English ? "April" : "abril";
                case 5:
                    return language == Language.English ? "May" : "mayo";
                case 6:
                    return language == Language.English ? "June" : "junio";
                case 7:
                    return language == Language.English ? "July" : "julio";
                case 8:
                    return language == Language.English ? "August" : "agosto";
                case 9:
                    return language == Language.English ? "September" : "septiembre";
                case 10:
                    return language == Language.English ? "October" : "octubre";
                case 11:
                    return language == Language.English ? "November" : "noviembre";
                case 12:
                    return language == Language.English ? "December" : "diciembre";
                // Zero, negative or 13-and-up month numbers land here, so callers get the same
                // empty result for every invalid month.
                default:
                    return string.Empty;
            }
        }
    }
}
