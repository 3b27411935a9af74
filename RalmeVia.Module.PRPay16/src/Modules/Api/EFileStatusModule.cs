/*
 * Exposes GET /update, which executes a new UpdateEFileStatusSaga on the bus with no input and
 * answers 200 OK once Execute returns.
 */
namespace RalmeVia.Module.PRPay16.Modules.Api
{
    using Nancy;

    using simplyCQRS;

    using CQRS.Sagas;

    /// <summary>
    /// The Efile status module.
    /// </summary>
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
