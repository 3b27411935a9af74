namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Whether the payer of the informative returns is a company or an individual.
    /// </summary>
    public enum PayerType
    {
        Company,
        Individual
    }
}
