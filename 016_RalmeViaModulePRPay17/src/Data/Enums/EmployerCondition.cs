namespace RalmeVia.Module.PRPay17.Data.Enums
{
    public enum EmployerCondition
    {
        None,
        BusinessDiscontinued,
        BusinessSold,
        Other
    }
}
