/*
 * Builds a flat export row for each payroll of the given companies whose pay date lies between
 * From and To, both ends included. It first waits for indexes to be current, then streams each
 * company's payrolls from the Payroll/Search index. Each payroll and its Taxable, NonTaxable,
 * Deductions and Informational parts are mapped onto one row, which is stamped with the company
 * EIN and the employee SSN. Rows come out grouped by company, in the order of CompanyIds.
 */
using RalmeVia.Data;
using RalmeVia.Licensing;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Resources;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Constants;
using Raven.Client.Linq.Indexing;
using AutoMapper;


namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollTextExportSaga : ISaga
    {
        public IEnumerable<string> CompanyIds { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    public class PayrollTextExportSagaHandler : SagaHandler<PayrollTextExportSaga, List<PayrollTextExportStructure>>
    {
        private readonly IDocumentSession _session;

        public PayrollTextExportSagaHandler(IDocumentSession session)
        {
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override List<PayrollTextExportStructure> Handle(PayrollTextExportSaga saga)
        {
            // Runs before streaming because the stream reads the Payroll/Search index, and
            // payrolls not yet indexed would not be returned.
            Bus.Execute(new WaitForNonStaleIndexesSaga{DocumentStore = _session.Advanced.DocumentStore});

            var output = new List<PayrollTextExportStructure>();

            var companyIds = saga.CompanyIds.ToList();
            var companies = Bus.Query<IEnumerable<Company>>(new CompanyAllByIdQuery{ CompanyIds = companyIds }).ToList();

            foreach (var companyId in companyIds)
            {
                var tmpCompanyId = companyId;
                // First throws if a requested id has no matching company in the query result.
                var company = companies.First(x => x.Id == companyId);

                var employees = new Dictionary<string,string>();
                
                var streamQuery =
                _session.Query<Payroll>("Payroll/Search").Where(
                    x => x.CompanyId == tmpCompanyId &&
                        x.PayDate >= saga.From &&
                        x.PayDate <= saga.To);

                using(var enumerator = _session.Advanced.Stream(streamQuery))
                {
                    while (enumerator.MoveNext())
                    {    
                        // Employee ids map to SSNs. A payroll whose employee does not load is left
                        // out of the export, and since nothing is cached for that id, the load is
                        // tried again for each of that employee's payrolls.
                        if (!employees.ContainsKey(enumerator.Current.Document.EmployeeId))
                        {
                            var employee = _session.Load<Employee>(enumerator.Current.Document.EmployeeId);

                            if (employee == null)
                            {
                                continue;
                            }

                            employees.Add(enumerator.Current.Document.EmployeeId, employee.SSN);
                        }

                        var mapped = Mapper.Map<Payroll, PayrollTextExportStructure>(enumerator.Current.Document);

                        // Each part is mapped onto the same row after the base map, so a field
                        // written by more than one map keeps the value from the later one.
                        Mapper.Map(enumerator.Current.Document.Taxable, mapped);
                        Mapper.Map(enumerator.Current.Document.NonTaxable, mapped);
                        Mapper.Map(enumerator.Current.Document.Deductions, mapped);
                        Mapper.Map(enumerator.Current.Document.Informational, mapped);

                        // Set after mapping so these values replace anything the maps wrote to the
                        // same fields.
                        mapped.EmployerId = company.EIN;
                        mapped.SSN = employees[enumerator.Current.Document.EmployeeId];

                        output.Add(mapped);
                    }

                }
            }

            return output;
        }
    }
}
