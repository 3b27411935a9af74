/*
 * Loads five dBase tables from one folder and turns their rows into company, employee, payroll and
 * contractor records, which are sent as bulk commands on the bus. The constructor checks that all
 * five files exist and reads them in parallel into the shared ImportData. Validate records which
 * company EINs already exist in the store. Import must come after the constructor: it clears child
 * data of existing companies, then converts companies, employees, payrolls and contractors in that
 * order, because each later step finds its company by EIN in the list ConvertCompanies builds.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using System.Threading.Tasks;
using RalmeVia.Config;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils.Dbase;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using Raven.Client;
using simplyCQRS;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;

namespace RalmeVia.Module.PRPay22.Import
{
	/// <summary>
	/// Reads the whole folder in the constructor, so one instance holds one import; Validate and
	/// Import both work on that loaded data.
	/// </summary>
	public class DbfImporter : Importer
	{
		/// <summary>
		/// Folder that the five table paths are built from; the separator is a literal backslash,
		/// so "C:\data" gives "C:\data\companies.dbf", and a trailing backslash in the folder is
		/// doubled.
		/// </summary>
		private readonly string _dbfPath;
		/// <summary>
		/// Gets every progress message, including the ones the readers raise while loading.
		/// </summary>
		private readonly ILogger _logger;

		/// <summary>
		/// Full paths of the five source tables, set once in the constructor after an existence
		/// check.
		/// </summary>
		private readonly string _companyDbf;
		private readonly string _compDetailsDbf;
		private readonly string _employeeDbf;
		private readonly string _payrollDbf;
		private readonly string _contractorDbf;

		/// <summary>
		/// Filled by the constructor tasks; Validate adds the existing-company list, and the
		/// Convert methods read rows from it.
		/// </summary>
		private ImportData _importData;
		// ReSharper disable once InconsistentNaming
		private List<Company> _companies = new List<Company>();

		/// <summary>
		/// Fails fast: the first missing table throws before any file is read, so a partly loaded
		/// instance is never returned.
		/// </summary>
		public DbfImporter(IDocumentSession session, string dbfPath, ILogger logger)
			: base(session)
		{
			_dbfPath = dbfPath;
			_logger = logger;

			// The five checks run in a fixed order, so the error always names the first missing
			// file in that order.
			_companyDbf = string.Format("{0}\\companies.dbf", _dbfPath);
			if (!File.Exists(_companyDbf))
			{
				throw new Exception(string.Format("File not found ({0})", _companyDbf));
			}

			_compDetailsDbf = string.Format("{0}\\comp_details.dbf", _dbfPath);
			if (!File.Exists(_compDetailsDbf))
			{
				throw new Exception(string.Format("File not found ({0})", _compDetailsDbf));
			}

			_employeeDbf = string.Format("{0}\\employee.dbf", _dbfPath);
			if (!File.Exists(_employeeDbf))
			{
				throw new Exception(string.Format("File not found ({0})", _employeeDbf));
			}

			_payrollDbf = string.Format("{0}\\payroll.dbf", _dbfPath);
			if (!File.Exists(_payrollDbf))
			{
				throw new Exception(string.Format("File not found ({0})", _payrollDbf));
			}

			_contractorDbf = string.Format("{0}\\contractor.dbf", _dbfPath);
			if (!File.Exists(_contractorDbf))
			{
				throw new Exception(string.Format("File not found ({0})", _contractorDbf));
			}

			// Created before the tasks start, since each task writes one of its members.
			_importData = new ImportData();

			// The tasks are created unstarted; each one loads one table and assigns it to a
			// different ImportData member, so no two tasks write the same member.
			var actions = new List<Task>
			                  	{
			                  		new Task(() =>
			                  			{
			                  				// Company rows go into Companies.Reader, because
			                  				// Companies also carries the Existings list that
			                  				// Validate fills; the other four tables are stored as
			                  				// plain readers.
			                  				_importData.Companies.Reader =
			                  					new DbfReader(_companyDbf,
			                  				              new DbfReader.MessageEventHandler(reader_OnMessage));
			                  			}),
			                  		new Task(() =>
			                  			{
			                  				_importData.CompanyDetails =
			                  					new DbfReader(_compDetailsDbf,
			                  				              new DbfReader.MessageEventHandler(reader_OnMessage));
			                  			}),
			                  		
			                  		new Task(() =>
			                  			{
			                  				_importData.Employees =
			                  					new DbfReader(_employeeDbf,
			                  				              new DbfReader.MessageEventHandler(reader_OnMessage));
			                  			}),
			                  		new Task(() =>
			                  			{
			                  				_importData.Payrolls =
			                  					new DbfReader(_payrollDbf,
			                  				              new DbfReader.MessageEventHandler(reader_OnMessage));
			                  			}),
			                  		new Task(() =>
			                  			{
			                  				_importData.Contractors =
			                  					new DbfReader(_contractorDbf,
			                  				              new DbfReader.MessageEventHandler(reader_OnMessage));
			                  			}),
			                  	};

			// ReSharper disable once ImplicitlyCapturedClosure
			Parallel.ForEach(actions, t => { t.Start(); });

			// Each task was started by the Parallel.ForEach above; without that call, WaitAll
			// would wait forever on unstarted tasks. If any reader throws, WaitAll rethrows it
			// wrapped in an AggregateException.
			Task.WaitAll(actions.ToArray());
		}

		/// <summary>
		/// Can run on the task threads during loading, so messages from different tables may
		/// interleave in the log.
		/// </summary>
		private void reader_OnMessage(object sender, MessageEventHandlerArgs args)
		{
			_logger.Info(args.Message);
		}

		/// <summary>
		/// Only companies are checked; the table data itself is returned unchanged, with
		/// Companies.Existings filled in.
		/// </summary>
		public ImportData Validate()
		{
			ValidateCompanies();

			return _importData;
		}

	    public void ValidateCompanies()
		{
			_logger.Info("UI_DataMgmt_Import_Message_ValidatingCompanies");

			// One EIN per company row, in file order, duplicates included.
			var einFromData = GetEINFromData(_importData.Companies.Reader);
			// The list overload does the store lookups; only its Existings list is kept here.
			var companiesResult = ValidateCompanies(einFromData);

		    _importData.Companies.Existings = companiesResult.Existings;
		}

		private static List<string> GetEINFromData(DbfReader r)
		{
			// Reads the raw EID field of each row through Fields, not GetValue as the Convert
			// methods do.
			return r.Data.Select(d => d.Fields["EID"].ToString()).ToList();
		}

		/// <summary>
		/// Arguments: importContractorAsCompany forces every contractor to the company type, and
		/// skipExistingCompanies leaves companies already in the store, and all their rows,
		/// untouched.
		/// </summary>
		public void Import(bool importContractorAsCompany, bool skipExistingCompanies)
		{
			_logger.Info("UI_DataMgmt_Import_Message_Importing");

			// EINs are taken again from the rows, not from the Existings list that Validate built,
			// so Import does not need Validate to run first.
			var eins = _importData.Companies.Reader.Data.Select(d => d.Fields["EID"].ToString()).ToList();
			var exisitingCompanies = new List<Company>();
			foreach (var ein in eins)
			{
				// Each lookup waits for non-stale index results, for up to five minutes per EIN,
				// so a long company file can make this loop slow.
				var company = Bus.Query<Company>(new CompanyByEinQuery
					                                 {
						                                 Ein = ein,
						                                 WaitForNonStaleResults = true,
						                                 WaitTimeout = TimeSpan.FromMinutes(5)
					                                 });
				// A null result means the EIN is new; ConvertCompanies will create a fresh Company
				// for it.
				if (company != null)
				{
					// An EIN listed twice in the file is added twice and has its deletes sent
					// twice.
					exisitingCompanies.Add(company);

					// When existing companies are re-imported, their payrolls, employees and
					// contractors are deleted first, so the bulk inserts below replace them
					// instead of adding duplicates.
					if (!skipExistingCompanies)
					{
						_logger.Info("UI_DataMgmt_Import_Message_DeletingPayrolls", HubType.Import, new[] { ein });
						Bus.Send(new CompanyDeleteAllPayrollsCommand {Company = company});

                        _logger.Info("UI_DataMgmt_Import_Message_DeletingEmployees", HubType.Import, new[] { ein });
                        Bus.Send(new CompanyDeleteAllEmployeesCommand { Company = company });

                        _logger.Info("UI_DataMgmt_Import_Message_DeletingContractors", HubType.Import, new[] { ein });
                        Bus.Send(new CompanyDeleteAllContractorsCommand { Company = company });
					}
				}
			}

			// Order matters: ConvertCompanies sets the company list that GetCompany searches, and
			// ConvertPayrolls matches rows against employees queried from the store, so employees
			// are sent before payrolls.
			ConvertCompanies(exisitingCompanies, skipExistingCompanies);
			ConvertEmployees();
			ConvertPayrolls();
			ConvertContractors(importContractorAsCompany);

			_logger.Info("UI_DataMgmt_Import_Message_UpdatingIndexes");
			// Blocks until the document store indexes catch up, so queries run after the import
			// see the new documents.
			Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = Session.Advanced.DocumentStore });
		}

	    /// <summary>
	    /// Builds one Contractor for each row whose EID matches an imported company and sends them
	    /// all in one bulk command; rows for unknown or skipped companies are dropped without a log
	    /// entry.
	    /// </summary>
	    private void ConvertContractors(bool importAsCompany)
		{
			var reader = _importData.Contractors;
			_logger.Info("Processing {0} contractors.", HubType.Import, new[] { reader.Data.Count.ToString() });
			var command = new ContractorBulkInsertCommand();
			// Pairs of normalized SSN and EIN already added in this run.
			var newImported = new List<Tuple<string, string>>();

			foreach (var d in reader.Data)
			{
				// Unlike companies and employees, contractors are keyed by a normalized SSN, shown
				// below.
				var ein = d.GetValue("EID");
				var company = GetCompany(ein);
				if (company != null)
				{
					// Avoid duplicates with same SSN/EIN in Import
					var ssn = d.GetValue("SS").Length < 9 ? d.GetValue("SS").PadLeft(9, '0') : d.GetValue("SS").Substring(0, 9);
					// The SSN was forced to nine characters: "1234567" becomes "001234567" and
					// "1234567890" becomes "123456789". A row whose normalized SSN and EIN match
					// an earlier row is skipped, so the first one wins.
					if (newImported.Exists(x => x.Item1 == ssn && x.Item2 == ein))
						continue;

					// Special rule: if the SSN starts with 66, import as company
					var forceImport = d.GetValue("SS").StartsWith("66") | importAsCompany;
                    // Only index 0 and 1 of each split result are used: first and middle name
                    // here, and both last names on the next line.
                    var firstName = NameSplitter.SplitName(d.GetValue("FirstName"));
                    var completeNames = NameSplitter.SplitLastNames(d.GetValue("Name"));
				    // ContractorTypeId starts as Company when the raw SS, not the padded one,
				    // starts with "66" or importAsCompany is set; the single | gives the same
				    // result as || for booleans. Zip drops hyphens, so "00901-1234" becomes
				    // "009011234".
				    var contractor = new Contractor
				             {
                                 CompanyId = company.Id,
				                 SSN = ssn,
				                 PostalAddress =
				                 	new Address
				                 		{
						                    Street = d.GetValue("Address"),
						                    Urbanization = d.GetValue("Address2"),
						                    City = d.GetValue("City"),
                                            State = d.GetValue("State"),
                                            Zip = d.GetValue("Zip").Replace("-", string.Empty)
										},
                                        FirstName = firstName[0],
                                        MiddleName = firstName[1],
                                        LastName = completeNames[0],
                                        SecondLastName = completeNames[1],
                                        CompanyName = d.GetValue("Name"),
                                        Phone = GetValidPhone(d.GetValue("Phone")),
                                        WithholdingPercentage =  d.GetDecimalValue("WithholdingPct"),
                                        BankAccountNo = d.GetValue("AccountNo"),
                                        ContractorTypeId = forceImport? ContractorType.Company : ContractorType.Individual,
								    };

                    // Recorded before the optional overrides, so the duplicate check uses the
                    // values built above.
                    newImported.Add(new Tuple<string, string>(ssn, ein));

                    
                    // Both fields must be non-null for the override to run; when it does, it
                    // replaces the type chosen above, even for a "66" SSN.
                    if (d.GetValue("Individual") != null && d.GetValue("C2_FName") != null)
                    {                        
                        // Only the exact text "True" counts as individual; any other value,
                        // including "true" or empty, makes the contractor a company.
                        if (d.GetValue("Individual") == "True")
                        {
                            contractor.ContractorTypeId = ContractorType.Individual;
                            var c2 = NameSplitter.SplitLastNames(d.GetValue("C2_FLName"));
                            // Example: C2_FLName "Rivera Soto" with a blank C2_MLName splits into
                            // "Rivera" and "Soto"; if C2_MLName has a value, or the split gives a
                            // single part, both fields are copied as they are.
                            if (c2.Length > 1 && string.IsNullOrWhiteSpace(d.GetValue("C2_MLName")))
                            {
                                contractor.LastName = c2[0];
                                contractor.SecondLastName = c2[1];
                            }
                            else
                            {
                                contractor.LastName = d.GetValue("C2_FLName");
                                contractor.SecondLastName = d.GetValue("C2_MLName");
                            }
                            // The C2 first and middle names replace the ones split from FirstName.
                            contractor.FirstName = d.GetValue("C2_FName");
                            contractor.MiddleName = d.GetValue("C2_MName");
                        }
                        else
                        {
                            contractor.ContractorTypeId = ContractorType.Company;
                        }
                    }

					command.Contractors.Add(contractor);
				}
			}

			// Sent even when no row matched, in which case the command holds no contractors.
			Bus.Send(command);
		}

		/// <summary>
		/// Collects the stored employees for every distinct raw SS in the payroll table, from all
		/// companies.
		/// </summary>
		private IEnumerable<Employee> GetEmployeeFromPayroll()
		{
			// SSNs are not padded here, matching how ConvertEmployees stores them. Each batch from
			// Split(1000) becomes one query, which keeps every query's SSN list bounded.
			var splittedSsns = _importData.Payrolls.Data.Select(d => d.GetValue("SS")).Distinct().ToList().Split(1000);
			var result = new List<Employee>();

			foreach (var ssns in splittedSsns)
			{
				// Waits for non-stale results so employees inserted just before by
				// ConvertEmployees can be found.
				result.AddRange(
					Bus.Query<List<Employee>>(
						new EmployeeAllFromSSNQuery
						{
							SSNs = ssns,
							WaitForNonStaleResults = true
						}));
			}

			return result;
		}

		private void ConvertPayrolls()
		{
			// Rows are matched to companies by EID and to employees by raw SS.
			var reader = _importData.Payrolls;

			// IRS allows fiscal years, so it could be different for every business, but is the same for all inside Treasury,
			// using the parameter for now, could be set by import form.
			
			var dateStartDate = new DateTime(ModuleConfig.GetModuleConfig(GetType().Assembly).SuiteYear - 1, 7, 1);

			// Payroll rows dated before July 1 of the year before SuiteYear are dropped; with
			// SuiteYear 2017 the cut-off is 2016-07-01.
			_logger.Info("UI_DataMgmt_Import_Message_ProcessingPayrolls", HubType.Import, new[] { _importData.Payrolls.Data.Count.ToString() });

			var command = new PayrollBulkInsertCommand();
			// Loaded once; each row then searches this in-memory list.
			var ssnEmployeeList = GetEmployeeFromPayroll();
			// Employee ids may repeat here, one per qualifying row; duplicates are removed after
			// the insert.
			var isHardshipEligible = new List<string>();

			foreach (var d in reader.Data)
			{
				var ssn = d.GetValue("SS");
				var company = GetCompany(d.GetValue("EID"));

				if (company != null)
				{
					// Both SSN and company must match, so a person employed by two companies gets
					// each payroll under the right employee record.
					var employee = ssnEmployeeList.FirstOrDefault(c => c.SSN == ssn && c.CompanyId == company.Id);

					if (employee != null)
					{
					    var payDate = d.GetDateTimeValue("Paydate");
					    if (payDate < dateStartDate)
					    {
                            continue;
					    }

						// The check ignores case, so "e" or "AE" also mark the employee.
						if (d.Fields["exemptsalariescodes"] != null && d.Fields["exemptsalariescodes"].ToString().ToUpper().Contains("E"))
						{
							isHardshipEligible.Add(employee.Id);
						}

						// Each Other field is a sum of five custom columns, plus OtherDeds for
						// deductions. Law324 comes from the Salaries column.
						var payroll = new Payroll
						              	{
						              		CompanyId = company.Id,
						              		EmployeeId = employee.Id,
						              		PayDate = payDate,
						              		Deductions =
						              			new PayrollDeductions
						              				{
						              					Chauffeur = d.GetDecimalValue("Chauffeur"),
						              					Other = d.GetDecimalValue("OtherDeds") +
						              					        d.GetDecimalValue("Custded1Amt") +
						              					        d.GetDecimalValue("Custded2Amt") +
						              					        d.GetDecimalValue("Custded3Amt") +
						              					        d.GetDecimalValue("Custded4Amt") +
						              					        d.GetDecimalValue("Custded5Amt"),
						              					TotalWeeks = d.GetIntegerValue("Weeks"),
						              					Withholding = d.GetDecimalValue("Withholding"),
						              					SocialSecurity = d.GetDecimalValue("SocialSecurity"),
						              					Medicare = d.GetDecimalValue("Medicare"),
						              					Disability = d.GetDecimalValue("Disability"),
						              					FICA = d.GetDecimalValue("FICA"),
                                                        MedicarePlus = d.GetDecimalValue("medicarePlus")
                                                    },
						              		Informational =
						              			new PayrollInformational
						              				{
						              					CODA401K = d.GetDecimalValue("CODA"),
						              					Law324 = d.GetDecimalValue("Salaries")
						              				},
						              		NonTaxable =
						              			new PayrollNonTaxable
						              				{
						              					N401Income = d.GetDecimalValue("401K"),
						              					OtherRetirement = d.GetDecimalValue("OtherRet"),
						              					Cafeteria = d.GetDecimalValue("Cafeteria"),
						              					Reimbursement = d.GetDecimalValue("Reimburse"),
						              					HealthPlan = d.GetDecimalValue("HealthCoverage"),
						              					CharityContribution = d.GetDecimalValue("CharitableCont"),
						              					SavingProgram = d.GetDecimalValue("MoneyProgram"),
						              					Other = d.GetDecimalValue("CustNotaxAmt1") +
						              					        d.GetDecimalValue("CustNotaxAmt2") +
						              					        d.GetDecimalValue("CustNotaxAmt3") +
						              					        d.GetDecimalValue("CustNotaxAmt4") +
						              					        d.GetDecimalValue("CustNotaxAmt5")
						              				},
                                                    ReferenceNo = d.GetValue("RefNo"),
						              		Taxable =
						              			new PayrollTaxable
						              				{
						              					Allowances = d.GetDecimalValue("Allowances"),
						              					Commissions = d.GetDecimalValue("Commissions"),
						              					Tips = d.GetDecimalValue("Tips"),
						              					Wages = d.GetDecimalValue("Wages"),
						              					Other = d.GetDecimalValue("Custinc1Amt") +
						              					        d.GetDecimalValue("Custinc2Amt") +
						              					        d.GetDecimalValue("Custinc3Amt") +
						              					        d.GetDecimalValue("Custinc4Amt") +
						              					        d.GetDecimalValue("Custinc5Amt")
						              				}
						              	};

						// A row whose amounts all sum to zero and that has zero weeks carries no
						// data and is not inserted; a row with weeks but no amounts is kept.
						if (payroll.SumAllAmounts() == decimal.Zero && payroll.Deductions.TotalWeeks == 0)
						{
						    continue;
						}

                        command.Payrolls.Add(payroll);
					}
				}
			}

			// Payrolls go out in a single bulk command before the exempt-code update.
			Bus.Send(command);

			// Runs only when at least one included row had the "E" code.
			if (isHardshipEligible.Count > 0)
			{
				// Distinct keeps one entry per employee, however many payroll rows were marked.
				var hardship = isHardshipEligible.Distinct().ToList();
				var hardshipFiltered = new List<string>();

				// Validate Birth Dates
				// Has to be <= 26 YO
				hardship.ForEach(id =>
					{
						// Every id came from ssnEmployeeList, so the lookup finds the employee.
						var hardshipEmployee = ssnEmployeeList.FirstOrDefault(x => x.Id == id);
						// Age is counted from year 2017 by birth year alone: born 1991 gives 26
						// and is kept, born 1990 gives 27 and is dropped. Employees with no birth
						// date are left out.
						if (hardshipEmployee.BirthDate != null && (2017 - hardshipEmployee.BirthDate.Value.Year <= 26))
						{
							hardshipFiltered.Add(id);
						}
					});

				// Sent whenever a row was marked, even if the age filter left the list empty.
				Bus.Send(new EmployeeMassSetExemptSalaryCodeCommand
					{
						EmployeeIds = hardshipFiltered,
						ExemptSalaryCode = "E"
					});
			}
		}

		/// <summary>
		/// Linear search over the companies sent by ConvertCompanies. Returns null for an EIN
		/// missing from the company table, and for companies skipped there, so their child rows are
		/// skipped too.
		/// </summary>
		private Company GetCompany(string ein)
		{
			return _companies.FirstOrDefault(c => c.EIN == ein);
		}

		/// <summary>
		/// Builds one Employee for each row whose EID matches an imported company and sends them
		/// all in one bulk command.
		/// </summary>
		private void ConvertEmployees()
		{
			var reader = _importData.Employees;

			_logger.Info("UI_DataMgmt_Import_Message_ProcessingEmployees", HubType.Import, new[] { _importData.Employees.Data.Count.ToString() });

			var command = new EmployeeBulkInsertCommand();
			foreach (var d in reader.Data)
			{
                // Rows whose company is unknown or skipped are dropped without a log entry.
                var company = GetCompany(d.GetValue("EID"));
				if (company != null)
				{
				    var firstName = NameSplitter.SplitName(d.GetValue("FirstName"));
				    var lastName = NameSplitter.SplitLastNames(d.GetValue("LastName"));
					// Both addresses come from the same columns, and Street is "Address Address2"
					// joined by a space, so an empty Address2 leaves a trailing space. SSN is
					// stored as read, without padding.
					var employee = new Employee
					               	{
					               		CompanyId = company.Id,
                                        EIN = company.EIN,
					               		SSN = d.GetValue("SS"),
					               		EmployeeNo = d.GetValue("EmployeeNo"),
					               		FirstName = firstName[0],
					               		MiddleName = firstName[1],
                                        LastName = lastName[0],
                                        SecondLastName = lastName[1],
					               		CategoryCFSEId = d.GetNullableIntegerValue("WC_Category"),
					               		BirthDate = d.GetNullableDateTimeValue("DOB"),
					               		PostalAddress =
					               			new Address
					               				{
					               					Street = string.Format("{0} {1}", d.GetValue("Address"), d.GetValue("Address2")),
					               					City = d.GetValue("City"),
					               					State = d.GetValue("State"),
					               					Zip = d.GetValue("Zip").Replace("-", string.Empty)
					               				},
					               		IsInactive = d.GetBooleanValue("Inactive"),
					               		Chauffeur =
					               			new EmployeeChauffeur
						               				{
						               					LicenseNo = d.GetValue("License"),
						               					LicensePlate = d.GetValue("LicensePlate"),
						               					Marbete = d.GetValue("Marbete"),
						               					PaidSticker = d.GetNullableDateTimeValue("MarbeteDate")
						               				},
						               	Location = d.GetValue("Location"),
						               	PhysicalAddress =
						               		new Address
						               			{
						               				Street = string.Format("{0} {1}", d.GetValue("Address"), d.GetValue("Address2")),
						               				City = d.GetValue("City"),
						               				State = d.GetValue("State"),
						               				Zip = d.GetValue("Zip").Replace("-", string.Empty)
						               			},
						               	W2PR =
						               		new EmployeeW2PR
						               			{
						               				HasPartialWages = d.GetBooleanValue("PartialWages"),
						               				StartedPension = d.GetNullableDateTimeValue("pensiondate"),
						               				PensionAmount = d.GetDecimalValue("PriorYearsRetirement"),
						               			}
                                    };

                    // The five special-type flags; IsRegular depends only on none of them being
                    // set.
                    var sp = new[]
				                 	{
				                 		d.GetBooleanValue("Agricultural"),
				                 		d.GetBooleanValue("HouseholdEmp"),
				                 		d.GetBooleanValue("profholdemp"),
				                 		d.GetBooleanValue("ChauffeursInsurance"),
				                 		d.GetBooleanValue("ChauffeursSelf")
				                 	};

                    // Either chauffeur flag makes the employee a chauffeur.
                    employee.IsChauffeur = d.GetBooleanValue("ChauffeursInsurance") || d.GetBooleanValue("ChauffeursSelf");
                    employee.IsAgricultural = d.GetBooleanValue("Agricultural");
                    employee.IsHousehold = d.GetBooleanValue("HouseholdEmp");
                    employee.IsShareholder = d.GetBooleanValue("profholdemp");

					if (!sp.Where(e => e == true).Any())
                        employee.IsRegular = true;

					if (employee.IsChauffeur)
					{
						// ChauffeursSelf takes priority: TypeId is 2 when it is set, even if
						// ChauffeursInsurance is also set, and 1 for insurance only.
						employee.Chauffeur.TypeId = d.GetBooleanValue("ChauffeursSelf") ? 2 : 1;
					}

					command.Employees.Add(employee);
				}
			}

			Bus.Send(command);
		}

		/// <summary>
		/// Updates the store document for an existing EIN, or fills a new Company, then sends all
		/// of them in one bulk command that may update documents.
		/// </summary>
		private void ConvertCompanies(List<Company> existingCompanies, bool skipExistingCompanies)
		{
			var reader = _importData.Companies.Reader;
			var command = new CompanyBulkInsertCommand{AllowDocumentUpdates = true};

			foreach (var d in reader.Data)
			{
				var ein = d.GetValue("EID");
                // Reuses the stored company so fields not set below, such as its Id and contacts,
                // are kept.
                var existingCompany = existingCompanies.FirstOrDefault(x => x.EIN == ein) ?? new Company();

				// A fresh Company has no Id, so only companies found in the store are skipped.
				if (skipExistingCompanies && !string.IsNullOrEmpty(existingCompany.Id))
				{
					_logger.Info("UI_DataMgmt_Import_Message_SkippingExistingCompany", HubType.Import, new[] { ein });
					continue;
				}

                // Picks the detail row with the highest YEAR for this EIN; YEAR is compared as
                // text, so this only works for values of equal length. When no detail row exists
                // the rates below default to 0.00 and the text fields to null.
                var companyDetail = _importData.CompanyDetails.Data
                    .Where(cd => cd.GetValue("EID") == ein)
                    .OrderByDescending(cd => cd.GetValue("YEAR"))
                    .Take(1).FirstOrDefault();

			    var compType = d.GetValue("CompType");
				// Takes the first EntityType name that starts with CompType; an empty CompType
				// matches the first name, and no match gives a null EntityTypeId.
				var entityType = Enum.GetNames(typeof(EntityType)).FirstOrDefault(c => c.StartsWith(compType));
			    // Lowercased, so "Public" and "PUBLIC" both map; any other value leaves the payer
			    // kind null.
			    var typeOfCompany = d.GetValue("TypeOfCompany").ToLower();
                int? kindOfPayer = null;
                switch (typeOfCompany)
                {
                    case "individ": kindOfPayer = 1; break;
                    case "public": kindOfPayer = 4; break;
                    case "private": kindOfPayer = 3; break;
                    case "partner": kindOfPayer = 2; break;
                }

				// These fields are overwritten on existing companies, including with empty values
				// from the file.
				existingCompany.CommercialName = d.GetValue("CommercialName");
				existingCompany.EIN = ein;
				existingCompany.Email = d.GetValue("email");
				// The matched name is parsed back into its enum value.
				existingCompany.EntityTypeId = entityType == null? (int?) null : (int) Enum.Parse(typeof (EntityType), entityType);
                // The postal address keeps Address2 as Urbanization, unlike the employee address,
                // which appends it to Street.
                existingCompany.PostalAddress = new Address
                {
                    Street = d.GetValue("Address"),
                    Urbanization = d.GetValue("Address2"),
                    City = d.GetValue("city"),
                    State = d.GetValue("state"),
                    Zip = d.GetValue("zip").Replace("-", string.Empty)
                };
                // Hyphens are removed from both zips, as in the other Convert methods.
                existingCompany.PhysicalAddress = new Address
                {
                    Street = d.GetValue("PhysAddress"),
                    City = d.GetValue("PhysCity"),
                    State = d.GetValue("PhysState"),
                    Zip = d.GetValue("PhysZip").Replace("-", string.Empty)
                };
				existingCompany.MunicipalCodeId = d.GetNullableIntegerValue("muni_code");
				existingCompany.Name = d.GetValue("Company");
				existingCompany.Phone = GetValidPhone(d.GetValue("phone"));
				// Every imported company is set active, including one that was inactive in the
				// store.
				existingCompany.IsInactive = false;
                existingCompany.NAICSCodeId = d.GetNullableIntegerValue("NAICS");
                existingCompany.IndustrialCodeId = d.GetNullableIntegerValue("IndustrialCode");
				existingCompany.Web = d.GetValue("WebPage");

                // The deposit period text must be exactly "Monthly" (2) or "Semiweekly" (1);
                // anything else gives null. This whole block replaces any quarterly data already
                // stored.
                existingCompany.QuarterlyInformation = new QuarterlyInformation
                {
                    IRSDepartment = new QuarterIRSDepartment
                    {
                        TypeOfDepositorId = d.GetValue("DepositPeriod") == "Monthly" ? 2 : (d.GetValue("DepositPeriod") == "Semiweekly" ? 1 : (int?)null),
                        IsFinalReturn = d.GetBooleanValue("Final941PR"),
                        FinalDepositDate = d.GetNullableDateTimeValue("FinalDepositDate"),
                        HasFiledForm8655 = d.GetBooleanValue("form8655"),
                        IsSeasonal = d.GetBooleanValue("Seasonal"),
                    },
                    PRTreasuryDepartment = new QuarterPRTreasuryDepartment
                    {
                        TypeOfDepositorId = d.GetValue("DepositPeriod499") == "Monthly" ? 2 : (d.GetValue("DepositPeriod499") == "Semiweekly" ? 1 : (int?)null),
                        CompanyTypeId = kindOfPayer
                    },
                    PRLaborDepartment = new QuarterPRLaborDepartment
                    {
                        AgricultureUnemploymentDisability = new QuarterAgricultureUnemploymentDisability
                        {
                            SpecialAssessmentPercentage = companyDetail == null ? 0.00m : companyDetail.GetDecimalValue("AgSAPercent"),
                            UnemploymentPercentage = companyDetail == null ? 0.00m : companyDetail.GetDecimalValue("AgUnemploymentPercent"),
                            AccountNo = d.GetValue("EmployerAcctNoAg"),
                        },
                        ChauffeurInsurance = new QuarterChauffeurInsurance
                        {
                            AccountNo = d.GetValue("SecondAcctNo"),
                            ReferenceNo = d.GetValue("Chauffeurrefno"),
                        },
                        RegularUnemploymentDisability = new QuarterRegularUnemploymentDisability
                        {
                            InsurancePolicyNo = companyDetail == null ? null : companyDetail.GetValue("DisPolicyNumber"),
                            AccountNo = d.GetValue("EmployerAcctNo"),
                            DisabilityPercentage = companyDetail == null ? 0.00m : companyDetail.GetDecimalValue("LocalDisabilityPercent"),
                            SpecialAssessmentPercentage = companyDetail == null ? 0.00m : companyDetail.GetDecimalValue("LocalSAPercent"),
                            UnemploymentPercentage = companyDetail == null ? 0.00m : companyDetail.GetDecimalValue("LocalUnemploymentPercentage"),
                            HasPrivateDisabilityPlan = companyDetail != null && companyDetail.GetBooleanValue("PrivatePlan")
                        }
                    }
                };

                // W2EmpCode maps M or R to 1, A to 2, F to 3, H to 4, Q to 6, and any other code
                // to null; the raw code is kept in EmploymentCode too.
                existingCompany.AnnualInformation = new AnnualInformation
                {
                    ChristmasBonus = new ChristmasBonus
                    {
                        BonusPct = d.GetDecimalValue("Bonuspct"),
                        BonusWithPct = d.GetDecimalValue("BonusWithPct"),
                        Include700 = d.GetBooleanValue("Include700")
                    },
                    IRSDepartment = new AnnualIRSDepartment
                    {
                        AuthorizedThirdParty = new AuthorizedThirdParty
                        {
                            Discuss = d.GetBooleanValue("Discuss"),
                            Name = d.GetValue("Dis_name"),
                            Phone = GetValidPhone(d.GetValue("Dis_phone")),
                            PIN = d.GetValue("Dis_PIN"),
                        },
                        OtherEINUsed = d.GetValue("OtherEID"),
                        KindOfPayerId = d.GetValue("W2EmpCode") == "M" || d.GetValue("W2EmpCode") == "R" ? 1 :
                            (d.GetValue("W2EmpCode") == "A" ? 2 :
                            (d.GetValue("W2EmpCode") == "F" ? 3 :
                            (d.GetValue("W2EmpCode") == "H" ? 4 :
                            (d.GetValue("W2EmpCode") == "Q" ? 6 : (int?)null)))),
                        EmploymentCode = d.GetValue("W2EmpCode"),
                    },
                    W2AccessCode = companyDetail == null ? null : companyDetail.GetValue("AccessCode"),
                    PRTreasuryDepartment = new AnnualPRTreasuryDepartment
                    {
                        FirstDateOfOperations = d.GetNullableDateTimeValue("FirstDateOfOp"),
                        LastDateOfOperations = d.GetNullableDateTimeValue("LastDateOfOps"),
                    }
                };

			    // Contacts are added only to companies that have none, so re-importing a company
			    // whose contacts are already stored does not duplicate them.
			    if (existingCompany.Contacts.Count == 0)
			    {
                    if (!string.IsNullOrEmpty(d.GetValue("Contactfname")))
                    {
                        // CompleteName below swaps null parts for empty strings, so the result can
                        // hold double spaces: "Ana", null, "Rivera", null gives "Ana  Rivera ".
                        var tmpName = NameSplitter.SplitName(d.GetValue("Contactfname"));
                        var tmpLastName = NameSplitter.SplitLastNames(d.GetValue("contactlName"));

                        existingCompany.Contacts.Add(new CompanyContact
					                                     {
                                                             Id = Guid.NewGuid().ToString(),
						                                     FirstName = tmpName[0],
						                                     MiddleName = tmpName[1],
						                                     LastName = tmpLastName[0],
						                                     SecondLastName = tmpLastName[1],
						                                     MainPhone = GetValidPhone(d.GetValue("phone")),
                                                             Fax = GetValidPhone(d.GetValue("fax")),
                                                             CompleteName = string.Join(" ", tmpName[0], tmpName[1] ?? string.Empty, tmpLastName[0], tmpLastName[1] ?? string.Empty)
					                                     });
                    }

				    // The signer is added even when the contact above was also added, giving up to
				    // two contacts.
				    if (!string.IsNullOrEmpty(d.GetValue("Sign_name")))
				    {
				        // This splitter returns four parts: first, middle, last and second last
				        // name.
				        var tmpName = NameSplitter.SplitCompleteName(d.GetValue("Sign_name"));
				        existingCompany.Contacts.Add(new CompanyContact
				                                         {
                                                             Id = Guid.NewGuid().ToString(),
				                                         	FirstName = tmpName[0],
															MiddleName = tmpName[1],
															LastName = tmpName[2],
															SecondLastName = tmpName[3],
				                                         	MainPhone = GetValidPhone(d.GetValue("phone")),
				                                         	CompleteName = d.GetValue("Sign_name"),
				                                         	Title = d.GetValue("Sign_title"),
				                                         	IsIRSAuthorizedSigner = true,
                                                            IRSPIN = d.GetValue("Sign_PIN"),
				                                         });
				    }
			    }

				// Skipped companies never reach the command.
				command.Companies.Add(existingCompany);
			}

			// One command carries every company; the deletes sent in Import come before it.
			Bus.Send(command);

			// Later Convert steps read only this list, so they only see companies handled in this
			// run.
			_companies = command.Companies.ToList();
		}

		/// <summary>
		/// Keeps only the digits and returns them when there are exactly ten: "(787) 555-1234"
		/// gives "7875551234", while "1-787-555-1234" has eleven digits and gives an empty string.
		/// </summary>
		private string GetValidPhone(string phone)
		{
			// Null and empty input both return an empty string, never null.
			if (string.IsNullOrEmpty(phone))
				return string.Empty;

			var nonDigits = new System.Text.RegularExpressions.Regex(@"\D");
			var res = nonDigits.Replace(phone, string.Empty);

			// Any count other than ten, including zero, yields an empty string.
			return res.Length != 10 ? string.Empty : res;
		}
	}
}
