namespace RalmeVia.Module.PRPay17.Data.Enums
{
    public enum ContractorType
    {
        Individual = 1,
        Company = 2
    }
}
