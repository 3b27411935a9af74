/*
 * Loads a stored IRS940 record by id through a bus query and returns whatever
 * IRS940Mapping.MapIRS940XToIRS940X builds from it, so the caller receives a new IRS940 derived
 * from the stored one.
 */
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Mappings;
using simplyCQRS.Saga;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class IRS940NewFromIRS940Saga : ISaga
    {
        public string IRS940Id { get; set; }
    }

    public class IRS940NewFromIRS940SagaHandler : SagaHandler<IRS940NewFromIRS940Saga, IRS940>
    {
        public override IRS940 Handle(IRS940NewFromIRS940Saga saga)
        {
            var origin = Bus.Query<IRS940>(new IRS940Query { IRS940Id = saga.IRS940Id });

            return IRS940Mapping.MapIRS940XToIRS940X(origin);
        }
    }
}
