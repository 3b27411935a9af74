/*
 * Builds contractor payment report rows for one company. It loads the company and its contractors,
 * and narrows the contractors to the requested ids when any are given. It queries their payments
 * by informative type, business unit and pay-date range. Each payment is joined to its contractor
 * to produce a PaymentReportModel carrying display names for the contractor and the company.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.Reports.Contractor;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas {
    public class PaymentsReportsSearchSagaHandler : SagaHandler<PaymentsReportsSearchSaga, PaymentsReportsSearchSagaResult> {
        public override PaymentsReportsSearchSagaResult Handle(PaymentsReportsSearchSaga saga) {
            Company company = Bus.Query(new CompanyQuery {
                CompanyId = saga.CompanyId
            });
            IList<Contractor> contractors = Bus.Query(new ContractorsAllFromCompanyIdQuery {
                CompanyId = saga.CompanyId
            }).Contractors;
            // A null or empty id list keeps every contractor of the company.
            if (saga.ContractorsIds != null && saga.ContractorsIds.Any()) {
                contractors = contractors.Where(x => x.Id.In(saga.ContractorsIds)).ToList();
            }
            var cnIds = contractors.Select(c => c.Id).ToList();
            PaymentsByContractorsIdByPayDateFromToQueryResult paymentsByContractorsIdByPayDateFromToQueryResult = Bus.Query(new PaymentsByContractorsIdByPayDateFromToQuery {
                ContractorsId = cnIds,
                InformativeTypeId = saga.InformativeTypeId,
                BusinessUnit = saga.BusinessUnit,
                PayDateFrom = saga.PayDateFrom,
                PayDateTo = saga.PayDateTo
            });

            return new PaymentsReportsSearchSagaResult {
                PaymentsReport = (from p in paymentsByContractorsIdByPayDateFromToQueryResult.Payments
                                  join cont in contractors on p.ContractorId equals cont.Id
                                  where p.ContractorId == cont.Id && (saga.BusinessUnit != "None" ? p.BusinessUnit == saga.BusinessUnit : true)
                                  select new PaymentReportModel {
                                      CompanyId = saga.CompanyId,
                                      ContractorSSN = long.Parse(cont.SSN) == 0 ? cont.AlternateId : cont.SSN,
                                      AlternateId = cont.AlternateId,
                                      ContractorId = cont.Id,
                                      ContractorCompany = cont.CompanyName,
                                      ContractorName = string.IsNullOrEmpty(cont.SecondLastName)
                                          ? string.IsNullOrEmpty(cont.FirstName)
                                              ? $"{cont.LastName} {cont.FirstName} {cont.MiddleName}"
                                              : $"{cont.LastName}, {cont.FirstName} {cont.MiddleName}"
                                          : string.IsNullOrEmpty(cont.FirstName)
                                              ? $"{cont.LastName} {cont.SecondLastName} {cont.FirstName} {cont.MiddleName}"
                                              : $"{cont.LastName} {cont.SecondLastName}, {cont.FirstName} {cont.MiddleName}",
                                      ContractorTypeId = cont.ContractorTypeId.ToString(),
                                      PayDate = p.PayDate,
                                      InformativeTypeId = p.InformativeTypeId,
                                      Informative = p.Informative,
                                      CompanyName =
                                          company.PayerIdType == PayerType.Company
                                              ? company.Name
                                              : (company.FirstName + (!string.IsNullOrWhiteSpace(company.MiddleName)
                                                    ? (" " + company.MiddleName + " ")
                                                    : " ") + company.LastName) +
                                                (!string.IsNullOrWhiteSpace(company.SecondLastName)
                                                    ? (" " + company.SecondLastName)
                                                    : ""),

                                      CompanyEIN = company.EIN
                                  }).ToList(),
                Total = paymentsByContractorsIdByPayDateFromToQueryResult.Total
            };
        }
    }
}
