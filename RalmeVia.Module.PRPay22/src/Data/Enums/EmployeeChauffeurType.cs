/*
 * Numbered from 1, with no None member, unlike ChauffeurType.
 */
namespace RalmeVia.Module.PRPay22.Data.Enums
{
    public enum EmployeeChauffeurType
    {
        Chauffeur = 1,
        SelfEmployed = 2
    }
}
