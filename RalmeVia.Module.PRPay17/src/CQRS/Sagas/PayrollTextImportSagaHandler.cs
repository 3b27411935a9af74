/*
 * Imports parsed payroll rows. It waits for the indexes, pads SSN and EIN to nine characters,
 * streams all companies to keep those whose EIN appears in the import, then streams all employees
 * to map each SSN|EIN pair to an employee id. A row becomes a Payroll when its employee is known,
 * its company is found and its pay date is in range. Existing payrolls with the same employee,
 * company and pay date are deleted and saved, the new ones are bulk-inserted, and then the indexes
 * are waited on again. A row in a locked quarter aborts the whole import.
 */
using RalmeVia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client.Document;
using Raven.Client.Linq;
using RalmeVia.Config;
using RalmeVia.Utils.Exceptions;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
	public class PayrollTextImportSagaHandler : SagaHandler<PayrollTextImportSaga>
	{
		/// <summary>
		/// These bounds are inclusive. Rows outside them are skipped quietly, not rejected.
		/// </summary>
		private static readonly DateTime minPayDateAllowed = new DateTime(2016, 7, 1);
		private static readonly DateTime maxPayDateAllowed = new DateTime(2017, 12, 31);

		private readonly Raven.Client.IDocumentSession _session;

        public PayrollTextImportSagaHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
            // The limit is raised because the loop below sends one duplicate query per accepted
            // row. RavenDB's default per-session request cap would stop a large import.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        
        public override void Handle(PayrollTextImportSaga saga)
        {
            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.Log);
            // Waiting first makes the streamed Company/Search and Employee/Search results below
            // include recent writes.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
            // Values are left-padded with '0' to nine characters, e.g. "12345678" becomes
            // "012345678", and longer values stay unchanged. A null SSN or EmployerId throws here.
            saga.RawPayrolls.ForEach(x => { x.SSN = x.SSN.PadLeft(9, '0'); x.EmployerId = x.EmployerId.PadLeft(9, '0'); });

            
            var payrolls = new List<Payroll>();

            // There is one pair per row, duplicates included. It is used only to check whether a
            // streamed employee is referenced by the import.
            var searchPairs = saga.RawPayrolls.Select(x => Tuple.Create(x.SSN, x.EmployerId)).ToList();
            var companiesEin = saga.RawPayrolls.Select(x => x.EmployerId).ToList();

            // The key is "SSN|EIN" and the value is the employee id, e.g. "000000001|000000002"
            // maps to the id of the employee with SSN 000000001 whose company has EIN 000000002.
            Dictionary<string, string> employees = new Dictionary<string, string>();
            var companies = new List<Company>();

            // preload all companies with specified ein
            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingCompanies", HubType.Log);

            var companiesQuery = _session.Query<Company>("Company/Search");
            // The whole index is streamed, which avoids the page limit, and each company is
            // filtered in memory against the imported EINs.
            using (var companyEnum = _session.Advanced.Stream(companiesQuery))
            {
                while (companyEnum.MoveNext())
                {
                    if(companyEnum.Current.Document.EIN.In(companiesEin))
                        companies.Add(companyEnum.Current.Document);
                }
            }

            saga.Logger.Info(companies.Count + " companies found.", HubType.Event);

            // preload all employees that fit our criteria
			saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingEmployees", HubType.Log);

            IRavenQueryable<Employee> employeesQuery = _session.Query<Employee>("Employee/Search");
            using (var employeeEnum = _session.Advanced.Stream(employeesQuery))
            {
                while (employeeEnum.MoveNext())
                {
                    var employee = employeeEnum.Current.Document;
                    
                    // An employee counts only if its company was preloaded, and only when its SSN
                    // pairs with that company's EIN, so the same SSN under another employer does
                    // not match.
                    var company = companies.FirstOrDefault(x => x.Id == employee.CompanyId);
                    if (company != null)
                    {
                        var searchPair = searchPairs.FirstOrDefault(x => x.Item1 == employee.SSN && x.Item2 == company.EIN);
                        if (searchPair != null)
                        {
                            // When several employees give the same key, the last one streamed
                            // wins.
                            employees[searchPair.Item1 + "|" + searchPair.Item2] = employee.Id;
                        }
                    }
                }
            }

            saga.Logger.Info(employees.Count + " employees found.", HubType.Event);

            // create payrolls
            saga.Logger.Info("UI_DataMgmt_Import_Message_ValidatingPayrolls", HubType.Log);
            foreach (var rawPayroll in saga.RawPayrolls)
            {
                // payroll matching: ssn / ein / paydate
                if (employees.ContainsKey(rawPayroll.SSN + "|" + rawPayroll.EmployerId))
                {
                    // The company is looked up by EIN; if several preloaded companies share it,
                    // the first one is used.
                    var company = companies.FirstOrDefault(x => x.EIN == rawPayroll.EmployerId);

                    if (company != null)
                    {
                        // This throws before SaveChanges, so deletions queued for earlier rows are
                        // never saved and nothing is inserted.
                        if (company.IsDateWithinLockedQuarter(rawPayroll.PayDate))
                        {
                            throw new ImportingLockedQuarterException("UI_Import_Message_ImportingIntoLockedQuarter");
                        }

                        if (IsPayDateOnRange(rawPayroll.PayDate))
                        {
                            // The raw row is mapped into the payroll and into each of its four
                            // sections through the AutoMapper maps configured elsewhere in the
                            // program.
                            var payroll = AutoMapper.Mapper.Map<Payroll>(rawPayroll);

                            payroll.Taxable = AutoMapper.Mapper.Map<PayrollTaxable>(rawPayroll);
                            payroll.NonTaxable = AutoMapper.Mapper.Map<PayrollNonTaxable>(rawPayroll);
                            payroll.Deductions = AutoMapper.Mapper.Map<PayrollDeductions>(rawPayroll);
                            payroll.Informational = AutoMapper.Mapper.Map<PayrollInformational>(rawPayroll);
                            payroll.CompanyId = company.Id;
                            payroll.EmployeeId = employees[rawPayroll.SSN + "|" + rawPayroll.EmployerId];

                            payrolls.Add(payroll);

                            // Existing payrolls for the same employee, pay date and company are
                            // deleted, so a re-import replaces them instead of duplicating them.
                            // The deletes are only queued in the session until SaveChanges.
                            var duplicatedPayrollsQuery = _session.Query<Payroll>().Where(p => p.EmployeeId == payroll.EmployeeId && p.PayDate == payroll.PayDate && p.CompanyId == payroll.CompanyId);
                            if (duplicatedPayrollsQuery != null)
                            {
                                foreach (Payroll duplicatedPayroll in duplicatedPayrollsQuery)
                                {
                                    _session.Delete<Payroll>(duplicatedPayroll);
                                }
                            }
                        }
                    }
                }
            }

            // The queued deletions are committed in one batch before the bulk insert, so replaced
            // payrolls are removed before the new ones are written.
            _session.SaveChanges();

            saga.Logger.Info("UI_DataMgmt_Import_Message_EligiblePayrollsFound", HubType.Log, payrolls.Count.ToString());

            System.Threading.Thread.Sleep(3000);
			// The bulk insert goes through the document store, outside this session's unit of
			// work, so these documents are written without SaveChanges.
			using (var bulkInsert = _session.Advanced.DocumentStore.BulkInsert())
			{
				foreach (var payroll in payrolls)
				{
					bulkInsert.Store(payroll);
				}
			}

            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.Log);
            // Waiting again lets queries that run after the import see the new payrolls in the
            // indexes.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
        }

		/// <summary>
		/// Formats the date as yyyy-MM-dd and parses it back in the English culture, which drops
		/// the time of day. For example, 2017-12-31 15:00 becomes 2017-12-31 00:00 and still passes
		/// the inclusive end bound.
		/// </summary>
		private bool IsPayDateOnRange(DateTime paydate)
		{
			DateTime paydateConvertedAsMonthDayYear;

			if (DateTime.TryParse(paydate.ToString("yyyy-MM-dd"), Config.EnglishCulture, System.Globalization.DateTimeStyles.None, out paydateConvertedAsMonthDayYear))
			{
				return paydateConvertedAsMonthDayYear >= minPayDateAllowed && paydateConvertedAsMonthDayYear <= maxPayDateAllowed;
			}

			return false;
		}
    }
}
