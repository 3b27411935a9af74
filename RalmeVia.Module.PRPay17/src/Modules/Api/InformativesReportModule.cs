/*
 * Serves a company's informative-return documents over HTTP as PDF files, either by filling a
 * fixed PDF template or by rendering an RDL report. Each route reads companyId and forceDownload
 * from the query string, loads the company through the bus, then gathers its data with further bus
 * queries. Detail and list routes page through search queries 1024 rows at a time, map the rows to
 * report models and pass them to GetReportResponse, which adds company parameters and renders the
 * RDL file. Form routes compute totals, fill a template beside the assembly with PdfEngine's
 * Generator, and fall back to ShowNoData when there is nothing to print.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Nancy;
using Nancy.ModelBinding;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Reducers;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.PdfMappings;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Module.PRPay17.RdlBuilder;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using simplyCQRS;


namespace RalmeVia.Module.PRPay17.Modules.Api
{
    /// <summary>
    /// Nancy module with no fields of its own; each request works only on locals, bus queries and
    /// the private helpers below.
    /// </summary>
    public class InformativesReportModule : NancyModule
    {
        /// <summary>
        /// The routes below are relative to the base path from
        /// RoutesConfig.Instance.ApiInformativesPrint, so changing that value moves every URL here
        /// at once.
        /// </summary>
        public InformativesReportModule () : base(RoutesConfig.Instance.ApiInformativesPrint)
        {
            // Detail report of all 480.6A records. It pages through them, maps them to report
            // models, translates DocumentType when the preferred language id is 2, and renders
            // Informative4806ADetail.rdl.
            Get ["/detail/I4806A"] = _ =>
            {
                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = (string)Request.Query ["companyId"]
                });

                // Read once up front so the flag reaches FileResponse unchanged as its last
                // argument.
                var forced = (bool)Request.Query ["forceDownload"];

                var currentPage = 1;
                // Typed as List<object> because GetReportResponse takes its rows untyped; the Cast
                // further down restores the concrete type.
                var informativesReports = new List<object>();

                Informative4806A_SearchQueryResult result;
                // The loop keeps querying while a page comes back full. With 2,500 records it
                // fetches pages of 1024, 1024 and 452 rows and stops after the third; with exactly
                // 2,048 it still requests a third page, which is empty.
                do
                {
                    result = Bus.Query<Informative4806A_SearchQueryResult>(new Informative4806A_SearchQuery()
                    {
                        CompanyId = company.Id,
                        PagingModel = new InformativePagingModel()
                        {
                            currentPage = currentPage,
                            pageSize = 1024
                        }
                    });

                    // AutoMapper turns each page of entities into report models before they are
                    // added, so only mapped rows reach the report.
                    informativesReports.AddRange(Mapper.Map<List<Informative4806A>, List<Informative4806AReportModel>>(result.Informative4806A));
                    // Incremented after the page is consumed so the next query asks for the
                    // following page; numbering starts at 1.
                    currentPage++;
                } while(result.Informative4806A.Count == 1024);

                // The application settings supply the language id, which is used both for the
                // DocumentType translation and as the languageId report parameter.
                var application = Bus.Query<Application>(new ApplicationQuery());

                if (application.SystemSetup.Preferences.LanguageId == 2)
                {
                    // The Cast holds because only Informative4806AReportModel rows are added
                    // above. DocumentTypeSpanish throws for any DocumentType other than Original,
                    // Amended or Deleted, and that ends the whole request.
                    informativesReports.Cast<Informative4806AReportModel>().ToList().ForEach(x => x.DocumentType = DocumentTypeSpanish(x.DocumentType));
                }

                // languageId is sent alongside the CompanyName and CompanyEIN parameters that
                // GetReportResponse adds; reusing either of those keys here would make its Add
                // throw.
                var additionalParameters = new Dictionary<string, string>
                {
                    {"languageId", application.SystemSetup.Preferences.LanguageId.ToString()}
                };

                return GetReportResponse(informativesReports, company, "Informative4806ADetail.rdl", forced,
                    additionalParameters);
            };

            // Same flow as the 480.6A detail route, for 480.6B records and
            // Informative4806BDetail.rdl; the paging and translation logic is repeated in each of
            // the three detail routes.
            Get ["/detail/I4806B"] = _ =>
            {
                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = (string)Request.Query ["companyId"]
                });

                var forced = (bool)Request.Query ["forceDownload"];

                var currentPage = 1;
                var informativesReports = new List<object>();

                Informative4806B_SearchQueryResult result;
                do
                {
                    result = Bus.Query<Informative4806B_SearchQueryResult>(new Informative4806B_SearchQuery()
                    {
                        CompanyId = company.Id,
                        PagingModel = new InformativePagingModel()
                        {
                            currentPage = currentPage,
                            pageSize = 1024
                        }
                    });

                    informativesReports.AddRange(Mapper.Map<List<Informative4806B>, List<Informative4806BReportModel>>(result.Informative4806B));
                    currentPage++;
                } while(result.Informative4806B.Count == 1024);

                var application = Bus.Query<Application>(new ApplicationQuery());

                if (application.SystemSetup.Preferences.LanguageId == 2)
                {
                    // Same DocumentType rule as in the 480.6A route: an unlisted value throws.
                    informativesReports.Cast<Informative4806BReportModel>().ToList().ForEach(x => x.DocumentType = DocumentTypeSpanish(x.DocumentType));   
                }

                var additionalParameters = new Dictionary<string, string>
                {
                    {"languageId", application.SystemSetup.Preferences.LanguageId.ToString()}
                };

                return GetReportResponse(informativesReports, company, "Informative4806BDetail.rdl", forced,
                    additionalParameters);
            };

            // Same flow again, for 480.6C records and Informative4806CDetail.rdl.
            Get ["/detail/I4806C"] = _ =>
            {
                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = (string)Request.Query ["companyId"]
                });

                var forced = (bool)Request.Query ["forceDownload"];

                var currentPage = 1;
                var informativesReports = new List<object>();

                Informative4806C_SearchQueryResult result;
                do
                {
                    result = Bus.Query<Informative4806C_SearchQueryResult>(new Informative4806C_SearchQuery()
                    {
                        CompanyId = company.Id,
                        PagingModel = new InformativePagingModel()
                        {
                            currentPage = currentPage,
                            pageSize = 1024
                        }
                    });

                    informativesReports.AddRange(Mapper.Map<List<Informative4806C>, List<Informative4806CReportModel>>(result.Informative4806C));
                    currentPage++;
                } while(result.Informative4806C.Count == 1024);

                var application = Bus.Query<Application>(new ApplicationQuery());

                if (application.SystemSetup.Preferences.LanguageId == 2)
                {
                    informativesReports.Cast<Informative4806CReportModel>().ToList().ForEach(x => x.DocumentType = DocumentTypeSpanish(x.DocumentType));
                }

                var additionalParameters = new Dictionary<string, string>
                {
                    {"languageId", application.SystemSetup.Preferences.LanguageId.ToString()}
                };

                return GetReportResponse(informativesReports, company, "Informative4806CDetail.rdl", forced,
                    additionalParameters);
            };

            // 480.6B1 form. It uses the saved 480.6B1 for the company when one exists, otherwise
            // builds one from the summary reducer, then computes totals and fills the 480_6B1.pdf
            // template.
            Get ["/i4806B1"] = _ =>
            {
                var companyId = (string)Request.Query ["companyId"];
                var forced = (bool)Request.Query ["forceDownload"];

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                // The saved form is looked up by the company's internal Id, not by the companyId
                // string from the query.
                var informative = Bus.Query<I480_6B1>(new I480_6B1Query
                {
                    CompanyId = company.Id,
                });

                // A null result means no form is saved, so the form is derived from the aggregated
                // 480.6B1 summary instead; either way the calculation below receives the same
                // model type.
                if (informative == null)
                {
                    informative = InformativeMapping.Map6B1FromReducer (Bus.Query<Informative4806B1SummaryReducer.Result>(new Informative4806B1SummaryQuery()
                    {
                        CompanyId = company.Id
                    }));
                }

                var calculate = new CalculateInformative4806B1();
                // Totals are computed on the mapped model first, and CalculatePart2Totals then
                // receives that result rather than the raw model.
                var form = calculate.CalculateTotals(Mapper.Map<I480_6B1NewModel> (informative));
                form = calculate.CalculatePart2Totals(form);

                // A null form from the calculators leads to the no-data page instead of a PDF.
                if (form != null)
                {
                    var application = Bus.Query<Application>(new ApplicationQuery());
                    // The watermark decision comes from a licensing saga keyed by this module's
                    // configured name, and it is copied into HasWatermark.
                    var printWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga
                                                                        {
                                                                            Application = ModuleConfig.GetModuleConfigCurrent().Name
                                                                        });

                    var companyInfo = company.AnnualInformation.InformativeReturns;
                    // Picks the contact whose Id matches the authorized representative. When none
                    // matches, ContactName and Title stay null through the null-conditional reads.
                    var authorizedContact = company.Contacts.FirstOrDefault(x => x.Id == companyInfo.AuthorizedRepresentativeId);

                    var i480_6B1 = new I480_6B1Pdf
                    {
                        Form = form,
                        EIN = company.EIN,
                        Name = companyInfo.CompanyName,
                        PostalAddress = companyInfo.Address,
                        PhysicalAddress = company.PhysicalAddress,
                        Email = company.Email,
                        Phone = company.Phone.PhoneFormat(),
                        IndustrialCodeId = company.IndustrialCodeId.ToString(),
                        NAICSCodeId = company.NAICSCodeId.ToString(),
                        MunicipalCodeId = company.MunicipalCodeId.ToString(),
                        ContactName = authorizedContact?.CompleteName,
                        Title = authorizedContact?.Title,
                        Year = application.Year,
                        SetupPrintDateOnForms = companyInfo.PrintSignatureDate,
                        HasWatermark = printWatermark,
                        FormDate = DateTime.UtcNow
                    };

                    // The download name joins the EIN with the company name after both
                    // character-replacement helpers, giving 480_6B1_<EIN>_<cleaned name>.pdf.
                    string fileName = $"480_6B1_{company.EIN}_{company.Name.ReplaceSpecialCharacters().ReplaceSpecialSymbols()}.pdf";

                    var data =
                        Generator.Generate(
                            System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\" + "480_6B1.pdf",
                            I480_6B1PdfMapping.GetMaps(i480_6B1)
                            , true).PdfData;

                    // The stream is handed to FileResponse through a delegate that returns this
                    // same instance, already positioned at 0.
                    var stream = new System.IO.MemoryStream(data)
                    {
                        Position = 0
                    };

                    return new FileResponse(() => stream, "application/pdf", fileName, forced);
                }

                return ShowNoData();
            };

            // 480.30 form, built the same way as the 480.6B1 route but with the 480.30 query,
            // reducer, calculator and template.
            Get["/i48030"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var forced = (bool)Request.Query["forceDownload"];
                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                var informative = Bus.Query<I480_30>(new I480_30Query
                {
                    CompanyId = company.Id,
                });

                if (informative == null)
                {
                    // As in the 480.6B1 route, a null result means no form is saved, so the
                    // reducer summary is used instead.
                    informative = InformativeMapping.Map30FromReducer(Bus.Query<Informative48030SummaryReducer.Result>(new Informative48030SummaryQuery()
                    {
                        CompanyId = company.Id
                    }));
                }

                var calculate = new CalculateInformative480_30();
                var form = calculate.CalculateTotals(Mapper.Map<I480_30NewModel>(informative));
                form = calculate.CalculatePart2Totals(form);

                if (form != null)
                {
                    var application = Bus.Query<Application>(new ApplicationQuery());
                    var printWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga
                    {
                        Application = ModuleConfig.GetModuleConfigCurrent().Name
                    });

                    var companyInfo = company.AnnualInformation.InformativeReturns;
                    var authorizedContact = company.Contacts.FirstOrDefault(x => x.Id == companyInfo.AuthorizedRepresentativeId);

                    // Here the informative-returns address fills PhysicalAddress and no
                    // PostalAddress is set, unlike the 480.6B1 form.
                    var i480_30 = new I480_30Pdf
                    {
                        Form = form,
                        EIN = company.EIN,
                        Name = companyInfo.CompanyName,
                        PhysicalAddress = companyInfo.Address,
                        Email = company.Email,
                        Phone = company.Phone.PhoneFormat(),
                        IndustrialCodeId = company.IndustrialCodeId.ToString(),
                        NAICSCodeId = company.NAICSCodeId.ToString(),
                        MunicipalCodeId = company.MunicipalCodeId.ToString(),
                        ContactName = authorizedContact?.CompleteName,
                        Title = authorizedContact?.Title,
                        Year = application.Year,
                        SetupPrintDateOnForms = companyInfo.PrintSignatureDate,
                        HasWatermark = printWatermark,
                        FormDate = DateTime.UtcNow
                    };
                    
                    string fileName = $"480_30_{company.EIN}_{company.Name.ReplaceSpecialCharacters().ReplaceSpecialSymbols()}.pdf";

                    var data =
                        Generator.Generate(
                            System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\" + "480_30.pdf",
                            I480_30PdfMapping.GetMaps(i480_30)
                            , true).PdfData;

                    var stream = new System.IO.MemoryStream(data)
                    {
                        Position = 0
                    };

                    return new FileResponse(() => stream, "application/pdf", fileName, forced);
                }

                return ShowNoData();
            };
            
            // 480.5 summary form for one informative type, chosen by the bound Report value.
            Get ["/summary/I4805"] = _ => 
            {
                var companyId = (string)Request.Query ["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });
                var forced = (bool)Request.Query["forceDownload"];

                // Report is bound from the request and its I480_5_ prefix removed before lookup,
                // so a Report of I480_5_X passes X to QueryHelper.GetInformativeType.
                var informativesType = QueryHelper.GetInformativeType(
                    this.Bind<InformativesPrintModel>().Report.Replace("I480_5_", string.Empty));

                // The summary supplies the document count, total withheld, total paid and creation
                // date used on the form.
                var informativeSummaries = Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery
                {
                    CompanyId = company.Id,
                    InformativeType = informativesType
                });


                // These are read before the count check, so they are evaluated even when the
                // no-data page follows.
                var companyInfo = company.AnnualInformation.InformativeReturns;
                var authorizedContact = company.Contacts.FirstOrDefault(x => x.Id == companyInfo.AuthorizedRepresentativeId);
                // Printing needs a non-null summary with at least one document; otherwise the
                // no-data page is returned.
                if (informativeSummaries != null &&  informativeSummaries.TotalCount > 0)
                {
                    bool printWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga
                    {
                        Application = ModuleConfig.GetModuleConfigCurrent().Name
                    });

                    // A missing EntityTypeId becomes 0. A CreatedOn equal to DateTime.MinValue is
                    // treated as unset and replaced by the current UTC time. Without a matching
                    // authorized contact the title is an empty string rather than null.
                    var i480_5 = new I480_5Pdf
                    {
                        PrintWatermark = printWatermark,
                        EIN = company.EIN,
                        EntityTypeId = company.EntityTypeId.GetValueOrDefault(0),
                        Name = companyInfo.CompanyName,
                        Address = companyInfo.Address,
                        DocumentCount = informativeSummaries.TotalCount,
                        AmountWithheld = informativeSummaries.TotalWithheld,
                        TotalAmountPaid = informativeSummaries.TotalPaid,
                        InformativeType = informativesType,
                        SignatureDate = informativeSummaries.CreatedOn == DateTime.MinValue ? DateTime.UtcNow : informativeSummaries.CreatedOn,
                        SignatureTitle = authorizedContact == null ? string.Empty : authorizedContact.Title
                    };

                    string fileName =
                        $"4805_{company.EIN}_{company.Name.ReplaceSpecialCharacters().ReplaceSpecialSymbols()}.pdf";

                    var data =
                        Generator.Generate(
                            System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\" + "480_5.pdf",
                            I480_5PdfMapping.GetMaps(i480_5)
                            , true).PdfData;

                    var stream = new System.IO.MemoryStream(data)
                    {
                        Position = 0
                    };

                    return new FileResponse(()=> stream, "application/pdf", fileName, forced);                    
                }

                return ShowNoData();
            };
            
            // List report. It binds Report, strips _List to find the type, then sends 480.6A and
            // 480.6B to their own list builders and every other type to the generic one.
            Get ["/list"] = _ => 
            {
                var companyId = (string)Request.Query ["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });
                var forced = (bool)Request.Query["forceDownload"];

                var model = this.Bind<InformativesPrintModel>();
                // For example, a Report of I480_6A_List becomes I480_6A before lookup. The bound
                // model is passed on so the generic builder can derive its type label from Report.
                var informativesType = QueryHelper.GetInformativeType(model.Report.Replace("_List", string.Empty));

                switch (informativesType) 
                {
                    case InformativeType.I480_6A:
                        return GetInformative4806AListReport(company, forced);
                    case InformativeType.I480_6B:
                        return GetInformative4806BListReport(company, forced);
                    default:
                        return GetInformativeListReport(informativesType, company, model, forced);
                }            
            };         
        }

        /// <summary>
        /// Generic list report. It pages through InformativesSearchQuery for the given type, maps
        /// all rows together with the company into list rows, and renders I480_List.rdl.
        /// </summary>
        private FileResponse GetInformativeListReport(InformativeType informativeType, Company company,
            InformativesPrintModel model, bool forced)
        {
            var informatives = new List<InformativeReturnBase>();
            var informativesCount = 0;
            var currentPage = 1;

            do
            {
                var informativesResult = Bus.Query<InformativesSearchQueryResult>(new InformativesSearchQuery
                {
                    InformativeType = informativeType,
                    CompanyId = company.Id,
                    PagingModel = new InformativePagingModel()
                    {
                        pageSize = 1024, // Magical value for performance memory
                        currentPage = currentPage
                    }
                });

                informatives.AddRange(informativesResult.Informatives);
                // The count of the latest page, not the running total, drives the loop condition;
                // a page shorter than 1024 ends the paging.
                informativesCount = informativesResult.Informatives.Count;
                currentPage++;
            } while (informativesCount == 1024);

            var application = Bus.Query<Application>(new ApplicationQuery());
            var additionalParameters = new Dictionary<string, string>
            {
                {"InformativeType", model.Report.Replace("_List", string.Empty).Replace("I", string.Empty).Replace("_", ".")},
                {"languageId", application.SystemSetup.Preferences.LanguageId.ToString()}
            };

            // Mapping happens once, after all pages are collected, so the full list is held in
            // memory before rendering.
            var informativeReports = InformativeMapping.MapToReportList(informatives, company);

            return GetReportResponse(informativeReports.ToList<object>(), company, "I480_List.rdl", forced,
                additionalParameters);
        }

        /// <summary>
        /// 480.6A list. It uses the same paging over the 480.6A search, a fixed 480.6A label and
        /// the shared I480AB_List.rdl.
        /// </summary>
        private FileResponse GetInformative4806AListReport(Company company, bool forced)
        {
            var informatives = new List<Informative4806A>();
            var informativesCount = 0;
            var currentPage = 1;

            do
            {
                var informativesResult = Bus.Query<Informative4806A_SearchQueryResult>(new Informative4806A_SearchQuery
                {
                    CompanyId = company.Id,
                    PagingModel = new InformativePagingModel()
                    {
                        pageSize = 1024, // Magical value for performance memory
                        currentPage = currentPage
                    }
                });

                informatives.AddRange(informativesResult.Informative4806A);
                informativesCount = informativesResult.Informative4806A.Count;
                currentPage++;
            } while (informativesCount == 1024);

            var application = Bus.Query<Application>(new ApplicationQuery());
            var additionalParameters = new Dictionary<string, string>
            {
                {"InformativeType", "480.6A"},
                {"languageId", application.SystemSetup.Preferences.LanguageId.ToString()}
            };

            // The typed 480.6A entities go to a MapToReportList overload that takes this entity
            // list and the company.
            var informativeReports = InformativeMapping.MapToReportList(informatives, company);

            return GetReportResponse(informativeReports.ToList<object>(), company, "I480AB_List.rdl", forced,
                additionalParameters);
        }

        /// <summary>
        /// 480.6B counterpart of the method above, labelled 480.6B and rendered with the same
        /// I480AB_List.rdl.
        /// </summary>
        private FileResponse GetInformative4806BListReport(Company company, bool forced)
        {
            var informatives = new List<Informative4806B>();
            var informativesCount = 0;
            var currentPage = 1;

            do
            {
                var informativesResult = Bus.Query<Informative4806B_SearchQueryResult>(new Informative4806B_SearchQuery
                {
                    CompanyId = company.Id,
                    PagingModel = new InformativePagingModel()
                    {
                        pageSize = 1024, // Magical value for performance memory
                        currentPage = currentPage
                    }
                });

                informatives.AddRange(informativesResult.Informative4806B);
                informativesCount = informativesResult.Informative4806B.Count;
                currentPage++;
            } while (informativesCount == 1024);

            var application = Bus.Query<Application>(new ApplicationQuery());
            var additionalParameters = new Dictionary<string, string>
            {
                {"InformativeType", "480.6B"},
                {"languageId", application.SystemSetup.Preferences.LanguageId.ToString()}
            };

            var informativeReports = InformativeMapping.MapToReportList(informatives, company);

            return GetReportResponse(informativeReports.ToList<object>(), company, "I480AB_List.rdl", forced,
                additionalParameters);
        }

        /// <summary>
        /// Renders an RDL report to PDF. It wraps the rows in one ReportSource, builds the company
        /// parameters, merges the extra ones and returns the bytes as a PDF file response.
        /// </summary>
        private FileResponse GetReportResponse(List<object> model, Company company, string fileName, bool force, IDictionary<string, string> additionalParameters = null)
        {
            
            var source = new List<ReportSource>
            {
                new ReportSource()
                {
                    // Every report rendered here receives its rows under these same data set and
                    // source names, so changing them changes what each RDL file is given.
                    DataMember = "i480DataSet",
                    DataSourceId = "i480DataSource",
                    Name = "i480DataSet",
                    Value = model
                }
            };

            // CompanyName comes from company.Name and CompanyEIN is formatted by ToEIN; both are
            // added on every call.
            var reportParameters = new Dictionary<string, string>
            {
                {"CompanyName", company.Name},
                {"CompanyEIN", company.EIN.ToEIN()}
            };

            if (additionalParameters != null)
            {
                foreach (var parameter in additionalParameters)
                {
                    // Dictionary.Add throws ArgumentException for a key that is already present,
                    // so extra parameters cannot override CompanyName, CompanyEIN or each other.
                    reportParameters.Add(parameter.Key, parameter.Value);
                }
            }

            // fileName still carries its .rdl extension, so the download name looks like
            // Informative4806ADetail.rdl_<EIN>.pdf.
            var fileSufix = string.Format("{0}_{1}.pdf", fileName, company.EIN);
            var reportBuilder = new ReportBuilder()
            {
                ReportDisplayName = "i480DataSet"
            };

            // SetRdlReportToBytes receives the template name and the Pdf output format. A
            // MemoryStream built over a byte array starts at position 0.
            var stream = new System.IO.MemoryStream(reportBuilder.SetRdlReportToBytes(reportParameters, source, fileName, "Pdf"));

            return new FileResponse(() => stream, "application/pdf", fileSufix, force);
        }

        /// <summary>
        /// Returns a small HTML message that Nancy turns into a response from the string. Language
        /// id 1 shows the English text and any other id the Spanish text.
        /// </summary>
        private Response ShowNoData()
        {
            var application = Bus.Query<Application>(new ApplicationQuery());

            return
                $"<br><br><center><span style='font-family:sans-serif;font-size:14pt;font-weight:bold;'>{(application.SystemSetup.Preferences.LanguageId == 1 ? "No informative was found." : "No se encontraron informativas.")}</span></center>";
        }

        /// <summary>
        /// Maps a stored English document type to its Spanish label, rebuilding the dictionary on
        /// every call. An unlisted value throws KeyNotFoundException and a null one throws
        /// ArgumentNullException.
        /// </summary>
        private string DocumentTypeSpanish(string documentType)
        {
            var differences = new Dictionary<string, string>()
            {
                {"Original", "Original"},
                {"Amended", "Enmendada"},
                {"Deleted", "Borrada"}
            };

            return differences[documentType];
        }
    }

}
