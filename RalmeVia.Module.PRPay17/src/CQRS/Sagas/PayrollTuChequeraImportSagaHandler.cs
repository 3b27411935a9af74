/*
 * Imports TuChequera payroll rows for one company as Payroll documents and returns the SSNs that
 * matched none of its employees. Handle sets an allowed pay-date window from the application year,
 * pads SSNs and matches employees. It then lets CreatePayrolls filter and map the rows and
 * bulk-inserts them between two index waits. CreatePayrolls reads the window fields, so it works
 * only after Handle has set them.
 */
namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    using simplyCQRS;
    using simplyCQRS.Saga;
    using System;
    using System.Collections.Generic;

    using AutoMapper;
    using RalmeVia.Module.PRPay17.CQRS.Commands;
    using RalmeVia.Module.PRPay17.CQRS.Queries;
    using RalmeVia.Module.PRPay17.Data.Entities;
    using RalmeVia.Module.PRPay17.Data.FileStructure;
    using RalmeVia.Utils.Helpers;
    using Raven.Client;
    using System.Linq;
    using System.Threading;
    using Data.Indexes;
    using Raven.Abstractions.Data;

    using RalmeVia.Logging;
    using RalmeVia.Utils.Exceptions;
    using System.Globalization;

    internal class PayrollTuChequeraImportSagaHandler : SagaHandler<PayrollTuChequeraImportSaga, List<string>>
    {
        private readonly IDocumentSession _session;
        /// <summary>
        /// Inclusive pay-date window bounds. Both stay at DateTime.MinValue until Handle sets them.
        /// </summary>
        private DateTime minPayDateAllowed;
        private DateTime maxPayDateAllowed;

        public PayrollTuChequeraImportSagaHandler(IDocumentSession session)
        {
            // CreatePayrolls issues one Payroll/Search query per matched row, so the per-session
            // request cap is lifted for large imports.
            session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
            _session = session;
        }

        public override List<string> Handle(PayrollTuChequeraImportSaga saga)
        {
            //Wait for non stale indexes
            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.UI);
            // Lets the employee stream and the duplicate checks below see documents written just
            // before the import.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            //Get the current application
            var application = Bus.Query<Application>(new ApplicationQuery());
            var currentYear = int.Parse(application.Year);
            // For application year N the window runs from July 1 of N-1 through December 31 of N.
            this.minPayDateAllowed = new DateTime(currentYear - 1, 7, 1);
            this.maxPayDateAllowed = new DateTime(currentYear, 12, 31);

            //Ssn's doesn't have any leading zeros, pad them out
            saga.RawPayrolls.ForEach(x => x.SSN = x.SSN.PadLeft(9, '0'));

            //Importing data ssn's
            var importedEmployeeSsnsList = saga.RawPayrolls.Select(x => x.SSN).ToList();
            var payrollImportedTransactionIds = saga.RawPayrolls.Select(x => x.TuChequeraTransactionId).ToList();

            //Get the company
            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingCompanies", HubType.UI);
            var company = _session.Load<Company>(saga.CompanyId);

            //Check if any of the imported ssn's belong to an existing employee
            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingEmployees", HubType.UI);
            var employees = GetExistingEmployees(importedEmployeeSsnsList, company);
            saga.Logger.Info(employees.Count + " employees found.");

            //Creating payrolls for each employee
            saga.Logger.Info("UI_DataMgmt_Import_Message_ValidatingPayrolls", HubType.UI);
            var payrolls = CreatePayrolls(saga.RawPayrolls, employees, company, payrollImportedTransactionIds);
            
            saga.Logger.Info("UI_DataMgmt_Import_Message_EligiblePayrollsFound", HubType.UI, payrolls.Count.ToString());

            Thread.Sleep(3000);

            // Payrolls are written by a bulk insert on the document store, not through the
            // session.
            using (var bi = _session.Advanced.DocumentStore.BulkInsert())
            {
                foreach (var payroll in payrolls)
                {
                    bi.Store(payroll);
                }
            }

            //Wait for non stale indexes
            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.UI);
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            return GetSkippedEmployeeSSNs(importedEmployeeSsnsList, employees);
        }

        private List<string> GetSkippedEmployeeSSNs(List<string> importedEmployeeSSNs, Dictionary<string, string> existingEmployees)
        {
            // Except yields distinct values, so an unmatched SSN repeated in the import is
            // reported once.
            return importedEmployeeSSNs.Except(existingEmployees.Keys).ToList();
        }

        private Dictionary<string, string> GetExistingEmployees(List<string> importedEmployeeSSNs, Company company)
        {
            // Streams every Employee/Search document and filters in memory by SSN and company,
            // mapping SSN to employee id. When two such employees share an SSN, the last one
            // streamed wins.
            var query = _session.Query<Employee>("Employee/Search");

            var employees = new Dictionary<string, string>();
            using (var enumerator = _session.Advanced.Stream(query))
            {
                while (enumerator.MoveNext())
                {
                    var employee = enumerator.Current.Document;
                    if (importedEmployeeSSNs.Contains(employee.SSN) && company.Id == employee.CompanyId)
                    {
                        employees[employee.SSN] = employee.Id;
                    }
                }
            }

            return employees;
        }

        private List<Payroll> CreatePayrolls(List<PayrollTuChequeraImportStructure> rawPayrolls, Dictionary<string, string> employeeIds, Company company, List<string> transactionIds)
        {
            var payrolls = new List<Payroll>();

            foreach(var rawPayroll in rawPayrolls)
            {
                if(employeeIds.ContainsKey(rawPayroll.SSN))
                {
                    // One row in a locked quarter throws and ends the whole import. Nothing is
                    // stored before Handle's bulk insert, so no payroll from this run is saved.
                    if (company.IsDateWithinLockedQuarter(rawPayroll.PayDate))
                        throw new ImportingLockedQuarterException("UI_Import_Message_ImportingIntoLockedQuarter");

                    // Out-of-window rows are skipped and are not reported among the skipped SSNs.
                    if (!IsPayDateOnRange(rawPayroll.PayDate))
                        continue;

                    // A row counts as already imported when a stored payroll has the same
                    // transaction id, employee and company. Payrolls built earlier in this loop
                    // are not stored yet, so they are not part of this check.
                    var checkPayroll = _session
                        .Query<Payroll>("Payroll/Search")
                        .FirstOrDefault(x => x.TuChequeraTransactionId == rawPayroll.TuChequeraTransactionId && x.EmployeeId == employeeIds[rawPayroll.SSN] && x.CompanyId == company.Id);

                    if (checkPayroll != null) continue;

                    var payroll = Mapper.Map<PayrollTuChequeraImportStructure, Payroll>(rawPayroll);
                    payroll.Taxable = Mapper.Map<PayrollTuChequeraImportStructure, PayrollTaxable>(rawPayroll);
                    payroll.NonTaxable = Mapper.Map<PayrollTuChequeraImportStructure, PayrollNonTaxable>(rawPayroll);
                    payroll.Deductions = Mapper.Map<PayrollTuChequeraImportStructure, PayrollDeductions>(rawPayroll);
                    payroll.Informational = Mapper.Map<PayrollTuChequeraImportStructure, PayrollInformational>(rawPayroll);
                    
                    payroll.CompanyId = company.Id;
                    payroll.EmployeeId = employeeIds[rawPayroll.SSN];
                    payrolls.Add(payroll);
                }
            }

            return payrolls;
        }

        private bool IsPayDateOnRange(DateTime paydate){
            DateTime parsedPaydate;

            // Round-tripping through a yyyy-MM-dd string drops the time of day, so a pay date at
            // any hour of December 31 still passes the upper bound.
            return (DateTime.TryParse(paydate.ToString("yyyy-MM-dd"), Config.EnglishCulture, DateTimeStyles.None, out parsedPaydate) 
                && (parsedPaydate >= this.minPayDateAllowed && parsedPaydate <= this.maxPayDateAllowed));
        }
    }
}
