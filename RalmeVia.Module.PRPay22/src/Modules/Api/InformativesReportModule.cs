/*
 * Serves a company's informative-return reports as PDF downloads over HTTP GET. The detail and
 * list routes page through search queries on the CQRS bus, map the rows to report models and
 * render an RDL report through GetReportResponse. The form routes first read a saved form entity
 * and, when none exists, build one from a summary reducer result. They then run a totals
 * calculator and fill a fixed PDF template with company, contact and watermark data. When there is
 * nothing to print, routes return ShowNoData, an HTML message in the configured language.
 */
using AutoMapper;
using Nancy;
using Nancy.ModelBinding;
using System.Collections.Generic;
using System;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Reducers;
using System.Linq;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.Models.Reports.Contractor;
using RalmeVia.Module.PRPay22.RdlBuilder;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using PdfEngine;
using RalmeVia.Utils.Extensions;
using System.IO;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Utils.CustomResponses;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    /// <summary>
    /// Nancy module whose routes all sit under the base path from
    /// RoutesConfig.Instance.ApiInformativesPrint; each handler reads companyId and forceDownload
    /// from the query string and resolves the Company before doing anything else.
    /// </summary>
    public class InformativesReportModule : NancyModule
    {
        #region Constructor

        /// <summary>
        /// All route handlers are registered here as lambdas, so each request runs its own copy of
        /// the locals and no state is shared between requests apart from the module instance.
        /// </summary>
        public InformativesReportModule()
            : base(RoutesConfig.Instance.ApiInformativesPrint)
        {
            // Detail report for 480.6A: collects every 480.6A record for the company in pages,
            // optionally translates DocumentType to Spanish, and renders
            // Informative4806ADetail.rdl.
            Get["/detail/I4806A"] = _ =>
            {
                var companyQuery = new CompanyQuery { CompanyId = (string)Request.Query["companyId"] };
                var company = simplyCQRS.Bus.Query<Company>(companyQuery);
                // The flag goes through unchanged to the response and decides whether the PDF is
                // sent as a forced download.
                var forceDownload = (bool)Request.Query["forceDownload"];

                // Pages are 1-based and hold 1024 rows; the list is typed as object because
                // GetReportResponse takes a List<object> data source.
                var currentPage = 1;
                var resultCount = 0;
                var list = new List<object>();

                // The loop stops on the first page that returns fewer than 1024 rows: 2500 records
                // take three queries (1024, 1024, 452), exactly 2048 take three (the last is
                // empty), and no records take one query and leave the list empty.
                do
                {
                    var searchQuery = new Informative4806A_SearchQuery
                    {
                        CompanyId = company.Id,
                        PagingModel = new InformativePagingModel { currentPage = currentPage, pageSize = 1024 }
                    };
                    var result = simplyCQRS.Bus.Query<Informative4806A_SearchQueryResult>(searchQuery);
                    // AutoMapper converts the page's entities to report models before they are
                    // added, so the list only ever holds Informative4806AReportModel items, which
                    // the Cast below relies on.
                    list.AddRange(Mapper.Map<List<Informative4806A>, List<Informative4806AReportModel>>(result.Informative480));

                    resultCount = result.Informative480.Count;
                    currentPage++;
                }
                while (resultCount == 1024);
                // The Application setup carries the language preference that drives both the
                // DocumentType translation and the languageId report parameter.
                var language = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                if (language.SystemSetup.Preferences.LanguageId == (int)LanguageType.Spanish)
                {
                    // The projected list is built only to run ForEach over each model;
                    // DocumentTypeSpanish throws if a DocumentType is not one of its known keys.
                    list.Cast<Informative4806AReportModel>().ToList().ForEach(x => x.DocumentType = DocumentTypeSpanish(x.DocumentType));
                }
                // languageId is merged by GetReportResponse into the CompanyName and CompanyEIN
                // parameters, so it must not reuse either of those keys.
                var parameters = new Dictionary<string, string>()
                    {
                        {"languageId", language.SystemSetup.Preferences.LanguageId.ToString()}
                    };
                // An empty list still renders the RDL report; the detail routes never fall back to
                // ShowNoData.
                return GetReportResponse(list, company, "Informative4806ADetail.rdl", forceDownload, parameters);
            };


            // Same paging, translation and rendering flow as the 480.6A route, using the 480.6B
            // query, mapping and Informative4806BDetail.rdl.
            Get["/detail/I4806B"] = _ =>
            {
                var companyQuery = new CompanyQuery { CompanyId = (string)Request.Query["companyId"] };
                var company = simplyCQRS.Bus.Query<Company>(companyQuery);
                var forceDownload = (bool)Request.Query["forceDownload"];

                var currentPage = 1;
                var resultCount = 0;
                var list = new List<object>();

                do
                {
                    var searchQuery = new Informative4806B_SearchQuery
                    {
                        CompanyId = company.Id,
                        PagingModel = new InformativePagingModel { currentPage = currentPage, pageSize = 1024 }
                    };
                    var result = simplyCQRS.Bus.Query<Informative4806B_SearchQueryResult>(searchQuery);
                    list.AddRange(Mapper.Map<List<Informative4806B>, List<Informative4806BReportModel>>(result.Informative480));

                    resultCount = result.Informative480.Count;
                    currentPage++;
                }
                while (resultCount == 1024);
                var language = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                if (language.SystemSetup.Preferences.LanguageId == (int)LanguageType.Spanish)
                {
                    list.Cast<Informative4806BReportModel>().ToList().ForEach(x => x.DocumentType = DocumentTypeSpanish(x.DocumentType));
                }

                var parameters = new Dictionary<string, string>()
                    {
                        {"languageId", language.SystemSetup.Preferences.LanguageId.ToString()}
                    };
                return GetReportResponse(list, company, "Informative4806BDetail.rdl", forceDownload, parameters);
            };

            // Same flow as the 480.6A route for 480.6SP records, rendered with
            // Informative4806SPDetail.rdl.
            Get["/detail/I4806SP"] = _ =>
            {
                var companyQuery = new CompanyQuery { CompanyId = (string)Request.Query["companyId"] };
                var company = simplyCQRS.Bus.Query<Company>(companyQuery);
                var forceDownload = (bool)Request.Query["forceDownload"];

                var currentPage = 1;
                var resultCount = 0;
                var list = new List<object>();

                do
                {
                    var searchQuery = new Informative4806SP_SearchQuery
                    {
                        CompanyId = company.Id,
                        PagingModel = new InformativePagingModel { currentPage = currentPage, pageSize = 1024 }
                    };
                    var result = simplyCQRS.Bus.Query<Informative4806SP_SearchQueryResult>(searchQuery);
                    list.AddRange(Mapper.Map<List<Informative4806SP>, List<Informative4806SPReportModel>>(result.Informative480));

                    resultCount = result.Informative480.Count;
                    currentPage++;
                }
                while (resultCount == 1024);
                var language = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                if (language.SystemSetup.Preferences.LanguageId == (int)LanguageType.Spanish)
                {
                    list.Cast<Informative4806SPReportModel>().ToList().ForEach(x => x.DocumentType = DocumentTypeSpanish(x.DocumentType));
                }
                var parameters = new Dictionary<string, string>()
                    {
                        {"languageId", language.SystemSetup.Preferences.LanguageId.ToString()}
                    };
                return GetReportResponse(list, company, "Informative4806SPDetail.rdl", forceDownload, parameters);
            };

            // Same flow as the 480.6A route for 480.6C records, rendered with
            // Informative4806CDetail.rdl.
            Get["/detail/I4806C"] = _ =>
            {
                var companyQuery = new CompanyQuery { CompanyId = (string)Request.Query["companyId"] };
                var company = simplyCQRS.Bus.Query<Company>(companyQuery);
                var forceDownload = (bool)Request.Query["forceDownload"];

                var currentPage = 1;
                var resultCount = 0;
                var list = new List<object>();

                do
                {
                    var searchQuery = new Informative4806C_SearchQuery
                    {
                        CompanyId = company.Id,
                        PagingModel = new InformativePagingModel { currentPage = currentPage, pageSize = 1024 }
                    };
                    var result = simplyCQRS.Bus.Query<Informative4806C_SearchQueryResult>(searchQuery);
                    list.AddRange(Mapper.Map<List<Informative4806C>, List<Informative4806CReportModel>>(result.Informative480));

                    resultCount = result.Informative480.Count;
                    currentPage++;
                }
                while (resultCount == 1024);
                var language = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                if (language.SystemSetup.Preferences.LanguageId == (int)LanguageType.Spanish)
                {
                    list.Cast<Informative4806CReportModel>().ToList().ForEach(x => x.DocumentType = DocumentTypeSpanish(x.DocumentType));
                }
                var parameters = new Dictionary<string, string>()
                    {
                        {"languageId", language.SystemSetup.Preferences.LanguageId.ToString()}
                    };
                return GetReportResponse(list, company, "Informative4806CDetail.rdl", forceDownload, parameters);
            };

            #region Informative4806B1

            // Fills the 480.6B1 PDF template, preferring a saved form and otherwise using totals
            // aggregated by the summary reducer.
            Get["/i4806B1"] = _ =>
                {
                    var companyId = (string)Request.Query["companyId"];
                    var forceDownload = (bool)Request.Query["forceDownload"];
                    // isSummary becomes true only when a saved form entity is found; it stays
                    // false when the entity is built from the reducer, and CalculateTotals
                    // receives it as its second argument.
                    var isSummary = false;

                    var company = simplyCQRS.Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                    //1 - Trying to get information from form.
                    var i480_6B1Entity = simplyCQRS.Bus.Query<I480_6B1>(new I480_6B1Query { CompanyId = company.Id });

                    //2 - If we don't have form data, we check monthly returns.
                    if (i480_6B1Entity == null)
                    {
                        // The reducer result is turned into the same I480_6B1 entity type, so the
                        // mapping and calculation below run the same way for both sources.
                        i480_6B1Entity =
                            InformativeMapping.Map6B1FromReducer(
                                simplyCQRS.Bus.Query<Informative4806B1SummaryReducer.Result>(new Informative4806B1SummaryQuery
                                {
                                    CompanyId = company.Id
                                })
                            );
                    }
                    else
                        isSummary = true;

                    //3 - Converting entity information so it can be shown in the view.
                    var calculateInformative4806B1 = new CalculateInformative4806B1();
                    // AutoMapper builds the view model from the entity and the calculator fills in
                    // totals; a null result is what sends the request to ShowNoData.
                    var i480_6_Part1New = calculateInformative4806B1.CalculateTotals(Mapper.Map<I480_6B1NewModel>(i480_6B1Entity), isSummary);
                    if (i480_6_Part1New != null)
                    {
                        // Application supplies the form year, and the saga decides from the
                        // current module name whether the PDF is stamped with a watermark.
                        var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                        var showWatermarks = simplyCQRS.Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                        var companyInfo = company.AnnualInformation.InformativeReturns;
                        // The authorized representative is looked up by id among the company
                        // contacts; if none matches, ContactName and Title are left null through
                        // the null-conditional access.
                        var contact = company.Contacts.FirstOrDefault(x => x.Id == companyInfo.AuthorizedRepresentativeId);

                        var pdfEntity = new I480_6B1Pdf
                        {
                            Form = i480_6_Part1New,
                            EIN = company.EIN,
                            Name = CompanyHelper.GetPayerName(company, companyInfo),
                            PostalAddress = companyInfo.Address,
                            PhysicalAddress = company.PhysicalAddress,
                            Email = company.Email,
                            Phone = company.Phone.PhoneFormat(),
                            IndustrialCodeId = company.IndustrialCodeId.ToString(),
                            NAICSCodeId = company.NAICSCodeId.ToString(),
                            MunicipalCodeId = company.MunicipalCodeId.ToString(),
                            ContactName = contact?.CompleteName,
                            Title = contact?.Title,
                            Year = application.Year,
                            SetupPrintDateOnForms = companyInfo.PrintSignatureDate,
                            HasWatermark = showWatermarks,
                            FormDate = DateTime.UtcNow
                        };
                        // The download name combines the form code, the EIN and the company name
                        // with special characters and symbols stripped, so the name can be used as
                        // a file name.
                        var fileName = $"480_6B1_{company.EIN}_{company.Name.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false)}.pdf";
                        // The blank template is read from a Pdf folder beside the module assembly,
                        // joined with a backslash, and the field maps built from pdfEntity are
                        // written into it to produce the PDF bytes.
                        var bytes = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\480_6B1.pdf", I480_6B1PdfMapping.GetMaps(pdfEntity)).PdfData;
                        // The stream wraps the generated bytes and starts at position 0 so the
                        // response reads the whole PDF.
                        var stream = new MemoryStream(bytes) { Position = 0 };
                        return new FileResponse(() => stream, "application/pdf", fileName, forceDownload);
                    }

                    // Reached only when the calculator returned null.
                    return ShowNoData();
                };
            #endregion

            #region Informative4806SP2

            // Fills the 480.6SP2 template with the same saved-form-then-reducer fallback as
            // 480.6B1, but without an isSummary flag.
            Get["/i4806SP2"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var forceDownload = (bool)Request.Query["forceDownload"];

                var company = simplyCQRS.Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                //1 - Trying to get information from form.
                var i480_6SP2Entity = simplyCQRS.Bus.Query<I480_6SP2>(new I480_6SP2Query { CompanyId = company.Id });
                //2
                if (i480_6SP2Entity == null)
                {
                    // When no saved SP2 form exists, the reducer totals are mapped into an
                    // I480_6SP2 entity so the rest of the handler treats both sources alike.
                    i480_6SP2Entity =
                        InformativeMapping.Map4806SP2FromReducer(
                            simplyCQRS.Bus.Query<Informative4806SP2SummaryReducer.Result>(new Informative4806SP2SummaryQuery { CompanyId = company.Id })
                        );
                }
                //3
                var calculateInformative4806SP2 = new CalculateInformative4806SP2();
                // CalculateI4806SP2 takes only the mapped model; a null result leads to
                // ShowNoData.
                var i480_6SP2NewModel = calculateInformative4806SP2.CalculateI4806SP2(Mapper.Map<I480_6SP2NewModel>(i480_6SP2Entity));
                if (i480_6SP2NewModel != null)
                {
                    var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                    var showWatermarks = simplyCQRS.Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                    var companyInfo = company.AnnualInformation.InformativeReturns;
                    var contact = company.Contacts.FirstOrDefault(x => x.Id == companyInfo.AuthorizedRepresentativeId);
                    var pdfEntity = new I480_6SP2Pdf
                    {
                        Form = i480_6SP2NewModel,
                        EIN = company.EIN,
                        Name = CompanyHelper.GetPayerName(company, companyInfo),
                        PostalAddress = companyInfo.Address,
                        PhysicalAddress = company.PhysicalAddress,
                        Email = company.Email,
                        Phone = company.Phone.PhoneFormat(),
                        IndustrialCodeId = company.IndustrialCodeId.ToString(),
                        NAICSCodeId = company.NAICSCodeId.ToString(),
                        MunicipalCodeId = company.MunicipalCodeId.ToString(),
                        ContactName = contact?.CompleteName,
                        Title = contact?.Title,
                        Year = application.Year,
                        SetupPrintDateOnForms = companyInfo.PrintSignatureDate,
                        HasWatermark = showWatermarks,
                        FormDate = DateTime.UtcNow
                    };
                    var fileName = $"480_6SP2_{company.EIN}_{company.Name.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false)}.pdf";
                    var bytes = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\480_6sp2.pdf", I480_6SP2PdfMapping.GetMaps(pdfEntity)).PdfData;
                    var stream = new MemoryStream(bytes) { Position = 0 };
                    return new FileResponse(() => stream, "application/pdf", fileName, forceDownload);
                }

                return ShowNoData();
            };
            #endregion

            #region Informative480_30

            // Fills the 480.30 template using the same saved-form-then-reducer flow and isSummary
            // rule as 480.6B1.
            Get["/i48030"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var forceDownload = (bool)Request.Query["forceDownload"];
                var isSummary = false;

                var company = simplyCQRS.Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                //1 - Trying to get information from form.
                var i480_30Entity = simplyCQRS.Bus.Query<I480_30>(new I480_30Query { CompanyId = company.Id });

                //2 - If we don't have form data, we check monthly returns.
                if (i480_30Entity == null)
                {
                    i480_30Entity =
                        InformativeMapping.Map30FromReducer(
                            simplyCQRS.Bus.Query<Informative48030SummaryReducer.Result>(new Informative48030SummaryQuery
                            {
                                CompanyId = company.Id
                            })
                        );
                }
                else
                    isSummary = true;

                //3 - Converting entity information so it can be shown in the view.
                var calculateInformative4806B1 = new CalculateInformative480_30();
                // The calculator object is named for 6B1 but is a CalculateInformative480_30;
                // isSummary is true only when a saved 480.30 form was found.
                var i480_30NewModel = calculateInformative4806B1.CalculateTotals(Mapper.Map<I480_30NewModel>(i480_30Entity), isSummary);
                if (i480_30NewModel != null)
                {
                    var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                    var showWatermarks = simplyCQRS.Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                    var companyInfo = company.AnnualInformation.InformativeReturns;
                    var contact = company.Contacts.FirstOrDefault(x => x.Id == companyInfo.AuthorizedRepresentativeId);
                    // In this form PhysicalAddress takes the informative-returns address and
                    // PostalAddress takes the company's own postal address.
                    var pdfEntity = new I480_30Pdf
                    {
                        Form = i480_30NewModel,
                        EIN = company.EIN,
                        Name = CompanyHelper.GetPayerName(company, companyInfo),
                        PhysicalAddress = companyInfo.Address,
                        PostalAddress = company.PostalAddress,
                        Email = company.Email,
                        Phone = company.Phone.PhoneFormat(),
                        IndustrialCodeId = company.IndustrialCodeId.ToString(),
                        NAICSCodeId = company.NAICSCodeId.ToString(),
                        MunicipalCodeId = company.MunicipalCodeId.ToString(),
                        ContactName = contact?.CompleteName,
                        Title = contact?.Title,
                        Year = application.Year,
                        SetupPrintDateOnForms = companyInfo.PrintSignatureDate,
                        HasWatermark = showWatermarks,
                        FormDate = DateTime.UtcNow
                    };
                    var fileName = $"480_30_{company.EIN}_{company.Name.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false)}.pdf";
                    var bytes = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\480_30.pdf", I480_30PdfMapping.GetMaps(pdfEntity)).PdfData;
                    var stream = new MemoryStream(bytes) { Position = 0 };
                    return new FileResponse(() => stream, "application/pdf", fileName, forceDownload);
                }

                return ShowNoData();
            };
            #endregion

            #region Informative480 7c1

            // Fills the 480.7C1 template using the saved-form-then-reducer flow; isSummary is
            // declared after the form lookup but follows the same rule.
            Get["/i4807C1"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var forceDownload = (bool)Request.Query["forceDownload"];


                var company = simplyCQRS.Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                //1 - Trying to get information from form.
                var i480_7C1Entity = simplyCQRS.Bus.Query<I480_7C1>(new I480_7C1Query { CompanyId = company.Id });

                //2 - If we don't have form data, we check monthly returns.
                var isSummary = false;
                // A missing saved form falls back to the 7C1 summary reducer, and isSummary stays
                // false in that case.
                if (i480_7C1Entity == null)
                {
                    i480_7C1Entity =
                    InformativeMapping.Map7C1FromReducer(
                        simplyCQRS.Bus.Query<Informative4807C1SummaryReducer.Result>(new Informative4807C1SummaryQuery
                        {
                            CompanyId = company.Id
                        })
                    );
                }
                else
                    isSummary = true;

                //3 - Converting entity information so it can be shown in the view.
                var calculateInformative4807C1 = new CalculateInformative4807C1();
                var i480_7C1NewModel = calculateInformative4807C1.CalculateTotals(Mapper.Map<I480_7C1NewModel>(i480_7C1Entity), isSummary);
                if (i480_7C1NewModel != null)
                {
                    var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                    var showWatermarks = simplyCQRS.Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                    var companyInfo = company.AnnualInformation.InformativeReturns;
                    var contact = company.Contacts.FirstOrDefault(x => x.Id == companyInfo.AuthorizedRepresentativeId);
                    // Both address fields take the informative-returns address, and no NAICS or
                    // municipal codes are set for this form.
                    var pdfEntity = new I480_7C1Pdf
                    {
                        Form = i480_7C1NewModel,
                        EIN = company.EIN,
                        Name = CompanyHelper.GetPayerName(company, companyInfo),
                        PostalAddress = companyInfo.Address,
                        PhysicalAddress = companyInfo.Address,
                        Email = company.Email,
                        Phone = company.Phone.PhoneFormat(),
                        IndustrialCodeId = company.IndustrialCodeId.ToString(),
                        ContactName = contact?.CompleteName,
                        Title = contact?.Title,
                        Year = application.Year,
                        SetupPrintDateOnForms = companyInfo.PrintSignatureDate,
                        HasWatermark = showWatermarks,
                        FormDate = DateTime.UtcNow
                    };
                    // Unlike the 6B1, SP2 and 30 routes, the file name uses the single-argument
                    // CompanyHelper.GetPayerName rather than company.Name.
                    var fileName = $"480_7C1_{company.EIN}_{CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ReplaceSpecialSymbols(false)}.pdf";
                    var bytes = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\480_7C1.pdf", I480_7C1PdfMapping.GetMaps(pdfEntity)).PdfData;
                    var stream = new MemoryStream(bytes) { Position = 0 };
                    return new FileResponse(() => stream, "application/pdf", fileName, forceDownload);
                }

                return ShowNoData();
            };
            #endregion

            #region Informative 7B1

            // Fills the two-part 480.7B1 template, where each part comes from its own saved form
            // or its own reducer.
            Get["/i4807B1"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var forceDownload = (bool)Request.Query["forceDownload"];
                var company = simplyCQRS.Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                //1 - Trying to get information from forms
                var i480_7B1Part1Entity = simplyCQRS.Bus.Query<I480_7B17>(new I480_7B17Query { CompanyId = company.Id });
                // The two parts are looked up separately, so one can come from a saved form while
                // the other comes from the reducer.
                var i480_7B1Part2Entity = simplyCQRS.Bus.Query<I480_7B17B>(new I480_7B17BQuery { CompanyId = company.Id });

                //2 - If we don't have form data, we check monthly returns.
                if (i480_7B1Part1Entity == null)
                {
                    i480_7B1Part1Entity =
                        InformativeMapping.Map7B17FromReducer(
                            simplyCQRS.Bus.Query<Informative4807B17SummaryReducer.Result>(new Informative4807B17SummaryQuery
                            {
                                CompanyId = company.Id
                            })
                        );
                }

                // The part 2 fallback runs on its own, whatever happened to part 1.
                if (i480_7B1Part2Entity == null)
                {
                    i480_7B1Part2Entity =
                        InformativeMapping.Map7B17BFromReducer(
                            simplyCQRS.Bus.Query<Informative4807B17BSummaryReducer.Result>(new Informative4807B17BSummaryQuery
                            {
                                CompanyId = company.Id
                            })
                        );
                }

                //3 - Converting entity information so it can be shown in the view.
                var calculateInformative4807B17 = new CalculateInformative4807B17();
                // Neither calculator receives an isSummary flag, unlike the 6B1, 30 and 7C1
                // routes.
                var i480_7B17NewModel = calculateInformative4807B17.CalculateTotals(Mapper.Map<I480_7B17NewModel>(i480_7B1Part1Entity));
                var calculateInformative4807B17B = new CalculateInformative4807B17B();
                var i480_7B17BNewModel = calculateInformative4807B17B.CalculateTotals(Mapper.Map<I480_7B17BNewModel>(i480_7B1Part2Entity));
                // The PDF is produced when either part has a calculated model, so Part1 or Part2
                // in pdfEntity may be null; only when both are null does the route show
                // ShowNoData.
                if (i480_7B17NewModel != null || i480_7B17BNewModel != null)
                {

                    var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                    var showWatermarks = simplyCQRS.Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                    var companyInfo = company.AnnualInformation.InformativeReturns;
                    var contact = company.Contacts.FirstOrDefault(x => x.Id == companyInfo.AuthorizedRepresentativeId);
                    // As in 7C1, both addresses use the informative-returns address.
                    var pdfEntity = new I480_7B1Pdf
                    {
                        Part1 = i480_7B17NewModel,
                        Part2 = i480_7B17BNewModel,
                        EIN = company.EIN,
                        Name = CompanyHelper.GetPayerName(company, companyInfo),
                        PostalAddress = companyInfo.Address,
                        PhysicalAddress = companyInfo.Address,
                        Email = company.Email,
                        Phone = company.Phone.PhoneFormat(),
                        IndustrialCodeId = company.IndustrialCodeId.ToString(),
                        ContactName = contact?.CompleteName,
                        Title = contact?.Title,
                        Year = application.Year,
                        SetupPrintDateOnForms = companyInfo.PrintSignatureDate,
                        HasWatermark = showWatermarks,
                        FormDate = DateTime.UtcNow
                    };
                    var fileName = $"480_7B1_{company.EIN}_{CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ReplaceSpecialSymbols(false)}.pdf";
                    var bytes = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\480_7B1.pdf", I480_7B1PdfMapping.GetMaps(pdfEntity)).PdfData;
                    var stream = new MemoryStream(bytes) { Position = 0 };
                    return new FileResponse(() => stream, "application/pdf", fileName, forceDownload);
                }

                return ShowNoData();
            };
            #endregion

            #region Informative480_5

            // Fills the 480.5 summary template with totals for one informative type, taken from
            // the bound print model.
            Get["/summary/I4805"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var company = simplyCQRS.Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                var forceDownload = (bool)Request.Query["forceDownload"];
                // The Report value bound from the request has its I480_5_ prefix removed, and the
                // remainder is converted by GetInformativeType into the InformativeType used for
                // the query and printed on the form.
                var informativeType =
                    Nancy.ModelBinding.ModuleExtensions.Bind<InformativesPrintModel>(this).Report.Replace("I480_5_", string.Empty)
                        .GetInformativeType();
                // The summary query returns the document count and the withheld, penalty and paid
                // totals that are copied straight into the PDF fields.
                var result = simplyCQRS.Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery
                {
                    CompanyId = company.Id,
                    InformativeType = informativeType
                });
                var companyInfo = company.AnnualInformation.InformativeReturns;
                var contact = company.Contacts.FirstOrDefault(x => x.Id == companyInfo.AuthorizedRepresentativeId);
                // A null result or a zero TotalCount both count as no data.
                if (result != null && result.TotalCount > 0)
                {
                    var showWatermarks = simplyCQRS.Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

                    // Non-company payers are always printed as Individual; a company with no
                    // EntityTypeId gets 0. SignatureDate falls back to the current UTC time when
                    // CreatedOn holds DateTime.MinValue, and a missing representative leaves an
                    // empty title.
                    var pdfEntity = new I480_5Pdf
                    {
                        PrintWatermark = showWatermarks,
                        EIN = company.EIN,
                        EntityTypeId =
                            company.PayerIdType == PayerType.Company ? company.EntityTypeId.GetValueOrDefault(0) : (int)EntityType.Individual,
                        Name =
                            CompanyHelper.GetPayerName(company, companyInfo),
                        Address = companyInfo.Address,
                        DocumentCount = result.TotalCount,
                        AmountWithheld = result.TotalWithheld,
                        PenaltyWithheld = result.PenaltyWithheld,
                        TotalAmountPaid = result.TotalPaid,
                        InformativeType = informativeType,
                        SignatureDate =
                            result.CreatedOn == DateTime.MinValue ? DateTime.UtcNow : result.CreatedOn,
                        SignatureTitle = contact == null ? string.Empty : contact.Title
                    };
                    // The file name starts with 4805 and otherwise uses the same EIN and cleaned
                    // company name pattern as the other form routes.
                    var fileName =
                        $"4805_{company.EIN}_{company.Name.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false)}.pdf";
                    var bytes = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\480_5.pdf", I480_5PdfMapping.GetMaps(pdfEntity)).PdfData;
                    var stream = new MemoryStream(bytes) { Position = 0 };
                    return new FileResponse(() => stream, "application/pdf", fileName, forceDownload);
                }

                return ShowNoData();
            };
            #endregion

            #region Informatives List

            // List report for any informative type, chosen from the bound print model's Report
            // value with its _List suffix removed.
            Get["/list"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var company = simplyCQRS.Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                var forceDownload = (bool)Request.Query["forceDownload"];
                var model = Nancy.ModelBinding.ModuleExtensions.Bind<InformativesPrintModel>(this);
                // For a Report of I480_6A_List, the string I480_6A is what GetInformativeType
                // receives.
                var informativeType = model.Report.Replace("_List", string.Empty).GetInformativeType();

                // The same model is passed on so the list report can derive its InformativeType
                // display parameter from Report.
                return GetInformativeListReport(informativeType, company, model, forceDownload);
            };

            #endregion
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Collects every informative of the given type for the company in 1024-row pages, maps
        /// them to report rows with MapToReportList and renders I480_List.rdl.
        /// </summary>
        private FileResponse GetInformativeListReport(InformativeType informativeType,
            Company company, InformativesPrintModel model, bool forced)
        {
            var informatives = new List<InformativeReturnBase>();
            var resultCount = 0;
            var currentPage = 1;
            // Same stop rule as the detail routes: the loop ends after the first page holding
            // fewer than 1024 items.
            do
            {
                var result = simplyCQRS.Bus.Query<InformativesSearchQueryResult>(new InformativesSearchQuery
                {
                    InformativeType = informativeType,
                    CompanyId = company.Id,
                    PagingModel = new InformativePagingModel
                    {
                        pageSize = 1024,
                        currentPage = currentPage
                    }
                });

                informatives.AddRange(result.Informatives);

                resultCount = result.Informatives.Count;
                currentPage++;
            } while (resultCount == 1024);

            var language = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
            var parameters = new Dictionary<string, string>()
            {
                {"InformativeType", model.Report.Replace("_List", string.Empty).Replace("I", string.Empty).Replace("_", ".")},
                {"languageId", language.SystemSetup.Preferences.LanguageId.ToString()}
            };

            // MapToReportList turns the base informative entities into report rows using the
            // company, and the rows are cast to object for the data source.
            var informs = informatives.MapToReportList(company);

            return GetReportResponse(informs.Cast<object>().ToList(),
                company, "I480_List.rdl", forced, parameters);
        }

        /// <summary>
        /// Builds a 480.6B list report from all 480.6B records, paged the same way, with a fixed
        /// InformativeType parameter and the I480B_List.rdl layout.
        /// </summary>
        private FileResponse GetInformative4806BListReport(Company company, bool forced)
        {
            var informatives = new List<Informative4806B>();
            var resultCount = 0;
            var currentPage = 1;
            do
            {
                var result = simplyCQRS.Bus.Query<Informative4806B_SearchQueryResult>(new Informative4806B_SearchQuery
                {
                    CompanyId = company.Id,
                    PagingModel = new InformativePagingModel
                    {
                        pageSize = 1024,
                        currentPage = currentPage
                    }
                });

                informatives.AddRange(result.Informative480);

                resultCount = result.Informative480.Count;
                currentPage++;
            } while (resultCount == 1024);

            var language = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
            // The display type here is the fixed 480.6B rather than a value derived from the
            // request.
            var parameters = new Dictionary<string, string>()
            {
                {"InformativeType", "480.6B"},
                {"languageId", language.SystemSetup.Preferences.LanguageId.ToString()}
            };

            var informs = informatives.MapToReportList(company);

            // Renders through the same GetReportResponse path as the general list report.
            return GetReportResponse(informs.Cast<object>().ToList(),
                    company, "I480B_List.rdl", forced, parameters);
        }

        /// <summary>
        /// Renders an RDL report to PDF. The rows are the single data source i480DataSet, and the
        /// report gets company name and formatted EIN parameters plus any extra ones.
        /// </summary>
        private FileResponse GetReportResponse(List<object> model, Company company, string fileName, bool force, IDictionary<string, string> additionalParameters = null)
        {
            // The data source names must match those the RDL files declare; Value carries the row
            // objects the report binds to.
            var dataSources = new List<ReportSource> { new ReportSource { DataMember = "i480DataSet", DataSourceId = "i480DataSource", Name = "i480DataSet", Value = model } };
            var parameters = new Dictionary<string, string>
                                 {
                                     { "CompanyName", company.GetPayerName() },
                                     { "CompanyEIN", company.EIN.ToEIN() }
                                 };
            // Extra parameters are appended with Dictionary.Add, so a key equal to CompanyName or
            // CompanyEIN throws ArgumentException instead of overwriting it.
            if (additionalParameters != null)
            {
                foreach (var param in additionalParameters)
                {
                    parameters.Add(param.Key, param.Value);
                }
            }
            // The report file name, extension included, becomes the start of the download name:
            // I480_List.rdl with an EIN of 660000000 gives I480_List.rdl_660000000.pdf.
            var pdfFileName = string.Format("{0}_{1}.pdf", fileName, company.EIN);
            var reportBuilder = new ReportBuilder { ReportDisplayName = "i480DataSet" };
            // SetRdlReportToBytes renders the named RDL with the parameters and data sources in
            // Pdf format, and the bytes are wrapped in a new stream at position 0.
            var stream =
                new MemoryStream(reportBuilder.SetRdlReportToBytes(parameters, dataSources, fileName, "Pdf"));
            return new FileResponse(() => stream,
                "application/pdf", pdfFileName, force);
        }

        /// <summary>
        /// Returns an HTML fragment saying no informatives were found; the string becomes a Nancy
        /// Response through Nancy's implicit string conversion.
        /// </summary>
        private Response ShowNoData()
        {
            var app = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
            // Only English selects the English text; any other language id gets the Spanish
            // message.
            var message = app.SystemSetup.Preferences.LanguageId == (int)LanguageType.English
                ? "No informative was found."
                : "No se encontraron informativas.";
            var errorMessage = "<br><br><center><span style='font-family:sans-serif;font-size:14pt;font-weight:bold;'>" +
                               message + "</span></center>";
            return errorMessage;
        }

        /// <summary>
        /// Translates a DocumentType name to its Spanish label for the detail reports; Original and
        /// the two EFile values map to themselves.
        /// </summary>
        private string DocumentTypeSpanish(string documentType)
        {
            var documentTypes = new Dictionary<string, string>()
            {
                {"Original","Original"},
                {"Amended","Enmendada"},
                {"Deleted","Borrada"},
                {"EFileRegenerate","EFileRegenerate"},
                {"EFileDelete","EFileDelete"},
            };
            // The indexer throws KeyNotFoundException for any value not in the table, including
            // null, which fails the whole detail request.
            return documentTypes[documentType];
        }

        #endregion Private Method
    }
}
