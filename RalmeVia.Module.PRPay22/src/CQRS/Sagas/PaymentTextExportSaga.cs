/*
 * Builds a flat list of payment export records for a set of companies, one informative type and a
 * pay-date range. The handler fetches all requested companies once. For each company it then
 * fetches the contractors and their payments filtered by type and dates, and maps each payment
 * through the export mapping for that type. Contractor SSN, company EIN, pay date and business
 * unit are stamped on each record. Rows follow the order of CompanyIds, then the order the
 * payments query returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.FileStructure;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Mappings;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class PaymentTextExportSaga : ISaga
    {
        public InformativeType InformativeType { get; set; }
        public IEnumerable<string> CompanyIds { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    public class PaymentTextExportSagaResult
    {
        public InformativeType InformativeType { get; set; }
        /// <summary>
        /// Each entry is the PaymentBaseTextStructure produced by the export mapping for
        /// InformativeType, stored as object.
        /// </summary>
        public List<object> ExportList { get; set; }
        public int Total { get; set; }
    }

    public class PaymentTextExportSagaHandler : SagaHandler<PaymentTextExportSaga, PaymentTextExportSagaResult>
    {
        public override PaymentTextExportSagaResult Handle(PaymentTextExportSaga saga)
        {
            var exportList = new List<object>();
            // Materialized once because the ids are both sent to the company query and iterated
            // below; a repeated id yields that company's payments twice.
            var companies = saga.CompanyIds.ToList();
            var companiesData = Bus.Query<IEnumerable<Company>>(new CompanyAllByIdQuery { CompanyIds = companies }).ToList();

            foreach (var companyId in companies)
            {
                // First throws if an id has no matching company in the query result, which aborts
                // the whole export.
                var companyEin = companiesData.First(x => x.Id == companyId).EIN;

                #region contractors

                var contractorsQr = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery
                {
                    CompanyId = companyId
                });
                // These ids limit the payments query to this company's own contractors.
                var contractorsId = contractorsQr.Contractors.Select(x => x.Id).ToList();

                #endregion

                #region Payments

                var paymentsQr = Bus.Query<PaymentsByContractorsIdByPayDateFromToQueryResult>(new PaymentsByContractorsIdByPayDateFromToQuery
                {
                    InformativeTypeId = saga.InformativeType,
                    ContractorsId = contractorsId,
                    PayDateFrom = saga.From,
                    PayDateTo = saga.To
                });

                if (paymentsQr.Payments.Count > 0)
                {
                    foreach (var payment in paymentsQr.Payments)
                    {
                        // Null when the payment's contractor is not in this company's contractor
                        // list, leaving ContractorSSN null on the row.
                        var contractorSsn =
                            contractorsQr.Contractors.Where(c => c.Id == payment.ContractorId).Select(x => x.SSN)
                                .FirstOrDefault();

                        // The mapping table, indexed by informative type, yields a function that
                        // builds the type-specific record; the four common fields are assigned
                        // afterwards, so they replace whatever the mapping put there.
                        var exportData = (PaymentBaseTextStructure)PaymentImportExportMapping.MapExport[saga.InformativeType](payment);

                        exportData.ContractorSSN = contractorSsn;
                        exportData.EmployerId = companyEin;
                        exportData.PayDate = payment.PayDate;
                        exportData.BusinessUnit = payment.BusinessUnit;

                        exportList.Add(exportData);
                    }
                }

                #endregion
            }

            return new PaymentTextExportSagaResult
            {
                InformativeType = saga.InformativeType,
                ExportList = exportList,
                Total = exportList.Count
            };
        }
    }
}
