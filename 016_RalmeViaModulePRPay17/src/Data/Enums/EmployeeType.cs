namespace RalmeVia.Module.PRPay22.Data.Enums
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
