/*
 * Imports parsed payment rows of one informative type. Each row's contractor SSN and employer EIN
 * are normalized first, then used to look up existing companies by EIN and contractors by SSN. A
 * row is kept only when both are found and the contractor belongs to that company. Kept rows are
 * mapped to Payment entities and filtered to the application's year. They are then written with a
 * delete command followed by a bulk insert, with progress logged along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.CQRS.Commands;

using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PaymentsTextImportSagaHandler : SagaHandler<PaymentsTextImportSaga>
    {
        public override void Handle(PaymentsTextImportSaga saga)
        {
            // The typed from clause casts each raw row, so any row that is not a
            // PaymentBaseTextStructure throws InvalidCastException here.
            var rawPaymentsCast = (from PaymentBaseTextStructure x in saga.RawPayments select x).ToList();
            rawPaymentsCast.ForEach(x =>
            {
                // FillPayments later reads saga.RawPayments and compares its EmployerId and
                // ContractorSSN with dictionary keys built from these normalized values.
                x.ContractorSSN = x.ContractorSSN.ToSSN().FormatNumbers();
                x.EmployerId = x.EmployerId.ToEIN().FormatNumbers();
            });

            var ssnList = (from p in rawPaymentsCast select p.ContractorSSN).ToList();
            var einList = (from p in rawPaymentsCast select p.EmployerId).ToList();



            // Both maps are filled by indexer assignment, so a repeated EIN or SSN keeps the id of
            // the last record returned.
            var contractorsId = new Dictionary<string, string>();
            var companyIds = new Dictionary<string, string>();

            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingCompanies", HubType.LeftRed);
            Bus.Query<List<Company>>(new CompanyAllFromEINQuery { EINs = einList }).ForEach(co => companyIds[co.EIN] = co.Id);
            
            saga.Logger.Info(companyIds.Count + " companies found.");

            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingContractors", HubType.LeftRed);
            // Contractors are matched by SSN across all companies; FillPayments narrows them to
            // the row's company.
            var contractorsResult = Bus.Query<ContractorsAllBySSNListQueryResult>(new ContractorsAllBySSNListQuery
                                                                                                                          {
                                                                                                                              ContractorSSNs = ssnList
                                                                                                                          });

            
            contractorsResult.Contractors.ForEach(ctr => contractorsId[ctr.SSN] = ctr.Id);
            saga.Logger.Info(contractorsId.Count + " contractors found.");

            saga.Logger.Info("UI_DataMgmt_Import_Message_ValidatingPayments", HubType.LeftRed);
            var payments = FillPayments(saga, contractorsResult.Contractors, companyIds, contractorsId);
            var app = Bus.Query<Module.PRPay17.Data.Entities.Application>(new ApplicationQuery());
            // Only payments dated in the application year are kept: with Year "2017", a payment
            // dated 2016-12-31 is dropped. Int32.Parse throws if Year is not numeric.
            var paymentsYear = payments.Where(x => x.PayDate.Year == Int32.Parse(app.Year)).ToList();

            // Both commands get the same year-filtered list, with the delete sent before the
            // insert.
            Bus.Send(new PaymentDeleteByInformativeCompanyIdContractorIdPayDateCommand { Payments = paymentsYear });
            saga.Logger.Info("UI_DataMgmt_Import_Message_EligiblePaymentsFound", HubType.LeftRed, paymentsYear.Count.ToString());
            Bus.Send(new PaymentBulkInsertCommand { Payments = paymentsYear });
            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.LeftRed);
        }

        private List<Payment> FillPayments(PaymentsTextImportSaga saga, List<Contractor> contractors, Dictionary<string, string> companyIds, Dictionary<string, string> contractorsId)
        {
            var payments = new List<Payment>();
            foreach (var rawPayment in saga.RawPayments)
            {
                var rawPaymentBase = (PaymentBaseTextStructure)rawPayment;
                // Rows whose EIN or SSN found no match in the lookups are skipped without logging.
                if (!companyIds.ContainsKey(rawPaymentBase.EmployerId) || !contractorsId.ContainsKey(rawPaymentBase.ContractorSSN)) continue;

                // The contractor must belong to the matched company; with no match the row is
                // skipped.
                var contractorId = contractors.Where(x => x.CompanyId == companyIds[rawPaymentBase.EmployerId] && x.SSN == rawPaymentBase.ContractorSSN).Select(s => s.Id).FirstOrDefault();
                if (contractorId == null) continue;

                // The mapper is chosen by informative type; the company and contractor ids are
                // then set from the lookups, not from the raw row.
                var payment = PaymentImportExportMapping.MapImport[saga.InformativeType](rawPayment);
                payment.CompanyId = companyIds[rawPaymentBase.EmployerId];
                payment.ContractorId = contractorId;

                payments.Add(payment);
            }
            return payments;
        }

        
    }
}
