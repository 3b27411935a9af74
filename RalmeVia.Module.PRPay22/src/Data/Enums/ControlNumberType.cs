namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// How a company's control numbers are given: by hand, automatically, or in sequence from the first return of the year.
    /// </summary>
    public enum ControlNumberType
    {
        Manual,
        Automatic,
        SequentialStartFirstReturnOfYear
    }
}
