/*
 * Employer status. None holds the zero default value.
 */
namespace RalmeVia.Module.PRPay22.Data.Enums
{
    public enum EmployerCondition
    {
        None,
        BusinessDiscontinued,
        BusinessSold,
        Other
    }
}
