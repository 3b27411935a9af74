/*
 * Reads a text file into typed records of one chosen kind using FileHelpers, checks each record's
 * required fields as it is read, and passes the resulting list to a saga run through Bus.Execute.
 * The constructor fixes the file path, the record kind and the skip-existing flag, and Import uses
 * the kind to pick one private reader. All twelve readers attach the same blank-line skipper
 * before each record and their own checks after it, so a missing field stops the read and reports
 * the file line number before any saga starts. Payroll records are also kept only when their pay
 * date falls inside a window tied to the module's SuiteYear. The eight informative kinds share one
 * payment saga, which tells them apart by InformativeType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FileHelpers;
using FileHelpers.Events;
using RalmeVia.Config;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Helpers;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Import
{
    /// <summary>
    /// Single-use importer: it holds no state between calls besides its four readonly settings, so
    /// calling Import twice reads the file twice and runs a second saga.
    /// </summary>
    public class TextImporter
    {
        /// <summary>
        /// Receives both the progress messages written here and the ones the sagas write, because
        /// each saga is given this same instance.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Every reader receives this path as its file argument, and it is also the path some
        /// readers pass to EncodingFinder.
        /// </summary>
        private readonly string _fileLocation;
        /// <summary>
        /// Chooses exactly one reader in Import; a value with no case leaves Import doing nothing.
        /// </summary>
        private readonly TextImportType _type;
        /// <summary>
        /// Only the employee and contractor sagas receive this flag; the company, payroll and
        /// informative imports ignore it.
        /// </summary>
        private readonly bool _skipExisting;

        /// <summary>
        /// Stores the settings only and does not check the path or read the file; reading starts on
        /// the first call to Import.
        /// </summary>
        public TextImporter(ILogger logger, string fileLocation, TextImportType type, bool skipExisting = false)
        {
            _skipExisting = skipExisting;
            _logger = logger;
            _fileLocation = fileLocation;
            _type = type;
        }

        /// <summary>
        /// Dispatches to the reader that matches _type and passes it the stored path, so each call
        /// reads the file from the start.
        /// </summary>
        public void Import()
        {
            switch (_type)
            {
                case TextImportType.Company:
                    ImportCompanies(_fileLocation);
                    break;
                case TextImportType.Employee:
                    ImportEmployees(_fileLocation);
                    break;
                case TextImportType.Payroll:
                    ImportPayrolls(_fileLocation);
                    break;
                case TextImportType.Contractor:
                    ImportContractors(_fileLocation);
                    break;
                case TextImportType.I480_6AB:
                    ImportI480_6AB(_fileLocation);
                    break;
                case TextImportType.I480_6C:
                    ImportI480_6C(_fileLocation);
                    break;
                case TextImportType.I480_6D:
                    ImportI480_6D(_fileLocation);
                    break;
                case TextImportType.I480_7:
                    ImportI480_7(_fileLocation);
                    break;
                case TextImportType.I480_7A:
                    ImportI480_7A(_fileLocation);
                    break;
                case TextImportType.I480_7B:
                    ImportI480_7B(_fileLocation);
                    break;
                case TextImportType.I480_7C:
                    ImportI480_7C(_fileLocation);
                    break;
                case TextImportType.I480_7D:
                    ImportI480_7D(_fileLocation);
                    break;
                // Any other TextImportType returns quietly: nothing is read or logged and no
                // exception is thrown.
                default:
                    return;
            }
        }

        /// <summary>
        /// Company import: it checks seven text fields on every record and passes all records read
        /// to CompanyTextImportSaga.
        /// </summary>
        private void ImportCompanies(string file)
        {
            var engine = new FileHelperEngine<CompanyTextImportStructure>();

            // Runs before each line is parsed, so lines holding only whitespace and 0x1A
            // characters never reach the checks below.
            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound<CompanyTextImportStructure>;

            // The checks run in order and the first empty field throws, so only one missing field
            // is reported per line, and the reported LineNumber is the line in the file.
            engine.AfterReadRecord += delegate (EngineBase engineBase, AfterReadEventArgs<CompanyTextImportStructure> args)
            {
                // IsNullOrWhiteSpace treats null, "" and "   " all as missing.
                if (string.IsNullOrWhiteSpace(args.Record.EIN))
                {
                    throw new ImportMissingRequiredFieldException("EIN", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.Name))
                {
                    throw new ImportMissingRequiredFieldException("Company Name", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.Street))
                {
                    throw new ImportMissingRequiredFieldException("Address Line 1", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.City))
                {
                    throw new ImportMissingRequiredFieldException("City", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.State))
                {
                    throw new ImportMissingRequiredFieldException("State", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.Zip))
                {
                    throw new ImportMissingRequiredFieldException("Zip Code", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.Phone))
                {
                    throw new ImportMissingRequiredFieldException("Phone", args.LineNumber);
                }
            };

            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Web);

            // Detects the text encoding from the file bytes before reading; this must come before
            // ReadFile because the engine decodes with whatever Encoding is set when reading
            // starts.
            Encoding fileEncoding = EncodingFinder.PredictFileEncoding(_fileLocation);
            engine.Encoding = fileEncoding;

            // ToList materialises every record before the saga starts, and a throw from any
            // AfterReadRecord check escapes here, so the saga never sees part of a file.
            var data = engine.ReadFile(file).ToList();

            // An empty file, or one where every line was skipped, logs nothing but "Done." and
            // does not run the saga.
            if (data.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Web, data.Count.ToString());

                // The saga receives the raw parsed records and the shared logger; the saga, not
                // this class, turns the rows into stored companies.
                var saga = new CompanyTextImportSaga
                {
                    RawCompanies = data,
                    Logger = _logger
                };

                Bus.Execute(saga);
            }

            // Logged even when no records were found, though not when reading or the saga threw.
            _logger.Info("Done.");
        }

        /// <summary>
        /// Payroll import: it checks the pay date, SSN and employer id, keeps only records dated
        /// inside the suite-year window, and fails when none remain.
        /// </summary>
        private void ImportPayrolls(string file)
        {
            var engine = new FileHelperEngine<PayrollTextImportStructure>();

            // Same blank-line skipping as the other readers, done before parsing.
            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound<PayrollTextImportStructure>;

            // Required-field checks run on every record, including records that the date window
            // below later drops.
            engine.AfterReadRecord += delegate (EngineBase engineBase, AfterReadEventArgs<PayrollTextImportStructure> args)
            {
                // A PayDate still equal to DateTime.MinValue counts as missing, because a DateTime
                // field has no null.
                if (args.Record.PayDate == DateTime.MinValue)
                {
                    throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.SSN))
                {
                    throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.EmployerId))
                {
                    throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
                }
            };

            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Web);

            // No encoding detection is done in this reader, so the engine reads the file with its
            // own Encoding setting.
            var rawPayrolls = engine.ReadFile(file).ToList();
            var dataFiltered = new List<PayrollTextImportStructure>();

            // SuiteYear comes from the configuration of the assembly that holds this class, so the
            // window moves with the module's configured year.
            var suiteYear = ModuleConfig.GetModuleConfig(GetType().Assembly).SuiteYear;
            // The window starts on July 1 of the year before SuiteYear; for SuiteYear Y it covers
            // July 1 of Y-1 through December 31 of Y, eighteen months.
            var cutoffDate = new DateTime(suiteYear - 1, 7, 1);
            // This is midnight at the start of December 31, and the test below includes both ends,
            // so a date-only PayDate on that day is kept.
            var lastPayrollDay = new DateTime(suiteYear, 12, 31);

            // Records outside the window are dropped without a message, and only the kept count is
            // logged below.
            rawPayrolls.ForEach(x =>
            {
                if (x.PayDate >= cutoffDate && x.PayDate <= lastPayrollDay)
                {
                    dataFiltered.Add(x);
                }
            });

            // Zero kept records covers both an empty file and a file where every date fell outside
            // the window; both end in the exception below rather than a quiet "Done.".
            if (dataFiltered.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Web, dataFiltered.Count.ToString());

                var saga = new PayrollTextImportSaga
                {
                    RawPayrolls = dataFiltered,
                    Logger = _logger
                };

                Bus.Execute(saga);
            }
            else
            {
                // Logs the out-of-range message with a count of "0" before throwing, so the web
                // log shows the reason even if the caller only catches the exception.
                _logger.Info("UI_Import_Message_PayrollsOutPayDateRange", HubType.Web, "0");
                // Unlike the other readers, payroll treats "nothing to import" as an error; this
                // throw also skips the final "Done." log.
                throw new ImportPayrollsOutOfRangeException("UI_Import_Message_PayrollsOutPayDateRange");
            }

            _logger.Info("Done.");
        }

        /// <summary>
        /// Employee import: it checks identity and employer fields, requires a birth date for some
        /// exempt codes, and passes the skip-existing flag to the saga.
        /// </summary>
        private void ImportEmployees(string file)
        {
            var engine = new FileHelperEngine<EmployeeTextImportStructure>();

            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound<EmployeeTextImportStructure>;

            engine.AfterReadRecord += delegate (EngineBase engineBase, AfterReadEventArgs<EmployeeTextImportStructure> args)
            {
                if (string.IsNullOrWhiteSpace(args.Record.SSN))
                {
                    throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.EmployerId))
                {
                    throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.FirstName))
                {
                    throw new ImportMissingRequiredFieldException("First Name", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.LastName))
                {
                    throw new ImportMissingRequiredFieldException("Last Name", args.LineNumber);
                }

                // Contains matches an E anywhere in the code, so both "E" and "XE" require a
                // BirthDate; this check also passes a resource key for a more specific message.
                if (args.Record.ExemptCode.Contains("E") && !args.Record.BirthDate.HasValue)
                {
                    throw new ImportMissingRequiredFieldException("BirthDate", args.LineNumber, "UI_DataMgmt_Import_Error_MissingBirthDate");
                }
            };

            //Log the begin of Importing
            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Web);

            // Same encoding detection as the company reader, done before ReadFile for the same
            // reason.
            Encoding fileEncoding = EncodingFinder.PredictFileEncoding(_fileLocation);
            engine.Encoding = fileEncoding;

            var data = engine.ReadFile(file).ToList();

            if (data.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Web, data.Count.ToString());

                // SkipExistingEmployees passes _skipExisting through unchanged; how existing
                // employees are matched is decided by the saga.
                var saga = new EmployeeTextImportSaga
                {
                    RawEmployees = data,
                    Logger = _logger,
                    SkipExistingEmployees = _skipExisting
                };

                Bus.Execute(saga);
            }

            _logger.Info("Done.");
        }

        /// <summary>
        /// Contractor import: it accepts either an SSN or an alternate id, then requires an EIN and
        /// a name, and passes the skip-existing flag to the saga.
        /// </summary>
        private void ImportContractors(string file)
        {
            var engine = new FileHelperEngine<ContractorTextImportStructure>();

            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound<ContractorTextImportStructure>;

            engine.AfterReadRecord += delegate (EngineBase engineBase, AfterReadEventArgs<ContractorTextImportStructure> args)
            {
                // The line fails only when both identifiers are blank; a record with an
                // AlternateId and no SSN passes this check.
                if (string.IsNullOrWhiteSpace(args.Record.SSN)
                    && string.IsNullOrWhiteSpace(args.Record.AlternateId))
                {
                    throw new ImportMissingRequiredFieldException("Social Security Number / Alternate Id", args.LineNumber);
                }

                // The EIN is reported as "Employer Id Number", the same label the employee and
                // payroll readers use for their EmployerId field.
                if (string.IsNullOrWhiteSpace(args.Record.EIN))
                {
                    throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.Name))
                {
                    throw new ImportMissingRequiredFieldException("Company Name / Last Name", args.LineNumber);
                }
            };

            //Log the begin of Importing
            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Web);

            Encoding fileEncoding = EncodingFinder.PredictFileEncoding(_fileLocation);
            engine.Encoding = fileEncoding;

            var data = engine.ReadFile(file).ToList();

            if (data.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Web, data.Count.ToString());

                // SkipExistingContractors passes _skipExisting through unchanged for the saga to
                // apply.
                var saga = new ContractorTextImportSaga
                {
                    RawContractors = data,
                    Logger = _logger,
                    SkipExistingContractors = _skipExisting
                };

                Bus.Execute(saga);
            }

            _logger.Info("Done.");
        }

        #region Importar informativos

        /// <summary>
        /// Informative payment import for I480_6AB: each of the eight informative readers runs the
        /// same three checks on PayDate, ContractorSSN and EmployerId, with no date window and no
        /// encoding detection.
        /// </summary>
        private void ImportI480_6AB(string file)
        {
            var engine = new FileHelperEngine<PaymentI480_6ABTextImportStructure>();

            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound<PaymentI480_6ABTextImportStructure>;

            engine.AfterReadRecord += delegate (EngineBase engineBase, AfterReadEventArgs<PaymentI480_6ABTextImportStructure> args)
            {
                if (args.Record.PayDate == DateTime.MinValue)
                {
                    throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.ContractorSSN))
                {
                    throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.EmployerId))
                {
                    throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
                }
            };

            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Web);

            // A throw from the checks above escapes here before the list exists, so no payment
            // from the file is imported.
            var rawPayingW9 = engine.ReadFile(file).ToList();

            if (rawPayingW9.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Web, rawPayingW9.Count.ToString());

                // The typed records are cast to object so that one saga type can take every
                // informative structure, and InformativeType tells the saga which structure the
                // objects really have.
                var saga = new PaymentsTextImportSaga
                {
                    RawPayments = rawPayingW9.Cast<object>().ToList(),
                    InformativeType = InformativeType.I480_6AB,
                    Logger = _logger
                };

                Bus.Execute(saga);
            }

            _logger.Info("Done.");
        }

        /// <summary>
        /// Same flow as I480_6AB, with the I480_6C record structure and InformativeType.
        /// </summary>
        private void ImportI480_6C(string file)
        {
            var engine = new FileHelperEngine<PaymentI480_6CTextImportStructure>();

            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound<PaymentI480_6CTextImportStructure>;

            engine.AfterReadRecord += delegate (EngineBase engineBase, AfterReadEventArgs<PaymentI480_6CTextImportStructure> args)
            {
                if (args.Record.PayDate == DateTime.MinValue)
                {
                    throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.ContractorSSN))
                {
                    throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.EmployerId))
                {
                    throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
                }
            };

            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Web);

            var rawPayingW2G = engine.ReadFile(file).ToList();

            if (rawPayingW2G.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Web, rawPayingW2G.Count.ToString());

                // InformativeType must match the structure read above, because RawPayments is
                // untyped and the saga can only know the record type from this value.
                var saga = new PaymentsTextImportSaga
                {
                    RawPayments = rawPayingW2G.Cast<object>().ToList(),
                    InformativeType = InformativeType.I480_6C,
                    Logger = _logger
                };

                Bus.Execute(saga);
            }

            _logger.Info("Done.");
        }

        /// <summary>
        /// Same flow as the other informative readers, plus one rule that changes the StudentLoan
        /// flag after the checks.
        /// </summary>
        private void ImportI480_6D(string file)
        {
            var engine = new FileHelperEngine<PaymentI480_6DTextImportStructure>();

            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound<PaymentI480_6DTextImportStructure>;

            engine.AfterReadRecord += delegate (EngineBase engineBase, AfterReadEventArgs<PaymentI480_6DTextImportStructure> args)
            {
                if (args.Record.PayDate == DateTime.MinValue)
                {
                    throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.ContractorSSN))
                {
                    throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.EmployerId))
                {
                    throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
                }

                // Clears StudentLoan only when all four flags are set, so true, true, true, true
                // becomes true, true, true, false; with any three or fewer set, the record is
                // unchanged.
                if (args.Record.Bankruptcy && args.Record.Insolvence && args.Record.MortgageLoan && args.Record.StudentLoan)
                {
                    // The record is changed in place before it is added to the list, so the saga
                    // sees the corrected flag.
                    args.Record.StudentLoan = false;
                }
            };

            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Web);

            var rawPayingW2G = engine.ReadFile(file).ToList();

            if (rawPayingW2G.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Web, rawPayingW2G.Count.ToString());

                var saga = new PaymentsTextImportSaga
                {
                    RawPayments = rawPayingW2G.Cast<object>().ToList(),
                    InformativeType = InformativeType.I480_6D,
                    Logger = _logger
                };

                Bus.Execute(saga);
            }

            _logger.Info("Done.");
        }

        /// <summary>
        /// I480_7 reader: same checks and saga as the other informative readers, with its own
        /// record structure and InformativeType.
        /// </summary>
        private void ImportI480_7(string file)
        {
            var engine = new FileHelperEngine<PaymentI480_7TextImportStructure>();

            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound<PaymentI480_7TextImportStructure>;

            engine.AfterReadRecord += delegate (EngineBase engineBase, AfterReadEventArgs<PaymentI480_7TextImportStructure> args)
            {
                if (args.Record.PayDate == DateTime.MinValue)
                {
                    throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.ContractorSSN))
                {
                    throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.EmployerId))
                {
                    throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
                }
            };

            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Web);

            var payments = engine.ReadFile(file).ToList();

            if (payments.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Web, payments.Count.ToString());

                var saga = new PaymentsTextImportSaga
                {
                    RawPayments = payments.Cast<object>().ToList(),
                    InformativeType = InformativeType.I480_7,
                    Logger = _logger
                };

                Bus.Execute(saga);
            }

            _logger.Info("Done.");
        }

        /// <summary>
        /// I480_7A reader: same checks and saga as the other informative readers, with its own
        /// record structure and InformativeType.
        /// </summary>
        private void ImportI480_7A(string file)
        {
            var engine = new FileHelperEngine<PaymentI480_7ATextImportStructure>();

            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound<PaymentI480_7ATextImportStructure>;

            engine.AfterReadRecord += delegate (EngineBase engineBase, AfterReadEventArgs<PaymentI480_7ATextImportStructure> args)
            {
                if (args.Record.PayDate == DateTime.MinValue)
                {
                    throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.ContractorSSN))
                {
                    throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.EmployerId))
                {
                    throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
                }
            };

            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Web);

            var payments = engine.ReadFile(file).ToList();

            if (payments.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Web, payments.Count.ToString());

                var saga = new PaymentsTextImportSaga
                {
                    RawPayments = payments.Cast<object>().ToList(),
                    InformativeType = InformativeType.I480_7A,
                    Logger = _logger
                };

                Bus.Execute(saga);
            }

            _logger.Info("Done.");
        }

        /// <summary>
        /// I480_7B reader: same checks and saga as the other informative readers, with its own
        /// record structure and InformativeType.
        /// </summary>
        private void ImportI480_7B(string file)
        {
            var engine = new FileHelperEngine<PaymentI480_7BTextImportStructure>();

            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound<PaymentI480_7BTextImportStructure>;

            engine.AfterReadRecord += delegate (EngineBase engineBase, AfterReadEventArgs<PaymentI480_7BTextImportStructure> args)
            {
                if (args.Record.PayDate == DateTime.MinValue)
                {
                    throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.ContractorSSN))
                {
                    throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.EmployerId))
                {
                    throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
                }
            };

            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Web);

            var payments = engine.ReadFile(file).ToList();

            if (payments.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Web, payments.Count.ToString());

                var saga = new PaymentsTextImportSaga
                {
                    RawPayments = payments.Cast<object>().ToList(),
                    InformativeType = InformativeType.I480_7B,
                    Logger = _logger
                };

                Bus.Execute(saga);
            }

            _logger.Info("Done.");
        }

        /// <summary>
        /// I480_7C reader: same checks and saga as the other informative readers, with its own
        /// record structure and InformativeType.
        /// </summary>
        private void ImportI480_7C(string file)
        {
            var engine = new FileHelperEngine<PaymentI480_7CTextImportStructure>();

            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound<PaymentI480_7CTextImportStructure>;

            engine.AfterReadRecord += delegate (EngineBase engineBase, AfterReadEventArgs<PaymentI480_7CTextImportStructure> args)
            {
                if (args.Record.PayDate == DateTime.MinValue)
                {
                    throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.ContractorSSN))
                {
                    throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.EmployerId))
                {
                    throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
                }
            };

            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Web);

            var payments = engine.ReadFile(file).ToList();

            if (payments.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Web, payments.Count.ToString());

                var saga = new PaymentsTextImportSaga
                {
                    RawPayments = payments.Cast<object>().ToList(),
                    InformativeType = InformativeType.I480_7C,
                    Logger = _logger
                };

                Bus.Execute(saga);
            }

            _logger.Info("Done.");
        }

        /// <summary>
        /// I480_7D reader: same checks and saga as the other informative readers, with its own
        /// record structure and InformativeType.
        /// </summary>
        private void ImportI480_7D(string file)
        {
            var engine = new FileHelperEngine<PaymentI480_7DTextImportStructure>();

            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound<PaymentI480_7DTextImportStructure>;

            engine.AfterReadRecord += delegate (EngineBase engineBase, AfterReadEventArgs<PaymentI480_7DTextImportStructure> args)
            {
                if (args.Record.PayDate == DateTime.MinValue)
                {
                    throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.ContractorSSN))
                {
                    throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
                }

                if (string.IsNullOrWhiteSpace(args.Record.EmployerId))
                {
                    throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
                }
            };

            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Web);

            var payments = engine.ReadFile(file).ToList();

            if (payments.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Web, payments.Count.ToString());

                var saga = new PaymentsTextImportSaga
                {
                    RawPayments = payments.Cast<object>().ToList(),
                    InformativeType = InformativeType.I480_7D,
                    Logger = _logger
                };

                Bus.Execute(saga);
            }

            _logger.Info("Done.");
        }

        #endregion

        /// <summary>
        /// Shared BeforeReadRecord handler for every record type; it decides from the raw line
        /// alone whether to skip it, before the line is parsed.
        /// </summary>
        private void SkipRecordIfSubCharacterFound<T>(EngineBase engine, BeforeReadEventArgs<T> args) where T : class
        {
            // Trim runs before Replace, so only whitespace at the line's ends is removed. A line
            // of a single 0x1A character becomes "" and is skipped, as is a line of only spaces. A
            // line of 0x1A, space, 0x1A keeps the inner space, has length 1 and is not skipped.
            args.SkipThisRecord = args.RecordLine.Trim().Replace("\x1A", "").Length == 0;
        }
    }
}
