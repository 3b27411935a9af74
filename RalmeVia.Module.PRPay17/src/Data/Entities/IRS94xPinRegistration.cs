/*
 * Extends the EFile base with the identifier of the company it belongs to.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Helpers;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class IRS94xPinRegistration : EFile
    {
        public string CompanyId { get; set; }
    }
}
