/*
 * Reads a headerless CSV payroll export laid out as a Quickbooks or PeachTree conversion template.
 * It groups the rows into one record per employee id and pay date, then turns each record into a
 * Payroll for one company. GetPayrolls parses the file. Import keeps records whose pay date falls
 * in the suite-year window and rejects any in a locked quarter. In preview mode it returns the
 * built payrolls; otherwise it deletes clashing stored payrolls and bulk-inserts the new ones.
 * Preview runs Import in preview mode and renders the result as CSV text, and every step shares
 * the template and company loaded in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;
using AutoMapper;
using CsvHelper;
using CsvHelper.Configuration;
using NLog;
using RalmeVia.Config;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.Template;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using Raven.Abstractions.Data;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.Import
{
    public class ConversionTemplateImporter : Importer
    {
        /// <summary>
        /// Errors from individual CSV rows in GetPayrolls go to this logger, while import progress
        /// messages go to _logger.
        /// </summary>
        readonly NLog.Logger _nlog = LogManager.GetLogger("Server");
        readonly string _fileLocation;

        ConversionTemplate _template;
        /// <summary>
        /// The record Import is currently turning into a Payroll, reassigned once for each record
        /// whose employee is found.
        /// </summary>
        ConversionTemplatePayrollData _currentPayrollData;
        RalmeVia.Module.PRPay22.Data.Entities.Company _company;

        IDocumentSession _session;
        readonly RalmeVia.Logging.ILogger _logger;
        readonly bool _allowImportWithNegativeValues;

        /// <summary>
        /// Ids from the file that match no employee in the company, each listed once. It is created
        /// on the first Import and then kept, so later calls on the same instance append to it.
        /// </summary>
        public List<string> NotImportedList { get; set; }

        public ConversionTemplateImporter(RalmeVia.Logging.ILogger logger, IDocumentSession session, string templateId, string companyId,
            string fileLocation, bool allowImportWithNegativeValues = false) : base(session)
        {
            _logger = logger;
            _fileLocation = fileLocation;
            _session = session;
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue; //We're doing A LOT of request here

            // Both documents are loaded before any argument check, so a missing template or
            // company is reported ahead of an empty file path.
            _template = _session.Load<ConversionTemplate>(templateId);
            _company = _session.Load<RalmeVia.Module.PRPay22.Data.Entities.Company>(companyId);
            _allowImportWithNegativeValues = allowImportWithNegativeValues;

            if (_template == null)
            {
                throw new Exception("Template cannot be found!");
            }

            if (_company == null)
            {
                throw new Exception("Company cannot be found!");
            }

            if (string.IsNullOrEmpty(fileLocation))
            {
                throw new ArgumentNullException("fileLocation");
            }
        }

        /// <summary>
        /// Runs Import in preview mode, so nothing is deleted or stored, and renders each built
        /// payroll as one CSV line under a header of TemplatePreviewModel property names. Header
        /// and values both come from GetProperties on the same type, so their columns line up
        /// within a call.
        /// </summary>
        public string Preview()
        {
            var payrolls = Import(true);
            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine(string.Join(",",
                (from p in typeof(TemplatePreviewModel).GetProperties()
                    select p.Name).ToArray()));
            foreach (var item in payrolls)
            {
                var model = Mapper.Map<TemplatePreviewModel>(item);

                var employee = _session.Load<Employee>(item.EmployeeId);
                model.SSN = employee.SSN;
                // Commas become spaces so a name cannot add a column to the comma-joined line; for
                // example "Smith, Jr" is written as "Smith  Jr".
                model.FullName = string.Join(" ", employee.FirstName, employee.LastName).Replace(',', ' ');

                var company = _session.Load<RalmeVia.Module.PRPay22.Data.Entities.Company>(employee.CompanyId);
                model.EIN = company.EIN;
                model.CompanyName = company.Name.Replace(',', ' ');

                stringBuilder.AppendLine(string.Join(",",
                    from p in typeof(TemplatePreviewModel).GetProperties()
                    select p.GetValue(model, null).ToString()));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// In preview mode it returns the built payrolls without touching stored data. Otherwise it
        /// stores them and returns an empty list, because built payrolls are then kept only in
        /// toImport.
        /// </summary>
        public List<Payroll> Import(bool preview = false, bool allowImportWithNegativeValues = false)
        {
            var allPayrolls = GetPayrolls();

            var payrollsOnRange = new List<ConversionTemplatePayrollData>();
            var year = ModuleConfig.GetModuleConfig(GetType().Assembly).SuiteYear;

            // For suite year Y the window runs from July 1 of Y-1 through December 31 of Y, both
            // ends included. Records with no pay date carry DateTime.MinValue and always fall
            // outside it.
            var cutoffDate = new DateTime(year - 1, 7, 1);
            var lastPayrollDay = new DateTime(year, 12, 31);
            allPayrolls.ForEach(x =>
            {
                if (x.PayDate >= cutoffDate && x.PayDate <= lastPayrollDay)
                {
                    payrollsOnRange.Add(x);
                }
            });

            if (payrollsOnRange.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Import, payrollsOnRange.Count.ToString());
            }
            else
            {
                _logger.Info("UI_Import_Message_PayrollsOutPayDateRange", HubType.Import, "0");

                // An empty window aborts preview and real import alike.
                throw new ImportPayrollsOutOfRangeException("UI_Import_Message_PayrollsOutPayDateRange");
            }

            // A single record in a locked quarter aborts the whole import, in preview mode too,
            // before anything is deleted.
            if (FindPayrollsInLockedQuarters(payrollsOnRange))
            {
                throw new ImportingLockedQuarterException("UI_Import_Message_ImportingIntoLockedQuarter");
            }

            var payrollsToImport = new List<Payroll>();

            if (!preview)
            {
                //Pre-warm up ravendb
                _session.Query<Payroll>().Customize(o => { o.WaitForNonStaleResults(); }).FirstOrDefault();

                //Delete existent payrolls in DB
                var oldPayrolls = new List<Payroll>();
                // This first pass validates records and gathers the stored payrolls with the same
                // employee and pay date, which the new ones replace. Records with no matching
                // employee are passed over here and reported in the second pass.
                foreach (ConversionTemplatePayrollData payroll in payrollsOnRange)
                {
                    // An employee matches when its SSN equals the file id with dashes removed, or
                    // its EmployeeNo equals the id as written, and it belongs to this company.
                    var employee = _session.Query<Employee>().FirstOrDefault(e => (e.SSN == payroll.SSN.Replace("-", string.Empty) || e.EmployeeNo == payroll.SSN) && e.CompanyId == _company.Id);
                    if (employee != null)
                    {
                        // The negative check covers only the four taxable fields. A negative value
                        // aborts a real import before any payroll is deleted. Preview never rejects.
                        if (!allowImportWithNegativeValues
                                && (payroll.GetValue(_template.Wages) < 0
                                    || payroll.GetValue(_template.Tips) < 0
                                    || payroll.GetValue(_template.Commissions) < 0
                                    || payroll.GetValue(_template.Allowances) < 0
                                   ))
                        {
                            throw new ImportValidationException("UI_Import_NegativeValue");
                        }
                        var oldPayroll = _session.Query<Payroll>().FirstOrDefault(p => p.EmployeeId == employee.Id && p.PayDate == payroll.PayDate);
                        if (oldPayroll != null)
                        {
                            oldPayrolls.Add(oldPayroll);
                        }
                    }
                }
                // Deletions are saved before the bulk insert opens, so the replaced payrolls are
                // removed before the new ones are written.
                oldPayrolls.ForEach(oldPayroll => _session.Delete(oldPayroll));
                _session.SaveChanges();
            }

            using (var bulkInsert = _session.Advanced.DocumentStore.BulkInsert())
            {
                if (NotImportedList == null)
                {
                    NotImportedList = new List<string>();
                }
                var toImport = new List<Payroll>();

                // This second pass builds a Payroll for each record whose employee is found. In
                // preview mode the bulk insert is still opened, but nothing is stored in it.
                foreach (ConversionTemplatePayrollData payroll in payrollsOnRange)
                {
                    //Map template values
                    var employee = _session.Query<Employee>().FirstOrDefault(e => (e.SSN == payroll.SSN.Replace("-", string.Empty) || e.EmployeeNo == payroll.SSN) && e.CompanyId == _company.Id);

                    if (employee == null)
                    {
                        if (!NotImportedList.Contains(payroll.SSN))
                        {
                            NotImportedList.Add(payroll.SSN);
                        }

                        continue;
                    }
                    _currentPayrollData = payroll;
                    // Every amount is taken as an absolute value before RoundAway(2). Any negative
                    // figure is therefore stored as its magnitude, including taxable ones when
                    // negatives are allowed.
                    var p = new Payroll
                    {
                        CompanyId = _company.Id,
                        EmployeeId = employee.Id,
                        PayDate = payroll.PayDate,
                        Deductions = new PayrollDeductions
                        {
                            Chauffeur = Math.Abs(_currentPayrollData.GetValue(_template.Chauffeur)).RoundAway(2),
                            Disability = Math.Abs(_currentPayrollData.GetValue(_template.Disability)).RoundAway(2),
                            Medicare = Math.Abs(_currentPayrollData.GetValue(_template.Medicare)).RoundAway(2),
                            Withholding = Math.Abs(_currentPayrollData.GetValue(_template.Withholding)).RoundAway(2),
                            SocialSecurity = Math.Abs(_currentPayrollData.GetValue(_template.SocialSecurity)).RoundAway(2),
                            Other = Math.Abs(_currentPayrollData.GetValue(_template.OtherDeductions)).RoundAway(2)
                        },
                        Informational = new PayrollInformational
                        {
                            CODA401K = Math.Abs(_currentPayrollData.GetValue(_template.CODA)).RoundAway(2),
                            Law324 = Math.Abs(_currentPayrollData.GetValue(_template.Law324)).RoundAway(2)
                        },
                        NonTaxable = new PayrollNonTaxable
                        {
                            N401Income = Math.Abs(_currentPayrollData.GetValue(_template.N401K)).RoundAway(2),
                            OtherRetirement = Math.Abs(_currentPayrollData.GetValue(_template.OtherRetirement)).RoundAway(2),
                            Reimbursement = Math.Abs(_currentPayrollData.GetValue(_template.Reimbursements)).RoundAway(2),
                            Cafeteria = Math.Abs(_currentPayrollData.GetValue(_template.Cafeteria)).RoundAway(2),
                        },
                        Taxable = new PayrollTaxable
                        {
                            Allowances = Math.Abs(_currentPayrollData.GetValue(_template.Allowances)).RoundAway(2),
                            Wages = Math.Abs(_currentPayrollData.GetValue(_template.Wages)).RoundAway(2),
                            Commissions = Math.Abs(_currentPayrollData.GetValue(_template.Commissions)).RoundAway(2),
                            Tips = Math.Abs(_currentPayrollData.GetValue(_template.Tips)).RoundAway(2)
                        }
                    };

                    // For PeachTree, these three deductions are halved; for example a Medicare
                    // figure of 100.00 is stored as 50.00.
                    if (_template.Type == ConversionTemplateType.PeachTree)
                    {
                        p.Deductions.Medicare /= 2;
                        p.Deductions.Disability /= 2;
                        p.Deductions.SocialSecurity /= 2;
                    }

                    //Calculate chauffeur weeks.
                    if (p.Deductions.Chauffeur > 0)
                    {
                        // One week is counted per 0.50 of chauffeur deduction, and the int cast
                        // truncates: 3.25 gives 6.5, stored as 6.
                        p.Deductions.TotalWeeks = (int)(p.Deductions.Chauffeur / 0.50m);
                    }

                    // Records whose amounts sum to zero or less and that have no chauffeur weeks
                    // are skipped in both modes.
                    if (p.SumAllAmounts() <= 0 && p.Deductions.TotalWeeks == 0)
                    {
                        continue;
                    }
                    
                    if (!preview)
                    {
                        toImport.Add(p);
                    }
                    else
                    {
                        payrollsToImport.Add(p);
                    }
                }

                foreach (var payroll in toImport)
                {
                    bulkInsert.Store(payroll);
                }
            }
            // This runs after the bulk insert is disposed, which happens in preview mode as well.
            simplyCQRS.Bus.Execute(new WaitForNonStaleIndexesSaga
            {
                DocumentStore = _session.Advanced.DocumentStore
            });
            return payrollsToImport;
        }

        /// <summary>
        /// True if any record's pay date falls in a quarter the company has locked.
        /// </summary>
        private bool FindPayrollsInLockedQuarters(List<ConversionTemplatePayrollData> data)
        {
            return data.Any(x => _company.IsDateWithinLockedQuarter(x.PayDate));
        }

        /// <summary>
        /// Parses the CSV into one record per id and pay date. A row with a pay date starts or
        /// resumes the record for that date and id. A row with an empty date cell continues
        /// whichever record the previous row used. Rows whose amount does not parse as a decimal
        /// are skipped, and rows that throw are logged to _nlog and skipped.
        /// </summary>
        private List<ConversionTemplatePayrollData> GetPayrolls()
        {
            var returnValue = new List<ConversionTemplatePayrollData>();
            ConversionTemplatePayrollData current = null;
            // Column positions come from the template type through FieldOrder.GetFor.
            var fieldOrder = FieldOrder.GetFor(_template.Type);
            var encoding = EncodingFinder.PredictFileEncoding(_fileLocation);
            //Because we change encoding, we need to create a reader that'll read with the found encoding. Default will be the same as our ui (latin 1).
            var fileStream = new StreamReader(_fileLocation, encoding);
            var config = new CsvConfiguration(CultureInfo.InvariantCulture);
            config.HasHeaderRecord = false;
            config.Encoding = encoding;
            using (var csvReader = new CsvReader(fileStream, config))
            {
                while (csvReader.Read())
                {
                    try
                    {
                        string dateForTest = csvReader.GetField(fieldOrder.PayDate);
                        DateTime payDate = default(DateTime);

                        string id = csvReader.GetField(fieldOrder.Id);
                        
                        // An empty date cell leaves current unchanged, attaching the row to the
                        // previous record. On the first row current is null, so a record dated
                        // DateTime.MinValue is created, which Import later drops as out of range.
                        if (!string.IsNullOrEmpty(dateForTest))
                        {
                            if (!DateTime.TryParse(dateForTest, Config.EnglishCulture, DateTimeStyles.None, out payDate))
                            {
                                // An unparseable date skips the row without changing current.
                                continue;
                            }

                            // Looks up an existing record with the same date and id, so rows for
                            // one employee and date need not be adjacent. When none exists,
                            // current becomes null and a new record is created below.
                            current = returnValue.FirstOrDefault(x => x.PayDate == payDate && x.SSN == id);
                        }

                        decimal amount;
                        if (!Decimal.TryParse(csvReader.GetField<string>(fieldOrder.Amount), out amount))
                        {
                            continue;
                        }

                        if (current == null)
                        {
                            // A new record takes its first account from this row without the
                            // blank-account check that continuation rows get.
                            current = new ConversionTemplatePayrollData
                            {
                                SSN = id,
                                PayDate = payDate,
                                Accounts = new Dictionary<string, decimal>
                                {
                                    {csvReader.GetField<string>(fieldOrder.Account), amount}
                                }
                            };

                            returnValue.Add(current);
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(csvReader.GetField<string>(fieldOrder.Account)))
                            {
                                continue;
                            }
                            // A record created from a row with a blank id takes its id from the
                            // first later row that has one.
                            if (string.IsNullOrWhiteSpace(current.SSN))
                            {
                                current.SSN = csvReader.GetField(fieldOrder.Id);
                            }

                            string account = csvReader.GetField(fieldOrder.Account);
                            //Make sure the account is no already there. Just in case. Sum the amount.
                            if (current.Accounts.ContainsKey(account))
                            {
                                // For example, two Wages rows of 100 and 50 for the same record
                                // leave Wages at 150.
                                current.Accounts[account] = current.Accounts[account] + amount;
                            }
                            else
                            {
                                current.Accounts.Add(account, amount);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _nlog.Error(ex);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Zero-based CSV column indexes for each field of a template row. The private constructor
        /// means instances come only from GetFor.
        /// </summary>
        class FieldOrder
        {
            public int PayDate { get; set; }
            public int Name { get; set; }
            public int Id { get; set; }
            public int Account { get; set; }
            public int Amount { get; set; }

            FieldOrder()
            {

            }

            public static FieldOrder GetFor(ConversionTemplateType type)
            {
                switch (type)
                {
                    case ConversionTemplateType.Quickbooks:
                        return new FieldOrder
                        {
                            PayDate = 0,
                            Name = 1,
                            Id = 2,
                            Account = 3,
                            Amount = 4
                        };
                    case ConversionTemplateType.PeachTree:
                        return new FieldOrder
                        {
                            Id = 0,
                            Name = 1,
                            PayDate = 2,
                            Account = 3,
                            Amount = 4
                        };
                    // Any other template type gets every index at zero, so all fields are read
                    // from the first column.
                    default:
                        return new FieldOrder();
                }
            }
        }
    }

    /// <summary>
    /// One grouped record from the file: the employee id as written, the pay date, and amounts
    /// keyed by account name.
    /// </summary>
    public class ConversionTemplatePayrollData
    {
        public string SSN { get; set; }
        public DateTime PayDate { get; set; }
        public Dictionary<string, decimal> Accounts { get; set; }
    }
}
