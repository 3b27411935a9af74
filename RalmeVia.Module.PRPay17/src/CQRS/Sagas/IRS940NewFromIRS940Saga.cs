/*
 * Fetches one stored IRS940 by the saga's IRS940Id through the bus query and returns whatever
 * IRS940Mapping.MapIRS940XToIRS940X builds from it; nothing is saved.
 */
using FluentValidation;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Models;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class IRS940NewFromIRS940Saga : ISaga
    {
        public string IRS940Id { get; set; }
    }

    public class IRS940NewFromIRS940SagaHandler : SagaHandler<IRS940NewFromIRS940Saga, IRS940>
    {
        public override IRS940 Handle(IRS940NewFromIRS940Saga saga)
        {
            // The query is filtered by id alone; no company or year is given.
            var irs940Q = Bus.Query(new IRS940Query
            {
                IRS940Id = saga.IRS940Id
            });

            return IRS940Mapping.MapIRS940XToIRS940X(irs940Q);
        }
    }
}
