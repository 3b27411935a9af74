/*
 * Carries the PIN registration form, the module configuration used for the license lookup and
 * product code, and the owning company's id.
 */
using RalmeVia.Config;
using RalmeVia.Licensing;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Reports;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class Irs94XPinRegistrationEfileSaga : ISaga
    {
        public PinRegistrationModel Model { get; set; }
        public ModuleConfig Config { get; set; }
        public string CompanyId { get; set; }
    }
}
