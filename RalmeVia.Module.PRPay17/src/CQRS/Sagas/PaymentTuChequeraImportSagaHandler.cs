/*
 * Imports TuChequera payment rows for one company. It normalizes each row's SSN and looks up
 * contractors by those SSNs. It then builds Payment documents for rows that match a contractor of
 * the company and have not been posted before, keeps only those paid in the application year, and
 * sends them as one bulk insert command. Rows whose SSN matches no contractor are returned to the
 * caller as a list of SSNs.
 */
using RalmeVia.Module.PRPay17.CQRS.Aggregates;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Client;
using AutoMapper;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client.Linq;
using Raven.Abstractions.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RalmeVia.Module.PRPay17.Data.Exceptions;
using RalmeVia.Logging;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PaymentTuChequeraImportSagaHandler : SagaHandler<PaymentTuChequeraImportSaga, List<string>>
    {
        private readonly IDocumentSession _session;
        public PaymentTuChequeraImportSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Returns the SSNs that matched no contractor; the list can hold the same SSN more than
        /// once, one entry per unmatched row.
        /// </summary>
        public override List<string> Handle(PaymentTuChequeraImportSaga saga)
        {
            var rawPayments =
                ((IEnumerable)saga.RawPayments)
                    .Cast<PaymentI480_6ABTuChequeraImportStructure>()
                    .ToList();
            // Normalizes SSNs in place before any lookup. FillPayments iterates saga.RawPayments
            // again and compares these values with the dictionary keys, so it depends on these
            // rows being the same objects it reads later.
            rawPayments.ForEach(x => x.ContractorSSN = x.ContractorSSN.ToSSN().FormatNumbers());

            var ssns = rawPayments.Select(x => x.ContractorSSN).ToList();

            var company = _session.Load<Company>(saga.CompanyId);

            var contractorsId = new Dictionary<string, string>();

            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingContractors", HubType.Notification);
            var contractorsResult = Bus.Query<ContractorsAllBySSNListQueryResult>(new ContractorsAllBySSNListQuery
            {
                ContractorSSNs = ssns
            });

            // Maps SSN to contractor id; because this assigns through the indexer, a repeated SSN
            // keeps the id of the last contractor returned.
            contractorsResult.Contractors.ForEach((ctr) => contractorsId[ctr.SSN] = ctr.Id);

            saga.Logger.Info(string.Format("{0} contractors found.", contractorsId.Count), HubType.None);

            saga.Logger.Info("UI_DataMgmt_Import_Message_ValidatingPayments", HubType.Notification);
            var paymentsResult = FillPayments(saga, contractorsResult.Contractors, company, contractorsId);
            var application = Bus.Query<Application>(new ApplicationQuery());

            // Payments whose pay date falls outside the application year are dropped without being
            // reported; int.Parse throws if the year is not numeric.
            var toInsert = paymentsResult.Item1.Where( 
                x => x.PayDate.Year == int.Parse(application.Year)).ToList();

            saga.Logger.Info("UI_DataMgmt_Import_Message_EligiblePaymentsFound", HubType.Notification,
                              new[] { toInsert.Count.ToString() });
            

            Thread.Sleep(3000);
        
            Bus.Send(new PaymentBulkInsertCommand
            {
                Payments = toInsert
            });
            
            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.Notification);

            return paymentsResult.Item2;
        }

        private Tuple<List<Payment>, List<string>> FillPayments(PaymentTuChequeraImportSaga saga, List<Contractor> contractors, Company company, Dictionary<string,string> contractorsId)
        {
            var payments = new List<Payment>();
            var ssnNotFound = new List<string>();

            foreach(var item in saga.RawPayments)
            {
                var rawPaymentBase = (PaymentI480_6ABTuChequeraImportStructure)item;
                
                // Unmatched SSNs are collected for the caller instead of stopping the import.
                if (!contractorsId.ContainsKey(rawPaymentBase.ContractorSSN))
                {
                    ssnNotFound.Add(rawPaymentBase.ContractorSSN);
                    continue;
                }

                // Skips rows whose TuChequera transaction id is already stored on a Payment, so
                // importing the same rows again does not duplicate payments; the check runs one
                // query per row.
                var alreadyPosted =
                    _session.Query<Payment>().FirstOrDefault(x => x.TuChequeraTransactionId == rawPaymentBase.TuChequeraTransactionId.ToString());

                if (alreadyPosted != null)
                    continue;

                // A contractor found by SSN but belonging to another company is skipped without
                // being added to the not-found list.
                var contractor =
                contractors.FirstOrDefault(
                    x => x.CompanyId == company.Id &&
                         x.SSN == rawPaymentBase.ContractorSSN);

                if (contractor != null)
                {
                    var payment = MapPayment(rawPaymentBase, contractor);

                    payment.CompanyId = company.Id;
                    payment.ContractorId = contractor.Id;

                    payments.Add(payment);
                }
            }

            return new Tuple<List<Payment>, List<string>>(payments, ssnNotFound);
        }

        /// <summary>
        /// Builds the payment with the AutoMapper map, then attaches the 480.6AB informative. The
        /// source amounts go to the individual or the corporation slot depending on the contractor
        /// type, and the other slot is zero. For example, an individual contractor with 500 paid
        /// and 50 withheld gets 500 and 50 in the individual fields and 0 in both corporation
        /// fields. A contractor that is neither Individual nor Company gets zeros in all four.
        /// </summary>
        private Payment MapPayment(PaymentI480_6ABTuChequeraImportStructure source, Contractor contractor)
        {
            var mapped = Mapper.Map<PaymentI480_6ABTuChequeraImportStructure, Payment>(source);

            mapped.InformativeTypeId = InformativeType.I480_6AB;
            mapped.Informative = new I480_6AB
            {
                AmountPaid = new I480_6ABAmountPaid
                {
                    PaymentsIndividual = contractor.ContractorTypeId == ContractorType.Individual ? source.PaidPaymentsIndividual : 0,
                    PaymentsCorporation = contractor.ContractorTypeId == ContractorType.Company ? source.PaidPaymentsIndividual : 0
                },
                AmountWithheld = new I480_6ABAmountWithheld()
                {
                    PaymentsIndividual = contractor.ContractorTypeId == ContractorType.Individual ? source.WithheldPaymentsIndividual : 0,
                    PaymentsCorporation = contractor.ContractorTypeId == ContractorType.Company ?source.WithheldPaymentsIndividual : 0
                }
            };

            return mapped;
        }
    }
}
