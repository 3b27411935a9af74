/*
 * Turns payroll-module data into fixed-format text files with the FileHelpers engine. The first
 * Export overload handles bulk exports over a list of company ids and returns a bare stream. The
 * second handles a single stored form by id and returns an ExportResultModel that also carries a
 * file name and validation messages. Data comes from static Bus queries and sagas, and some
 * records are shaped with AutoMapper. Every private method writes into a new MemoryStream, rewinds
 * it to position 0 and hands it to the caller, and the company, employee and contractor exports
 * first run a saga that waits on the session's document store indexes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoMapper;
using FileHelpers;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.FileStructure;
using RalmeVia.Module.PRPay22.Data.FileStructure.Export;
using RalmeVia.Module.PRPay22.Models.ImportExport;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Export
{
    /// <summary>
    /// The injected session is the only field, and each Export call builds its own engine, writer
    /// and stream, so no export state carries over from one call to the next.
    /// </summary>
    public class TextExporter
    {
        /// <summary>
        /// This class uses the session only to reach its document store for the index-wait saga;
        /// the queries themselves go through Bus.
        /// </summary>
        private readonly IDocumentSession _session;

        public TextExporter(IDocumentSession session)
        {
            // The request cap is raised on the session passed in, before it is stored, so the
            // change also applies to the caller's session object.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;

            _session = session;
        }

        /// <summary>
        /// Dispatches the multi-company export types; from and to are used only by the payroll and
        /// payment types. Types handled by the other overload, such as UnemploymentAndDisability,
        /// fall to the default branch and throw.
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

                // Each payment case pairs an InformativeType with its matching record structure.
                // ExportPayments casts the saga's rows to that structure, so the two must agree or
                // the write fails with an invalid cast.
                case ExportType.Payment6A:
                    return ExportPayments<PaymentI480_6ATextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_6A, CompanyIds = companyIds, From = from, To = to, });

                case ExportType.Payment6B:
                    return ExportPayments<PaymentI480_6BTextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_6B, CompanyIds = companyIds, From = from, To = to, });

                case ExportType.Payment6C:
                    return ExportPayments<PaymentI480_6CTextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_6C, CompanyIds = companyIds, From = from, To = to, });

                case ExportType.Payment6D:
                    return ExportPayments<PaymentI480_6DTextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_6D, CompanyIds = companyIds, From = from, To = to, });

                case ExportType.Payment6G:
                    return ExportPayments<PaymentI480_6GTextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_6G, CompanyIds = companyIds, From = from, To = to, });

                case ExportType.Payment6SP:
                    return ExportPayments<PaymentI480_6SPTextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_6SP, CompanyIds = companyIds, From = from, To = to, });

                case ExportType.Payment7:
                    return ExportPayments<PaymentI480_7TextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_7, CompanyIds = companyIds, From = from, To = to, });

                case ExportType.Payment7A:
                    return ExportPayments<PaymentI480_7ATextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_7A, CompanyIds = companyIds, From = from, To = to, });

                case ExportType.Payment7B:
                    return ExportPayments<PaymentI480_7BTextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_7B, CompanyIds = companyIds, From = from, To = to, });

                case ExportType.Payment7C:
                    return ExportPayments<PaymentI480_7CTextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_7C, CompanyIds = companyIds, From = from, To = to, });

                case ExportType.Payment7D:
                    return ExportPayments<PaymentI480_7DTextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_7D, CompanyIds = companyIds, From = from, To = to, });

                case ExportType.Payment7E:
                    return ExportPayments<PaymentI480_7ETextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_7E, CompanyIds = companyIds, From = from, To = to, });

                case ExportType.Payment7F:
                    return ExportPayments<PaymentI480_7FTextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_7F, CompanyIds = companyIds, From = from, To = to, });

                case ExportType.Payment7G:
                    return ExportPayments<PaymentI480_7GTextExportStructure>(new PaymentTextExportSaga { InformativeType = InformativeType.I480_7G, CompanyIds = companyIds, From = from, To = to, });

                default:
                    throw new ArgumentOutOfRangeException("exportType");
            }
        }

        /// <summary>
        /// Exports a single stored form by id and accepts only the two form types; every other
        /// ExportType throws ArgumentOutOfRangeException. The result is null when the form or its
        /// details are missing.
        /// </summary>
        public ExportResultModel Export(ExportType exportType, string id)
        {
            switch (exportType)
            {
                case ExportType.UnemploymentAndDisability:
                    return ExportUnemploymentAndDisability(id);
               
                case ExportType.ChauffeursInsurance:
                    return ExportChauffeursInsurance(id);

                default:
                    throw new ArgumentOutOfRangeException("exportType");
            }
        }

        /// <summary>
        /// Unlike the company, employee and contractor paths, this one does not wait on indexes and
        /// does no mapping, because the saga already returns rows in the export structure.
        /// </summary>
        private Stream ExportPayrolls(IEnumerable<string> companyIds, DateTime from, DateTime to)
        {
            var stream = new MemoryStream();
            var engine = new FileHelperEngine<PayrollTextExportStructure>();
            // AutoFlush pushes each write through to the MemoryStream, so the stream holds the
            // full text once WriteStream returns. The writer is left undisposed because disposing
            // a StreamWriter also closes the stream being returned.
            var writer = new StreamWriter(stream) { AutoFlush = true };
            var payrollExportList = Bus.Execute<List<PayrollTextExportStructure>>(new PayrollTextExportSaga { CompanyIds = companyIds, From = from, To = to });

            engine.WriteStream(writer, payrollExportList);

            // Rewinds the stream so the caller reads the text from the start instead of from the
            // end where writing stopped.
            stream.Position = 0;

            return stream;
        }

        /// <summary>
        /// Writes one record per company returned for the given ids, mapped to the company
        /// structure by AutoMapper.
        /// </summary>
        private Stream ExportCompanies(IEnumerable<string> companyIds)
        {
            var stream = new MemoryStream();
            var engine = new FileHelperEngine<CompanyTextExportStructure>();
            var writer = new StreamWriter(stream) { AutoFlush = true };

            // Runs before the company query and blocks on the session's document store; the
            // payroll and payment exports skip this step.
            Bus.Execute(new WaitForNonStaleIndexesSaga
            {
                DocumentStore = _session.Advanced.DocumentStore
            });

            var companies = Bus.Query<IEnumerable<Company>>(new CompanyAllByIdQuery { CompanyIds = companyIds });
            var companyExportList = Mapper.Map<IEnumerable<Company>, IEnumerable<CompanyTextExportStructure>>(companies);

            engine.WriteStream(writer, companyExportList);

            stream.Position = 0;

            return stream;
        }

        /// <summary>
        /// Queries each company in turn, inactive employees included, and writes every employee
        /// into one file in company order. An empty id list makes no queries and writes no records,
        /// and a repeated id writes that company's employees twice.
        /// </summary>
        private Stream ExportEmployees(IEnumerable<string> companyIds)
        {
            var stream = new MemoryStream();
            var engine = new FileHelperEngine<EmployeeTextExportStructure>();
            var writer = new StreamWriter(stream) { AutoFlush = true };

            Bus.Execute(new WaitForNonStaleIndexesSaga
            {
                DocumentStore = _session.Advanced.DocumentStore
            });

            var employeeList = new List<Employee>();

            foreach (var companyId in companyIds)
            {
                var queryResult = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery
                {
                    CompanyId = companyId,
                    IncludeInactives = true

                });

                // AddRange throws ArgumentNullException if the query result's Employees is null.
                employeeList.AddRange(queryResult.Employees);

            }

            var employeeExportList = Mapper.Map<IEnumerable<Employee>, IEnumerable<EmployeeTextExportStructure>>(employeeList);

            engine.WriteStream(writer, employeeExportList);

            stream.Position = 0;

            return stream;
        }

        /// <summary>
        /// Builds contractor records company by company and stamps each with that company's EIN,
        /// which comes from a separate company query rather than from the contractor mapping.
        /// </summary>
        private Stream ExportContractors(IEnumerable<string> companyIds)
        {
            // The ids are materialized once because they are enumerated twice, first by the
            // company query and then by the loop.
            var coIds = companyIds.ToList();

            var stream = new MemoryStream();
            var engine = new FileHelperEngine<ContractorTextExportStructure>();
            var writer = new StreamWriter(stream) { AutoFlush = true };

            Bus.Execute(new WaitForNonStaleIndexesSaga
            {
                DocumentStore = _session.Advanced.DocumentStore
            });

            var contractorExportList = new List<ContractorTextExportStructure>();
            var companies = Bus.Query<IEnumerable<Company>>(new CompanyAllByIdQuery { CompanyIds = coIds }).ToList();

            foreach (var companyId in coIds)
            {
                // First throws InvalidOperationException when an id has no matching company in the
                // query result, so every id passed in has to name a company the query returns.
                var companyEIN = companies.First(x => x.Id == companyId).EIN;
                var queryResult = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery
                {
                    CompanyId    = companyId,
                    IncludeInactives = true
                });

                // A company whose contractor total is zero adds nothing; the test reads Total
                // rather than counting Contractors.
                if (queryResult.Total > 0)
                {
                    var contractorsTextExportStructure = Mapper.Map<IEnumerable<Contractor>, IEnumerable<ContractorTextExportStructure>>(queryResult.Contractors).ToList();
                    // ToList above fixed the mapped objects, so the EIN set here stays on the same
                    // instances that are added and later written.
                    contractorsTextExportStructure.Each(x => x.EIN = companyEIN);

                    contractorExportList.AddRange(contractorsTextExportStructure);
                }
            }

            engine.WriteStream(writer, contractorExportList);

            stream.Position = 0;

            return stream;
        }

        /// <summary>
        /// Generic over the record structure so one method serves every payment variant. The saga's
        /// InformativeType decides which rows are built, and the type argument decides the layout
        /// FileHelpers writes.
        /// </summary>
        private Stream ExportPayments<TPaymentI480ExportStructure>(PaymentTextExportSaga paymentTextExportSaga) where TPaymentI480ExportStructure : PaymentBaseTextStructure
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream) { AutoFlush = true };
            var engine = new FileHelperEngine<TPaymentI480ExportStructure>();
            var result = Bus.Execute<PaymentTextExportSagaResult>(paymentTextExportSaga);

            // Cast is lazy, so a row that is not a TPaymentI480ExportStructure fails with
            // InvalidCastException while the engine is writing, after part of the stream may
            // already be filled.
            engine.WriteStream(writer, result.ExportList.Cast<TPaymentI480ExportStructure>());

            stream.Position = 0;

            return stream;
        }

        /// <summary>
        /// This method exports the Unemployment And Disability info of the employees with wages to a text stream.
        /// </summary>
        private ExportResultModel ExportUnemploymentAndDisability(string id)
        {
            // Returns null, not an empty result, when the form or its Details are missing, so
            // callers check for null before reading FileName or OutputStream.
            var form = Bus.Query<UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery { UnemploymentAndDisabilityId = id});

            if (form == null)
                return null;

            if (form.Details == null)
                return null;

            // Only rows with positive TotalWages are exported; zero or negative wages produce no
            // record and no validation message.
            var employeesWithWages = form.Details.Where(x => x.TotalWages > 0);
            // The application record supplies the year for the file name and for each record, and
            // the language that picks the message text.
            var app = Bus.Query<Application>(new ApplicationQuery());
            // MessageList starts empty and is filled only while records are written, through the
            // BeforeWriteRecord handler below.
            var exportResult = new ExportResultModel { MessageList = new List<string>() };

            // The account segment falls back to "PPPPPPPPPP" when the regular account is missing.
            // The record body leaves the account blank when the regular or agriculture account
            // is null. A year of "2014" and quarter 3 gives
            // "WAGES_<account>_20143".
            var fileName = string.Format("WAGES_{0}_{1}{2}", 
                form.CompanyInformation.QuarterRegularUnemploymentDisability == null ? "PPPPPPPPPP" : form.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo,
                app.Year, form.Quarter); 
            exportResult.FileName = fileName;

            // YearQuarter keeps the last two characters of a four-character year plus the quarter,
            // so "2014" and quarter 3 give "143"; a year shorter than four characters makes
            // Substring throw. Wages of 100000 or more are written as "9999999". Smaller positive
            // amounts have at most five integer digits and are written as the integer part
            // zero-padded to five characters followed by GetDecimalPart(2), so an integer part of
            // "1234" becomes "01234" before the decimals. AccountNo comes from the regular or
            // agriculture account according to EmployeeType.
            var formattedListForExport = new List<UnemploymentAndDisabilityStructure>();
            // Each detail row becomes one fixed-format record. A null LastName gives an empty
            // surname prefix and is reported by the check further down. Surnames of
            // four or more characters are cut to their first four, shorter ones are kept whole,
            // and both are upper-cased after special characters and symbols are stripped.
            formattedListForExport.AddRange(employeesWithWages.Select( t => 
                new UnemploymentAndDisabilityStructure
                {
                    Ssn                        = t.SSN,
                    First4DigitsLastName       = t.LastName == null ? string.Empty : t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).Length >3 
                                                 ? t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).Substring(0, 4).ToUpper() 
                                                 : t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                    YearQuarter                = string.Format("{0}{1}", app.Year.Substring(2,2), form.Quarter),
                    Wages                      = t.TotalWages >= 100000 ? "9999999" : string.Format("{0}{1}", t.TotalWages.GetIntegerPart().PadLeft(5,'0'), t.TotalWages.GetDecimalPart(2)),
                    AccountNo                  = form.EmployeeType == EmployeeType.Regular ? form.CompanyInformation.QuarterRegularUnemploymentDisability?.AccountNo : form.CompanyInformation.QuarterAgricultureUnemploymentDisability?.AccountNo,
                    WagesSentOnMagneticMedia   = form.WagesSentOnMagneticMedia ? "02" : "04",
                    FirstName                  = t.FirstName != null ?  t.FirstName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper() : string.Empty,
                    MiddleName                 = t.MiddleName != null ? t.MiddleName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper() : string.Empty,
                    LastName                   = t.LastName != null ? t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper() : string.Empty,
                    SecondLastName             = t.SecondLastName != null ? t.SecondLastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper() : string.Empty,
                    PartialWages               = t.PartialWages ?? string.Empty
                }    
            ));

            //This block of code set the error messages for the exporting textfile
            var errMsgFirstName = app.SystemSetup.Preferences.LanguageId == (int)LanguageType.Spanish ?
                "Debe suministrar un 'Nombre' está faltando su valor en el empleado con SS: " :
                "Required field 'First Name' is missing its value on employee with SSN: "; 
            // The handler appends the SSN to each message; any LanguageId other than Spanish gets
            // the English text.
            var errMsgLastName = app.SystemSetup.Preferences.LanguageId == (int)LanguageType.Spanish ?
                "Debe suministrar un 'Primer Apellido' está faltando su valor en el empleado con SS: " :
                "Required field 'Last Name' is missing its value on employee with SSN: ";

            var engine = new FileHelperEngine<UnemploymentAndDisabilityStructure>();
            // The handler runs once per record inside WriteStream and only records problems. A
            // record with a blank first or last name is still written, and each blank field adds
            // its own message, so one employee can yield two.
            engine.BeforeWriteRecord +=
                    delegate(EngineBase engine1, FileHelpers.Events.BeforeWriteEventArgs<UnemploymentAndDisabilityStructure> args)
                    {
                        if (string.IsNullOrWhiteSpace(args.Record.FirstName))
                        {
                            exportResult.MessageList.Add(errMsgFirstName + args.Record.Ssn);
                        }

                        if (string.IsNullOrWhiteSpace(args.Record.LastName))
                        {
                            exportResult.MessageList.Add(errMsgLastName + args.Record.Ssn);
                        }
                    };

            var stream = new MemoryStream();
            var writer = new StreamWriter(stream) { AutoFlush = true };
            // The handler has to be attached before this call, and MessageList is complete only
            // once it returns.
            engine.WriteStream(writer, formattedListForExport);

            stream.Position = 0;

            // The caller gets the rewound stream together with the messages; a non-empty
            // MessageList does not stop the export.
            exportResult.OutputStream = stream;

            return exportResult;
        }

        /// <summary>
        /// This method exports the Chauffeurs's Insurance info of the chauffeurs with weeks to a text stream.
        /// </summary>
        private ExportResultModel ExportChauffeursInsurance(string id)
        {
            // Follows the same flow as the unemployment export, but keeps rows with positive Weeks
            // and always writes messages in English.
            var form = Bus.Query<ChauffeursInsurance>(new ChauffeursInsuranceQuery { ChauffeursInsuranceId = id });

            if (form == null)
                return null;

            if (form.Details == null)
                return null;

            // Only the year from the application record is used here, for each record's Year
            // field. The file name takes form.Year instead, so the two can differ.
            var app = Bus.Query<Application>(new ApplicationQuery());
            var exportResult = new ExportResultModel { MessageList = new List<string>() };

            // Joins the account, the form year, the quarter and the fixed "01" with hyphens, so
            // year 2014 and quarter 3 give "<account>-2014-3-01". The account falls back to the
            // same placeholder as in the unemployment export.
            var fileName = string.Format("{0}-{1}-{2}-{3}", 
                form.CompanyInformation.QuarterChauffeurInsurance == null ? "PPPPPPPPPP" : form.CompanyInformation.QuarterChauffeurInsurance.AccountNo, 
                form.Year,
                form.Quarter,
                "01");
            exportResult.FileName = fileName;
            // MiddleInitial gets the whole cleaned middle name. LicenseNumber is only upper-cased,
            // without the special-character cleaning the name fields get.
            var formattedListForExport = new List<ChauffeursInsuranceFileStructure>();

            // Only chauffeurs with more than zero weeks are exported. Weeks is rendered as at
            // least two digits, so 3 becomes "03". CommercialName calls
            // ReplaceSpecialSymbols(true) where the person fields pass false. A null CompanyName
            // throws; a null QuarterChauffeurInsurance leaves the account number empty.
            formattedListForExport.AddRange(form.Details.Where(x => x.Weeks > 0).Select( t => 
                new ChauffeursInsuranceFileStructure
                {
                    AccountNumber        = form.CompanyInformation.QuarterChauffeurInsurance?.AccountNo ?? string.Empty,
                    CommercialName       = form.CompanyName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(true).ToUpper(),
                    SocialSecurity       = string.IsNullOrEmpty(t.SSN) ? string.Empty : t.SSN,
                    FirstName            = string.IsNullOrEmpty(t.FirstName) ? string.Empty : t.FirstName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                    MiddleInitial        = string.IsNullOrEmpty(t.MiddleName) ? string.Empty : t.MiddleName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                    LastName             = string.IsNullOrEmpty(t.LastName) ? string.Empty : t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                    SecondLastName       = string.IsNullOrEmpty(t.SecondLastName) ? string.Empty : t.SecondLastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                    LicenseNumber        = string.IsNullOrEmpty(t.LicenseNumber) ? string.Empty : t.LicenseNumber.ToUpper(),
                    Weeks                = t.Weeks.ToString("00"),
                    Quarter              = form.Quarter.ToString(),
                    Year                 = app.Year
                }    
            ));

            //This block of code set the error message for the exporting textfile
           
            var engine = new FileHelperEngine<ChauffeursInsuranceFileStructure>();
            // Three checks run per record, each adding its own message, so a chauffeur missing
            // first name, last name and license produces three messages; the record is written
            // regardless.
            engine.BeforeWriteRecord +=
                    delegate(EngineBase engine1, FileHelpers.Events.BeforeWriteEventArgs<ChauffeursInsuranceFileStructure> args)
                    {
                        if (string.IsNullOrWhiteSpace(args.Record.FirstName))
                        {
                            exportResult.MessageList.Add("Required field 'First Name' is missing its value on employee with SSN: " + args.Record.SocialSecurity);
                        }

                        if (string.IsNullOrWhiteSpace(args.Record.LastName))
                        {
                            exportResult.MessageList.Add("Required field 'Last Name' is missing its value on employee with SSN: " + args.Record.SocialSecurity);
                        }

                        if (string.IsNullOrWhiteSpace(args.Record.LicenseNumber))
                        {
                            exportResult.MessageList.Add("Required field 'License Number' is missing its value on employee with SSN: " + args.Record.SocialSecurity);
                        }

                    };

            var stream = new MemoryStream();
            var writer = new StreamWriter(stream) { AutoFlush = true };
            // Messages accumulate during this call, since the handler fires for each record as it
            // is written.
            engine.WriteStream(writer, formattedListForExport);

            stream.Position = 0;

            exportResult.OutputStream = stream;

            // FileName is set even when no detail has positive weeks; in that case the returned
            // stream holds no records.
            return exportResult;
        }
    }
}
