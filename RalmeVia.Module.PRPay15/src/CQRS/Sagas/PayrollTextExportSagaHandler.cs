/*
 * Builds flat payroll export rows for a set of companies over a pay-date range. It first waits for
 * stale indexes, then loads every requested company in one query. For each company it streams the
 * matching payrolls from the "Payroll/Search" index and maps each payroll and its four
 * sub-sections onto one export row. It then stamps the company's EIN and the employee's SSN on
 * that row. SSNs are cached per company, so each employee is loaded at most once per company.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using RalmeVia.Data;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.FileStructure;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class PayrollTextExportSagaHandler : SagaHandler<PayrollTextExportSaga, List<PayrollTextExportStructure>>
    {
        private readonly IDocumentSession _session;

        public PayrollTextExportSagaHandler(IDocumentSession session)
        {
            _session = session;
            // Each uncached employee costs a separate Load request, so the session's per-session
            // request cap is lifted to allow many employees.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override List<PayrollTextExportStructure> Handle(PayrollTextExportSaga saga)
        {
            // Waiting first makes the index query below include recently written payrolls.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            var list = new List<PayrollTextExportStructure>();
            var companyIds = saga.CompanyIds.ToList();
            var companies = Bus.Query<IEnumerable<Company>>(new CompanyAllByIdQuery { CompanyIds = companyIds }).ToList();

            foreach (var companyId in companyIds)
            {
                var tmpCompanyId = companyId;
                // First throws if an id in the saga was not returned by the company query.
                var einNumber = companies.First(x => x.Id == companyId).EIN;

                var employeeSsns = new Dictionary<string, string>();
                var payrolls = _session.Query<Payroll>("Payroll/Search").Where(x => x.CompanyId == tmpCompanyId && x.PayDate >= saga.From && x.PayDate <= saga.To);

                using (var enumerator = _session.Advanced.Stream(payrolls))
                {
                    while (enumerator.MoveNext())
                    {
                        // If an employee document is missing, that payroll is skipped and never
                        // exported. Because nothing is cached for it, the load is retried on each
                        // of that employee's payrolls.
                        if (!employeeSsns.ContainsKey(enumerator.Current.Document.EmployeeId))
                        {
                            var employee = _session.Load<Employee>(enumerator.Current.Document.EmployeeId);
                            if (employee == null)
                                continue;

                            employeeSsns.Add(enumerator.Current.Document.EmployeeId, employee.SSN);
                        }

                        var pycTxtItem = Mapper.Map<Payroll, PayrollTextExportStructure>(enumerator.Current.Document);
                        // The four section maps write into the same row, so a later map overwrites
                        // any property an earlier one already set.
                        Mapper.Map<PayrollTaxable, PayrollTextExportStructure>(enumerator.Current.Document.Taxable, pycTxtItem);
                        Mapper.Map<PayrollNonTaxable, PayrollTextExportStructure>(enumerator.Current.Document.NonTaxable, pycTxtItem);
                        Mapper.Map<PayrollDeductions, PayrollTextExportStructure>(enumerator.Current.Document.Deductions, pycTxtItem);
                        Mapper.Map<PayrollInformational, PayrollTextExportStructure>(enumerator.Current.Document.Informational, pycTxtItem);

                        // EIN and SSN are set after all mapping so no mapped value can replace
                        // them.
                        pycTxtItem.EmployerId = einNumber;
                        pycTxtItem.SSN = employeeSsns[enumerator.Current.Document.EmployeeId];

                        list.Add(pycTxtItem);
                    }
                }
            }

            return list;
        }
    }
}
