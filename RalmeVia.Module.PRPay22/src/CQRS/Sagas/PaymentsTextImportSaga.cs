/*
 * Imports payments parsed from a text file into existing companies and contractors. The handler
 * normalizes each row's SSN and EIN, then fetches the matching companies and contractors in two
 * bulk queries and indexes their ids. FillPayments keeps only rows whose contractor belongs to the
 * row's company and maps them by informative type. Payments dated in the application's year are
 * deleted and then bulk-inserted, so re-importing a file replaces those payments instead of
 * duplicating them. Progress goes to the logger passed in with the saga.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class PaymentsTextImportSaga : ISaga
    {
        public List<object> RawPayments { get; set; }
        public InformativeType InformativeType { get; set; }
        public ILogger Logger { get; set; }
    }

    public class PaymentsTextImportSagaHandler : SagaHandler<PaymentsTextImportSaga>
    {
        public override void Handle(PaymentsTextImportSaga saga)
        {
            // Cast throws if any raw row is not a PaymentBaseTextStructure. The normalization
            // changes the row objects in place, so FillPayments later sees the normalized keys
            // when it reads saga.RawPayments again.
            var rawPaymentsBase = saga.RawPayments.Cast<PaymentBaseTextStructure>().ToList();
            rawPaymentsBase.ForEach(x =>
            {
                x.ContractorSSN = x.ContractorSSN.ToSSN().FormatNumbers();
                x.EmployerId = x.EmployerId.ToEIN().FormatNumbers();
            });
            var ssns = rawPaymentsBase.Select(x => x.ContractorSSN).ToList();
            var eins = rawPaymentsBase.Select(x => x.EmployerId).ToList();
            // These map an EIN to a company id and an SSN to a contractor id. If the same key
            // appears twice, the later record overwrites the earlier one.
            var contractorsId = new Dictionary<string, string>();
            var companyIds = new Dictionary<string, string>();

            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingCompanies", HubType.Detail);
            var companies = Bus.Query<List<Company>>(new CompanyAllFromEINQuery { EINs = eins });
            companies.ForEach(co =>
            {
                companyIds[co.EIN] = co.Id;
            });
            saga.Logger.Info(companyIds.Count + " companies found.");

            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingContractors", HubType.Detail);
            var contractorsResult = Bus.Query<ContractorsAllBySSNListQueryResult>(new ContractorsAllBySSNListQuery { ContractorSSNs = ssns });
            contractorsResult.Contractors.ForEach(ctr => {
                contractorsId[ctr.SSN] = ctr.Id;
            });
            saga.Logger.Info(contractorsId.Count + " contractors found.");

            saga.Logger.Info("UI_DataMgmt_Import_Message_ValidatingPayments", HubType.Detail);
            // The full contractor list is passed along because the SSN dictionary alone cannot
            // tell which company a contractor belongs to.
            var payments = FillPayments(saga, contractorsResult.Contractors, companyIds, contractorsId);

            var app = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
            // Rows whose pay date falls outside the application's year are dropped. For example,
            // with Year "2022", a payment dated 2021-12-31 is not imported.
            var toDelete = payments.Where(x => x.PayDate.Year == int.Parse(app.Year)).ToList();
            // The delete runs before the insert and receives the same list, so the payments about
            // to be inserted first replace any already stored.
            Bus.Send(new PaymentDeleteByInformativeCompanyIdContractorIdPayDateCommand { Payments = toDelete });

            // The count reported is the number of payments in the application year, not the number
            // of raw rows.
            saga.Logger.Info("UI_DataMgmt_Import_Message_EligiblePaymentsFound", HubType.Detail, new string[] { toDelete.Count.ToString() });
            Bus.Send(new PaymentBulkInsertCommand { Payments = toDelete });
            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.Detail);
        }

        private List<Payment> FillPayments(
            PaymentsTextImportSaga saga,
            List<Contractor> contractors,
            Dictionary<string, string> companyIds,
            Dictionary<string, string> contractorsId)
        {
            var result = new List<Payment>();
            // Rows whose EIN or SSN was not found are skipped without a log entry.
            foreach (var rawPayment in saga.RawPayments)
            {
                var rawPaymentBase = (PaymentBaseTextStructure)rawPayment;
                if (companyIds.ContainsKey(rawPaymentBase.EmployerId) && contractorsId.ContainsKey(rawPaymentBase.ContractorSSN))
                {
                    // The contractor must belong to that company; when the SSN exists only under
                    // another company, the row is skipped.
                    var contractorId = contractors
                        .Where(x => x.CompanyId == companyIds[rawPaymentBase.EmployerId] && x.SSN == rawPaymentBase.ContractorSSN)
                        .Select(s => s.Id)
                        .FirstOrDefault();
                    if (contractorId == null)
                    {
                        continue;
                    }
                    // The mapping is chosen by the saga's informative type. A type missing from
                    // MapImport makes the dictionary lookup throw.
                    var payment = PaymentImportExportMapping.MapImport[saga.InformativeType](rawPayment);
                    payment.CompanyId = companyIds[rawPaymentBase.EmployerId];
                    payment.ContractorId = contractorId;
                    result.Add(payment);
                }
            }
            return result;
        }
    }
}
