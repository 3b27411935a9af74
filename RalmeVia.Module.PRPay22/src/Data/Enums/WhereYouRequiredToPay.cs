namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Form 940 line 1: whether unemployment tax was paid to Puerto Rico only or to more than one state.
    /// </summary>
    public enum WhereYouRequiredToPay
    {
        PROnly,
        MoreThanOneState
    }
}
