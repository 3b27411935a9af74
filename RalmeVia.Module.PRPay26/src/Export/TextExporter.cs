/*
 * Turns payroll module data into downloadable files: fixed-layout text through FileHelpers
 * engines, plus one comma-separated file built line by line. The first public Export overload
 * takes company ids and a date range and returns a bare Stream for the company, employee,
 * contractor, payroll and payment informative files. The second takes a single form id and returns
 * an ExportResultModel holding the file name, the stream and any validation messages for the
 * unemployment/disability and chauffeur insurance forms. Data comes from Bus queries and sagas and
 * is mapped with AutoMapper where needed. It is then written into an in-memory stream, which is
 * rewound for the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using AutoMapper;
using FileHelpers;
using RalmeVia.Common.Enums;
using RalmeVia.Data.Common.Abstracts;
using RalmeVia.Logging.Contracts;
using RalmeVia.Module.PRPay26.CQRS.Queries;
using RalmeVia.Module.PRPay26.CQRS.Sagas;
using RalmeVia.Module.PRPay26.Data;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Enums;
using RalmeVia.Module.PRPay26.Data.FileStructure;
using RalmeVia.Module.PRPay26.Data.FileStructure.Export;
using RalmeVia.Module.PRPay26.Models.ImportExport;
using RalmeVia.Utils.Extensions;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Indexes;
using Raven.Json.Linq;
using simplyCQRS;

namespace RalmeVia.Module.PRPay26.Export
{
    /// <summary>
    /// Apart from the injected session the class keeps no state; each export builds its own engine,
    /// writer and memory stream, so calls share no output buffers.
    /// </summary>
    public class TextExporter
    {
        /// <summary>
        /// Beyond the request limit set in the constructor, the session is used only to give its
        /// document store to the index-wait saga.
        /// </summary>
        private readonly IDocumentSession _session;

        public TextExporter(IDocumentSession session)
        {
            // Lifts RavenDB's cap on requests for this session to the largest int, so the request
            // count never limits a long export that uses the session.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            this._session = session;
        }

        /// <summary>
        /// Dispatches the company-wide exports. from and to reach only the payroll and payment
        /// branches; the company, employee and contractor files ignore the date range. Each payment
        /// case pairs an InformativeType with its record structure, and the two must agree because
        /// ExportPayments casts the saga's results to that structure. Any other ExportType,
        /// including the form-based ones, throws ArgumentOutOfRangeException.
        /// </summary>
        public Stream Export(IEnumerable<string> companyIds, ExportType exportType, DateTime from, DateTime to)
        {
            switch (exportType)
            {
                case ExportType.Company:
                    return ExportCompanies(companyIds);
                case ExportType.Employee:
                    return ExportEmployees(companyIds);
                case ExportType.Contractor:
                    return ExportContractors(companyIds);
                case ExportType.Payroll:
                    return ExportPayrolls(companyIds, from, to);
                case ExportType.Payment6A:
                    return ExportPayments<PaymentI480_6ATextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_6A, CompanyIds = companyIds, From = from, To = to });
                case ExportType.Payment6B:
                    return ExportPayments<PaymentI480_6BTextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_6B, CompanyIds = companyIds, From = from, To = to });
                case ExportType.Payment6C:
                    return ExportPayments<PaymentI480_6CTextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_6C, CompanyIds = companyIds, From = from, To = to });
                case ExportType.Payment6D:
                    return ExportPayments<PaymentI480_6DTextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_6D, CompanyIds = companyIds, From = from, To = to });
                case ExportType.Payment6G:
                    return ExportPayments<PaymentI480_6GTextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_6G, CompanyIds = companyIds, From = from, To = to });
                case ExportType.Payment6SP:
                    return ExportPayments<PaymentI480_6SPTextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_6SP, CompanyIds = companyIds, From = from, To = to });
                case ExportType.Payment7:
                    return ExportPayments<PaymentI480_7TextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_7, CompanyIds = companyIds, From = from, To = to });
                case ExportType.Payment7A:
                    return ExportPayments<PaymentI480_7ATextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_7A, CompanyIds = companyIds, From = from, To = to });
                case ExportType.Payment7B:
                    return ExportPayments<PaymentI480_7BTextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_7B, CompanyIds = companyIds, From = from, To = to });
                case ExportType.Payment7C:
                    return ExportPayments<PaymentI480_7CTextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_7C, CompanyIds = companyIds, From = from, To = to });
                case ExportType.Payment7D:
                    return ExportPayments<PaymentI480_7DTextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_7D, CompanyIds = companyIds, From = from, To = to });
                case ExportType.Payment7E:
                    return ExportPayments<PaymentI480_7ETextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_7E, CompanyIds = companyIds, From = from, To = to });
                case ExportType.Payment7F:
                    return ExportPayments<PaymentI480_7FTextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_7F, CompanyIds = companyIds, From = from, To = to });
                case ExportType.Payment7G:
                    return ExportPayments<PaymentI480_7GTextExportStructure>(new PaymentTextExportSaga() { InformativeType = InformativeType.I480_7G, CompanyIds = companyIds, From = from, To = to });
                default:
                    throw new ArgumentOutOfRangeException("exportType");
            }
        }

        /// <summary>
        /// Dispatches the single-form exports by form id. The result is null when the form or its
        /// detail list is missing, so callers must check it before reading FileName or
        /// OutputStream. Any other ExportType throws ArgumentOutOfRangeException.
        /// </summary>
        public ExportResultModel Export(ExportType exportType, string id)
        {
            switch (exportType)
            {
                case ExportType.UnemploymentAndDisability:
                    return ExportUnemploymentAndDisability(id);
                case ExportType.UnemploymentAndDisabilityCsv:
                    return ExportUnemploymentAndDisabilityCsv(id);
                case ExportType.ChauffeursInsurance:
                    return ExportChauffeursInsurance(id);
                default:
                    throw new ArgumentOutOfRangeException("exportType");
            }
        }

        /// <summary>
        /// The saga already returns payroll rows as PayrollTextExportStructure, so no AutoMapper
        /// step is needed and the engine writes them in list order.
        /// </summary>
        private Stream ExportPayrolls(IEnumerable<string> companyIds, DateTime from, DateTime to)
        {
            var stream = new MemoryStream();
            var engine = new FileHelperEngine<PayrollTextExportStructure>();
            // AutoFlush pushes each write into the memory stream at once. The writer is left
            // undisposed, because disposing a StreamWriter would also close the stream that is
            // returned.
            var writer = new StreamWriter(stream) { AutoFlush = true };
            var exportList = Bus.Execute<List<PayrollTextExportStructure>>(new PayrollTextExportSaga() { CompanyIds = companyIds, From = from, To = to });
            engine.WriteStream(writer, exportList);
            // Rewinds so the caller reads the file from its first byte; every export in this class
            // ends with the same rewind.
            stream.Position = 0;
            return stream;
        }

        private Stream ExportCompanies(IEnumerable<string> companyIds)
        {
            var stream = new MemoryStream();
            var engine = new FileHelperEngine<CompanyTextExportStructure>();
            var writer = new StreamWriter(stream) { AutoFlush = true };
            // The index-wait saga is executed with the session's document store before the company
            // query is sent.
            Bus.Execute(new WaitForNonStaleIndexesSaga() { DocumentStore = _session.Advanced.DocumentStore });
            var exportList = Bus.Query<IEnumerable<Company>>(new CompanyAllByIdQuery() { CompanyIds = companyIds });
            // Companies are turned into their text layout through AutoMapper's configured Company
            // map before the engine writes them.
            engine.WriteStream(writer, Mapper.Map<IEnumerable<Company>, IEnumerable<CompanyTextExportStructure>>(exportList));
            stream.Position = 0;
            return stream;
        }

        private Stream ExportEmployees(IEnumerable<string> companyIds)
        {
            var stream = new MemoryStream();
            var engine = new FileHelperEngine<EmployeeTextExportStructure>();
            var writer = new StreamWriter(stream) { AutoFlush = true };
            Bus.Execute(new WaitForNonStaleIndexesSaga() { DocumentStore = _session.Advanced.DocumentStore });
            var exportList = new List<Employee>();
            // Sends one query per company id, with inactive employees included. Results are
            // concatenated in the order the ids are given, so a repeated id writes that company's
            // employees twice.
            foreach (var companyId in companyIds)
            {
                exportList.AddRange(Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery() { CompanyId = companyId, IncludeInactives = true }).Employees);
            }
            engine.WriteStream(writer, Mapper.Map<IEnumerable<Employee>, IEnumerable<EmployeeTextExportStructure>>(exportList));
            stream.Position = 0;
            return stream;
        }

        private Stream ExportContractors(IEnumerable<string> companyIds)
        {
            // Materialized once because the ids feed both the batch company query and the
            // per-company loop, so a lazy sequence is not enumerated twice.
            var companiesIds = companyIds.ToList();
            var stream = new MemoryStream();
            var engine = new FileHelperEngine<ContractorTextExportStructure>();
            var writer = new StreamWriter(stream) { AutoFlush = true };
            Bus.Execute(new WaitForNonStaleIndexesSaga() { DocumentStore = _session.Advanced.DocumentStore });
            var exportList = new List<ContractorTextExportStructure>();
            var companies = Bus.Query<IEnumerable<Company>>(new CompanyAllByIdQuery() { CompanyIds = companiesIds }).ToList();
            foreach (var companyId in companiesIds) {
                // Every id must appear in the company query's result; First throws
                // InvalidOperationException when no company has that id.
                var companyEIN = companies.First(x => x.Id == companyId).EIN;
                var contractorsQueryResult = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery() { CompanyId = companyId, IncludeInactives = true });
                // A company with no contractors adds no rows and skips the mapping step.
                if (contractorsQueryResult.Total > 0)
                {
                    var mappedContracts = Mapper.Map<IEnumerable<Contractor>, IEnumerable<ContractorTextExportStructure>>(contractorsQueryResult.Contractors).ToList();
                    // After mapping, each row gets the owning company's EIN, which replaces
                    // whatever the mapping put in EIN.
                    mappedContracts.Each(x => x.EIN = companyEIN);
                    exportList.AddRange(mappedContracts);
                }
            }
            engine.WriteStream(writer, exportList);
            stream.Position = 0;
            return stream;
        }
        
        /// <summary>
        /// Shared by every payment informative. The saga carries the informative type, company ids
        /// and date range, and each element of its ExportList is cast to the structure type the
        /// caller chose.
        /// </summary>
        private Stream ExportPayments<TPaymentI480ExportStructure>(PaymentTextExportSaga paymentTextExportSaga) where TPaymentI480ExportStructure : PaymentBaseTextStructure
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream) { AutoFlush = true };
            var engine = new FileHelperEngine<TPaymentI480ExportStructure>();
            var exportResult = Bus.Execute<PaymentTextExportSagaResult>(paymentTextExportSaga);
            // Cast is lazy, so an element that is not a TPaymentI480ExportStructure raises
            // InvalidCastException during the write, not before it.
            engine.WriteStream(writer, exportResult.ExportList.Cast<TPaymentI480ExportStructure>());
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Builds the fixed-layout quarterly wage file for one unemployment and disability form.
        /// Only details with positive total wages become records. A missing first or last name is
        /// reported as a message in the application's preferred language, and the export still
        /// completes.
        /// </summary>
        private ExportResultModel ExportUnemploymentAndDisability(string id)
        {
            var form = Bus.Query<UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery() { UnemploymentAndDisabilityId = id });

            // A missing form and a form without details both return null rather than an empty
            // file.
            if (form == null)
            {
                return null;
            }

            if (form.Details == null)
            {
                return null;
            }

            // Drops employees with zero or negative total wages; the filter runs when AddRange
            // enumerates it below.
            var nonZeroDetails = form.Details.Where(x => x.TotalWages > 0);

            var app = Bus.Query<Application>(new ApplicationQuery());

            var exportResult = new ExportResultModel { MessageList = new List<string>() };

            // The name is WAGES, the last two characters of the application year, the quarter, an
            // underscore and the regular account number. The literal P string takes the account's
            // place when there is no regular record. The name always uses the regular record, even
            // for agriculture forms; for example, quarter 3 with account 1234 ends in 3_1234.
            var fileName = String.Format("WAGES{0}{1}_{2}", app.Year.Substring(app.Year.Length - 2), form.Quarter,
                    form.CompanyInformation.QuarterRegularUnemploymentDisability == null
                        ? "PPPPPPPPPP"
                        : form.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo);

            exportResult.FileName = fileName;

            var list = new List<UnemploymentAndDisabilityStructure>();

            // Each name is cleaned and upper-cased; for First4DigitsLastName a cleaned last name
            // longer than three letters keeps its first four, and a shorter one is kept whole.
            // YearQuarter takes characters three and four of the year plus the quarter. Wages
            // above 100000 become the all-nines value; otherwise the integer part is left-padded
            // with zeros to five digits and followed by two decimal digits. AccountNo follows the
            // employee type and is null when that record is missing. A chauffeur is flagged 1 in
            // the disability exempt field.
            list.AddRange(nonZeroDetails.Select(
                t =>
                    new UnemploymentAndDisabilityStructure
                    {
                        Ssn = t.SSN,
                        First4DigitsLastName = t.LastName == null ? String.Empty : t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).Length > 3 ? t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).Substring(0, 4).ToUpper() : t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                        YearQuarter = String.Format("{0}{1}", app.Year.Substring(2, 2), form.Quarter),
                        Wages = t.TotalWages > 100000 ? "9999999" : String.Format("{0}{1}", t.TotalWages.GetIntegerPart().PadLeft(5, '0'), t.TotalWages.GetDecimalPart(2)),
                        AccountNo =
                            form.EmployeeType == EmployeeType.Regular
                                ? (form.CompanyInformation.QuarterRegularUnemploymentDisability == null ? null : form.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo)
                                : (form.CompanyInformation.QuarterAgricultureUnemploymentDisability == null ? null : form.CompanyInformation.QuarterAgricultureUnemploymentDisability.AccountNo),
                        WagesSentOnMagneticMedia = form.WagesSentOnMagneticMedia ? "02" : "04",
                        FirstName = t.FirstName == null ? String.Empty : t.FirstName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                        MiddleName = t.MiddleName == null ? String.Empty : t.MiddleName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                        LastName = t.LastName == null ? String.Empty : t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                        SecondLastName = t.SecondLastName == null ? String.Empty : t.SecondLastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                        PartialWages = t.PartialWages ?? String.Empty,
                        DisabilityInsuranceTaxExemptEmployee = t.IsChauffeur ? "1" : "0"
                    }));

            // The message prefix is Spanish when the language preference is Espanol and English
            // otherwise; the employee's SSN is appended to each message.
            var errMsgFirstName = app.SystemSetup.Preferences.LanguageId == Language.Espanol
               ? "Debe suministrar un 'Nombre' está faltando su valor en el empleado con SS: "
               : "Required field 'First Name' is missing its value on employee with SSN: ";

            var errMsgLastName = app.SystemSetup.Preferences.LanguageId == Language.Espanol
               ? "Debe suministrar un 'Primer Apellido' está faltando su valor en el empleado con SS: "
               : "Required field 'Last Name' is missing its value on employee with SSN: ";

            var engine = new FileHelperEngine<UnemploymentAndDisabilityStructure>();

            // Fires once for each record just before it is written. It only adds messages and
            // never skips the record, so incomplete rows still appear in the file next to their
            // warnings.
            engine.BeforeWriteRecord += (engine1, args) =>
            {
                if (String.IsNullOrWhiteSpace(args.Record.FirstName))
                {
                    exportResult.MessageList.Add(errMsgFirstName + args.Record.Ssn);
                }
                if (String.IsNullOrWhiteSpace(args.Record.LastName))
                {
                    exportResult.MessageList.Add(errMsgLastName + args.Record.Ssn);
                }
            };

            var stream = new MemoryStream();
            var writer = new StreamWriter(stream) { AutoFlush = true };
            engine.WriteStream(writer, list);
            stream.Position = 0;

            exportResult.OutputStream = stream;

            return exportResult;
        }

        /// <summary>
        /// Writes the same quarterly wage data as a hand-built comma-separated file, one line per
        /// employee with positive wages, instead of using a FileHelpers layout. Field rules differ
        /// from the fixed-layout file: the full year, the SSN without dashes, the middle initial
        /// only, both last names joined, and plain decimal wages.
        /// </summary>
        private ExportResultModel ExportUnemploymentAndDisabilityCsv(string id)
        {
            var form = Bus.Query<UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery() { UnemploymentAndDisabilityId = id });

            if (form == null)
            {
                return null;
            }

            if (form.Details == null)
            {
                return null;
            }

            var nonZeroDetails = form.Details.Where(x => x.TotalWages > 0);

            var app = Bus.Query<Application>(new ApplicationQuery());

            var exportResult = new ExportResultModel { MessageList = new List<string>() };

            var fileName = string.Format("WAGES{0}{1}_{2}.csv",
                    app.Year.Substring(app.Year.Length - 2),
                    form.Quarter,
                    form.CompanyInformation.QuarterRegularUnemploymentDisability == null ? "PPPPPPPPPP" : form.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo);

            exportResult.FileName = fileName;

            var errMsgFirstName = app.SystemSetup.Preferences.LanguageId == Language.Espanol
               ? "Debe suministrar un 'Nombre' está faltando su valor en el empleado con SS: "
               : "Required field 'First Name' is missing its value on employee with SSN: ";

            var errMsgLastName = app.SystemSetup.Preferences.LanguageId == Language.Espanol
               ? "Debe suministrar un 'Primer Apellido' está faltando su valor en el empleado con SS: "
               : "Required field 'Last Name' is missing its value on employee with SSN: ";

            var stream = new MemoryStream();
            // The ASCII encoding writes a question mark for any character outside the ASCII range.
            var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true };
            
            foreach (var item in nonZeroDetails)
            {
                // validations
                if (String.IsNullOrWhiteSpace(item.FirstName))
                {
                    exportResult.MessageList.Add(errMsgFirstName + item.SSN);
                }
                if (String.IsNullOrWhiteSpace(item.LastName))
                {
                    exportResult.MessageList.Add(errMsgLastName + item.SSN);
                }


                // Chooses the regular or agriculture account by the form's employee type. A
                // missing record gives null, which becomes an empty string and is then padded to
                // ten zeros.
                var accountNo = form.EmployeeType == EmployeeType.Regular
                    ? (form.CompanyInformation.QuarterRegularUnemploymentDisability == null ? null : form.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo)
                    : (form.CompanyInformation.QuarterAgricultureUnemploymentDisability == null ? null : form.CompanyInformation.QuarterAgricultureUnemploymentDisability.AccountNo);

                if (accountNo == null)
                    accountNo = string.Empty;

                // Strips dashes and right-pads with zeros to ten characters, so 12-345 becomes
                // 1234500000; PadRight does not shorten a value that is already longer.
                var accountNoString = accountNo.Replace("-", "").PadRight(10, '0');
                // Uses the whole application year followed by the quarter, unlike the
                // two-character year in the fixed-layout file.
                var yearQuarterString = string.Format("{0}{1}", app.Year, form.Quarter);
                var ssnString = (item.SSN ?? string.Empty).Replace("-", "");
                var firstNameString = item.FirstName == null ? string.Empty : item.FirstName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper();
                // Keeps only the first character of the middle name, upper-cased but not passed
                // through the cleanup used for the other names.
                var middleNameString = item.MiddleName == null || item.MiddleName.Length==0 ? string.Empty : item.MiddleName.Substring(0, 1).ToUpper();
                var lastNameString = item.LastName == null ? string.Empty : item.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper();
                var secondLastNameString = item.SecondLastName == null ? string.Empty : item.SecondLastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper();
                // Joins both last names with a space; Trim removes the space when the second last
                // name is empty.
                var fullLastName = string.Format("{0} {1}", lastNameString, secondLastNameString).Trim();                
                // The invariant culture keeps a period as the decimal separator inside the
                // comma-separated line, so 1234.5 is written as 1234.50.
                var wagesString = item.TotalWages.ToString("0.00", CultureInfo.InvariantCulture);
                // Partial wages, the this-quarter year and the report type are always written as
                // empty fields.
                var partialWagesString = String.Empty;
                var thisQuarterYearString = String.Empty;
                // The employee counts for the quarter's three months come from the first three
                // TotalQuarterEmployees entries; a null array or a missing entry writes 0.
                var totalEmployeesString = form.TotalQuarterEmployees != null && form.TotalQuarterEmployees.Length  >= 1 ? form.TotalQuarterEmployees[0].Total.ToString() : "0";
                var totalEmployeesSecondMonthString = form.TotalQuarterEmployees != null && form.TotalQuarterEmployees.Length  >= 2 ? form.TotalQuarterEmployees[1].Total.ToString() : "0";
                var totalEmployeesThirdMonthString = form.TotalQuarterEmployees != null && form.TotalQuarterEmployees.Length >= 3 ? form.TotalQuarterEmployees[2].Total.ToString() : "0";
                var reportTypeString = String.Empty;
                var disabilityInsuranceTaxExemptEmployeeString = item.IsChauffeur ? "1" : "0";
                               
                // Writes fourteen fields in a fixed order, joined by commas without quoting or
                // escaping.
                writer.WriteLine(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13}",
                    accountNoString,
                    yearQuarterString,
                    ssnString,
                    firstNameString,
                    middleNameString,
                    fullLastName,
                    wagesString,
                    partialWagesString,
                    thisQuarterYearString,
                    totalEmployeesString,
                    totalEmployeesSecondMonthString,
                    totalEmployeesThirdMonthString,
                    reportTypeString,
                    disabilityInsuranceTaxExemptEmployeeString
                    ));                           
            }
                         
            stream.Position = 0;

            exportResult.OutputStream = stream;

            return exportResult;
        }

        /// <summary>
        /// Builds the quarterly chauffeur insurance file for one form. Only details with more than
        /// zero weeks become records, and each record repeats the company's account number, cleaned
        /// commercial name, quarter and application year. A missing first name, last name or
        /// license number is reported as an English message, and the record is still written.
        /// </summary>
        private ExportResultModel ExportChauffeursInsurance(string id)
        {
            var form = Bus.Query<ChauffeursInsurance>(new ChauffeursInsuranceQuery() { ChauffeursInsuranceId = id });
            if (form == null)
            {
                return null;
            }

            if (form.Details == null)
            {
                return null;
            }

            // Every record gets the application's year, while the file name uses the form's own
            // Year.
            var app = Bus.Query<Application>(new ApplicationQuery());

            var exportResult = new ExportResultModel {MessageList = new List<string>()};

            // The name follows account-year-quarter-01, with the P string when the chauffeur
            // insurance record is missing; for example, account 1234 in quarter 2 gives 1234-, the
            // form year, then -2-01.
            var fileName = String.Format("{0}-{1}-{2}-{3}", form.CompanyInformation.QuarterChauffeurInsurance == null ? "PPPPPPPPPP" : form.CompanyInformation.QuarterChauffeurInsurance.AccountNo, form.Year, form.Quarter, "01");

            exportResult.FileName = fileName;

            var list = new List<ChauffeursInsuranceFileStructure>();

            // Weeks is zero-padded to two digits, so 7 weeks is written as 07. MiddleInitial gets
            // the whole cleaned middle name, not only its first letter, and a null account number
            // becomes an empty string.
            list.AddRange(
                form.Details.Where(x => x.Weeks > 0).Select(t => new ChauffeursInsuranceFileStructure
                {
                    AccountNumber = form.CompanyInformation.QuarterChauffeurInsurance == null ? String.Empty : (form.CompanyInformation.QuarterChauffeurInsurance.AccountNo ?? String.Empty),
                    CommercialName = form.CompanyName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(true).ToUpper(),
                    SocialSecurity = String.IsNullOrEmpty(t.SSN) ? String.Empty : t.SSN,
                    FirstName = String.IsNullOrEmpty(t.FirstName) ? String.Empty : t.FirstName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                    MiddleInitial = String.IsNullOrEmpty(t.MiddleName) ? String.Empty : t.MiddleName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                    LastName = String.IsNullOrEmpty(t.LastName) ? String.Empty : t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                    SecondLastName = String.IsNullOrEmpty(t.SecondLastName) ? String.Empty : t.SecondLastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                    LicenseNumber = String.IsNullOrEmpty(t.LicenseNumber) ? String.Empty : t.LicenseNumber.ToUpper(),
                    Weeks = t.Weeks.ToString("00"),
                    Quarter = form.Quarter.ToString(),
                    Year = app.Year
                }));

            var engine = new FileHelperEngine<ChauffeursInsuranceFileStructure>();

            // Runs the same check as the wage file and also checks the license number; it adds
            // messages without skipping any row.
            engine.BeforeWriteRecord += (engine1, args) =>
            {
                if (String.IsNullOrWhiteSpace(args.Record.FirstName))
                {
                    exportResult.MessageList.Add("Required field 'First Name' is missing its value on employee with SSN: " + args.Record.SocialSecurity);
                }
                if (String.IsNullOrWhiteSpace(args.Record.LastName))
                {
                    exportResult.MessageList.Add("Required field 'Last Name' is missing its value on employee with SSN: " + args.Record.SocialSecurity);
                }

                if (String.IsNullOrWhiteSpace(args.Record.LicenseNumber))
                {
                    exportResult.MessageList.Add("Required field 'License Number' is missing its value on employee with SSN: " + args.Record.SocialSecurity);
                }
            };

            var stream = new MemoryStream();
            var writer = new StreamWriter(stream) { AutoFlush = true };
            engine.WriteStream(writer, list);
            stream.Position = 0;

            exportResult.OutputStream = stream;

            return exportResult;
        }
    }
}
