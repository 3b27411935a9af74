/*
 * Builds flat export records for every payroll of the requested companies whose pay date lies
 * between saga.From and saga.To, both inclusive. After waiting for non-stale indexes, it loads the
 * companies in one query. For each company it then streams matching payrolls from the
 * "Payroll/Search" index. Each payroll and its four sub-sections are mapped onto one record, which
 * is stamped with the company's EIN and the employee's SSN. Records come out grouped in the order
 * of saga.CompanyIds, then in stream order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.FileStructure.Export;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Client.Linq;
using Raven.Client;
using AutoMapper;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
  public class PayrollTextExportSagaHandler : SagaHandler<PayrollTextExportSaga, List<PayrollTextExportStructure>>
  {
    private readonly IDocumentSession _session;

    public PayrollTextExportSagaHandler(IDocumentSession session)
    {
      _session = session;
      // Each employee Load can be a separate server request within this one session, so a large
      // export could pass the default per-session request limit.
      _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
    }

    public override List<PayrollTextExportStructure> Handle(PayrollTextExportSaga saga)
    {
      // Wait for indexes to be up to date
      Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

      List<PayrollTextExportStructure> records = new List<PayrollTextExportStructure>();

      var requestedCompanyIds = saga.CompanyIds.ToList();
      List<Company> companies = Bus.Query<IEnumerable<Company>>(new CompanyAllByIdQuery { CompanyIds = requestedCompanyIds })
        .ToList();

      foreach (string companyId in requestedCompanyIds)
      {
        // First throws if a requested id has no matching company in the query result, which aborts
        // the whole export.
        string employerId = companies
          .First(x => x.Id == companyId)
          .EIN;

        // Caches EmployeeId to SSN and starts empty for each company, so each employee is loaded
        // at most once per company.
        var retrievedEmployeeIds = new Dictionary<string, string>();

        IRavenQueryable<Payroll> query = _session.Query<Payroll>("Payroll/Search");

        using (var stream = _session.Advanced.Stream(query.Where(x => x.CompanyId == companyId && x.PayDate >= saga.From && x.PayDate <= saga.To)))
        {
          while (stream.MoveNext())
          {
            if (!retrievedEmployeeIds.ContainsKey(stream.Current.Document.EmployeeId))
            {
              Employee payrollEmployee = _session.Load<Employee>(stream.Current.Document.EmployeeId);

              // An employee that fails to load is not cached, so each of their payrolls triggers
              // another Load and is left out of the export.
              if (payrollEmployee == null) continue;

              retrievedEmployeeIds.Add(stream.Current.Document.EmployeeId, payrollEmployee.SSN);
            }

            // Map the payroll record
            PayrollTextExportStructure forExport = Mapper.Map<Payroll, PayrollTextExportStructure>(stream.Current.Document);
            // Each section is mapped onto the same record in turn; where two sections map a member
            // of the same name, the later map can overwrite the earlier value.
            Mapper.Map(stream.Current.Document.Taxable, forExport);
            Mapper.Map(stream.Current.Document.NonTaxable, forExport);
            Mapper.Map(stream.Current.Document.Deductions, forExport);
            Mapper.Map(stream.Current.Document.Informational, forExport);

            forExport.EmployerId = employerId;
            forExport.SSN = retrievedEmployeeIds[stream.Current.Document.EmployeeId];

            records.Add(forExport);
          }
        }
      }

      return records;
    }
  }
}
