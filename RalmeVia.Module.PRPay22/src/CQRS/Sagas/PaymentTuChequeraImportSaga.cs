/*
 * Imports TuChequera payment rows for one company as I480_6AB payments. The handler normalizes
 * each row's SSN and looks up contractors by those SSNs. FillPayments then turns rows into Payment
 * entities, skipping rows with no contractor for the SSN, rows whose transaction id is already
 * stored, and rows whose contractor is in another company. Only payments dated in the
 * application's year are bulk inserted. The unmatched SSNs are returned to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AutoMapper;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using RalmeVia.Utils.Extensions;
using static RalmeVia.Utils.Extensions.StringExtensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.Resources.DataMgmt;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas {
    public class PaymentTuChequeraImportSaga : ISaga {
        public List<object> RawPayments { get; set; }
        public InformativeType InformativeType { get; set; }
        public ILogger Logger { get; set; }
        public string CompanyId { get; set; }
    }

    public class PaymentTuChequeraImportSagaHandler : SagaHandler<PaymentTuChequeraImportSaga, List<string>> {
        private readonly IDocumentSession _session;

        public PaymentTuChequeraImportSagaHandler(IDocumentSession session) {
            _session = session;
        }
        public override List<string> Handle(PaymentTuChequeraImportSaga saga) {
            // Cast throws if any raw item is not the TuChequera import structure, so the saga may
            // carry only that type.
            var payments = saga.RawPayments.Cast<PaymentI480_6ABTuChequeraImportStructure>().ToList();
            #region Format SSN

            payments.ForEach(x => {
                // Normalized first because the contractor lookup and the contractorsId keys both
                // compare on the formatted SSN.
                x.ContractorSSN = x.ContractorSSN.ToSSN().FormatNumbers();
            });

            #endregion
            var cnIds = payments.Select(x => x.ContractorSSN).ToList();

            var company = _session.Load<Company>(saga.CompanyId);
            var contractorsId = new Dictionary<string, string>();

            #region Check existance of Contractors

            saga.Logger.Info(nameof(ImportExportDescriptionResources.UI_DataMgmt_Import_Message_CheckingExistingContractors), HubType.Message);
            var contractorsQuery = Bus.Query<ContractorsAllBySSNListQueryResult>(new ContractorsAllBySSNListQuery { ContractorSSNs = cnIds });
            // Maps SSN to contractor id. If two returned contractors share an SSN, the later one
            // overwrites the earlier, so this map only answers whether an SSN is known at all.
            contractorsQuery.Contractors.ForEach(ctr => contractorsId[ctr.SSN] = ctr.Id);

            saga.Logger.Info(contractorsId.Count + " contractors found.", HubType.Console);
            #endregion

            #region Determine which ones can be paid
            saga.Logger.Info(nameof(ImportExportDescriptionResources.UI_DataMgmt_Import_Message_ValidatingPayments), HubType.Message);
            var fillPaymentResult = FillPayments(saga, contractorsQuery.Contractors, company, contractorsId);
            
            var app = Bus.Query(new ApplicationQuery());
            // Applied after FillPayments, so off-year payments are dropped without being inserted
            // or reported. Example: with app.Year parsing to 2022, a row dated 2021-12-31 is
            // discarded.
            var eligible = fillPaymentResult.Item1.Where(x => x.PayDate.Year == int.Parse(app.Year)).ToList();
            saga.Logger.Info(nameof(ImportExportDescriptionResources.UI_DataMgmt_Import_Message_EligiblePaymentsFound), HubType.Message, eligible.Count.ToString());
            Thread.Sleep(3000);
            Bus.Send(new PaymentBulkInsertCommand { Payments = eligible });//Saving because the index needs time to update or else further operations will throw errors.
            
            saga.Logger.Info(nameof(ImportExportDescriptionResources.UI_DataMgmt_Restore_Message_WaitingForIndexes), HubType.Message);
            // Holds only SSNs with no contractor; rows skipped as stored duplicates, as another
            // company's, or by year are not listed.
            return fillPaymentResult.Item2;            

            #endregion
        }

        /// <summary>
        /// Returns the payments to insert and the unmatched SSNs, walking saga.RawPayments in
        /// order; an unmatched SSN is added once per row, so the list can repeat values.
        /// </summary>
        private Tuple<List<Payment>, List<string>> FillPayments(
            PaymentTuChequeraImportSaga saga, List<Contractor> contractors, Company company,
            Dictionary<string, string> contractorsId) {
            var result = new List<Payment>();

            var notFoundSsn = new List<string>();
            foreach (PaymentI480_6ABTuChequeraImportStructure rawPaymentBase in saga.RawPayments) {
                if(!contractorsId.ContainsKey(rawPaymentBase.ContractorSSN)){
                    notFoundSsn.Add(rawPaymentBase.ContractorSSN);
                    continue;
                }
                // Checks stored payments for the same TuChequera transaction id with one session
                // query per row; this batch is only written later by the bulk insert.
                if (_session.Query<Payment>().FirstOrDefault(x => x.TuChequeraTransactionId == rawPaymentBase.TuChequeraTransactionId.ToString()) is Payment) continue;
                // The contractor must belong to the target company; an SSN matched only in another
                // company skips the row without adding it to the unmatched list.
                var contractor = contractors.FirstOrDefault(
                    x => x.CompanyId == company.Id && x.SSN == rawPaymentBase.ContractorSSN);
                if (contractor == null) continue;

                var newPayment = MapPayment(rawPaymentBase, contractor);
                newPayment.CompanyId = company.Id;
                newPayment.ContractorId = contractor.Id;

                result.Add(newPayment);
            }

            return new Tuple<List<Payment>, List<string>>(result, notFoundSsn);
        }

        /// <summary>
        /// AutoMapper copies the common fields, then the type is fixed to I480_6AB. The paid and
        /// withheld amounts go to the individual or the corporation slot according to the
        /// contractor's type, and the other slot gets 0. A contractor of any other type gets 0 in
        /// both slots.
        /// </summary>
        private Payment MapPayment(PaymentI480_6ABTuChequeraImportStructure source, Contractor contractor) {
            var info = Mapper.Map<PaymentI480_6ABTuChequeraImportStructure, Payment>(source);
            info.InformativeTypeId = InformativeType.I480_6AB;
            info.Informative = new I480_6AB {
                AmountPaid = new I480_6ABAmountPaid {
                    PaymentsIndividual = contractor.ContractorTypeId == ContractorType.Individual
                                                                      ? source.PaidPaymentsIndividual
                                                                      : 0M,
                    PaymentsCorporation = contractor.ContractorTypeId == ContractorType.Company
                                                                      ? source.PaidPaymentsIndividual
                                                                      : 0M
                },
                AmountWithheld = new I480_6ABAmountWithheld {
                    PaymentsIndividual = contractor.ContractorTypeId == ContractorType.Individual
                                                                      ? source.WithheldPaymentsIndividual
                                                                      : 0M,
                    PaymentsCorporation = contractor.ContractorTypeId == ContractorType.Company
                                                                      ? source.WithheldPaymentsIndividual
                                                                      : 0M
                }
            };

            return info;
        }
    }
}
