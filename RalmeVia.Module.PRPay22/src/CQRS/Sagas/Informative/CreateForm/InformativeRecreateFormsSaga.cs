/*
 * Rebuilds a stored informative form from its payment and contractor. The handler maps the
 * requested InformativeType to its entity type. For that type it loads the form by Id, queries the
 * payment named by the form's first PaymentId, loads the contractor, and copies a freshly mapped
 * form over the loaded one. The session is cleared before the form is returned, so this session
 * does not save the recreated values. Types without a case give a null Informative.
 */
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateForm
{
    public class InformativeRecreateFormsSaga : ISaga
    {
        public string CompanyId { get; set; }

        public string ContractorId { get; set; }

        public string Id { get; set; }

        public InformativeType InformativeType { get; set; }

        public int Year { get; set; }
    }

    public class InformativeRecreateFormsSagaHandler : SagaHandler<InformativeRecreateFormsSaga, InformativeModel>
    {
        private readonly IDocumentSession _session;

        public InformativeRecreateFormsSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override InformativeModel Handle(InformativeRecreateFormsSaga saga)
        {
            switch (saga.InformativeType)
            {
                case InformativeType.I480_6D:
                    return new InformativeModel()
                    {
                        Informative = RecreateInformative<Informative4806D>(saga)
                    };
                case InformativeType.I480_6G:
                    return new InformativeModel()
                    {
                        Informative = RecreateInformative<Informative4806G>(saga)
                    };
                case InformativeType.I480_7:
                    return new InformativeModel()
                    {
                        Informative = RecreateInformative<Informative4807>(saga)
                    };
                case InformativeType.I480_7A:
                    return new InformativeModel()
                    {
                        Informative = RecreateInformative<Informative4807A>(saga)
                    };
                case InformativeType.I480_7B:
                    return new InformativeModel()
                    {
                        Informative = RecreateInformative<Informative4807B>(saga)
                    };
                case InformativeType.I480_7C:
                    return new InformativeModel()
                    {
                        Informative = RecreateInformative<Informative4807C>(saga)
                    };
                case InformativeType.I480_7D:
                    return new InformativeModel()
                    {
                        Informative = RecreateInformative<Informative4807D>(saga)
                    };
                default:
                    return new InformativeModel()
                    {
                        Informative = null
                    };
            }
        }

        private object RecreateInformative<T>(InformativeRecreateFormsSaga saga) where T : InformativeReturnBase
        {
            T model = _session.Load<T>(saga.Id);

            // Only the first linked payment is used; an empty PaymentId list sends a null Id to
            // the query.
            Payment payment = Bus.Query<Payment>(new PaymentQuery()
            {
                Id = model.PaymentId.FirstOrDefault()
            });

            Contractor contractor = _session.Load<Contractor>(payment.ContractorId);

            var map = PaymentToInformativeMapper.Map(saga.InformativeType, payment, contractor);

            // AutoMapper copies the mapped values into the loaded instance instead of replacing
            // it. The cast throws if the mapper returns a type other than T.
            Mapper.Map<T, T>((T)map, model);

            // Reassigned after mapping in case the copy overwrote Id with the new form's value.
            model.Id = saga.Id;

            // Evicts every tracked entity, including model, so a later SaveChanges on this session
            // does not write the recreated values.
            _session.Advanced.Clear();

            return model;
        }
    }
}
