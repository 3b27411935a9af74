namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The contractor report the viewer builds: the contractor list, or payments by informative type.
    /// </summary>
    public enum ReportContractorType
    {
        Payments,
        ContractorList
    }
}
