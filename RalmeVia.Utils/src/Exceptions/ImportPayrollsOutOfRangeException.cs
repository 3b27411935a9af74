using System;

namespace RalmeVia.Utils.Exceptions
{
    /// <summary>
    /// Raised with a plain message; no extra fields are carried.
    /// </summary>
    public class ImportPayrollsOutOfRangeException : Exception
    {
        public ImportPayrollsOutOfRangeException(string message) : base(message) {}
    }
}
