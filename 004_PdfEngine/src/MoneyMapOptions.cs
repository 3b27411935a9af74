using System;

namespace PdfEngine
{
    /// <summary>
    /// Marked as flags, but the money maps test each value by equality, so only single values
    /// behave as named.
    /// </summary>
    [Flags]
    public enum MoneyMapOptions
    {
        None = 0,
        BlankIfZero = 1,
        BlankIfNull = 2,

    }
}
