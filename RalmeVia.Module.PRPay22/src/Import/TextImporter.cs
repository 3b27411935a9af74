/*
 * Reads a fixed-format text file into typed records with FileHelpers, checks each record as it is
 * parsed, and hands the whole list to a saga on the CQRS bus. Import picks one import routine from
 * the type given at construction. Each routine builds an engine for its record type and adds two
 * handlers: SkipRecordIfSubCharacterFound drops blank or end-of-file lines before parsing, and a
 * validation lambda throws on bad fields after parsing. A throw from a handler escapes ReadFile,
 * so a single bad line stops the whole file before any saga runs. Payroll imports also keep only
 * records inside a pay-date window and can reject negative amounts.
 */
using FileHelpers;
using FileHelpers.Events;
using RalmeVia.Config;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Helpers;
using simplyCQRS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalmeVia.Module.PRPay22.Import
{
    public class TextImporter
    {
        /// <summary>
        /// Receives progress messages (resource keys) for the toaster and the plain log, and is
        /// handed on to each saga.
        /// </summary>
        private readonly ILogger _logger;
        private readonly string _fileLocation;
        private readonly TextImportType _type;
        /// <summary>
        /// Used only by the employee and contractor imports, where it becomes the saga's
        /// skip-existing flag.
        /// </summary>
        private readonly bool _skipExisting;
        /// <summary>
        /// Used only by the payroll import; when false, a single negative amount in any kept
        /// payroll record rejects the whole file.
        /// </summary>
        private readonly bool _allowImportWithNegativeValues;

        /// <summary>
        /// Only stores the settings; nothing is read or checked until Import is called.
        /// </summary>
        public TextImporter(ILogger logger, string fileLocation, TextImportType type, bool skipExisting = false, bool allowImportWithNegativeValues = false)
        {
            _skipExisting = skipExisting;
            _logger = logger;
            _fileLocation = fileLocation;
            _type = type;
            _allowImportWithNegativeValues = allowImportWithNegativeValues;
        }

        /// <summary>
        /// Runs one import for the type given at construction, on the file given at construction;
        /// exceptions from validation or from the date-window check propagate to the caller.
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
                    ImportPayrolls(_fileLocation, _allowImportWithNegativeValues);
                    break;
                case TextImportType.Contractor:
                    ImportContractors(_fileLocation);
                    break;
                case TextImportType.I480_6A:
                    ImportI480<PaymentI480_6ATextImportStructure>(_fileLocation, InformativeType.I480_6A);
                    break;
                case TextImportType.I480_6B:
                    // Types with a third argument add a type-specific check that runs after the
                    // common 480 check for every record.
                    ImportI480<PaymentI480_6BTextImportStructure>(_fileLocation, InformativeType.I480_6B, I480Validations.I6B_Validation);
                    break;
                case TextImportType.I480_6C:
                    ImportI480<PaymentI480_6CTextImportStructure>(_fileLocation, InformativeType.I480_6C, I480Validations.I6C_Validation);
                    break;
                case TextImportType.I480_6D:
                    ImportI480<PaymentI480_6DTextImportStructure>(_fileLocation, InformativeType.I480_6D, I480Validations.I6D_Validation);
                    break;
                case TextImportType.I480_6G:
                    ImportI480<PaymentI480_6GTextImportStructure>(_fileLocation, InformativeType.I480_6G);
                    break;
                case TextImportType.I480_6SP:
                    ImportI480<PaymentI480_6SPTextImportStructure>(_fileLocation, InformativeType.I480_6SP);
                    break;
                case TextImportType.I480_7:
                    ImportI480<PaymentI480_7TextImportStructure>(_fileLocation, InformativeType.I480_7);
                    break;
                case TextImportType.I480_7A:
                    ImportI480<PaymentI480_7ATextImportStructure>(_fileLocation, InformativeType.I480_7A, I480Validations.I7A_Validation);
                    break;
                case TextImportType.I480_7B:
                    ImportI480<PaymentI480_7BTextImportStructure>(_fileLocation, InformativeType.I480_7B);
                    break;
                case TextImportType.I480_7C:
                    ImportI480<PaymentI480_7CTextImportStructure>(_fileLocation, InformativeType.I480_7C);
                    break;
                case TextImportType.I480_7D:
                    ImportI480<PaymentI480_7DTextImportStructure>(_fileLocation, InformativeType.I480_7D);
                    break;
                case TextImportType.I480_7E:
                    ImportI480<PaymentI480_7ETextImportStructure>(_fileLocation, InformativeType.I480_7E);
                    break;
                case TextImportType.I480_7F:
                    ImportI480<PaymentI480_7FTextImportStructure>(_fileLocation, InformativeType.I480_7F);
                    break;
                case TextImportType.I480_7G:
                    ImportI480<PaymentI480_7GTextImportStructure>(_fileLocation, InformativeType.I480_7G);
                    break;
                // I480_6AB and any value without a case return without reading the file or logging
                // anything.
                case TextImportType.I480_6AB: break;
                default: break;
            }
        }

        /// <summary>
        /// Company rows must have EIN, name, street, city, state, zip and phone, and both zip
        /// fields must have an accepted length.
        /// </summary>
        private void ImportCompanies(string file)
        {
            var engine = new FileHelperEngine<CompanyTextImportStructure>();
            // The handler is generic, so the same method is attached to every engine type in this
            // class.
            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound;
            engine.AfterReadRecord += (sender, args )=>
                {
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
                    // Rejects only lengths 6 and 8: "00901" (5), a 7-character value and
                    // "009011234" (9) pass, while "009011" (6) fails. Zip is already known to be
                    // non-blank here.
                    if (args.Record.Zip.Length > 5 && args.Record.Zip.Length < 9 && args.Record.Zip.Length != 7)
                    {
                        throw new ImportFieldValidationdException("Zip", "UI_DataMgmt_Import_Error_Company_Zip", args.LineNumber);
                    }

                    // Applies the same 6-or-8 length rule to the physical-address zip, which has
                    // no blank check of its own, and reports it under the field name "Zip".
                    if (args.Record.PhysicalAddressZip.Length > 5 && args.Record.PhysicalAddressZip.Length < 9 && args.Record.PhysicalAddressZip.Length != 7)
                    {
                        throw new ImportFieldValidationdException("Zip", "UI_DataMgmt_Import_Error_Company_Zip", args.LineNumber);
                    }

                    if (string.IsNullOrWhiteSpace(args.Record.Phone))
                    {
                        throw new ImportMissingRequiredFieldException("Phone", args.LineNumber);
                    }


                    return;
                };
            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Toaster);
            // The encoding is guessed from the file and set on the engine before ReadFile, so text
            // is decoded with it.
            Encoding fileEncoding = EncodingFinder.PredictFileEncoding(_fileLocation);
            engine.Encoding = fileEncoding;
            var records = engine.ReadFile(file).ToList();
            // An empty file, or one with only skipped lines, starts no saga but still logs
            // "Done.".
            if (records.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Toaster, records.Count.ToString());
                Bus.Execute(new CompanyTextImportSaga { RawCompanies = records, Logger = _logger });
            }
            _logger.Info("Done.", HubType.Log);
        }

        /// <summary>
        /// Payroll import reads the file, keeps only records whose pay date is in the suite-year
        /// window, optionally rejects negative amounts, and passes the kept records to the payroll
        /// saga.
        /// </summary>
        private void ImportPayrolls(string file, bool allowImportWithNegativeValues)
        {
            var engine = new FileHelperEngine<PayrollTextImportStructure>();
            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound;
            engine.AfterReadRecord += (sender, args )=>
                {
                    // An unparsed or empty pay date arrives as DateTime.MinValue, so that value
                    // counts as a missing date.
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


                    return;
                };
            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Toaster);
            var records = engine.ReadFile(file).ToList();
            List<PayrollTextImportStructure> dataFiltered = new List<PayrollTextImportStructure>();
            // The window is built from the module's configured suite year, not from the current
            // date.
            var suiteYear = ModuleConfig.GetModuleConfig(this.GetType().Assembly).SuiteYear;
            // For suite year Y, the window runs from July 1 of Y-1 through December 31 of Y, both
            // ends inclusive, so it spans eighteen months.
            DateTime cutoffDate = new DateTime(suiteYear - 1, 7, 1);
            DateTime lastPayrollDay = new DateTime(suiteYear, 12, 31);
            // Records outside the window are dropped without a message; only the count of kept
            // records is logged later.
            records.ForEach((x) =>
            {
                if (x.PayDate >= cutoffDate && x.PayDate <= lastPayrollDay)
                {
                    dataFiltered.Add(x);
                }
            });

            
            
             // If no record falls in the window, which includes an empty file, the import fails
             // with an out-of-range exception instead of finishing quietly.
             if (dataFiltered.Count > 0)
            {
                //do not allow import payrolls with negative values
                if (!allowImportWithNegativeValues)
                {
                    // Only records inside the window are checked. The first negative amount found
                    // throws before the saga is built, so none of the file's records are passed
                    // on.
                    foreach (PayrollTextImportStructure model in dataFiltered)
                    {
                        // Covers the custom deduction, income and non-taxable slots one through
                        // five plus each standard wage, tax and deduction amount on the record,
                        // including TotalWeeks.
                        if (model.CustomDeduction1 < 0 || model.CustomDeduction2 < 0 || model.CustomDeduction3 < 0 ||
                            model.CustomDeduction4 < 0 || model.CustomDeduction5 < 0 || model.CustomIncome1 < 0 ||
                            model.CustomIncome2 < 0 || model.CustomIncome3 < 0 || model.CustomIncome4 < 0 ||
                            model.CustomIncome5 < 0 || model.CustomNonTaxable1 < 0 || model.CustomNonTaxable2 < 0 ||
                            model.CustomNonTaxable3 < 0 || model.CustomNonTaxable4 < 0 || model.CustomNonTaxable5 < 0 ||
                            model.NetIncome < 0 || model.Wages < 0 || model.Commissions < 0 ||
                            model.Allowances < 0 || model.Tips < 0 || model.N401Income < 0 ||
                            model.OtherRetirement < 0 || model.Cafeteria < 0 || model.Reimbursement < 0 ||
                            model.CODA401K < 0 || model.Withholding < 0 || model.FICA < 0 ||
                            model.SocialSecurity < 0 || model.Medicare < 0 || model.Disability < 0 ||
                            model.Chauffeur < 0 || model.TotalWeeks < 0 || model.OtherDeductions < 0 ||
                            model.Law324 < 0 || model.HealthPlan < 0 || model.CharityContribution < 0 ||
                            model.SavingProgram < 0 || model.MedicarePlus < 0 || model.ExemptSalary < 0)
                        {
                            throw new ImportValidationException("UI_Import_NegativeValue");
                        }
                    }
                }
                // The count logged here is the filtered count, which can be smaller than the
                // number of lines in the file.
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Toaster, dataFiltered.Count.ToString());
                var payrollSaga = new PayrollTextImportSaga
                {
                    RawPayrolls = dataFiltered,
                    Logger = _logger,
                };
                Bus.Execute(payrollSaga);
            }
            else
            {
                _logger.Info("UI_Import_Message_PayrollsOutPayDateRange", HubType.Toaster, "0");
                throw new ImportPayrollsOutOfRangeException("UI_Import_Message_PayrollsOutPayDateRange"); 
            }
            _logger.Info("Done.", HubType.Log);
        }

        /// <summary>
        /// Employee rows need SSN, employer id, first and last name, a zip of accepted length,
        /// three exemption codes that differ from each other, a birth date for "E" exemptions, and
        /// a valid others-selection.
        /// </summary>
        private void ImportEmployees(string file)
        {
            var engine = new FileHelperEngine<EmployeeTextImportStructure>();
            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound;
            engine.AfterReadRecord += (sender, args) =>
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
                    // The same 6-or-8 rule as the company zip: lengths 6 and 8 fail and other
                    // lengths pass.
                    if(args.Record.Zip.Length > 5 && args.Record.Zip.Length < 9 && args.Record.Zip.Length != 7)
                    {
                        throw new ImportFieldValidationdException("Zip", "UI_DataMgmt_Import_Error_Employee_Zip", args.LineNumber);
                    }

                    //Exemption codes must not repeat each other
                    if (!string.IsNullOrWhiteSpace(args.Record.ExemptCode))
                    {
                        //Field ExemptionCodeA
                        if(!string.IsNullOrWhiteSpace(args.Record.ExemptCodeA) && args.Record.ExemptCode.Equals(args.Record.ExemptCodeA))
                        {
                            // Equals here is an exact, case-sensitive comparison, so "a" and "A"
                            // count as different codes.
                            throw new ImportFieldValidationdException("ExemptCodeA", "UI_DataMgmt_Import_Error_SameExemptCode", args.LineNumber);
                        }
                        //Field ExemptionCodeB
                        if (!string.IsNullOrWhiteSpace(args.Record.ExemptCodeB) && args.Record.ExemptCode.Equals(args.Record.ExemptCodeB))
                        {
                            throw new ImportFieldValidationdException("ExemptCodeB", "UI_DataMgmt_Import_Error_SameExemptCode", args.LineNumber);
                        }
                    }
                    //Field ExemptionCodeA and ExemptionCodeB
                    if (!string.IsNullOrWhiteSpace(args.Record.ExemptCodeA) && !string.IsNullOrWhiteSpace(args.Record.ExemptCodeB) && args.Record.ExemptCodeA.Equals(args.Record.ExemptCodeB))
                    {
                        throw new ImportFieldValidationdException("ExemptCodeB", "UI_DataMgmt_Import_Error_SameExemptCode", args.LineNumber);
                    }

                    // Any "E" in the code, case-sensitive, requires a birth date: "E" and "XE"
                    // both need one, while "e" does not.
                    if (args.Record.ExemptCode.Contains("E") && (args.Record.BirthDate.HasValue == false))
                    {
                        throw new ImportMissingRequiredFieldException("BirthDate", args.LineNumber, "UI_DataMgmt_Import_Error_MissingBirthDate");
                    }

                    //If Others Selection = 4 (Payment for other services), Others should not be empty
                    if (args.Record.OthersSelection == "4" && string.IsNullOrWhiteSpace(args.Record.Others))
                    {
                        throw new ImportMissingRequiredFieldException("Others", args.LineNumber, "UI_DataMgmt_Import_Error_MissingPaymentsForOtherServicesDescription");
                    }

                    //Clear OthersSelection when it is not a number from 1 to 4
                    if (!string.IsNullOrWhiteSpace(args.Record.OthersSelection))
                    {
                        int othSel = 0;
                        bool isNumber = Int32.TryParse(args.Record.OthersSelection, out othSel);
                        if((isNumber && (othSel <= 0 || othSel > 4)))
                        {
                            // The parsed record is edited in place, so the cleared value is what
                            // reaches the saga.
                            args.Record.OthersSelection = "";
                        }
                        else if (!isNumber)
                        {
                            args.Record.OthersSelection = "";
                        }

                    }


                    return;

                };
            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Toaster);
            Encoding fileEncoding = EncodingFinder.PredictFileEncoding(_fileLocation);
            engine.Encoding = fileEncoding;
            var records = engine.ReadFile(file).ToList();
            if (records.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Toaster, records.Count.ToString());
                // SkipExistingEmployees passes the constructor's skip flag to the saga, which
                // decides what to do with employees that already exist.
                var employeeSaga = new EmployeeTextImportSaga
                {
                    RawEmployees = records,
                    Logger = _logger,
                    SkipExistingEmployees = _skipExisting,
                };
                Bus.Execute(employeeSaga);
            }
            _logger.Info("Done.", HubType.Log);
        }

        /// <summary>
        /// Contractor rows need an SSN or an alternate id, an EIN, a name, and a zip of accepted
        /// length.
        /// </summary>
        private void ImportContractors(string file)
        {
            var engine = new FileHelperEngine<ContractorTextImportStructure>();
            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound;
            engine.AfterReadRecord += (sender, args )=>
                {
                    // Either identifier is enough; the row is rejected only when both are blank.
                    if (string.IsNullOrWhiteSpace(args.Record.SSN) && string.IsNullOrWhiteSpace(args.Record.AlternateId))
                    {
                        throw new ImportMissingRequiredFieldException("Social Security Number / Alternate Id", args.LineNumber);
                    }
                    if (string.IsNullOrWhiteSpace(args.Record.EIN))
                    {
                        throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
                    }
                    if (string.IsNullOrWhiteSpace(args.Record.Name))
                    {
                        throw new ImportMissingRequiredFieldException("Company Name / Last Name", args.LineNumber);
                    }
                    // The same 6-or-8 length rule as the other zip checks, reported with a
                    // contractor-specific message key.
                    if (args.Record.Zip.Length > 5 && args.Record.Zip.Length < 9 && args.Record.Zip.Length != 7)
                    {
                        throw new ImportFieldValidationdException("Zip", "UI_DataMgmt_Import_Error_Contractor_Zip", args.LineNumber);
                    }

                    return;
                };
            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Toaster);
            Encoding fileEncoding = EncodingFinder.PredictFileEncoding(_fileLocation);
            engine.Encoding = fileEncoding;
            var records = engine.ReadFile(file).ToList();
            if (records.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Toaster, records.Count.ToString());
                var contractorSaga = new ContractorTextImportSaga
                {
                    RawContractors = records,
                    Logger = _logger,
                    SkipExistingContractors = _skipExisting,
                };
                Bus.Execute(contractorSaga);
            }
            _logger.Info("Done.", HubType.Log);
        }

        /// <summary>
        /// Shared by every 480 informative type: T gives the fixed-width layout, informativeType
        /// tells the saga which form the rows belong to, and the optional delegate adds
        /// form-specific checks.
        /// </summary>
        private void ImportI480<T>(string file, InformativeType informativeType, CustomImportI480Validation<T> customImportI480Validation = null) where T : PaymentBaseTextStructure
        {
            var engine = new FileHelperEngine<T>();
            engine.BeforeReadRecord += SkipRecordIfSubCharacterFound;
            engine.AfterReadRecord += (sender, args) =>
                {
                    // The common check runs first, so a record failing both is reported with the
                    // common error.
                    I480Validations.CommonValidation(args);
                    // When no form-specific validation is passed, the null-conditional call skips
                    // it.
                    customImportI480Validation?.Invoke(args);
                };
            Common480Import(file, engine, informativeType);
        }

        /// <summary>
        /// Reads with whatever encoding the engine already has, since no encoding guess is made on
        /// this path.
        /// </summary>
        private void Common480Import<T>(string file, FileHelperEngine<T> csvEngine, InformativeType informativeType) where T : PaymentBaseTextStructure
        {
            _logger.Info("UI_DataMgmt_Import_Message_ReadingFile", HubType.Toaster);
            var records = csvEngine.ReadFile(file).ToList();
            if (records.Count > 0)
            {
                _logger.Info("UI_DataMgmt_Import_Message_FileRecordCount", HubType.Toaster, records.Count.ToString());
                var importPaymentsSaga = new PaymentsTextImportSaga()
                {
                    RawPayments = records.Cast<object>().ToList(),
                    InformativeType = informativeType,
                    Logger = _logger,
                };
                Bus.Execute(importPaymentsSaga);
            }
            _logger.Info("Done.", HubType.Log);
        }

        /// <summary>
        /// Runs before each line is parsed. A line is skipped when, after trimming, it has nothing
        /// left except SUB (0x1A) characters, which covers blank lines and a trailing end-of-file
        /// marker.
        /// </summary>
        private void SkipRecordIfSubCharacterFound<T>(EngineBase engine,
            BeforeReadEventArgs<T> args) where T : class
        {
            // "\x1A" and "   " both reduce to length 0 and are skipped, while "123\x1A" still has
            // text and is parsed, marker and all.
            bool endOfFile = args.RecordLine.Trim().Replace("\x1A", "").Length == 0;
            args.SkipThisRecord = endOfFile;
        }

        /// <summary>
        /// Signature for form-specific record checks such as those passed for 6B, 6C, 6D and 7A;
        /// they run after parsing and reject a record by throwing.
        /// </summary>
        public delegate void CustomImportI480Validation<T>(AfterReadEventArgs<T> args) where T : PaymentBaseTextStructure;
    }
}
