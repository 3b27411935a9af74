namespace RalmeVia.Module.PRPay22.Data.Enums
{
    public enum EmployeeType
    {
        Regular = 1,
        Agricultural,
        Household,
        Shareholder,
        Chauffeur,
        // The unemployment and disability form saves an Internal employee type as Regular.
        Internal
    }
}
