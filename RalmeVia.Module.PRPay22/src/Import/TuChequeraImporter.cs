/*
 * Reads a TuChequera export with FileHelpers in one of two layouts, payroll records or I480_6AB
 * payments, and hands the records to a CQRS saga that imports them for a company. Import
 * dispatches on the type given to the constructor and returns the saga's list of strings. It
 * returns an empty list when the type is neither layout or when a payment file has no records.
 * Both readers skip lines holding only whitespace and char 26, and abort on a record missing its
 * pay date or SSN. Payroll records are also limited to the suite-year pay-date window; payments
 * are not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using FileHelpers.Events;
using RalmeVia.Config;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using RalmeVia.Utils.Exceptions;

namespace RalmeVia.Module.PRPay22.Import
{
    /// <summary>
    /// Handles the import of the different data formats that are accepted
    /// </summary>
    internal class TuChequeraImporter
    {
        private readonly ILogger _logger;
        private readonly string _fileLocation;
        private readonly TuChequeraImportType _type;

        public TuChequeraImporter(ILogger logger, string fileLocation, TuChequeraImportType type)
        {
            _logger = logger;
            _fileLocation = fileLocation;
            _type = type;
        }

        /// <summary>
        /// Any type other than Payroll or I480_6AB returns an empty list without reading the file.
        /// </summary>
        public List<string> Import(string companyId)
        {
            switch (_type)
            {
                case TuChequeraImportType.Payroll:
                    return ImportPayroll(_fileLocation, companyId);
                case TuChequeraImportType.I480_6AB:
                    return ImportI480_6AB(_fileLocation, companyId);
            }
            return new List<string>();
        }

        private List<string> ImportPayroll(string file, string companyId)
        {
            var engine = new FileHelperEngine<PayrollTuChequeraImportStructure>();
            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound;
            // Throwing from this handler stops the read at the first record without a pay date or
            // SSN and reports its line number. A pay date equal to DateTime.MinValue counts as
            // missing.
            engine.AfterReadRecord += (sender, args) =>
            {
                if (args.Record.PayDate == DateTime.MinValue)
                {
                    throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.SSN))
                {
                    throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
                }
            };
            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Import);

            var data = engine.ReadFile(file).ToList();

            var dataFiltered = new List<PayrollTuChequeraImportStructure>();
            var year = ModuleConfig.GetModuleConfig(GetType().Assembly).SuiteYear;

            //Add payrolls which their pay date matches date requirement. From July in last suite year until end of current year
            var cutoffDate = new DateTime(year - 1, 7, 1);
            var lastPayrollDay = new DateTime(year, 12, 31);
            data.ForEach(x =>
            {
                if (x.PayDate >= cutoffDate && x.PayDate <= lastPayrollDay)
                {
                    dataFiltered.Add(x);
                }
            });
            // Unlike the payment path, having no payroll in the window is an error rather than an
            // empty result.
            if (dataFiltered.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Import, dataFiltered.Count.ToString());
                var importSaga = new PayrollTuChequeraImportSaga
                {
                    RawPayrolls = dataFiltered,
                    Logger = _logger,
                    CompanyId = companyId
                };

                return simplyCQRS.Bus.Execute<List<string>>(importSaga);
            }
            else
            {
                _logger.Info("UI_Import_Message_PayrollsOutPayDateRange", HubType.Import,
                    "0");
                throw new ImportPayrollsOutOfRangeException("UI_Import_Message_PayrollsOutPayDateRange");
            }
        }

        private List<string> ImportI480_6AB(string file, string companyId)
        {
            var engine = new FileHelperEngine<PaymentI480_6ABTuChequeraImportStructure>();
            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound;
            engine.AfterReadRecord += (sender, args) =>
            {
                if (args.Record.PayDate == DateTime.MinValue)
                {
                    throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.ContractorSSN))
                {
                    throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
                }
            };
            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Import);

            // Payments are not filtered by pay date, so every record read is passed to the saga.
            var data = engine.ReadFile(file).ToList();

            if (data.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Import,
                    data.Count.ToString());
                var importSaga = new PaymentTuChequeraImportSaga
                {
                    RawPayments = data.Cast<object>().ToList(),
                    InformativeType = InformativeType.I480_6AB, //TuChequera only supports this kind
                    Logger = _logger,
                    CompanyId = companyId
                };

                return simplyCQRS.Bus.Execute<List<string>>(importSaga);
            }

            // Reached only when the file yields no records.
            _logger.Info("Done.");
            return new List<string>();
        }

        private void SkipRecordIfSubCharacterFound<T>(EngineBase engine, BeforeReadEventArgs<T> args)
            where T : class
        {
            // Char 26 is the ASCII SUB control character. A line that is empty once those
            // characters and surrounding whitespace are removed is skipped, before the
            // required-field checks in AfterReadRecord can run on it.
            args.SkipThisRecord = args.RecordLine.Trim().Replace("" + Convert.ToChar(26), "").Length == 0;
        }
    }
}
