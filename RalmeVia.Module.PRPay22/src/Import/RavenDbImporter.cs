/*
 * Restores payroll data from a RavenDB JSON backup string into the current store. The constructor
 * scans the backup four times in parallel and keeps the Companies, Employees, Payrolls and
 * Contractors documents in an ImportRavenData object. ValidateCompanies, reached through Validate,
 * must run before Import, because it fills the EIN list that Import walks. Import looks up each
 * backed-up company by EIN and can send delete commands for that company's payrolls, employees and
 * contractors. It then converts companies, employees, payrolls and contractors in that order, with
 * each step reading the company or employee list left by the step before, and finally waits for
 * indexes to catch up.
 */
using Raven.Imports.Newtonsoft.Json;
using RalmeVia.Config;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using Raven.Json.Linq;
using simplyCQRS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace RalmeVia.Module.PRPay22.Import
{    
    public class RavenDbImporter : Importer
    {
        /// <summary>
        /// Signature of the message callback handed to RavenFileReader; reader_OnMessage matches
        /// it.
        /// </summary>
        public delegate void MessageEventHandler(object sender, RalmeVia.Utils.Dbase.MessageEventHandlerArgs args);

        public Raven.Abstractions.Data.RavenConnectionStringOptions ConnectionStringOptions { get; private set; }
        /// <summary>
        /// Filled by the constructor with the filtered arrays; ValidateCompanies adds
        /// Companies.Existings, and Validate returns this same instance.
        /// </summary>
        private ImportRavenData _importData;
        /// <summary>
        /// Set by ConvertCompanies and searched by getCompany, so EIN lookups find nothing before
        /// that step runs.
        /// </summary>
        private List<Company> _companies = new List<Company>();
        /// <summary>
        /// Set by ConvertEmployees to the employees it sent for insert; ConvertPayrolls matches
        /// payroll employees against it by SSN and EIN.
        /// </summary>
        private List<Employee> _employees = new List<Employee>();
		/// <summary>
		/// EINs of the backed-up companies, kept in backup order with duplicates; null until
		/// ValidateCompanies runs, and Import iterates it.
		/// </summary>
		private List<string> _eids;
		private readonly ILogger _logger;

		public RavenDbImporter(IDocumentSession session, string backup, ILogger logger) : base(session)
		{
			_logger = logger;
			_importData = new ImportRavenData();
						
			// The tasks are created cold, so nothing runs until Start; each one parses the whole
			// backup string on its own and writes a different property of _importData.
			List<Task> tasks = new List<Task>() {
				new Task(()=>{_importData.Companies.Data = RavenFileReader(backup, "Companies", reader_OnMessage);}),
				new Task(()=>{_importData.Employees = RavenFileReader(backup, "Employees", reader_OnMessage);}),
				new Task(()=>{_importData.Payrolls = RavenFileReader(backup, "Payrolls", reader_OnMessage);}),
				new Task(()=>{_importData.Contractors = RavenFileReader(backup, "Contractors", reader_OnMessage);})
			};

			Parallel.ForEach(tasks, t => {
				t.Start();
			});

			// Blocks the constructor until all four arrays are set; an exception in any reader
			// comes out of the constructor wrapped in an AggregateException.
			Task.WaitAll(tasks.ToArray());
		}		 

		public RavenJArray RavenFileReader(string backup, string ravenEntity, MessageEventHandler onMessage)
        {
			//*********************************
			//Get the attachment as a dynamic object
			JavaScriptSerializer serializer = new JavaScriptSerializer() {MaxJsonLength = Int32.MaxValue};
			// MaxJsonLength is raised to Int32.MaxValue so a large backup is not rejected by the
			// serializer's default length limit.
			var dynamicAttachment = serializer.DeserializeObject(backup);
            //This might show in json that the object is a Dictionary, thats fine. You can safely cast as a Dictionary<string,object> /IDictionary<string,object>
            //or, you could also use serializer.Deserialize<Dictionary<string,object>>(json) to get a better casted object

            //*********************************
            //Convert the dynamic object to RavenJObject which gives you the ability to work
            //easier with RavenDB objects
            RavenJObject ravenObject = RavenJObject.FromObject(dynamicAttachment);
			// The backup must have a top-level "Docs" collection whose entries each carry an
			// "@metadata" object.
			RavenJToken docs = ravenObject["Docs"];
			RavenJArray arrEntity = new RavenJArray();

			//Get all
			if (String.IsNullOrEmpty(ravenEntity))
			{
				// With no entity name, the whole Docs token becomes the single element of the
				// result; for example, three documents give an array of length one holding an
				// array of three.
				arrEntity.Add(docs);
				return arrEntity;
			}

			foreach (RavenJToken t in docs.Values())
			{
				RavenJObject meta = t.Value<RavenJObject>("@metadata");
				// Documents without Raven-Entity-Name get an empty name and never match; the match
				// below is an exact, case-sensitive string comparison.
				string entityName = meta["Raven-Entity-Name"] != null ? meta["Raven-Entity-Name"].ToString() : string.Empty;
				if (!String.IsNullOrEmpty(entityName))
				{
					if (entityName == ravenEntity)
					{
						arrEntity.Add(t);
					}
				}
			}
						
			// Both return paths give a new array, never null, so callers' null checks do not catch
			// an empty match.
			return arrEntity;
        }		

		private void reader_OnMessage(object sender, RalmeVia.Utils.Dbase.MessageEventHandlerArgs args)
		{
			_logger.Info(args.Message, HubType.Import, null);
		}

		/// <summary>
		/// The logger parameter shadows the field, and ValidateCompanies logs through the passed
		/// one.
		/// </summary>
		public ImportRavenData Validate(string backup, ILogger _logger)
		{
			//Validate Companies
			ValidateCompanies(backup, _logger);

            return _importData;
		}

		/// <summary>
		/// Reads the backup string again instead of reusing _importData.Companies.Data; the filter
		/// gives the same company documents.
		/// </summary>
		public void ValidateCompanies(string backup, ILogger _logger)
		{
			_logger.Info("UI_DataMgmt_Import_Message_ValidatingCompanies", HubType.Import, null);
			
			//Backup
			RavenJArray arrCompanies = RavenFileReader(backup, "Companies", reader_OnMessage);

			List<Company> backedUpCompanies = new List<Company>();

			if (arrCompanies != null)
			{
				backedUpCompanies = JsonConvert.DeserializeObject<List<Company>>(arrCompanies.ToString());
			}

			_eids = backedUpCompanies.Select(d => d.EIN).ToList();

			//Validate Existings
			ExistingCompanies existingCompanies = ValidateCompanies(_eids);

			_importData.Companies.Existings = existingCompanies.Existings;
		}

		/// <summary>
		/// Queries the store in batches built by Split(100) and keeps only the EIN and Name of each
		/// company found.
		/// </summary>
		public ExistingCompanies ValidateCompanies(List<string> eins)
		{
			ExistingCompanies existingCompanies = new ExistingCompanies();

			List<List<string>> partEins = eins.Split(100);

			foreach (var ein in partEins)
			{
				// Waiting for non-stale results lets companies written just before this call show
				// up.
				CompanyAllFromEINQuery q = new CompanyAllFromEINQuery()
				{
					EINs = ein,
					WaitForNonStaleResults = true
				};

				var existing = Bus.Query<List<Company>>(q);

				existingCompanies.Existings.AddRange(
					existing.Select(x =>
						new ImportValidateCompany()
						{
							EIN = x.EIN,
							Name = x.Name
						}
					)
				);
			}

			return existingCompanies;
		}

		/// <summary>
		/// With skipExistingCompanies false, the payrolls, employees and contractors of each
		/// company that already exists are deleted before the backup data is inserted.
		/// </summary>
		public void Import(bool skipExistingCompanies)
		{
			//Delete data if skipExistingCompanies == false			
			_logger.Info("UI_DataMgmt_Import_Message_Importing", HubType.Import, null);
			// Collects the stored Company documents whose EIN appears in the backup;
			// ConvertCompanies uses them in place of the backup copies.
			List<Company> callEins = new List<Company>();
			foreach (string ein in _eids)
			{
				// One query per EIN, each willing to wait up to five minutes for non-stale
				// indexes.
				CompanyByEinQuery q = new CompanyByEinQuery()
				{
					Ein = ein,
					WaitForNonStaleResults = true,
					WaitTimeout = TimeSpan.FromMinutes(5)
				};

				var company = Bus.Query<Company>(q);

				if (company != null)
				{
					callEins.Add(company);
					if (!skipExistingCompanies)
					{
						_logger.Info("UI_DataMgmt_Import_Message_DeletingPayrolls", HubType.Import, new[]{ein});
						CompanyDeleteAllPayrollsCommand payrolls = new CompanyDeleteAllPayrollsCommand() {Company = company};
						Bus.Send(payrolls);

						_logger.Info("UI_DataMgmt_Import_Message_DeletingEmployees", HubType.Import, new[] { ein });
						CompanyDeleteAllEmployeesCommand employees = new CompanyDeleteAllEmployeesCommand() {Company = company};
						Bus.Send(employees);

						_logger.Info("UI_DataMgmt_Import_Message_DeletingContractors", HubType.Import, new[] { ein });
						CompanyDeleteAllContractorsCommand contractors = new CompanyDeleteAllContractorsCommand() { Company = company };
						Bus.Send(contractors);
					}
				}
			}

			// Order matters: ConvertCompanies sets _companies for every later getCompany call, and
			// ConvertEmployees sets _employees before ConvertPayrolls reads it.
			ConvertCompanies(callEins, skipExistingCompanies);
			ConvertEmployees();
			ConvertPayrolls();
			ConvertContractors();

			_logger.Info("UI_DataMgmt_Import_Message_UpdatingIndexes", HubType.Import, null);
			// Runs after all bulk inserts so the import ends with the store's indexes caught up.
			var saga = new WaitForNonStaleIndexesSaga()
			{
				DocumentStore = Session.Advanced.DocumentStore
			};
			Bus.Execute(saga);
		}

		private void ConvertContractors()
		{
			var contractors = _importData.Contractors;

			List<Contractor> backedUpContractors = new List<Contractor>();
			if (contractors != null)
			{
				backedUpContractors = JsonConvert.DeserializeObject<List<Contractor>>(contractors.ToString());
			}

			// Existing contractors are matched by SSN alone, so a contractor stored under any
			// company is skipped for every EIN.
			var existingContractors = getExistingContractors();

			List<Company> companiesBackedUp = getCompaniesBackedUp();

            _logger.Info("Processing {0} contractors.", HubType.Import, new[] { backedUpContractors.Count.ToString() });
			        
            ContractorBulkInsertCommand cbic = new ContractorBulkInsertCommand();

			// The join uses the backup's own company Ids taken from metadata, because
			// contractor.CompanyId points at them; contractors whose company is missing from the
			// backup drop out, and each SSN and EIN pair is left once.
			var contractorsWithEins = (from contractor in backedUpContractors
									  join comp in companiesBackedUp on contractor.CompanyId equals comp.Id
									  group contractor by new {SSN = contractor.SSN, EIN = comp.EIN}
										  into g
									  select new
									  {
										  SSN = g.Key.SSN,
										  EIN = g.Key.EIN
									  }).Distinct().ToList();

			foreach (var ids in contractorsWithEins)
			{
				Contractor existingContractor = existingContractors.FirstOrDefault(c => c.SSN == ids.SSN);
				if (existingContractor == null)
				{
					//Find company
					Company comp = getCompany(ids.EIN);

					if (comp != null)
					{
						//Get any contractor, it is a copy of data. 
						Contractor contractor = backedUpContractors.FirstOrDefault(c => c.SSN == ids.SSN);

						// The new document gets the target company's Id instead of the backup's
						// CompanyId.
						Contractor newContractor = new Contractor()
						{
							CompanyId = comp.Id,
							SSN = contractor.SSN,
							PostalAddress = contractor.PostalAddress,
							FirstName = contractor.FirstName,
							MiddleName = contractor.MiddleName,
							LastName = contractor.LastName,
							SecondLastName = contractor.SecondLastName,
							CompanyName = contractor.CompanyName,
							Phone = contractor.Phone,
							WithholdingPercentage = contractor.WithholdingPercentage,
							BankAccountNo = contractor.BankAccountNo,
							ContractorTypeId = contractor.ContractorTypeId
                        };

						cbic.Contractors.Add(newContractor);
					}					
				}
			}
				
			// Sent even when no contractor was added.
			Bus.Send(cbic);
		}

		private void ConvertPayrolls()
		{
			// Cutoff is July 1 of the year before SuiteYear; for suite year Y, only payrolls paid
			// on or after July 1 of Y−1 are kept.
			DateTime minYear = new DateTime(ModuleConfig.GetModuleConfig(GetType().Assembly).SuiteYear - 1, 07, 01);

			List<Payroll> sqlPayrolls = new List<Payroll>();

			//Backup
			var payrolls = _importData.Payrolls;
			if (payrolls != null)
			{
				sqlPayrolls = JsonConvert.DeserializeObject<List<Payroll>>(payrolls.ToString());
			}

			_logger.Info("UI_DataMgmt_Import_Message_ProcessingPayrolls", HubType.Import, new[] { sqlPayrolls.Count.ToString() });

			PayrollBulkInsertCommand pic = new PayrollBulkInsertCommand();

			//Get employees from payrolls and find any other employees about these payrolls that were existing before the backup.
			var backedUpEmployees = getEmployeesBackedUp();
			
			// Employees already in the store with an SSN that appears on a backed-up payroll; they
			// take priority over newly inserted ones below.
			var emps = getEmployeesFromPayroll();

			foreach (Payroll pr in sqlPayrolls)
			{
				// Matches through the backup document Id that getEmployeesBackedUp copied from
				// "@metadata".
				Employee emp = backedUpEmployees.FirstOrDefault(x => x.Id == pr.EmployeeId);

				// A payroll whose employee Id is not among the backed-up employees is skipped.
				if (emp == null) continue;
				Company comp = getCompany(emp.EIN);

				if (comp != null)
				{
					//Use the found company
					Employee employee = _employees.FirstOrDefault(c => c.SSN == emp.SSN && c.EIN == emp.EIN);
						
					//Add employee from another table.
					Employee employeeFromPayroll = emps.FirstOrDefault(c => c.SSN == emp.SSN && c.EIN == emp.EIN);

					if (employee != null || employeeFromPayroll != null)
					{
						// If the new employee is not null, use it to override the other employee. Because it is from a different payroll.
						if (employeeFromPayroll != null)
						{
							// The stored employee's Id wins, so the payroll links to the stored
							// record whenever both exist.
							employee = employeeFromPayroll;
						}

						DateTime payDate = pr.PayDate;

						if (payDate < minYear) continue;

						Payroll newPayroll = new Payroll()
						{
							CompanyId = comp.Id,
							EmployeeId = employee.Id,
							PayDate = payDate,
							Deductions = pr.Deductions,
							Informational = pr.Informational,
							NonTaxable = pr.NonTaxable,
							ReferenceNo = pr.ReferenceNo,
							Taxable = pr.Taxable
						};

						// Payrolls whose amounts sum to zero and which have zero deduction weeks
						// are dropped.
						if (newPayroll.SumAllAmounts() != 0 || newPayroll.Deductions.TotalWeeks != 0)
						{
							pic.Payrolls.Add(newPayroll);
						}
					}
				}
			}

			Bus.Send(pic);
		}
				
		/// <summary>
		/// Each backed-up employee whose EIN resolves to a company is inserted under that company's
		/// Id, unless an employee with the same SSN and EIN is already in the store.
		/// </summary>
		private void ConvertEmployees()
		{
			List<Employee> sqlEmployees = new List<Employee>();

			//Backup
			var employees = _importData.Employees;
			if (employees != null)
			{
				sqlEmployees = JsonConvert.DeserializeObject<List<Employee>>(employees.ToString());
			}

			//Payroll has details and info about the employee. We need to get that as complete as we can to store it in the employee.
			//We readd the employee with new info and mantain old data.						
			_logger.Info("UI_DataMgmt_Import_Message_ProcessingEmployees", HubType.Import, new[] { sqlEmployees.Count.ToString() });

			EmployeeBulkInsertCommand eic = new EmployeeBulkInsertCommand();
			var emps = getEmployeesFromPayroll();

			foreach (Employee employee in sqlEmployees)
			{
				Company comp = getCompany(employee.EIN);

				if (comp != null)
				{
					var employeeFromPayroll = emps.FirstOrDefault(e => e.EIN == employee.EIN && e.SSN == employee.SSN);
					if (employeeFromPayroll == null)
					{
						// Changes the deserialized backup object in place, so the inserted
						// employee keeps all other backup fields.
						employee.CompanyId = comp.Id;
						eic.Employees.Add(employee);
					}
				}
			}

			Bus.Send(eic);

			_employees = eic.Employees.ToList();
		}
		
		/// <summary>
		/// A stored company with the same EIN replaces the backup copy, keeping the stored Id;
		/// AllowDocumentUpdates lets the bulk insert overwrite such documents.
		/// </summary>
		private void ConvertCompanies(List<Company> existingCompanies, bool skipExistingCompanies)
		{
			//Backup
			RavenJArray arrCompanies = _importData.Companies.Data;

			List<Company> backedUpCompanies = new List<Company>();
		    if (arrCompanies != null)
		    {
		        backedUpCompanies = JsonConvert.DeserializeObject<List<Company>>(arrCompanies.ToString());
		    }

		    CompanyBulkInsertCommand cbic = new CompanyBulkInsertCommand {AllowDocumentUpdates = true};

			foreach (Company com in backedUpCompanies)
			{
				Company o = existingCompanies.FirstOrDefault(x => x.EIN == com.EIN);
				if (o == null)
				{
					o = com;
				}

				// In skip mode a company with a non-empty Id is left out, and that test applies to
				// backup-only companies as well.
				if (skipExistingCompanies && !String.IsNullOrEmpty(o.Id))
				{
					_logger.Info("UI_DataMgmt_Import_Message_SkippingExistingCompany", HubType.Import, new[] {com.EIN});
				}
				else
				{
					cbic.Companies.Add(o);
				}
			}

			Bus.Send(cbic);

			// If nothing was inserted, for example when skip mode drops all three of three
			// companies, the stored companies are used so later EIN lookups still resolve.
			_companies = cbic.Companies.ToList();
			if (_companies.Count == 0)
			{
				_companies = existingCompanies;
			}
		}

		private Company getCompany(string ein)
		{
			// First company with that EIN in _companies, or null when none matches.
			return _companies.FirstOrDefault(c => c.EIN == ein);
		}

		private List<Employee> getEmployeesBackedUp()
		{
			List<Employee> backedUpEmployees = new List<Employee>();

			//Backup
			var employees = _importData.Employees;
			if (employees != null)
			{
				foreach (RavenJToken t in employees)
				{
					Employee emp = JsonConvert.DeserializeObject<Employee>(t.ToString());
					// The Id is overwritten with the document key from "@metadata" so it lines up
					// with the EmployeeId and CompanyId references inside the backup.
					var id = t.Value<RavenJObject>("@metadata")["@id"];
					emp.Id = id.ToString();
					backedUpEmployees.Add(emp);
				}
			}

			return backedUpEmployees;
		}

		private List<Company> getCompaniesBackedUp()
		{
			List<Company> backedUpCompanies = new List<Company>();

			//Backup
			var companies = _importData.Companies.Data;
			if (companies != null)
			{
				foreach (RavenJToken t in companies)
				{
					Company comp = JsonConvert.DeserializeObject<Company>(t.ToString());
					var id = t.Value<RavenJObject>("@metadata")["@id"];
					comp.Id = id.ToString();
					backedUpCompanies.Add(comp);
				}
			}

			return backedUpCompanies;
		}

        /// <summary>
        /// Deserializes the backup and queries the store on every call; when ConvertPayrolls calls
        /// it, the results can include employees ConvertEmployees has just inserted.
        /// </summary>
        private IEnumerable<Employee> getEmployeesFromPayroll()
        {            
	        var backedUpEmployees = getEmployeesBackedUp();

	        List<Payroll> sqlPayrolls = new List<Payroll>();
			//Backup
			var payrolls = _importData.Payrolls;
			if (payrolls != null)
			{
				sqlPayrolls = JsonConvert.DeserializeObject<List<Payroll>>(payrolls.ToString());
			}

			// Keeps employees with at least one payroll under the same CompanyId, leaving distinct
			// SSNs that are then queried in batches built by Split(1000).
			var query = from payroll in sqlPayrolls
						join emp in backedUpEmployees on payroll.EmployeeId equals emp.Id
						where payroll.CompanyId == emp.CompanyId
						group emp by new { SSN = emp.SSN }
							into g
						select new { SSN = g.Key.SSN };

	        var items = query.Select(x => x.SSN).Distinct().ToList();

	        List<List<string>> parts = items.Split(1000);

	        List<Employee> fromPayroll = new List<Employee>();

	        foreach (var part in parts)
	        {
				EmployeeAllFromSSNQuery q = new EmployeeAllFromSSNQuery()
				{
					SSNs = part,
					WaitForNonStaleResults = true
				};

		        fromPayroll.AddRange(Bus.Query<List<Employee>>(q));
	        }

	        return fromPayroll;
        }

		/// <summary>
		/// Sends a single query holding every distinct backed-up contractor SSN, with no batching,
		/// and returns the matching contractors already in the store.
		/// </summary>
		private IEnumerable<Contractor> getExistingContractors()
		{
			List<Contractor> backedUpContractors = new List<Contractor>();

			//Backup
			var contractors = _importData.Contractors;
			if (contractors != null)
			{
				backedUpContractors = JsonConvert.DeserializeObject<List<Contractor>>(contractors.ToString());
			}

			List<string> ssns = backedUpContractors.Select(x => x.SSN).Distinct().ToList();

			List<Contractor> existing = new List<Contractor>();

			ContractorsAllBySSNListQuery query = new ContractorsAllBySSNListQuery()
			{
				ContractorSSNs = ssns
			};

			var listcontractors = Bus.Query<ContractorsAllBySSNListQueryResult>(query).Contractors;

			existing.AddRange(listcontractors);

			return existing;
		}
    }
}
