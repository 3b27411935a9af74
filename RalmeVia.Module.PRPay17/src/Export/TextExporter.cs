/*
 * Turns payroll data into text files, one record per line. The records are written by FileHelpers
 * engines into a StreamWriter over a MemoryStream, which is rewound and handed back. Data comes
 * from simplyCQRS Bus queries and sagas. AutoMapper reshapes entities into the record types where
 * a saga does not already return them in that shape. The first Export overload covers company-wide
 * data sets and returns a bare Stream. The second overload covers single forms and returns an
 * ExportResultModel carrying the stream, a file name and missing-field messages. The stored
 * session is used only to reach its document store, and the constructor raises its request limit.
 */
#region Namespaces

using AutoMapper;
using FileHelpers;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#endregion

namespace RalmeVia.Module.PRPay17.Export
{
    public class TextExporter
    {
        #region Private fields

        /// <summary>
        /// Read only through Advanced.DocumentStore, which is passed to the index-wait saga in the
        /// company, employee and contractor exports.
        /// </summary>
        private readonly IDocumentSession _session;

        #endregion

        #region Constructor

        /// <summary>
        /// Changes the caller's session in place, so the raised request cap stays in effect for
        /// that session after this object is done with it.
        /// </summary>
        public TextExporter(IDocumentSession session)
        {
            // RavenDB caps the number of requests a session may make and throws once the cap is
            // passed; setting it to int.MaxValue removes that cap for exports that loop over many
            // companies.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Picks the exporter for the given set. The from/to range is used only by the payroll and
        /// payment exports. Any other type, including the two form types, throws
        /// ArgumentOutOfRangeException.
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

                // All eight payment variants share one method, which switches on exportType again
                // to choose the record layout.
                case ExportType.Payment6AB:
                case ExportType.Payment6C:
                case ExportType.Payment6D:
                case ExportType.Payment7:
                case ExportType.Payment7A:
                case ExportType.Payment7B:
                case ExportType.Payment7C:
                case ExportType.Payment7D:
                    return ExportPayments(exportType, companyIds, from, to);

                default:
                    throw new ArgumentOutOfRangeException("exportType");
            }
        }

        /// <summary>
        /// Exports a single stored form by id. It returns null, not an empty result, when the form
        /// or its details are missing, so callers must check for null.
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

        #endregion

        #region Private methods

        /// <summary>
        /// The saga returns PayrollTextExportStructure records directly, so no mapping step is
        /// needed before writing.
        /// </summary>
        private Stream ExportPayrolls(IEnumerable<string> companyIds, DateTime from, DateTime to)
        {
            var result = new MemoryStream();
            var engine = new FileHelperEngine<PayrollTextExportStructure>();
            // AutoFlush pushes each write straight into the MemoryStream, so the bytes are there
            // before Position is reset. The writer is not disposed, because disposing it would
            // also close the stream being returned.
            var writer = new StreamWriter(result) { AutoFlush = true };
            var exportList = Bus.Execute<List<PayrollTextExportStructure>>(new PayrollTextExportSaga
                {
                    CompanyIds = companyIds,
                    From = from,
                    To = to
                });

            engine.WriteStream(writer, exportList);

            // Rewinds the stream so the caller reads from the first byte instead of from the end,
            // where writing stopped.
            result.Position = 0;

            return result;
        }

        private Stream ExportCompanies(IEnumerable<string> companyIds)
        {
            var result = new MemoryStream();
            var engine = new FileHelperEngine<CompanyTextExportStructure>();
            var writer = new StreamWriter(result) { AutoFlush = true };

            // Runs the index-wait saga against the session's store before the query, so the query
            // is issued only after that saga returns.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            var queryResult = Bus.Query<IEnumerable<Company>>(new CompanyAllByIdQuery { CompanyIds = companyIds });

            engine.WriteStream(writer, Mapper.Map<IEnumerable<Company>, IEnumerable<CompanyTextExportStructure>>(queryResult));

            result.Position = 0;

            return result;
        }

        /// <summary>
        /// Runs one query per company id, including inactive employees. A duplicated id therefore
        /// puts that company's employees into the file twice, and an empty id list writes no
        /// employee records.
        /// </summary>
        private Stream ExportEmployees(IEnumerable<string> companyIds)
        {
            var result = new MemoryStream();
            var engine = new FileHelperEngine<EmployeeTextExportStructure>();
            var writer = new StreamWriter(result) { AutoFlush = true };
            var employees = new List<Employee>();

            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            foreach (var companyId in companyIds)
            {
                employees.AddRange(
                    Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery
                    {
                        CompanyId = companyId,
                        IncludeInactives = true
                    }).Employees);
            }

            engine.WriteStream(writer, Mapper.Map<IEnumerable<Employee>, IEnumerable<EmployeeTextExportStructure>>(employees));

            result.Position = 0;

            return result;
        }

        private Stream ExportContractors(IEnumerable<string> companyIds)
        {
            // Materialises the ids once, so the company query and the loop below work on the same
            // sequence without enumerating the caller's input twice.
            var groupedCompanyIds = companyIds.ToList();
            var result = new MemoryStream();
            var engine = new FileHelperEngine<ContractorTextExportStructure>();
            var writer = new StreamWriter(result) { AutoFlush = true };
            var contractors = new List<ContractorTextExportStructure>();

            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            var companies = Bus.Query<IEnumerable<Company>>(new CompanyAllByIdQuery { CompanyIds = groupedCompanyIds }).ToList();

            foreach (var companyId in groupedCompanyIds)
            {
                // First throws InvalidOperationException if the company query returned no company
                // with this id, which stops the whole export.
                var companyEIN = companies.First(x => x.Id == companyId).EIN;
                var queryResult = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery
                {
                    CompanyId = companyId,
                    IncludeInactives = true
                });

                // Companies with no contractors are skipped, so they add no records to the file.
                if (queryResult.Total > 0)
                {
                    // ToList is needed before the EIN is assigned. A lazily mapped sequence could
                    // rebuild its objects on the next enumeration, and the assigned EIN would be
                    // lost.
                    var exportedInfo = Mapper.Map<IEnumerable<Contractor>, IEnumerable<ContractorTextExportStructure>>(queryResult.Contractors).ToList();

                    // Every contractor record carries its company's EIN, overwriting whatever the
                    // mapping set.
                    exportedInfo.Each(x => x.EIN = companyEIN);

                    contractors.AddRange(exportedInfo);
                }
            }

            engine.WriteStream(writer, contractors);

            result.Position = 0;

            return result;
        }

        /// <summary>
        /// Each case builds an engine for its own record type and asks the saga for the matching
        /// informative type. Cast throws InvalidCastException if the saga's list holds items of
        /// another type. An exportType outside these eight cases writes nothing and returns an
        /// empty stream.
        /// </summary>
        private Stream ExportPayments(ExportType exportType, IEnumerable<string> companyIds, DateTime from, DateTime to)
        {
            var result = new MemoryStream();
            var writer = new StreamWriter(result) { AutoFlush = true };

            switch (exportType)
            {
                case ExportType.Payment6AB:
                    var engine6Ab = new FileHelperEngine<PaymentI480_6ABTextExportStructure>();
                    var exportList6Ab = Bus.Execute<PaymentTextExportSagaResult>(new PaymentTextExportSaga
                    {
                        InformativeType = InformativeType.I480_6AB,
                        CompanyIds = companyIds,
                        From = from,
                        To = to
                    });

                    engine6Ab.WriteStream(writer, exportList6Ab.ExportList.Cast<PaymentI480_6ABTextExportStructure>());
                    break;

                case ExportType.Payment6C:
                    var engine6C = new FileHelperEngine<PaymentI480_6CTextExportStructure>();
                    var exportList6C = Bus.Execute<PaymentTextExportSagaResult>(new PaymentTextExportSaga
                    {
                        InformativeType = InformativeType.I480_6C,
                        CompanyIds = companyIds,
                        From = from,
                        To = to
                    });

                    engine6C.WriteStream(writer, exportList6C.ExportList.Cast<PaymentI480_6CTextExportStructure>());
                    break;

                case ExportType.Payment6D:
                    var engine6D = new FileHelperEngine<PaymentI480_6DTextExportStructure>();
                    var exportList6D = Bus.Execute<PaymentTextExportSagaResult>(new PaymentTextExportSaga
                    {
                        InformativeType = InformativeType.I480_6D,
                        CompanyIds = companyIds,
                        From = from,
                        To = to
                    });

                    engine6D.WriteStream(writer, exportList6D.ExportList.Cast<PaymentI480_6DTextExportStructure>());
                    break;

                case ExportType.Payment7:
                    var engine7 = new FileHelperEngine<PaymentI480_7TextExportStructure>();
                    var exportList7 = Bus.Execute<PaymentTextExportSagaResult>(new PaymentTextExportSaga
                    {
                        InformativeType = InformativeType.I480_7,
                        CompanyIds = companyIds,
                        From = from,
                        To = to
                    });

                    engine7.WriteStream(writer, exportList7.ExportList.Cast<PaymentI480_7TextExportStructure>());
                    break;

                case ExportType.Payment7A:
                    var engine7A = new FileHelperEngine<PaymentI480_7ATextExportStructure>();
                    var exportList7A = Bus.Execute<PaymentTextExportSagaResult>(new PaymentTextExportSaga
                    {
                        InformativeType = InformativeType.I480_7A,
                        CompanyIds = companyIds,
                        From = from,
                        To = to
                    });

                    engine7A.WriteStream(writer, exportList7A.ExportList.Cast<PaymentI480_7ATextExportStructure>());
                    break;

                case ExportType.Payment7B:
                    var engine7B = new FileHelperEngine<PaymentI480_7BTextExportStructure>();
                    var exportList7B = Bus.Execute<PaymentTextExportSagaResult>(new PaymentTextExportSaga
                    {
                        InformativeType = InformativeType.I480_7B,
                        CompanyIds = companyIds,
                        From = from,
                        To = to
                    });

                    engine7B.WriteStream(writer, exportList7B.ExportList.Cast<PaymentI480_7BTextExportStructure>());
                    break;

                case ExportType.Payment7C:
                    var engine7C = new FileHelperEngine<PaymentI480_7CTextExportStructure>();
                    var exportList7C = Bus.Execute<PaymentTextExportSagaResult>(new PaymentTextExportSaga
                    {
                        InformativeType = InformativeType.I480_7C,
                        CompanyIds = companyIds,
                        From = from,
                        To = to
                    });

                    engine7C.WriteStream(writer, exportList7C.ExportList.Cast<PaymentI480_7CTextExportStructure>());
                    break;

                case ExportType.Payment7D:
                    var engine7D = new FileHelperEngine<PaymentI480_7DTextExportStructure>();
                    var exportList7D = Bus.Execute<PaymentTextExportSagaResult>(new PaymentTextExportSaga
                    {
                        InformativeType = InformativeType.I480_7D,
                        CompanyIds = companyIds,
                        From = from,
                        To = to
                    });

                    engine7D.WriteStream(writer, exportList7D.ExportList.Cast<PaymentI480_7DTextExportStructure>());
                    break;
            }

            result.Position = 0;

            return result;
        }

        private ExportResultModel ExportUnemploymentAndDisability(string id)
        {
            // Returns null when the form or its Details are absent, before any file name or
            // messages are built.
            var form = Bus.Query<UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery { UnemploymentAndDisabilityId = id });
            if (form == null) return null;

            if (form.Details == null) return null;

            // Only detail rows with TotalWages above zero become records. This filter is deferred
            // and runs when the list below is filled.
            var formDetailList = form.Details.Where(x => x.TotalWages > 0);

            var app = Bus.Query<Application>(new ApplicationQuery());

            var exportResult = new ExportResultModel { MessageList = new List<string>() };

            // Produces WAGES_<account>_<year><quarter>, using the regular account number or the
            // literal PPPPPPPPPP when no regular account exists. For example, account A1 with year
            // value Y and quarter 3 gives WAGES_A1_Y3.
            string fileName = string.Format("WAGES_{0}_{1}{2}",

                form.CompanyInformation.QuarterRegularUnemploymentDisability == null ? "PPPPPPPPPP" : form.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo,
                 app.Year,
                 form.Quarter);

            exportResult.FileName = fileName;

            // In each record, the four-character last-name field takes the first four characters
            // of the cleaned, uppercased last name when it is longer than three; "Smith" gives
            // "SMIT". YearQuarter joins the third and fourth characters of app.Year with the
            // quarter. Wages above 100000 become "9999999". Otherwise the integer part is
            // left-padded with zeros to five characters, so 1234 becomes "01234", and followed by
            // GetDecimalPart(2). The account comes from the regular account (empty if absent) for
            // Regular employees, and from the agriculture account otherwise. The media flag is
            // "02" when wages were sent on magnetic media and "04" otherwise.
            var lst = new List<UnemploymentAndDisabilityStructure>();

            lst.AddRange(formDetailList.Select(t => new UnemploymentAndDisabilityStructure
            {
                Ssn = t.SSN,

                First4DigitsLastName = t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols().Length > 3
                  ? t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols().Substring(0, 4).ToUpper()
                  : t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols().ToUpper(),

                YearQuarter = string.Format("{0}{1}", app.Year.Substring(2, 2), form.Quarter),

                Wages = t.TotalWages > 100000
                  ? "9999999"
                  : string.Format("{0}{1}", t.TotalWages.GetIntegerPart().PadLeft(5, '0'), t.TotalWages.GetDecimalPart(2)),

                AccountNo = form.EmployeeType == EmployeeType.Regular
                  ? form.CompanyInformation.QuarterRegularUnemploymentDisability?.AccountNo ?? string.Empty
                  : form.CompanyInformation.QuarterAgricultureUnemploymentDisability.AccountNo,

                WagesSentOnMagneticMedia = form.WagesSentOnMagneticMedia
                  ? "02"
                  : "04",

                FirstName = t.FirstName != null
                  ? t.FirstName.ReplaceSpecialCharacters().ReplaceSpecialSymbols().ToUpper()
                  : string.Empty,

                MiddleName = t.MiddleName != null
                  ? t.MiddleName.ReplaceSpecialCharacters().ReplaceSpecialSymbols().ToUpper()
                  : string.Empty,

                LastName = t.LastName != null
                  ? t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols().ToUpper()
                  : string.Empty,

                SecondLastName = t.SecondLastName != null
                  ? t.SecondLastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols().ToUpper()
                  : string.Empty,

                PartialWages = t.PartialWages ?? string.Empty
            }));

            // LanguageId 2 selects the Spanish messages; any other value gets English.
            var errMsgFirstName = app.SystemSetup.Preferences.LanguageId == 2
                ? "Debe suministrar un 'Nombre' está faltando su valor en el empleado con SS: "
                : "Required field 'First Name' is missing its value on employee with SSN: ";

            var errMsgLastName = app.SystemSetup.Preferences.LanguageId == 2
                ? "Debe suministrar un 'Primer Apellido' está faltando su valor en el empleado con SS: "
                : "Required field 'Last Name' is missing its value on employee with SSN: ";

            var engine = new FileHelperEngine<UnemploymentAndDisabilityStructure>();

            // FileHelpers raises BeforeWriteRecord for each record inside WriteStream. The handler
            // therefore has to be attached before that call, and MessageList is filled only once
            // writing runs. A record with a blank name is still written; the handler only records
            // a message naming its SSN.
            engine.BeforeWriteRecord += (engine2, args) =>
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

            // Same stream setup as the other exports: AutoFlush so nothing stays buffered in the
            // writer, and no disposal, so the MemoryStream stays open for the caller.
            var result = new MemoryStream();
            var writer = new StreamWriter(result) { AutoFlush = true };

            engine.WriteStream(writer, lst);

            // Rewound before being stored in the result, so the caller can read the file from the
            // start.
            result.Position = 0;

            exportResult.OutputStream = result;
            return exportResult;
        }

        /// <summary>
        /// Returns null when the form or its Details are missing, otherwise a result with the file
        /// stream, file name and messages.
        /// </summary>
        private ExportResultModel ExportChauffeursInsurance(string id)
        {
            var form = Bus.Query<ChauffeursInsurance>(new ChauffeursInsuranceQuery { ChauffeursInsuranceId = id });
            if (form == null) return null;

            if (form.Details == null) return null;

            var app = Bus.Query<Application>(new ApplicationQuery());

            var exportResult = new ExportResultModel { MessageList = new List<string>() };

            // Produces <account>-<form year>-<quarter>-01, with PPPPPPPPPP when no chauffeur
            // account is set. The file name uses form.Year, while each record's Year field uses
            // app.Year.
            var fileName = $"{(form.CompanyInformation.QuarterChauffeurInsurance == null ? "PPPPPPPPPP" : form.CompanyInformation.QuarterChauffeurInsurance.AccountNo)}-{form.Year}-{form.Quarter}-{"01"}";

            exportResult.FileName = fileName;

            var lst = new List<ChauffeursInsuranceFileStructure>();

            // Only rows with more than zero weeks are exported. Weeks is formatted as two digits,
            // so 5 becomes "05" and 13 stays "13". Null or empty text fields become empty strings.
            // The commercial name calls ReplaceSpecialSymbols with true, unlike the person-name
            // fields.
            lst.AddRange(form.Details.Where(x => x.Weeks > 0).Select(t => new ChauffeursInsuranceFileStructure
            {
                AccountNumber = form.CompanyInformation.QuarterChauffeurInsurance?.AccountNo ?? string.Empty,

                CommercialName = form.CompanyName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(true).ToUpper(),

                SocialSecurity = string.IsNullOrEmpty(t.SSN) ? string.Empty : t.SSN,

                FirstName = string.IsNullOrEmpty(t.FirstName)
                    ? string.Empty
                    : t.FirstName.ReplaceSpecialCharacters().ReplaceSpecialSymbols().ToUpper(),

                MiddleInitial = string.IsNullOrEmpty(t.MiddleName)
                    ? string.Empty
                    : t.MiddleName.ReplaceSpecialCharacters().ReplaceSpecialSymbols().ToUpper(),

                LastName = string.IsNullOrEmpty(t.LastName)
                    ? string.Empty
                    : t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols().ToUpper(),

                SecondLastName = string.IsNullOrEmpty(t.SecondLastName)
                    ? string.Empty
                    : t.SecondLastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols().ToUpper(),

                LicenseNumber = string.IsNullOrEmpty(t.LicenseNumber)
                    ? string.Empty
                    : t.LicenseNumber.ToUpper(),

                Weeks = t.Weeks.ToString("00"),

                Quarter = form.Quarter.ToString(),

                Year = app.Year
            }));

            // Unlike the unemployment export, these messages are always in English, whatever the
            // language preference.
            var engine = new FileHelperEngine<ChauffeursInsuranceFileStructure>();

            // Checks each record as it is written and adds one message per blank first name, last
            // name or license number, so a single employee can produce up to three messages. The
            // record is still written either way.
            engine.BeforeWriteRecord += (engine2, args) =>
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

            // The writer is left open for the same reason as in the other exports: closing it
            // would close the returned MemoryStream.
            var result = new MemoryStream();
            var writer = new StreamWriter(result) { AutoFlush = true };

            engine.WriteStream(writer, lst);

            // Reset to the start after writing, so the stream in the result reads from the first
            // record.
            result.Position = 0;

            exportResult.OutputStream = result;
            return exportResult;
        }

        #endregion
    }
}
