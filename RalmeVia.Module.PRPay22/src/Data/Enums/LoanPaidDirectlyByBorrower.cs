namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Whether the 480.7A loan origination points were paid by the borrower or financed.
    /// </summary>
    public enum LoanPaidDirectlyByBorrower
    {
        None,
        Paid,
        Financed
    }
}
