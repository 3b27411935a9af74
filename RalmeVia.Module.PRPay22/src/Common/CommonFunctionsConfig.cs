using System.Globalization;

namespace RalmeVia.Common.Lib.CommonFunctions
{
    /// <summary>
    /// Shared settings of the common functions: the culture dates typed in English are read with.
    /// </summary>
    public static class Config
    {
        public static CultureInfo EnglishCulture = new CultureInfo("en-US");
    }
}
