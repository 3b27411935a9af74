/*
 * Reads TuChequera import files with FileHelpers and hands their records to a saga. The import
 * type chooses between a payroll path and an I480_6AB payment path. Both paths skip lines that are
 * blank or contain only SUB characters, and both throw ImportMissingRequiredFieldException, with
 * the line number, for a record that lacks a pay date or SSN. The payroll path keeps only records
 * inside the suite-year pay date window, while the payment path passes every record on. Each path
 * returns the list of strings produced by its saga.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using FileHelpers.Events;
using RalmeVia.Config;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using RalmeVia.Utils.Exceptions;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Import
{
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
        /// An unrecognized type returns an empty list without opening the file.
        /// </summary>
        public List<string> Import(string companyId)
        {
            switch (_type)
            {
                case TuChequeraImportType.Payroll:
                    return this.ImportPayroll(_fileLocation, companyId);
                case TuChequeraImportType.I480_6AB:
                    return this.ImportI480_6AB(_fileLocation, companyId);
                default:
                    return new List<string>();
            }
        }

        private List<string> ImportPayroll(string file, string companyId)
        {
            var engine = new FileHelperEngine<PayrollTuChequeraImportStructure>();
                
            engine.BeforeReadRecord += new BeforeReadHandler<PayrollTuChequeraImportStructure>(this.SkipRecordIfSubCharacterFound);
            // A PayDate left at DateTime.MinValue counts as missing. The exception is thrown from
            // inside the read, so a single bad record stops the whole file.
            engine.AfterReadRecord += (caller, args) =>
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

            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Progress);

            var records = engine.ReadFile(file).ToList();

            var dataFiltered = new List<PayrollTuChequeraImportStructure>();
            var moduleConfig = ModuleConfig.GetModuleConfig(this.GetType().Assembly);
            var suiteYear = moduleConfig.SuiteYear;

            // Uses the same inclusive window as the conversion template import. With a suite year
            // of 2017, it runs from 2016-07-01 to 2017-12-31 at midnight.
            var cutoffDate = new DateTime(suiteYear - 1, 7, 1);
            var lastPayrollDay = new DateTime(suiteYear, 12, 31);

            records.ForEach(x =>
            {
                if (x.PayDate >= cutoffDate && x.PayDate <= lastPayrollDay)
                {
                    dataFiltered.Add(x);
                }
            });

            if (dataFiltered.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Progress, dataFiltered.Count.ToString());

                return Bus.Execute<List<string>>(new PayrollTuChequeraImportSaga
                {
                    RawPayrolls = dataFiltered,
                    Logger = _logger,
                    CompanyId = companyId
                });
            }

            // Reached only when no record falls inside the window, including when the file has no
            // records at all.
            _logger.Info("UI_Import_Message_PayrollsOutPayDateRange", HubType.Progress, "0");
            throw new ImportPayrollsOutOfRangeException("UI_Import_Message_PayrollsOutPayDateRange");
        }

        private List<string> ImportI480_6AB(string file, string companyId)
        {
            var engine = new FileHelperEngine<PaymentI480_6ABTuChequeraImportStructure>();

            engine.BeforeReadRecord += new BeforeReadHandler<PaymentI480_6ABTuChequeraImportStructure>(this.SkipRecordIfSubCharacterFound);
            engine.AfterReadRecord += (caller, args) =>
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

            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Progress);

            var records = engine.ReadFile(file).ToList();

            // This path applies no date window. An empty file logs "Done." with HubType.Hide and
            // returns an empty list instead of throwing.
            if (records.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Progress, records.Count.ToString());

                return Bus.Execute<List<string>>(new PaymentTuChequeraImportSaga
                {
                    RawPayments = records.Cast<object>().ToList(),
                    InformativeType = InformativeType.I480_6AB,
                    Logger = _logger,
                    CompanyId = companyId
                });
            }

            _logger.Info("Done.", HubType.Hide);
            return new List<string>();
        }

        private void SkipRecordIfSubCharacterFound<T>(EngineBase engine, BeforeReadEventArgs<T> args) where T : class
        {
            // Skips a line when nothing remains after trimming whitespace and removing every \x1A
            // (ASCII SUB) character. For example, a last line made of a single \x1A is skipped.
            args.SkipThisRecord = args.RecordLine.Trim().Replace("\x1A", "").Length == 0;
        }
    }
}
