using System;

namespace RalmeVia.Utils.Exceptions
{
    /// <summary>
    /// Raised with a plain message; no extra fields are carried.
    /// </summary>
    public class ImportingLockedQuarterException :  Exception
    {
        public ImportingLockedQuarterException(string message) : base(message) {}
    }
}
