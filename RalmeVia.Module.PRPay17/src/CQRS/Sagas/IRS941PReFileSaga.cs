/*
 * Carries the 941-PR e-file model and the module configuration that its submission handler reads.
 */
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS941;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class IRS941PReFileSaga : ISaga
    {
        public IRS941eFileModel Model { get; set; }
        public ModuleConfig Config { get; set; }
    }
}
