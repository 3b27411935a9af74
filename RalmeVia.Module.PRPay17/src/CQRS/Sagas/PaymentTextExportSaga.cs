/*
 * Builds the export list for a text file of payments of one informative type, across several
 * companies and a pay-date range. The handler first loads all requested companies in one query.
 * Then, for each company id in the order given, it fetches that company's contractors and their
 * payments. Each payment is mapped to a text structure tagged with the company EIN and the
 * contractor SSN. The result carries the mapped objects, their count and the informative type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using RalmeVia.Module.PRPay17.Mappings;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PaymentTextExportSaga : ISaga
    {
        /// <summary>
        /// Informative to be exported to text file.
        /// </summary>
        public InformativeType InformativeType { get; set; }

        /// <summary>
        /// The payments company id.
        /// </summary>
        public IEnumerable<string> CompanyIds { get; set; }

        /// <summary>
        /// Payments From date.
        /// </summary>
        public DateTime From { get; set; }

        /// <summary>
        /// Payments To date.
        /// </summary>
        public DateTime To { get; set; }
    }

    public class PaymentTextExportSagaHandler : SagaHandler<PaymentTextExportSaga, PaymentTextExportSagaResult>
    {
        
        /// <summary>
        /// Handler for the payment.
        /// </summary>
        public override PaymentTextExportSagaResult Handle(PaymentTextExportSaga saga)
        {
            // Holds mapped export objects from all companies, in company order and then in the
            // order the payment query returns them.
            var paymentsText = new List<object>();

            var companiesId = saga.CompanyIds.ToList();
            var companies = Bus.Query<IEnumerable<Company>>(new CompanyAllByIdQuery { CompanyIds = companiesId }).ToList();

            foreach (var companyId in companiesId)
            {
                // First needs every requested id to come back from the company query; an id with
                // no matching company throws InvalidOperationException.
                var companyEIN = companies.First(x => x.Id == companyId).EIN;

                var contResults = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(
                    new ContractorsAllFromCompanyIdQuery { CompanyId = companyId });

                var contractorsIds = contResults.Contractors.Select(x => x.Id).ToList();

                var paymentsResult =
                    Bus.Query<PaymentsByContractorsIdByPayDateFromToQueryResult>(
                        new PaymentsByContractorsIdByPayDateFromToQuery
                        {
                            InformativeTypeId = saga.InformativeType,
                            ContractorsId = contractorsIds,
                            PayDateFrom = saga.From,
                            PayDateTo = saga.To
                        });

                // A company with no payments in the range adds nothing and skips the mapping loop.
                if (paymentsResult.Payments.Count == 0) continue;

                foreach (var p in paymentsResult.Payments)
                {
                    // Despite its name this holds the contractor's SSN; FirstOrDefault yields null
                    // when the payment's contractor is not in the company's list.
                    var contractorEIN =
                        contResults.Contractors.Where(c => c.Id == p.ContractorId)
                                                            .Select(x => x.SSN).FirstOrDefault();

                    // The mapping is picked by informative type, and its output must be a
                    // PaymentBaseTextStructure for the cast to succeed; the identifying fields are
                    // then overwritten from the company and contractor records.
                    var paymentTe = (PaymentBaseTextStructure)PaymentImportExportMapping.MapExport[saga.InformativeType](p);
                    paymentTe.ContractorSSN = contractorEIN;
                    paymentTe.EmployerId = companyEIN;
                    paymentTe.PayDate = p.PayDate;

                    paymentsText.Add(paymentTe);
                }
            }

            return new PaymentTextExportSagaResult
            {
                InformativeType = saga.InformativeType,
                ExportList = paymentsText,
                Total = paymentsText.Count
            };
        }
    }

    public class PaymentTextExportSagaResult
    {
        /// <summary>
        /// Informative to be exported to text file.
        /// </summary>
        public InformativeType InformativeType { get; set; }

        /// <summary>
        /// List of informative object to export.
        /// </summary>
        public List<object> ExportList { get; set; }

        /// <summary>
        /// Total of records.
        /// </summary>
        public int Total { get; set; }
    }
}
