namespace RalmeVia.Module.PRPay17.Data.Enums
{
    public enum EmployeeChauffeurType
    {
        Chauffeur = 1,
        SelfEmployed = 2
    }
}
