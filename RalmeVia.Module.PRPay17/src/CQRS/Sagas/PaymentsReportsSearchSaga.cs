/*
 * Searches payments for a report. The handler loads one company and its contractors, and
 * optionally narrows the contractors to the requested ids. It then queries their payments of one
 * informative type within a pay-date range. Each payment is joined to its contractor to build
 * PaymentReportModel rows. Company name and EIN are copied onto every row, and display values for
 * the contractor SSN and name are derived during the join.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class
        PaymentsReportsSearchSaga : ISaga
    {
        public string CompanyId { get; set; }
        /// <summary>
        /// Null or empty leaves every contractor of the company in the search; otherwise only the
        /// company's contractors whose ids appear here are kept.
        /// </summary>
        public string[] ContractorsIds { get; set; }
        public InformativeType InformativeTypeId { get; set; }
        public DateTime? PayDateFrom { get; set; }
        public DateTime PayDateTo { get; set; }
    }

    public class PaymentsReportsSearchSagaResult
    {
        /// <summary>
        /// List of report.
        /// </summary>
        public IList<PaymentReportModel> PaymentsReport { get; set; }

        /// <summary>
        /// The total payments
        /// </summary>
        public long Total { get; set; }
    }

    /// <summary>
    /// Saga to search Payments report by CompanyId, InformativeType, the range of dates the payment happened.
    /// This search could reduce the search by the array of contractor ids.
    /// </summary>
    public class PaymentsReportsSearchSagaHandler : SagaHandler<PaymentsReportsSearchSaga, PaymentsReportsSearchSagaResult>
    {
        public override PaymentsReportsSearchSagaResult Handle(PaymentsReportsSearchSaga saga)
        {
            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = saga.CompanyId });

            IList<Contractor> contractors = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery { CompanyId = saga.CompanyId }).Contractors;

            //filter contractors if needed
            if (saga.ContractorsIds != null && saga.ContractorsIds.Any())
            {
                // In tests membership in the requested ids; requested ids that do not belong to
                // the company are dropped, because the filter runs over the company's own
                // contractors.
                contractors = contractors.Where(x => x.Id.In(saga.ContractorsIds)).ToList();
            }

            // The narrowed list also drives the join below, so only payments of kept contractors
            // produce rows.
            var contractorsIds = contractors.Select(c => c.Id).ToList();

            var paymentsResult = Bus.Query<PaymentsByContractorsIdByPayDateFromToQueryResult>(new PaymentsByContractorsIdByPayDateFromToQuery
            {
                ContractorsId = contractorsIds,
                InformativeTypeId = saga.InformativeTypeId,
                PayDateFrom = saga.PayDateFrom,
                PayDateTo = saga.PayDateTo
            });


            // PaymentsReport holds one row per payment with a matching contractor; Total comes
            // straight from the payment query and is not recounted from these rows.
            return new PaymentsReportsSearchSagaResult
            {
                PaymentsReport = (from p in paymentsResult.Payments
                                  join cont in contractors on p.ContractorId equals cont.Id
                                  where p.ContractorId == cont.Id
                                  select (new PaymentReportModel
                                  {
                                      // The SSN column falls back to AlternateId when the SSN
                                      // parses to zero: "000000000" gives 0 and shows AlternateId,
                                      // and long.Parse throws on a non-numeric SSN. Names put a
                                      // comma after the surname(s) only when FirstName is set.
                                      // LastName "Rivera", SecondLastName "Ortiz", FirstName
                                      // "Ana", MiddleName "M" gives "Rivera Ortiz, Ana M", and
                                      // without SecondLastName it gives "Rivera, Ana M".
                                      CompanyId = saga.CompanyId,
                                      ContractorSSN = long.Parse(cont.SSN) == 0 ? cont.AlternateId : cont.SSN,
                                      AlternateId = cont.AlternateId,
                                      ContractorId = cont.Id,
                                      ContractorCompany = cont.CompanyName,
                                      ContractorName = (string.IsNullOrEmpty(cont.SecondLastName))
                                       ? (string.IsNullOrEmpty(cont.FirstName) ? string.Format("{0} {1} {2}", cont.LastName, cont.FirstName, cont.MiddleName) : string.Format("{0}, {1} {2}", cont.LastName, cont.FirstName, cont.MiddleName))
                                       : (string.IsNullOrEmpty(cont.FirstName) ? string.Format("{0} {1} {2} {3}", cont.LastName, cont.SecondLastName, cont.FirstName, cont.MiddleName) : string.Format("{0} {1}, {2} {3}", cont.LastName, cont.SecondLastName, cont.FirstName, cont.MiddleName)),
                                      ContractorTypeId = cont.ContractorTypeId.ToString(),
                                      PayDate = p.PayDate,
                                      InformativeTypeId = p.InformativeTypeId,
                                      Informative = p.Informative,
                                      CompanyName = company.Name,
                                      CompanyEIN = company.EIN
                                  })).ToList(),
                Total = paymentsResult.Total
            };
        }
    }
}
