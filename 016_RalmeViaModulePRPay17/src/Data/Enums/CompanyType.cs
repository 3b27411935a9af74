namespace RalmeVia.Module.PRPay17.Data.Enums
{
    public enum CompanyType
    {
        Entity = 1,
        Government = 2
    }
}
