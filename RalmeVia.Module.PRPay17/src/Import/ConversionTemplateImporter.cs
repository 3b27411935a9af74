/*
 * Reads a headerless CSV export in which each row holds one account amount for an employee
 * identifier and pay date, and groups the rows into one record per identifier and pay date. It
 * then turns each group into a Payroll document whose fields are sums of account lists named by a
 * ConversionTemplate. GetPayrolls parses the file, using column positions chosen by the template
 * type. Import keeps records dated between July 1 of the year before the suite year and December
 * 31 of the suite year, and aborts if any of them falls in a locked quarter. It then deletes
 * existing payrolls with the same employee and pay date and bulk-inserts the new ones. Preview
 * runs Import in preview mode and renders the payrolls it builds as CSV text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;
using NCalc;
using RalmeVia.Logging;
using Raven.Client.Document;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using simplyCQRS;
using Raven.Client;
using RalmeVia.Config;

namespace RalmeVia.Module.PRPay17.Import
{
    /// <summary>
    /// The constructor loads the template and company into the shared session, and every later
    /// query and delete goes through that same session.
    /// </summary>
    public class ConversionTemplateImporter : Importer
    {
        private readonly string _fileLocation;
        private ConversionTemplate _template;
        /// <summary>
        /// Holds the grouped record being converted in the current iteration of Import's insert
        /// loop, and is overwritten for each record.
        /// </summary>
        private ConversionTemplatePayrollData _currentPayrollData;
        private Company _company;
        private IDocumentSession _session;
        private readonly ILogger _logger;
        private readonly NLog.Logger _nlog = NLog.LogManager.GetLogger("Server");

        /// <summary>
        /// Holds identifiers from the file that match no employee of the company, each listed once.
        /// Import creates the list only when it is null and never clears it, so repeated calls on
        /// one instance add to the same list.
        /// </summary>
        public List<string> NotImportedList { get; set; }

        public ConversionTemplateImporter(ILogger logger, IDocumentSession session, string templateId, string companyId, string fileLocation)
            : base(session)
        {
            _logger = logger;
            _fileLocation = fileLocation;
            _session = session;
            // Import issues one or two queries per file record, so a large file would otherwise
            // run past the client's per-session request limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
            _template = _session.Load<ConversionTemplate>(templateId);
            _company = _session.Load<Company>(companyId);

            // The documents are loaded before any check runs, and the file path is validated only
            // after both the template and the company are found.
            if (_template == null)
            {
                throw new Exception("Template cannot be found!");
            }

            if (_company == null)
            {
                throw new Exception("Company cannot be found!");
            }

            if (String.IsNullOrEmpty(fileLocation))
            {
                throw new ArgumentNullException("fileLocation");
            }
        }

        /// <summary>
        /// Nothing is deleted or stored in preview mode, so the output shows what an import would
        /// write without changing existing payrolls.
        /// </summary>
        public string Preview()
        {
            var payrolls = Import(true);
            var builder = new StringBuilder();
            // The header row and each data row enumerate the same property list, so the column
            // names line up with the values beneath them.
            builder.AppendLine(String.Join(",", typeof(TemplatePreviewModel).GetProperties().Select(p => p.Name).ToArray()));
            foreach(var payroll in payrolls)
            {
                var model = AutoMapper.Mapper.Map<TemplatePreviewModel>(payroll);
                var employee = _session.Load<Employee>(payroll.EmployeeId);
                model.SSN = employee.SSN;
                // Commas become spaces because values are joined with plain commas and no quoting.
                model.FullName = String.Join(" ", new[] { employee.FirstName, employee.LastName }).Replace(',',' ');
                var comp = _session.Load<Company>(employee.CompanyId);
                model.EIN = comp.EIN;
                model.CompanyName = comp.Name.Replace(',',' ');

                builder.AppendLine(
                    String.Join(",",
                        typeof(TemplatePreviewModel)
                            .GetProperties()
                            .Select(p => p.GetValue(model, null).ToString())));
            }
            
            return builder.ToString();
        }

        /// <summary>
        /// Returns the built payrolls only in preview mode. In a real import the payrolls go to the
        /// bulk insert, and the returned list stays empty.
        /// </summary>
        public List<Payroll> Import(bool preview = false)
        {
            var payrolls = GetPayrolls();

            var payrollsOnRange = new List<ConversionTemplatePayrollData>();
            var moduleConfig = ModuleConfig.GetModuleConfig(this.GetType().Assembly);
            var suiteYear = moduleConfig.SuiteYear;

            // With a suite year of 2017, the window runs from 2016-07-01 to 2017-12-31 at
            // midnight, both ends inclusive. Records whose pay date field was empty keep
            // DateTime's default value and always fall outside.
            var cutoffDate = new DateTime(suiteYear - 1, 7, 1);
            var lastPayrollDay = new DateTime(suiteYear, 12, 31);

            payrolls.ForEach(x =>
            {
                if (x.PayDate >= cutoffDate && x.PayDate <= lastPayrollDay)
                {
                    payrollsOnRange.Add(x);
                }
            });

            if (payrollsOnRange.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Progress, payrollsOnRange.Count.ToString());
            }
            else
            {
                _logger.Info("UI_Import_Message_PayrollsOutPayDateRange", HubType.Progress, "0");
                throw new ImportPayrollsOutOfRangeException("UI_Import_Message_PayrollsOutPayDateRange");
            }

            // A single record in a locked quarter aborts the whole file before anything is deleted
            // or written.
            if (FindPayrollsInLockedQuarters(payrollsOnRange))
            {
                throw new ImportingLockedQuarterException("UI_Import_Message_ImportingIntoLockedQuarter");
            }

            List<Payroll> transactions = new List<Payroll>();

            if (!preview)
            {
                // This query waits for non-stale Payroll results, and the document it returns is
                // not used.
                var payrollQuery = _session.Query<Payroll>()
                                   .Customize(o => { o.WaitForNonStaleResults(); })
                                   .FirstOrDefault();

                foreach (var payroll in payrollsOnRange)
                {
                    // An employee matches when the stored SSN equals the file value with dashes
                    // removed, or when EmployeeNo equals the raw file value, within this company.
                    // For example, "123-45-6789" matches the SSN "123456789".
                    var employee = _session.Query<Employee>()
                                  .FirstOrDefault(
                                      e =>
                                          (e.SSN == payroll.SSN.Replace("-", String.Empty) ||
                                           e.EmployeeNo == payroll.SSN) && e.CompanyId == _company.Id);

                    if (employee != null)
                    {
                        var oldPayroll = _session.Query<Payroll>().FirstOrDefault(p => p.EmployeeId == employee.Id && p.PayDate == payroll.PayDate);

                        if (oldPayroll != null)
                        {
                            _session.Delete(oldPayroll);
                        }
                    }
                }
                // The deletions are committed here because the bulk insert below writes through
                // the document store and not through this session.
                _session.SaveChanges();
            }
            // The bulk insert is opened in preview mode too, but nothing is stored to it then.
            using (var bulkInsert = _session.Advanced.DocumentStore.BulkInsert())
            {
                if (NotImportedList == null)
                {
                    NotImportedList = new List<string>();
                }
                foreach (var payroll in payrollsOnRange)
                {
                    var employee = _session.Query<Employee>()
                                  .FirstOrDefault(
                                      e => ((e.SSN == payroll.SSN.Replace("-", String.Empty) ||
                                            e.EmployeeNo == payroll.SSN) && e.CompanyId == _company.Id));

                    if (employee == null)
                    {
                        if (!NotImportedList.Contains(payroll.SSN))
                        {
                            NotImportedList.Add(payroll.SSN);
                        }
                        continue;
                    }

                    _currentPayrollData = payroll;

                    // Each amount is the template expression evaluated by GetValue, made positive
                    // with Math.Abs and rounded by RoundAway(2). For example, accounts that sum to
                    // -12.345 become 12.345 before rounding.
                    var newPayroll = new Payroll()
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
                            Cafeteria = Math.Abs(_currentPayrollData.GetValue(_template.Cafeteria)).RoundAway(2)
                        },

                        Taxable = new PayrollTaxable
                        {
                            Allowances = Math.Abs(_currentPayrollData.GetValue(_template.Allowances)).RoundAway(2),
                            Wages = Math.Abs(_currentPayrollData.GetValue(_template.Wages)).RoundAway(2),
                            Commissions = Math.Abs(_currentPayrollData.GetValue(_template.Commissions)).RoundAway(2),
                            Tips = Math.Abs(_currentPayrollData.GetValue(_template.Tips)).RoundAway(2)
                        }
                    };
                    // For PeachTree files these three deductions are halved after rounding and are
                    // not rounded again. For example, 100.01 becomes 50.005.
                    if (_template.Type == ConversionTemplateType.PeachTree)
                    {
                        newPayroll.Deductions.Medicare /= 2;
                        newPayroll.Deductions.Disability /= 2;
                        newPayroll.Deductions.SocialSecurity /= 2;
                    }

                    if (newPayroll.Deductions.Chauffeur > 0M)
                    {
                        // One week is counted for each whole 50 of chauffeur deduction, with the
                        // remainder truncated. For example, 175 gives 3 and 49 gives 0.
                        newPayroll.Deductions.TotalWeeks = (int)(newPayroll.Deductions.Chauffeur / 50.00M);
                    }

                    // A payroll is dropped when SumAllAmounts is not positive and no weeks were
                    // counted.
                    if (newPayroll.SumAllAmounts() > 0M || newPayroll.Deductions.TotalWeeks != 0)
                    {
                        if (!preview)
                        {
                            bulkInsert.Store(newPayroll);
                        }
                        else
                        {
                            transactions.Add(newPayroll);
                        }
                    }
                }
            }
            // This runs after the bulk insert has been disposed, and it runs in preview mode as
            // well.
            Bus.Execute(new WaitForNonStaleIndexesSaga
            {
                DocumentStore = _session.Advanced.DocumentStore
            });

            return transactions;
        }

        private bool FindPayrollsInLockedQuarters(List<ConversionTemplatePayrollData> data)
        {
            return data.Any(x => _company.IsDateWithinLockedQuarter(x.PayDate));
        }

        /// <summary>
        /// The payroll variable keeps its value from row to row. A row with an empty pay date skips
        /// the lookup, so its account is added to the group chosen by the previous row. If no group
        /// has been chosen yet, the row starts a new group with the default date, which Import's
        /// date window then excludes.
        /// </summary>
        private List<ConversionTemplatePayrollData> GetPayrolls()
        {
            var payrolls = new List<ConversionTemplatePayrollData>();

            ConversionTemplatePayrollData payroll = null;
            FieldOrder order = FieldOrder.GetFor(_template.Type);

            Encoding encoding = EncodingFinder.PredictFileEncoding(_fileLocation);
            var reader = new StreamReader(_fileLocation, encoding);
            var config = new CsvConfiguration { HasHeaderRecord = false, Encoding = encoding };

            using (var csv = new CsvReader(reader, config))
            {
                while (csv.Read())
                {
                    try
                    {
                        DateTime payDate;
                        var sPayDate = csv.GetField<string>(order.PayDate);
                        payDate = default(DateTime);
                        var ssn = csv.GetField<string>(order.Id);

                        if (!string.IsNullOrEmpty(sPayDate))
                        {
                            // A date that does not parse with Config.EnglishCulture drops the row.
                            if (!DateTime.TryParse(sPayDate, Config.EnglishCulture, DateTimeStyles.None, out payDate))
                            {
                                continue;
                            }

                            payroll = payrolls.FirstOrDefault(x => x.PayDate == payDate && x.SSN == ssn);
                        }

                        decimal amount;

                        // The amount is parsed with the current culture, and a row with a
                        // non-numeric amount is dropped. By that point the group lookup above has
                        // already replaced the payroll variable.
                        if (!decimal.TryParse(csv.GetField<string>(order.Amount), out amount))
                        {
                            continue;
                        }

                        if (payroll == null)
                        {
                            payroll = new ConversionTemplatePayrollData
                            {
                                SSN = ssn,
                                PayDate = payDate,
                                Accounts = new Dictionary<string, decimal>
                                {
                                    { csv.GetField<string>(order.Account), amount }
                                }
                            };

                            payrolls.Add(payroll);
                        }
                        else
                        {
                            // Continuation rows with a blank account are skipped. The first row of
                            // a new group is not checked this way.
                            if (String.IsNullOrWhiteSpace(csv.GetField(order.Account)))
                            {
                                continue;
                            }

                            if (String.IsNullOrWhiteSpace(payroll.SSN))
                            {
                                payroll.SSN = csv.GetField(order.Id);
                            }

                            var key = csv.GetField<string>(order.Account);
                            // Repeated accounts within one group are summed. For example, two rows
                            // for the same account with 100 and 50 give 150.
                            if (payroll.Accounts.ContainsKey(key))
                            {
                                payroll.Accounts[key] += amount;
                            }
                            else
                            {
                                payroll.Accounts.Add(key, amount);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        _nlog.Error(e);
                    }
                }
            }
            return payrolls;
        }

        /// <summary>
        /// Holds zero-based column positions. Quickbooks files use the order date, name, id,
        /// account, amount, and PeachTree files use id, name, date, account, amount. Any other
        /// template type leaves every position at 0, so every field is read from the first column.
        /// </summary>
        private class FieldOrder
        {
            public int PayDate { get; set; }
            public int Name { get; set; }
            public int Id { get; set; }
            public int Account { get; set; }
            public int Amount { get; set; }

            private FieldOrder()
            {
            }

            public static FieldOrder GetFor(ConversionTemplateType type)
            {
                switch (type)
                {
                    case ConversionTemplateType.Quickbooks:
                        return new FieldOrder()
                        {
                            PayDate = 0,
                            Name = 1,
                            Id = 2,
                            Account = 3,
                            Amount = 4,
                        };
                    case ConversionTemplateType.PeachTree:
                        return new FieldOrder()
                        {
                            Id = 0,
                            Name = 1,
                            PayDate = 2,
                            Account = 3,
                            Amount = 4,
                        };
                    default:
                        var order = new FieldOrder()
                        {
                        };
                        return order;
                }
            }
        }
    }

    /// <summary>
    /// Holds one grouped record per identifier string and pay date. Accounts maps each account name
    /// to the sum of its amounts.
    /// </summary>
    public class ConversionTemplatePayrollData
    {
        public string SSN { get; set; }
        public DateTime PayDate { get; set; }

        public Dictionary<string, decimal> Accounts { get; set; }
    }

    public static class ConversionTemplatePayrollDataExtensions
    {
        /// <summary>
        /// Splits the template on '+' and looks up each part exactly as written, with no trimming,
        /// so "5000 + 5010" looks up "5000 " and " 5010". Missing accounts count as 0, and the
        /// values are joined with " + " and evaluated by NCalc. For example, with 5000 set to 100.5
        /// and 5010 missing, "5000+5010" evaluates "100.5 + 0" to 100.5. An empty template returns
        /// 0 without evaluating anything.
        /// </summary>
        public static decimal GetValue(this ConversionTemplatePayrollData data, string template)
        {
            if (string.IsNullOrEmpty(template))
            {
                return 0M;
            }

            var accounts = new List<string>();
            var values = new List<string>();

            accounts.AddRange(template.Split('+'));

            foreach (var account in accounts)
            {
                var val = !data.Accounts.ContainsKey(account) ? 0M : data.Accounts[account];

                // The decimal is written with the invariant culture before NCalc parses the
                // expression.
                values.Add(val.ToString(CultureInfo.InvariantCulture));
            }

            var exp = new Expression(string.Join(" + ", values));
            return Convert.ToDecimal(exp.Evaluate());
        }
    }
}
