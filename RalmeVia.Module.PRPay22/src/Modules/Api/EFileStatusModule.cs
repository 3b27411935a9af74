/*
 * Serves a GET /update route that runs an UpdateEFileStatusSaga with no input and answers 200 OK
 * once Execute returns.
 */
using Nancy;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class EFileStatusModule : NancyModule
    {
        public EFileStatusModule()
            : base(RoutesConfig.Instance.ApiEFileStatus)
        {
            Get["/update"] = o =>
            {
                Bus.Execute(new UpdateEFileStatusSaga());
                return HttpStatusCode.OK;
            };
        }
    }
}
