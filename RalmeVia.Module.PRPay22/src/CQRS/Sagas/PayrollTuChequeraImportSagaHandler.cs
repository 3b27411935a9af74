using System;
using AutoMapper;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using RalmeVia.Utils.Exceptions;
using Raven.Client;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
  /// <summary>
  /// Imports raw payroll rows for one company and returns the SSNs that matched no employee of that
  /// company.
  /// </summary>
  internal class PayrollTuChequeraImportSagaHandler : SagaHandler<PayrollTuChequeraImportSaga, List<string>>
  {
    private readonly IDocumentSession _session;

    private DateTime minPayDateAllowed;
    private DateTime maxPayDateAllowed;

    public PayrollTuChequeraImportSagaHandler(IDocumentSession session)
    {
      _session = session;
      // CreatePayrolls runs one query per raw row, so the per-session request limit is lifted.
      _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
    }

    public override List<string> Handle(PayrollTuChequeraImportSaga saga)
    {
      saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.Message, null);
      Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

      // Getting the year from the Application
      int applicationYear = Int32.Parse(Bus.Query<Application>(new ApplicationQuery()).Year);

      // Getting the pay date range allowed
      minPayDateAllowed = new DateTime(applicationYear - 1, 7, 1);
      // With an application year of 2021, for example, the allowed range is 2020-07-01 through
      // 2021-12-31.
      maxPayDateAllowed = new DateTime(applicationYear, 12, 31);

      /* TuChequera SSNs may be shorter than nine digits because zero values are cut from the left side of the
       * string. We need to pad-left the SSN with leading zero values to match the underlying
       * database value.
      */
      saga.RawPayrolls.ForEach(x => x.SSN = x.SSN.PadLeft(9, '0'));

      /* Pulling the SSNs from the raw data for referencing. */
      List<string> importedEmployeeSSNs =
        saga.RawPayrolls
          .Select(x => x.SSN)
          .ToList();

      /*
       * Pulling the transactions IDs from the raw data for referencing. This allow us to skip
       * previously imported payrolls.
      */
      var transactionIds = saga.RawPayrolls
        .Select(x => x.TuChequeraTransactionId)
        .ToList();

      /* Loading the entities that where provided with this import. */
      saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingCompanies", HubType.Message, null);

      // Load company
      Company company = _session.Load<Company>(saga.CompanyId);

      saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingEmployees", HubType.Message, null);
      var existingEmployeeIds = GetExistingEmployees(importedEmployeeSSNs, company);

      saga.Logger.Info(existingEmployeeIds.Count + " employees found.", HubType.None, null);

      /* Finally, we're going to map the raw data into the real classes we are going to persist
       * later. Duplicated Payroll records are skipped from being persisted.
      */
      saga.Logger.Info("UI_DataMgmt_Import_Message_ValidatingPayrolls", HubType.Message, null);
      // Throws before anything is stored if any matched row falls in a locked quarter, so a failed
      // import writes nothing.
      var payrolls = CreatePayrolls(saga.RawPayrolls, existingEmployeeIds, company, transactionIds);

      saga.Logger.Info("UI_DataMgmt_Import_Message_EligiblePayrollsFound", HubType.Message, new[] { payrolls.Count.ToString() });

      System.Threading.Thread.Sleep(3000);
      // Batch inserting into RavenDb
      using (var bulkInsert = _session.Advanced.DocumentStore.BulkInsert())
      {
        // Bulk insert writes straight to the store, bypassing the session, so no SaveChanges is
        // needed.
        payrolls.ForEach(x => bulkInsert.Store(x));
      }

      saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.Message, null);
      // Waits again so later queries see the newly inserted payrolls.
      Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

      // We need to know the skipped ids in case we need them for some kind of reference.
      return GetSkippedEmployeeSSNs(importedEmployeeSSNs, existingEmployeeIds);
    }

    /// <summary>
    /// Duplicate SSNs in the raw data stay duplicated in the result, since Except only removes the
    /// matched ones.
    /// </summary>
    private List<string> GetSkippedEmployeeSSNs(List<string> importedEmployeeSSNs, Dictionary<string, string> existingEmployees)
    {
      return importedEmployeeSSNs
        .Except(existingEmployees.Keys)
        .ToList();
    }

    /// <summary>
    /// Maps SSN to employee id for the company's employees whose SSN is in the import. Every
    /// employee document is streamed and filtered in memory.
    /// </summary>
    private Dictionary<string, string> GetExistingEmployees(List<string> importedEmployeeSSNs, Company company)
    {
      IRavenQueryable<Employee> query = _session.Query<Employee>("Employee/Search");

      var existingEmployees = new Dictionary<string, string>();

      using (var stream = _session.Advanced.Stream(query))
      {
        while (stream.MoveNext())
        {
          Employee employee = stream.Current.Document;

          if (importedEmployeeSSNs.Contains(employee.SSN) && company.Id == employee.CompanyId)
          {
            // If two employees of the company share an SSN, the last one streamed wins.
            existingEmployees[employee.SSN] = employee.Id;
          }
        }
      }

      return existingEmployees;
    }

    private List<Payroll> CreatePayrolls(List<PayrollTuChequeraImportStructure> rawPayrolls, Dictionary<string, string> employeeIds, Company company, List<string> transactionIds)
    {
      List<Payroll> ret = new List<Payroll>();

      foreach (PayrollTuChequeraImportStructure rawPayroll in rawPayrolls)
      {
        // Rows whose SSN matched no employee of the company are dropped here and reported later as
        // skipped.
        if (employeeIds.ContainsKey(rawPayroll.SSN))
        {
          // Only interested of payrolls on quarters that are not locked
          if (company.IsDateWithinLockedQuarter(rawPayroll.PayDate))
          {
            // The locked-quarter check runs before the range check, so even an out-of-range date
            // in a locked quarter aborts the whole import.
            throw new ImportingLockedQuarterException("UI_Import_Message_ImportingIntoLockedQuarter");
          }

          // Payrolls with pay dates out of the allowed range should not be processed
          if (!IsPayDateOnRange(rawPayroll.PayDate))
          {
            continue;
          }

          // The duplicate check queries the database only, so two rows with the same transaction
          // id within one file are both imported.
          var existingPayroll = _session.Query<Payroll>("Payroll/Search")
              .FirstOrDefault(x => x.TuChequeraTransactionId == rawPayroll.TuChequeraTransactionId && x.EmployeeId == employeeIds[rawPayroll.SSN] && x.CompanyId == company.Id);

          // Payroll already imported
          if (existingPayroll != null)
          {
            continue;
          }

          // This payroll does not cause a unique constraint violation in the database, therefore, it could be imported
          Payroll payroll = Mapper.Map<PayrollTuChequeraImportStructure, Payroll>(rawPayroll);

          // Mapping taxable
          payroll.Taxable = Mapper.Map<PayrollTuChequeraImportStructure, PayrollTaxable>(rawPayroll);

          // Mapping Non-taxable
          payroll.NonTaxable = Mapper.Map<PayrollTuChequeraImportStructure, PayrollNonTaxable>(rawPayroll);

          // Mapping Deductions
          payroll.Deductions = Mapper.Map<PayrollTuChequeraImportStructure, PayrollDeductions>(rawPayroll);

          // Mapping Informational
          payroll.Informational = Mapper.Map<PayrollTuChequeraImportStructure, PayrollInformational>(rawPayroll);

          // Setting the company id
          payroll.CompanyId = company.Id;

          // Setting the employee id
          payroll.EmployeeId = employeeIds[rawPayroll.SSN];

          // Adding the payroll to the list
          ret.Add(payroll);
        }
      }

      return ret;
    }

    private bool IsPayDateOnRange(DateTime paydate)
    {
      // Parsing and formatting paydate to invariant culture
      DateTime date;
      // The time of day is dropped, so any time on 2021-12-31 still counts as within the range.
      var convertible = DateTime.TryParse(paydate.ToString("yyyy-MM-dd"), Config.EnglishCulture, DateTimeStyles.None, out date);
      return convertible && date >= minPayDateAllowed && date <= maxPayDateAllowed;
    }
  }
}
