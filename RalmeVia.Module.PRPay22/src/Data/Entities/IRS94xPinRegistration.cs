/*
 * Extends EFile with the identifier of the company registering.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class IRS94xPinRegistration : EFile
    {
        public string CompanyId { get; set; }
    }
}
