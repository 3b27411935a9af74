/*
 * Builds one informative form for one contractor from that contractor's payments in the current
 * application year. Handle loads the company and the application year, reads the
 * payments-by-contractor index and loads the contractor. It then picks a Process method by form
 * type; that method sums the payments with a calculation class and maps the summary to a typed
 * informative entity. The form gets the saga's InformativeId and is wrapped in an
 * InformativeModel, with a null Informative when there are no payments or the type builds nothing.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Utils.Extensions;
using Raven.Abstractions.Linq;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;
using ILogger = RalmeVia.Logging.ILogger;
using Logger = NLog.Logger;
using NLog;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateForm
{
    public class InformativesCreateFormsByContractorSagaHandler : SagaHandler<InformativesCreateFormsByContractorSaga, InformativeModel>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;
        /// <summary>
        /// NLog logger named "Server"; in the code shown it only records the missing-contractor
        /// warning.
        /// </summary>
        private readonly Logger _nlog = LogManager.GetLogger("Server");

        public InformativesCreateFormsByContractorSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            // Handle can make several server calls in this one session: the index query, the
            // untyped load and possibly a typed load. Raising the cap to int.MaxValue keeps the
            // session's request limit from stopping it.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _logger = logger;
        }

        public override InformativeModel Handle(InformativesCreateFormsByContractorSaga saga)
        {
            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = saga.CompanyId });
            var app = Bus.Query<Application>(new ApplicationQuery());

            // Declared dynamic because each Process method returns a different informative type.
            // It stays null when there are no payments, for the no-op form types, and when the 6SP
            // threshold rejects the form.
            dynamic informative = null;
            // WaitForNonStaleResultsAsOfNow makes the index include recent payment writes. Include
            // preloads the contractor document into the session, so the loads below can be served
            // without another query. Only the first of up to 1024 rows is used.
            var payments = _session.Query<PaymentsByContractorReducer.Result, PaymentsByContractorReducer>()
                .Customize(x => x.WaitForNonStaleResultsAsOfNow())
                .Where(x => x.CompanyId == company.Id && x.InformativeType == saga.InformativeType && x.ContractorId == saga.ContractorId && x.Year == app.Year)
                .Include<PaymentsByContractorReducer.Result, Contractor>(i => i.ContractorId)
                .Take(1024).ToList();
            if (payments.Count > 0)
            {
                var first = payments.First();
                // A row with no contractor or an empty Payments array builds no form, but it still
                // returns a model.
                if (first.ContractorId != null && first.Payments.Length > 0)
                {
                    var paymentList = first.Payments.ToList();

                    Contractor contractor;
                    // The contractor is loaded untyped first. If it arrives as a dynamic JSON
                    // object, its inner JSON is cast to Contractor and its Id is copied from the
                    // document key. Otherwise the code falls back to a typed load.
                    var raw = _session.Load<object>(first.ContractorId) as IDynamicJsonObject;

                    if (raw == null)
                    {
                        contractor = _session.Load<Contractor>(first.ContractorId);
                    }
                    else
                    {
                        contractor = raw.Inner.CastTo<Contractor>();
                        contractor.Id = first.ContractorId;
                    }

                    if (contractor == null)
                    {
                        _nlog.Warn($"Attempting to create an informative for a non-existing contractor: {first.ContractorId}. Skipping.");
                        // Returns null itself, not an InformativeModel with a null Informative, so
                        // callers must handle both outcomes.
                        return null;
                    }

                    InformativeType informativeType = saga.InformativeType;

                    switch (informativeType)
                    {
                        case InformativeType.I480_6A:
                            informative = Process4806APayments(paymentList, contractor, company.Id);
                            break;
                        case InformativeType.I480_6B:
                            informative = Process4806BPayments(paymentList, contractor, company.Id);
                            break;
                        case InformativeType.I480_6C:
                            informative = Process4806CPayments(paymentList, contractor, company.Id);
                            break;
                        case InformativeType.I480_6E:
                        case InformativeType.I480_6G:
                        case InformativeType.I480_6SP2:
                            // These form types get no builder here, so Informative stays null for
                            // them.
                            break;
                        case InformativeType.I480_6SP:
                            // For 6SP, the existing informative with the saga's InformativeId is
                            // read back. This reuses the CreatedWithAllowLessThan500Option it was
                            // saved with, so a rebuild keeps that choice. The cast throws if the
                            // stored informative is not an Informative4806SP.
                            var informativeQuery = new InformativeByIdQuery
                            {
                                CompanyId = saga.CompanyId,
                                Id = saga.InformativeId,
                                Form = saga.InformativeType
                            };
                            var modelData = Bus.Query<InformativeModel>(informativeQuery);
                            var informative4806SP = ((Data.Entities.Informatives.Informative4806SP)modelData.Informative);
                            var createI480SpLessThan500 = informative4806SP.CreatedWithAllowLessThan500Option;

                            informative = Process4806SpPayments(paymentList, contractor, company.Id, createI480SpLessThan500);
                            break;
                        case InformativeType.I480_7E:
                            informative = Process4807EPayments(paymentList, contractor, company.Id);
                            break;
                        case InformativeType.I480_7F:
                            informative = Process4807FPayments(paymentList, contractor, company.Id);
                            break;
                        case InformativeType.I480_7G:
                            informative = Process4807GPayments(paymentList, contractor, company.Id);
                            break;
                    }
                }
            }

            if (informative != null)
            {
                // The built form takes the saga's InformativeId, so it carries the id of the
                // informative this saga targets.
                informative.Id = saga.InformativeId;
            }

            return new InformativeModel
            {
                Informative = informative
            };
        }

        /// <summary>
        /// True when the option is set or the total is strictly above 500. For example, a total of
        /// 500 with the option off gives false, while 500.01 gives true.
        /// </summary>
        private bool AllowLessThan500(bool createI480SPLessThan500, decimal total)
        {
            return createI480SPLessThan500 || total > 500;
        }

        private dynamic Process4806SpPayments(List<Payment> payments, Contractor contractor, string companyId, bool createI480SpLessThan500)
        {
            var paymentSummary = CalculatePayment6SPSummary.Sum(payments, companyId, contractor.Id);
            var informative = (Data.Entities.Informatives.Informative4806SP)PaymentToInformativeMapper.Map(InformativeType.I480_6SP, paymentSummary, contractor);

            // The mapper can yield null here, and that null is passed on without setting the
            // flags.
            if (informative == null)
            {
                return null;
            }
            informative.CreatedWithAllowLessThan500Option = createI480SpLessThan500;
            // Set when either service category, individuals or corporations/partnerships, was paid
            // more than 500 with nothing withheld. For example, 600 paid to individuals with 0
            // withheld gives true. 600 with 10 withheld, and no qualifying corporation amount,
            // gives false.
            informative.CreatedWithAllowMoreThan500Option =
                            (informative.Data.AmountPaid.PaymentsServicesIndividualsWithholding > 500 &&
                             informative.Data.AmountWithheld.PaymentsServicesIndividualsWithholding <= 0) ||
                            (informative.Data.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding > 500 &&
                             informative.Data.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding <= 0);

            // Below the threshold without the option, the form is dropped and Handle returns a
            // model with a null Informative.
            return AllowLessThan500(createI480SpLessThan500, informative.Data.AmountPaid.Total) ? informative : null;
        }

        private dynamic Process4806APayments(List<Payment> payments, Contractor contractor, string companyId)
        {
            // Sums the payments for the 6A form and maps the summary to an Informative4806A.
            var paymentSummary = CalculatePayment6ASummary.Sum(payments, companyId, contractor.Id);
            var informative = (Data.Entities.Informatives.Informative4806A)PaymentToInformativeMapper.Map(InformativeType.I480_6A, paymentSummary, contractor);

            // Each payment's id is appended, so the form records which payments it was built from.
            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            return informative;
        }

        private dynamic Process4806BPayments(List<Payment> payments, Contractor contractor, string companyId)
        {
            var paymentSummary = CalculatePayment6BSummary.Sum(payments, companyId, contractor.Id);
            var informative = (Data.Entities.Informatives.Informative4806B)PaymentToInformativeMapper.Map(InformativeType.I480_6B, paymentSummary, contractor);
            // 6B also gets per-month line totals, computed from the same payment list.
            informative.InformativeLinesTotalByMonth = CalculatePayment6BSummary.InformativeLinesTotalByMonth(payments, companyId, contractor);

            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            return informative;
        }

        private dynamic Process4806CPayments(List<Payment> payments, Contractor contractor, string companyId)
        {
            var paymentSummary = CalculatePayment6CSummary.Sum(payments, companyId, contractor.Id);
            var informative = (Data.Entities.Informatives.Informative4806C)PaymentToInformativeMapper.Map(InformativeType.I480_6C, paymentSummary, contractor);
            // As with 6B, 6C adds per-month line totals alongside the summary.
            informative.InformativeLinesTotalByMonth = CalculatePayment6CSummary.InformativeLinesTotalByMonth(payments, companyId, contractor);

            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            return informative;
        }

        private dynamic Process4807EPayments(List<Payment> payments, Contractor contractor, string companyId)
        {
            // 7E follows the 6A pattern: sum, map, then link every payment id.
            var paymentSummary = CalculatePayment7ESummary.Sum(payments, companyId, contractor.Id);
            var informative = (Data.Entities.Informatives.Informative4807E)PaymentToInformativeMapper.Map(InformativeType.I480_7E, paymentSummary, contractor);

            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            return informative;
        }

        private dynamic Process4807FPayments(List<Payment> payments, Contractor contractor, string companyId)
        {
            // 7F uses the same sum, map and link steps, with its own calculation class.
            var paymentSummary = CalculatePayment7FSummary.Sum(payments, companyId, contractor.Id);
            var informative = (Data.Entities.Informatives.Informative4807F)PaymentToInformativeMapper.Map(InformativeType.I480_7F, paymentSummary, contractor);

            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            return informative;
        }

        private dynamic Process4807GPayments(List<Payment> payments, Contractor contractor, string companyId)
        {
            // 7G uses the same steps with the 7G summary and entity type.
            var paymentSummary = CalculatePayment7GSummary.Sum(payments, companyId, contractor.Id);
            var informative = (Data.Entities.Informatives.Informative4807G)PaymentToInformativeMapper.Map(InformativeType.I480_7G, paymentSummary, contractor);

            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            return informative;
        }

    }
}
