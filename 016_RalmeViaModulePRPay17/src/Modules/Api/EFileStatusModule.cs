using Nancy;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    public class EFileStatusModule : NancyModule
    {
        public EFileStatusModule()
            : base(RoutesConfig.Instance.ApiEFileStatus)
        {
            Get["/update"] = o =>
            {
                Bus.Execute(new UpdateEFileStatusSaga());
                return (HttpStatusCode)200;
            };
        }
    }
}
