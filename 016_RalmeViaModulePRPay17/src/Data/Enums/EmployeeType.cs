namespace RalmeVia.Module.PRPay17.Data.Enums
{
    public enum EmployeeType
    {
        Regular = 1,
        Agricultural,
        Household,
        Shareholder,
        Chauffeur
    }
}
