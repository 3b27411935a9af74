/*
 * Imports parsed payroll text rows into RavenDB, replacing stored payrolls that match on employee,
 * company and pay date. After an index wait, it pads SSN and EIN to nine digits and streams
 * companies and employees to build in-memory lookups of those named in the import. It then
 * converts each eligible row and queues deletion of its older payrolls, commits those deletions,
 * and bulk-inserts the new payrolls. A final index wait follows. A row in a locked quarter aborts
 * the import before anything is saved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using AutoMapper;
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;
using Raven.Client.Document;
using RalmeVia.Data;
using RalmeVia.Logging;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
	public class PayrollTextImportSaga : ISaga
	{
		public List<PayrollTextImportStructure> RawPayrolls { get; set; }
		public ILogger Logger { get; set; }
	}

	public class PayrollTextImportSagaHandler : SagaHandler<PayrollTextImportSaga>
	{
		/// <summary>
		/// Inclusive bounds for accepted pay dates; rows outside them are skipped silently rather
		/// than rejected.
		/// </summary>
		private static readonly DateTime minPayDateAllowed = new DateTime(2021, 7, 1);
		private static readonly DateTime maxPayDateAllowed = new DateTime(2022,12,31);
		private readonly IDocumentSession _session;

		public PayrollTextImportSagaHandler(IDocumentSession session)
		{
			// Handle issues one query per eligible row, so the per-session request limit is lifted
			// to let large imports finish.
			session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
			_session = session;
		}

		public override void Handle(PayrollTextImportSaga saga)
		{
			saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.Show);
			Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

			// pad zeroes to the left to all SSN and EmployerId (EIN) records so that they would contain 9-digits for comparison
			saga.RawPayrolls.ForEach(x =>
			{
				// Example: "12345" becomes "000012345"; values with nine or more characters stay
				// as they are.
				x.SSN = x.SSN.PadLeft(9, '0');
				x.EmployerId = x.EmployerId.PadLeft(9, '0');
			});

			var payrolls = new List<Payroll>();
			// SSN/EIN pairs from the import, duplicates kept; an employee counts as existing only
			// if its SSN appears with its own company's EIN.
			var employeesSSN = saga.RawPayrolls.Select(x => Tuple.Create(x.SSN, x.EmployerId)).ToList();
			var employerEins = saga.RawPayrolls.Select(x => x.EmployerId).ToList();
			var employees = new Dictionary<string, string>(); // key: SSN|EIN, value: ID
			var companies = new List<Company>();

			// get all companies
			saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingCompanies", HubType.Show);
			var queryCompanyEINs = _session.Query<Company>("Company/Search");
			using (var companyStreams = _session.Advanced.Stream(queryCompanyEINs))
			{
				while (companyStreams.MoveNext())
				{
					var matchCompany = companyStreams.Current.Document.EIN.In(employerEins);
					if (matchCompany)
					{
						companies.Add(companyStreams.Current.Document);
					}
				}
			}
			saga.Logger.Info(companies.Count + " companies found.");


			// get all employees
			saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingEmployees", HubType.Show);
			var queryEmployees = _session.Query<Employee>("Employee/Search");
			using (var employeeStreams = _session.Advanced.Stream(queryEmployees))
			{
				while (employeeStreams.MoveNext())
				{
					var employee = employeeStreams.Current.Document;
					// Employees of companies not found in the import are ignored before the SSN
					// check.
					var company = companies.FirstOrDefault(x => x.Id == employee.CompanyId);
					if (company == null) continue;
					var employeeSSN = employeesSSN.FirstOrDefault(x => x.Item1 == employee.SSN && x.Item2 == company.EIN);
					if (employeeSSN != null)
					{
						// Key example: "000012345|000067890"; the row loop below rebuilds the same
						// key from the padded row fields.
						employees[employeeSSN.Item1 + "|" + employeeSSN.Item2] = employee.Id;
					}
				}
			}
			saga.Logger.Info(employees.Count + " employees found.");

			// filter existing employees and companies that are not locked on raw payrolls, and remove existing payrolls for the same employee/paydate/company
			saga.Logger.Info("UI_DataMgmt_Import_Message_ValidatingPayrolls", HubType.Show);

			foreach (var rawPayroll in saga.RawPayrolls)
			{
				// Rows for unknown employees or companies are dropped without error.
				if (!employees.ContainsKey(rawPayroll.SSN + "|" + rawPayroll.EmployerId)) continue;
				var company = companies.FirstOrDefault(x => x.EIN == rawPayroll.EmployerId);
				if (company == null) continue;
				if (company.IsDateWithinLockedQuarter(rawPayroll.PayDate))
				{
					// Thrown before SaveChanges, so deletions queued for earlier rows are never
					// committed.
					throw new ImportingLockedQuarterException("UI_Import_Message_ImportingIntoLockedQuarter");
				}

				// Checked after the locked-quarter test, so a locked-quarter row aborts the import
				// even if its date is out of range.
				var IspayDateWithinRange = IsPayDateOnRange(rawPayroll.PayDate);

                if (!IspayDateWithinRange) continue;

				var converted = Mapper.Map<PayrollTextImportStructure, Payroll>(rawPayroll);
				converted.Taxable = Mapper.Map<PayrollTextImportStructure, PayrollTaxable>(rawPayroll);
				converted.NonTaxable = Mapper.Map<PayrollTextImportStructure, PayrollNonTaxable>(rawPayroll);
				converted.Deductions = Mapper.Map<PayrollTextImportStructure, PayrollDeductions>(rawPayroll);
				converted.Informational = Mapper.Map<PayrollTextImportStructure, PayrollInformational>(rawPayroll);
				converted.CompanyId = company.Id;
				converted.EmployeeId = employees[rawPayroll.SSN + "|" + rawPayroll.EmployerId];
				payrolls.Add(converted);
				// Stored payrolls for the same employee, pay date and company are marked for
				// deletion so the imported row replaces them.
				var existingPayrolls = _session.Query<Payroll>().Where(p => p.EmployeeId == converted.EmployeeId && p.PayDate == converted.PayDate && p.CompanyId == converted.CompanyId);
				if (existingPayrolls != null)
				{
					foreach (var existingPayroll in existingPayrolls)
					{
						_session.Delete<Payroll>(existingPayroll);
					}
				}
			}

			// Commits only the deletions; the new payrolls go through the bulk insert below,
			// outside this session.
			_session.SaveChanges();
			saga.Logger.Info("UI_DataMgmt_Import_Message_EligiblePayrollsFound", HubType.Show, payrolls.Count.ToString());

			// writing eligible payrolls to documentStore
			Thread.Sleep(3000); // wait for RavenDB to fire notifications and refresh client

			using (var bulk = _session.Advanced.DocumentStore.BulkInsert())
			{
				foreach (var payroll in payrolls)
				{
					bulk.Store(payroll);
				}
			}

			saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.Show);
			// Second index wait, so searches run right after the import include the new payrolls.
			Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
		}

		private bool IsPayDateOnRange(DateTime paydate)
        {
			// Round-tripping through a yyyy-MM-dd string drops the time of day, so a pay date late
			// on the last allowed day becomes midnight and still passes the upper bound.
			bool isValid = DateTime.TryParse(paydate.ToString("yyyy-MM-dd"), Config.EnglishCulture, DateTimeStyles.None, out DateTime dt);
			if (isValid && dt >= minPayDateAllowed && dt <= maxPayDateAllowed) return true;
			return false;

        }

	}
}
