/*
 * Exposes the HTTP API for the quarterly 941 tax return: loading or drafting a return,
 * recalculating Part 1 and Schedule B from payroll, saving, marking it submitted, e-filing, and
 * producing PDFs. Each route reads and writes through the shared `Bus`, with queries to load data
 * and `IRS941SaveCommand` or `CompanySaveCommand` to persist it. Entities are mapped to and from
 * `IRS941Model` and `IRS941ResultModel` with `this.Map`. Recalculation follows one path: the
 * helper methods gather non-agricultural employees and their payrolls up to the quarter's end
 * date, then hand them to `CalculateIRS941`. Saving routes first check the company's quarter lock
 * and the return's `Submitted` flag, and change nothing when either blocks the edit. PDF routes
 * fill templates that sit in a `Pdf` folder beside the module assembly, adding a watermark when
 * `ShouldShowWatermarksSaga` asks for one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.EFile;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS941;
using RalmeVia.Module.PRPay22.Models.Payroll;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    /// <summary>
    /// Nancy module whose constructor registers every route under the base path
    /// `RoutesConfig.Instance.ApiIRS941`; the helper methods below the constructor do the payroll
    /// recalculation and PDF building shared by those routes.
    /// </summary>
    public class IRS941Module : NancyModule
    {
        /// <summary>
        /// All route handlers are lambdas assigned here, so they share the module instance and its
        /// `Bus` access; nothing is kept between requests.
        /// </summary>
        public IRS941Module()
            : base(RoutesConfig.Instance.ApiIRS941)
        {
            // Returns the stored return for the company and quarter, or an unsaved default draft
            // when none exists, with change flags computed against the current company record.
            Get["/q/{quarter}"] = o =>
            {
                // The company comes from the query string, while the quarter is a route segment.
                var companyId = (string)this.Request.Query["companyId"];
                var defaultCompany = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                // Unknown companies stop here, before any return or preparer lookup is used.
                if (defaultCompany == null)
                    return Response.BadRequestAsJson("Company not found.");

                IRS941 irs941;
                List<Preparer> preparers;

                irs941 = Bus.Query<IRS941>(new IRS941Query() { CompanyId = companyId, Quarter = o.quarter });
                // The active preparer list is loaded for both branches, because the response
                // always carries it for the client's preparer picker.
                preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());

                // No stored return: a draft is built in memory only and is not saved by this
                // route, so repeated GETs keep producing fresh drafts until one of the POST routes
                // persists it.
                if (irs941 == null)
                {
                    irs941 = new IRS941();
                    irs941.Quarter = o.quarter;
                    irs941.Part1 = new IRS941Part1();
                    irs941.CompanyInformation = this.Map<IRS941CompanyInfo>(defaultCompany);

                    var appInfo = Bus.Query<Application>(new ApplicationQuery());

                    // The return's year comes from the application settings, not from the request,
                    // so the draft belongs to the year the application is configured for.
                    irs941.Year = Convert.ToInt32(appInfo.Year);
                    // A missing `SystemSetup` counts as not printing the date on forms.
                    irs941.CompanyInformation.PrintDateOnForms = appInfo.SystemSetup != null && appInfo.SystemSetup.PrintDateOnForms;

                    if (defaultCompany.QuarterlyInformation != null)
                        irs941.CompanyInformation.QuarterIRSDepartment = this.Map<QuarterIRSDepartment>(defaultCompany.QuarterlyInformation.IRSDepartment);

                    if (defaultCompany.Contacts != null)
                        irs941.CompanyInformation.Contact = this.Map<CompanyContact>(defaultCompany.Contacts.FirstOrDefault(x => x.IsDefaultContact));

                    if (preparers != null)
                    {
                        // When several preparers are flagged as default, the first in list order
                        // wins; with none, `PreparerId` stays unset.
                        var defaultPreparer = preparers.FirstOrDefault(x => x.IsDefaultPreparer);

                        if (defaultPreparer != null)
                            irs941.CompanyInformation.PreparerId = defaultPreparer.Id;
                    }
                }

                var irs941Model = this.Map<IRS941Model>(irs941);

                // Preparers are set on the model after mapping, so the stored entity never carries
                // the list.
                irs941Model.CompanyInformation.Preparers = preparers;

                irs941Model.CompanyInformation.CompanyNameChange = HasCompanyNameChange(defaultCompany, irs941Model.CompanyInformation);
                irs941Model.CompanyInformation.AddressChange = HasAddressChange(defaultCompany, irs941Model.CompanyInformation);
                // The combined flag is true if quarterly IRS settings differ, or if the name or
                // address changed, so a name-only change still marks the company information as
                // different.
                irs941Model.CompanyInformation.HasDifferentCompanyInformation = HasDifferentCompanyInformation(defaultCompany, irs941Model.CompanyInformation) || irs941Model.CompanyInformation.CompanyNameChange || irs941Model.CompanyInformation.AddressChange;
                // The EIN is overwritten with the current company's EIN whatever the stored return
                // holds, so a changed EIN on the company shows up here immediately.
                irs941Model.CompanyInformation.EIN = defaultCompany.EIN;

                var irs941ResultModel = this.Map<IRS941ResultModel>(irs941Model);
                return Response.AsJson(irs941ResultModel, HttpStatusCode.OK);
            };

            // Serves the blank Puerto Rico Part 1 form; the three routes that follow repeat the
            // same pattern for the other blank templates.
            Get["/pdfPart1"] = _ =>
            {
                // `forceDownload` is passed through to `FileResponse` and is required in the query
                // string for the cast to yield a bool.
                var forceDownload = (bool)this.Request.Query["forceDownload"];

                var shouldShowWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                if (shouldShowWatermarks)
                {
                    // With watermarks on, the blank template is run through the generator using
                    // only the watermark mapping, so the output is the empty form plus the
                    // watermark.
                    var watermarkPdf = new WatermarkEmptyPdf { HasWatermark = true };
                    // The template path is the assembly's directory plus a backslash-separated
                    // relative path, so the `Pdf` folder must be deployed next to the module DLL.
                    var result = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\941PR.pdf", WatermarkEmptyPdfMapping.GetMaps(watermarkPdf)).PdfData;
                    var resultStream = new MemoryStream(result);

                    return new FileResponse(() => resultStream, "application/pdf", "IRS941PR_blank.pdf", forceDownload);
                }
                else
                {
                    // Without watermarks the template bytes are read unchanged, and the read
                    // happens inside the lambda, when the response stream is requested.
                    return new FileResponse(() => new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\941PR.pdf")), "application/pdf", "IRS941PR_blank.pdf", forceDownload);
                }
            };

            // English Part 1 blank form, built the same way from `941EN.pdf`.
            Get["/pdfPart1English"] = _ =>
            {
                var forceDownload = (bool)this.Request.Query["forceDownload"];

                var shouldShowWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                if (shouldShowWatermarks)
                {
                    var watermarkPdf = new WatermarkEmptyPdf { HasWatermark = true };
                    var result = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\941EN.pdf", WatermarkEmptyPdfMapping.GetMaps(watermarkPdf)).PdfData;
                    var resultStream = new MemoryStream(result);

                    return new FileResponse(() => resultStream, "application/pdf", "IRS941EN_blank.pdf", forceDownload);
                }
                else
                {
                    return new FileResponse(() => new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\941EN.pdf")), "application/pdf", "IRS941EN_blank.pdf", forceDownload);
                }
            };

            // Blank Puerto Rico Schedule B form from `941PR_b.pdf`.
            Get["/pdfSchB"] = _ =>
            {
                var forceDownload = (bool)this.Request.Query["forceDownload"];

                var shouldShowWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                if (shouldShowWatermarks)
                {
                    var watermarkPdf = new WatermarkEmptyPdf { HasWatermark = true };
                    var result = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\941PR_b.pdf", WatermarkEmptyPdfMapping.GetMaps(watermarkPdf)).PdfData;
                    var resultStream = new MemoryStream(result);

                    return new FileResponse(() => resultStream, "application/pdf", "941PR_ScheduleB_blank.pdf", forceDownload);
                }
                else
                {
                    return new FileResponse(() => new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\941PR_b.pdf")), "application/pdf", "941PR_ScheduleB_blank.pdf", forceDownload);
                }
            };

            // Blank English Schedule B form from `941EN_b.pdf`.
            Get["/pdfSchBEnglish"] = _ =>
            {
                var forceDownload = (bool)this.Request.Query["forceDownload"];

                var shouldShowWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                if (shouldShowWatermarks)
                {
                    var watermarkPdf = new WatermarkEmptyPdf { HasWatermark = true };
                    var result = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\941EN_b.pdf", WatermarkEmptyPdfMapping.GetMaps(watermarkPdf)).PdfData;
                    var resultStream = new MemoryStream(result);

                    return new FileResponse(() => resultStream, "application/pdf", "941EN_ScheduleB_blank.pdf", forceDownload);
                }
                else
                {
                    return new FileResponse(() => new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\941EN_b.pdf")), "application/pdf", "941EN_ScheduleB_blank.pdf", forceDownload);
                }
            };

            #region Save Methods

            // Recalculates Part 1 from payroll and returns the result without sending any save
            // command, so this route only previews values for the client.
            Post["/form"] = _ =>
            {
                var irs941Model = this.Bind<IRS941Model>();

                // The lock status is read up front but only used in the branch for an existing
                // return; a new return is recalculated whether or not the quarter is locked.
                var isQuarterLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery() { CompanyId = irs941Model.CompanyId, Quarter = irs941Model.Quarter });

                var oIrs941 = Bus.Query<IRS941>(new IRS941Query() { CompanyId = irs941Model.CompanyId, Quarter = irs941Model.Quarter });

                // No stored return: both recalculation flags are forced on so every Part 1 line,
                // monthly liabilities included, comes from payroll.
                if (oIrs941 == null)
                {
                    irs941Model.Part1.ForceRecalc = true;
                    irs941Model.Part1.ForceRecalcPart1 = true;

                    var irs941Part1 = GetNewIRS941Part1(irs941Model, irs941Model.CompanyId, irs941Model.Quarter);

                    oIrs941 = new IRS941
                    {
                        CompanyId = irs941Model.CompanyId,
                        CompanyInformation = this.Map<IRS941CompanyInfo>(irs941Model.CompanyInformation),
                        Quarter = irs941Model.Quarter,
                        Year = irs941Model.Year,
                        Part1 = irs941Part1
                    };

                    // This early return skips the remapping through `IRS941Model` done at the end
                    // of the route and maps the new entity straight to the result model.
                    return Response.AsJson(this.Map<IRS941ResultModel>(oIrs941), HttpStatusCode.OK);
                }
                else if (!isQuarterLocked && !oIrs941.Submitted)
                {
                    // Part 1 is rebuilt from payroll and replaces the stored one, then the
                    // user-entered adjustment and balance lines below are copied back from the
                    // request on top of it.
                    var irs941Part1 = GetNewIRS941Part1(irs941Model, irs941Model.CompanyId, irs941Model.Quarter);
                    oIrs941.Part1 = irs941Part1;
                    oIrs941.Part1.AdjusmentForFractionsOfCents = irs941Model.Part1.AdjusmentForFractionsOfCents;
                    oIrs941.Part1.AdjusmentForSickPay = irs941Model.Part1.AdjusmentForSickPay;
                    oIrs941.Part1.AdjusmentForTipsAndGroupTermLifeInsurance = irs941Model.Part1.AdjusmentForTipsAndGroupTermLifeInsurance;
                    oIrs941.Part1.COBRAPremiumAssistancePayments = irs941Model.Part1.COBRAPremiumAssistancePayments;
                    oIrs941.Part1.NumberOfIndividualsProvidedCOBRAPremiumAssistance = irs941Model.Part1.NumberOfIndividualsProvidedCOBRAPremiumAssistance;
                    oIrs941.Part1.TaxDueOnUnreportedTips = irs941Model.Part1.TaxDueOnUnreportedTips;
                    oIrs941.Part1.TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter = irs941Model.Part1.TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter;
                    oIrs941.Part1.TotalTaxesAfterAdjustments = irs941Model.Part1.TotalTaxesAfterAdjustments;
                    oIrs941.Part1.SumLines11And12a = irs941Model.Part1.SumLines11And12a;
                    oIrs941.Part1.Overpayment = irs941Model.Part1.Overpayment;
                    oIrs941.Part1.ApplyToNextReturnOrReimburse = irs941Model.Part1.ApplyToNextReturnOrReimburse;

                    // Monthly liabilities and their total keep the client's values unless
                    // `ForceRecalc` is set, in which case the recalculated values from
                    // `GetNewIRS941Part1` stay.
                    if (!irs941Model.Part1.ForceRecalc)
                    {
                        oIrs941.Part1.FirstMonthLiability = irs941Model.Part1.FirstMonthLiability;
                        oIrs941.Part1.SecondMonthLiability = irs941Model.Part1.SecondMonthLiability;
                        oIrs941.Part1.ThirdMonthLiability = irs941Model.Part1.ThirdMonthLiability;
                        oIrs941.Part1.TotalLiability = irs941Model.Part1.TotalLiability;
                    }

                    // Company information in the response reflects the posted values, not the
                    // stored ones.
                    oIrs941.CompanyInformation = this.Map<IRS941CompanyInfo>(irs941Model.CompanyInformation);
                }

                irs941Model = this.Map<IRS941Model>(oIrs941);
                return Response.AsJson(this.Map<IRS941ResultModel>(irs941Model), HttpStatusCode.OK);
            };

            // Marks a return as manually submitted or not. The boolean comes from the route and
            // the return id from the `id` query parameter.
            Post["/submit/{value}"] = o =>
            {
                var irs941 = Bus.Query<IRS941>(new IRS941Query { IRS941Id = (string)this.Request.Query["id"] });

                bool result;
                // Any route value that is not `true` or `false` text counts as false; for example,
                // `/submit/yes` clears `ManuallySubmitted`.
                if (!bool.TryParse((string)o.value, out result))
                    result = false;

                // The e-file status is reset to `NotStarted` on every call, whichever way the flag
                // is set.
                irs941.EFileStatus = BrataLorServer.Models.V1.Enums.EfileStatusType.NotStarted;
                irs941.ManuallySubmitted = result;
                Bus.Send(new IRS941SaveCommand { IRS941 = irs941 });

                // The response reports `Submitted` as the entity holds it after the save command,
                // next to the two values set here.
                return Response.AsJson(new { submitted = irs941.Submitted, eFileStatus = irs941.EFileStatus.ToString(), manuallySubmitted = irs941.ManuallySubmitted }, HttpStatusCode.OK);
            };

            // Saves a posted return. A missing id or `"0"` creates a new one with Part 1
            // recalculated; any other id updates the stored return unless it is submitted.
            Post["/"] = _ =>
            {
                var irs941ModelBind = this.Bind<IRS941Model>();
                var irs941 = this.Map<IRS941>(irs941ModelBind);

                var isQuarterLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery() { CompanyId = irs941ModelBind.CompanyId, Quarter = irs941ModelBind.Quarter });
                // A locked quarter rejects the save before anything else is loaded or written.
                if (isQuarterLocked)
                    return Response.BadRequestAsJson("Quarter is locked.");

                var defaultCompany = Bus.Query<Company>(new CompanyQuery { CompanyId = irs941ModelBind.CompanyId });

                // `null` and `"0"` both mean the client has no saved return yet.
                if (irs941.Id == null || irs941.Id == "0")
                {
                    // The first active preparer flagged as default supplies the fallback preparer
                    // id for a new return.
                    string preparerId = Bus.Query<List<Preparer>>(new PreparerActiveListQuery()).Where(x => x.IsDefaultPreparer).Select(n => n.Id).FirstOrDefault();

                    // A new return always gets a full Part 1 recalculation, the same as the
                    // new-return case of `/form`.
                    irs941ModelBind.Part1.ForceRecalc = true;
                    irs941ModelBind.Part1.ForceRecalcPart1 = true;

                    var irs941Part1 = GetNewIRS941Part1(irs941ModelBind, irs941ModelBind.CompanyId, irs941ModelBind.Quarter);

                    irs941 = new IRS941
                    {
                        CompanyId = irs941ModelBind.CompanyId,
                        CompanyInformation = this.Map<IRS941CompanyInfo>(irs941ModelBind.CompanyInformation),
                        Quarter = irs941ModelBind.Quarter,
                        Year = irs941ModelBind.Year,
                        Part1 = irs941Part1
                    };
                    // A preparer chosen by the client is kept; only a missing one falls back to
                    // the default preparer.
                    irs941.CompanyInformation.PreparerId = irs941.CompanyInformation.PreparerId != null ? irs941.CompanyInformation.PreparerId : preparerId;

                    Bus.Send(new IRS941SaveCommand { IRS941 = irs941 });

                    // Only the name-change flag is recomputed for the response; the address and
                    // other change flags keep their mapped values.
                    var irs941Model = this.Map<IRS941Model>(irs941);
                    irs941Model.CompanyInformation.CompanyNameChange = HasCompanyNameChange(defaultCompany, irs941Model.CompanyInformation);
                    return Response.AsJson(this.Map<IRS941ResultModel>(irs941Model), HttpStatusCode.OK);
                }
                else 
                {
                    var storedIrs941 = Bus.Query<IRS941>(new IRS941Query { IRS941Id = irs941.Id });
                    // The stored `Submitted` flag wins over the posted one, so a client cannot
                    // unlock a submitted return by sending `Submitted` as false; the posted flag
                    // is used only when no stored return matches the id.
                    var isSubmitted = storedIrs941 != null ? storedIrs941.Submitted : irs941.Submitted;

                    if (!isSubmitted)
                        Bus.Send(new IRS941SaveCommand { IRS941 = this.Map<IRS941>(irs941ModelBind) });

                    irs941ModelBind.CompanyInformation.CompanyNameChange = HasCompanyNameChange(defaultCompany, irs941ModelBind.CompanyInformation);
                    // The response echoes the posted model, with only the name-change flag
                    // refreshed.
                    return Response.AsJson(this.Map<IRS941ResultModel>(irs941ModelBind), HttpStatusCode.OK);
                }
            };

            // Fills the Puerto Rico Part 1 template with the stored return. The file name joins
            // EIN, quarter and year, for example `941PR_123456789_2_<year>.pdf`.
            Get["/pdfFormPart1"] = _ =>
            {
                var forceDownload = (bool)this.Request.Query["forceDownload"];

                var irs941 = Bus.Query<IRS941>(new IRS941Query { IRS941Id = (string)this.Request.Query["id"] });
                var name = string.Format("941PR_{0}_{1}_{2}.pdf", irs941.CompanyInformation.EIN, irs941.Quarter, irs941.Year);

                var result = GetPart1Pdf(irs941);

                return new FileResponse(() => result, "application/pdf", name, forceDownload);
            };

            // Same as the previous route but with the English template and an `941EN_` file name
            // prefix.
            Get["/pdfFormPart1English"] = _ =>
            {
                var forceDownload = (bool)this.Request.Query["forceDownload"];

                var irs941 = Bus.Query<IRS941>(new IRS941Query { IRS941Id = (string)this.Request.Query["id"] });
                var name = string.Format("941EN_{0}_{1}_{2}.pdf", irs941.CompanyInformation.EIN, irs941.Quarter, irs941.Year);

                var result = GetPart1Pdf(irs941, true);

                return new FileResponse(() => result, "application/pdf", name, forceDownload);
            };

            // Returns Schedule B, recalculating it from payroll when it is missing or when
            // recalculation is requested, without saving anything.
            Post["/scheduleB"] = _ =>
            {
                var irs941Model = this.Bind<IRS941Model>();
                var irs941 = Bus.Query<IRS941>(new IRS941Query() { CompanyId = irs941Model.CompanyId, Quarter = irs941Model.Quarter });
                var isQuarterLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery() { CompanyId = irs941Model.CompanyId, Quarter = irs941Model.Quarter });

                if (irs941 == null)
                {
                    // With no stored return, the entity is built from the posted model and gets a
                    // freshly calculated Schedule B, whether or not the quarter is locked.
                    irs941 = this.Map<IRS941>(irs941Model);

                    var scheduleBModel = GetNewScheduleB(irs941Model.CompanyId, irs941Model.Quarter);

                    irs941.ScheduleB = this.Map<IRS941ScheduleB>(scheduleBModel);
                }
                else if (!isQuarterLocked && !irs941.Submitted)
                {
                    // For an editable return, a missing Schedule B is calculated from payroll.
                    if (irs941.ScheduleB == null)
                    {
                        var scheduleBModel = GetNewScheduleB(irs941Model.CompanyId, irs941Model.Quarter);

                        irs941.ScheduleB = this.Map<IRS941ScheduleB>(scheduleBModel);
                    }
                    else if (irs941Model.ScheduleB.ForceRecalc)
                    {
                        var scheduleBModel = GetNewScheduleB(irs941Model.CompanyId, irs941Model.Quarter);

                        irs941.ScheduleB = this.Map<IRS941ScheduleB>(scheduleBModel);
                    }
                }

                // Reached when a locked or submitted return has no stored Schedule B: an empty
                // schedule is started from the quarter's first date (index 0 of the quarter dates)
                // and marked locked so the client will not edit it.
                if (irs941.ScheduleB == null)
                {
                    var quarterDates = RalmeVia.Utils.Helpers.DatesUtil.GetQuarterStartEndDates(irs941.Quarter.ToString(), irs941.Year.ToString());
                    irs941.ScheduleB = IRS941ScheduleB.Initialize(quarterDates[0]);
                    irs941.ScheduleB.IsLocked = isQuarterLocked || irs941.Submitted;
                }

                return Response.AsJson(this.Map<IRS941ResultModel>(irs941), HttpStatusCode.OK);
            };

            // Saves a posted Schedule B onto the stored return for the company and quarter.
            Put["/scheduleB"] = _ =>
            {
                var irs941Model = this.Bind<IRS941Model>();
                var irs941 = Bus.Query<IRS941>(new IRS941Query() { CompanyId = irs941Model.CompanyId, Quarter = irs941Model.Quarter });

                // There is no create path here; a Schedule B can only be stored on a return that
                // already exists, for example one saved through `POST /`.
                if (irs941 == null)
                    return Response.BadRequestAsJson("IRS941ScheduleB not found.");

                // The posted Schedule B replaces the stored one on the entity before the lock
                // check. It is saved only if the quarter is unlocked and the return is not submitted.
                irs941.ScheduleB = this.Map<IRS941ScheduleB>(irs941Model.ScheduleB);

                var isQuarterLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery() { CompanyId = irs941Model.CompanyId, Quarter = irs941Model.Quarter });
                if (isQuarterLocked)
                    return Response.BadRequestAsJson("Quarter is locked.");

                // A submitted return is not saved, but the route still answers 200.
                if (!irs941.Submitted)
                    Bus.Send(new IRS941SaveCommand { IRS941 = irs941 });

                // The response echoes the posted model, not the entity reloaded from storage.
                return Response.AsJson(this.Map<IRS941ResultModel>(irs941Model), HttpStatusCode.OK);
            };

            // Fills the Puerto Rico Schedule B template for the return whose id is given in the
            // query string.
            Get["/pdfScheduleB"] = _ =>
            {
                var forceDownload = (bool)this.Request.Query["forceDownload"];

                var irs941 = Bus.Query<IRS941>(new IRS941Query { IRS941Id = (string)this.Request.Query["id"] });
                var name = string.Format("941PR_B_{0}_{1}_{2}.pdf", irs941.CompanyInformation.EIN ,irs941.Quarter, irs941.Year);
                var result = GetScheduleBPdf(irs941);

                return new FileResponse(() => result, "application/pdf", name, forceDownload);
            };

            // English Schedule B PDF, using the `941EN_B_` file name prefix.
            Get["/pdfScheduleBEnglish"] = _ =>
            {
                var forceDownload = (bool)this.Request.Query["forceDownload"];

                var irs941 = Bus.Query<IRS941>(new IRS941Query { IRS941Id = (string)this.Request.Query["id"] });
                var name = string.Format("941EN_B_{0}_{1}_{2}.pdf", irs941.CompanyInformation.EIN ,irs941.Quarter, irs941.Year);
                var result = GetScheduleBPdf(irs941, true);

                return new FileResponse(() => result, "application/pdf", name, forceDownload);
            };

            // Builds one PDF holding Part 1 followed by Schedule B, using the Puerto Rico
            // templates only.
            Get["/pdfCombined"] = _ =>
            {
                var irs941 = Bus.Query<IRS941>(new IRS941Query { IRS941Id = (string)this.Request.Query["id"] });
                
                // A missing return answers with the no-data message in the language set in the
                // application preferences.
                if(irs941 == null)
                {
                    var app = Bus.Query<Application>(new ApplicationQuery());
                    return Response.BadRequestAsJson(RalmeVia.Utils.CustomResponses.MessageHelper.NoData(app.SystemSetup.Preferences.LanguageId));
                }

                var name = string.Format("941PR_Combined_{0}_{1}_{2}.pdf", irs941.CompanyInformation.EIN ,irs941.Quarter, irs941.Year);

                // Part 1 always goes first, so the merged file has Part 1 as its opening pages.
                var files = new List<byte[]>
                {
                    GetPart1Pdf(irs941).ToArray()
                };

                // Schedule B is appended only when the return has one; otherwise the file contains
                // Part 1 alone.
                if (irs941.ScheduleB != null)
                    files.Add(GetScheduleBPdf(irs941).ToArray());

                var forceDownload = (bool)this.Request.Query["forceDownload"];

                var result = new MemoryStream(Merger.Merge(files, true));

                return new FileResponse(() => result, "application/pdf", name, forceDownload);
            };
            #endregion

            #region Efile Section
            // Sends the return for e-filing through `IRS941PReFileSaga`, passing the bound e-file
            // model and the current module configuration.
            Post["/efileSubmit"] = _ =>
            {
                var statusResult = Bus.Execute<Licensing.Data.Enums.LicenseStatus>(new LicenseStatusSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                // Both Demo and Standard license statuses block e-filing with the same message.
                if (statusResult == Licensing.Data.Enums.LicenseStatus.Demo || statusResult == Licensing.Data.Enums.LicenseStatus.Standard)
                    return Response.BadRequestAsJson("E-file is disable in DEMO mode");

                var eFileResult = Bus.Execute<EFileSubmitModel>(new IRS941PReFileSaga { Model = this.Bind<IRS941eFileModel>(), Config = ModuleConfig.GetModuleConfigCurrent() });
                // On success the response is a bare 200 with no body; on failure it carries the
                // error message returned by the saga.
                return eFileResult.Error ? Response.BadRequestAsJson(eFileResult.ErrorMessage) : (Response)HttpStatusCode.OK;
            };

            // Returns the company's name control: the stored value when it is not empty, otherwise
            // one derived from the company name with `ToEFileNameControl`.
            Get["/nameControl"] = _ =>
            {
                var companyId = (string)this.Request.Query["companyId"];
                var defaultCompany = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                if (defaultCompany != null)
                {
                    // The company must have `QuarterlyInformation.IRSDepartment` set, because both
                    // are dereferenced here without a null check.
                    var nameControl = defaultCompany.QuarterlyInformation.IRSDepartment.NameControl;

                    if (!string.IsNullOrEmpty(nameControl))
                        return Response.AsJson(new { response = nameControl }, HttpStatusCode.OK);
                    else
                        return Response.AsJson(new { response = defaultCompany.Name.ToEFileNameControl() }, HttpStatusCode.OK);
                }
                else
                    return Response.AsJson(new { response = "" }, HttpStatusCode.OK);
            };

            // Stores a name control on the company's IRS department settings and saves the
            // company.
            Post["/nameControl"] = _ =>
            {
                var model = this.Bind<SaveNameControlModel>();
                var nameControl = model.NameControl;

                var companyId = (string)this.Request.Query["companyId"];
                var defaultCompany = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                bool success = true;
                Exception saveErrorException = null;

                // An unknown company skips the save, and the route still returns 200.
                if (defaultCompany != null)
                {
                    defaultCompany.QuarterlyInformation.IRSDepartment.NameControl = nameControl;

                    try
                    {
                        Bus.Send(new CompanySaveCommand { Company = defaultCompany });
                    }
                    catch (Exception e)
                    {
                        success = false;
                        saveErrorException = e;
                    }
                }

                if(!success)
                    return Response.BadRequestAsJson(saveErrorException.Message);
                
                return (Response)HttpStatusCode.OK;
            };
            #endregion
        }

        #region Helper Methods
        /// <summary>
        /// Includes inactive employees, so people who left during the quarter still count toward
        /// its payroll.
        /// </summary>
        private List<Employee> GetEmployees(string companyId)
        {
            var result = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = companyId, IncludeInactives = true });

            return result.Employees.ToList();
        }

        /// <summary>
        /// `appYear` must parse as an integer or `int.Parse` throws. A null `from` means the query
        /// gets no lower pay-date bound, only the year and the end date.
        /// </summary>
        private List<Payroll> GetPayrolls(string companyId, List<string> employeesId, string appYear, DateTime? from, DateTime to)
        {
            var year = int.Parse(appYear);
            var result = Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(new PayrollsByEmployeesIdByPayDateFromToQuery { CompanyId = companyId, EmployeesId = employeesId, Year = year, PayDateFrom = from, PayDateTo = to });

            return result.Payrolls.ToList();
        }

        /// <summary>
        /// True when a quarterly IRS setting on the model differs from the company's saved one.
        /// Companies without quarterly information or an IRS department always give false.
        /// </summary>
        public bool HasDifferentCompanyInformation(Company defaultCompany, IRS941CompanyInfoModel companyModel)
        {
            if (defaultCompany.QuarterlyInformation != null && defaultCompany.QuarterlyInformation.IRSDepartment != null)
            {
                var defaultIrsDepartment = defaultCompany.QuarterlyInformation.IRSDepartment;
                var companyIrsDepartment = companyModel.QuarterIRSDepartment;

                if (defaultIrsDepartment.HasFiledForm8655 != companyIrsDepartment.HasFiledForm8655)
                    return true;

                if (defaultIrsDepartment.IsFinalReturn != companyIrsDepartment.IsFinalReturn)
                    return true;

                if (defaultIrsDepartment.IsSeasonal != companyIrsDepartment.IsSeasonal)
                    return true;

                // The final deposit date is compared as year-month-day text with dashes. When the
                // company has no final deposit date, this check is skipped entirely.
                if (defaultIrsDepartment.FinalDepositDate.HasValue)
                {
                    var finalDeposit = defaultIrsDepartment.FinalDepositDate.Value;

                    if (finalDeposit.ToString("yyyy-MM-dd") != companyIrsDepartment.FinalDepositDate)
                        return true;
                }

                // The depositor type is compared only when the company has one; a null on the
                // model then counts as a difference.
                if (defaultIrsDepartment.TypeOfDepositorId.HasValue)
                {
                    if (defaultIrsDepartment.TypeOfDepositorId != companyIrsDepartment.TypeOfDepositorId)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each address field counts as changed only when both sides are non-null and differ after
        /// trimming, so `"Main St "` against `"Main St"` is no change, and a null on either side is
        /// never a change.
        /// </summary>
        public bool HasAddressChange(Company defaultCompany, IRS941CompanyInfoModel companyModel)
        {
            var dAddr = defaultCompany.PostalAddress;
            var cAddr = companyModel.PostalAddress;

            if ((dAddr.Street != null && cAddr.Street != null) && dAddr.Street.Trim() != cAddr.Street.Trim())
                return true;

            if ((dAddr.Urbanization != null && cAddr.Urbanization != null) && dAddr.Urbanization.Trim() != cAddr.Urbanization.Trim())
                return true;

            if ((dAddr.City != null && cAddr.City != null) && dAddr.City.Trim() != cAddr.City.Trim())
                return true;

            if ((dAddr.State != null && cAddr.State != null) && dAddr.State.Trim() != cAddr.State.Trim())
                return true;

            if ((dAddr.Zip != null && cAddr.Zip != null) && dAddr.Zip.Trim() != cAddr.Zip.Trim())
                return true;

            // Country is compared only when the model marks the address as foreign. Nulls become
            // empty text, so a company with no country against a foreign model with `"Canada"`
            // counts as a change.
            var dCountry = dAddr.Country ?? string.Empty;
            if (cAddr.IsForeign && dCountry.Trim() != (cAddr.Country ?? string.Empty).Trim())
                return true;

            return false;
        }

        /// <summary>
        /// Compares the legal name first, then the commercial name, ignoring surrounding
        /// whitespace.
        /// </summary>
        public bool HasCompanyNameChange(Company defaultCompany, IRS941CompanyInfoModel companyModel)
        {
            // A null legal name on either side returns false before the commercial names are
            // checked.
            if (defaultCompany.Name == null || companyModel.CompanyName == null)
                return false;
            
            if (defaultCompany.Name.Trim() != companyModel.CompanyName.Trim())
               return true;

            // Reached only when the legal names match; a null commercial name on either side then
            // means no change.
            if (defaultCompany.CommercialName == null || companyModel.CommercialName == null)
                return false;

            if (defaultCompany.CommercialName.Trim() != companyModel.CommercialName.Trim())
                return true;

            return false;
        }


        /// <summary>
        /// Recalculates Part 1 for the quarter in the application's year. The posted `model` is
        /// passed to the calculator, so its `ForceRecalc` flags and entered values can influence
        /// the result.
        /// </summary>
        private IRS941Part1 GetNewIRS941Part1(IRS941Model model, string companyId, int quarter)
        {
            var appInfo = Bus.Query<Application>(new ApplicationQuery());
            // Index 1 of the returned dates is used as the quarter's end date.
            var quarterDates = RalmeVia.Utils.Helpers.DatesUtil.GetQuarterStartEndDates(quarter, appInfo.Year);

            // Agricultural employees are left out, so their payrolls never reach the 941 totals.
            var employees = GetEmployees(companyId).Where(e => !e.IsAgricultural).Select(a => a.Id).ToList();
            
            var payrolls = GetPayrolls(companyId, employees, appInfo.Year, null, quarterDates[1]);

            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

            // Payroll entities are mapped to calculation models before being handed to the
            // calculator together with the company and application settings.
            return CalculateIRS941.ReturnPart1(this.Map<List<PayrollCalculationModel>>(payrolls), company, appInfo, model);
        }

        /// <summary>
        /// Recalculates Schedule B from the same employee and payroll selection that Part 1 uses.
        /// </summary>
        private IRS941ScheduleB GetNewScheduleB(string companyId, int quarter)
        {
            var appInfo = Bus.Query<Application>(new ApplicationQuery());
            var quarterDates = RalmeVia.Utils.Helpers.DatesUtil.GetQuarterStartEndDates(quarter, appInfo.Year);

            var employees = GetEmployees(companyId).Where(e => !e.IsAgricultural).Select(a => a.Id).ToList();

            var payrolls = GetPayrolls(companyId, employees, appInfo.Year, null, quarterDates[1]);

            return CalculateIRS941.ReturnScheduleB(this.Map<List<PayrollCalculationModel>>(payrolls), appInfo, companyId, quarter);
        }

        /// <summary>
        /// Fills the Part 1 template with the return, the watermark choice, the e-file stamp and
        /// the matching preparer.
        /// </summary>
        private MemoryStream GetPart1Pdf(IRS941 irs941, bool isEnglish = false)
        {
            var templatePath = isEnglish ? "\\Pdf\\941EN.pdf" : "\\Pdf\\941PR.pdf";

            var shouldShowWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
            // The English stamp repeats `e-Filed.` nine times joined by `" - "`, while the Spanish
            // one repeats its text twice.
            var eFileMessage = isEnglish ? string.Format("{0} - {0} - {0} - {0} - {0} - {0} - {0} - {0} - {0}", "e-Filed.") : string.Format("{0} - {0}", "Radicada electrónicamente.");

            // The stamp is printed only when the return's e-file status is `CertifiedSent` and it
            // has a confirmation number; otherwise an empty string leaves the field blank.
            var irs941Part1 = new IRS941Part1Pdf
            {
                TaxReport = irs941,
                HasWatermark = shouldShowWatermarks,
                eFileMessage = irs941.EFileStatus == BrataLorServer.Models.V1.Enums.EfileStatusType.CertifiedSent && !string.IsNullOrEmpty(irs941.ConfirmationNumber) ? eFileMessage : string.Empty
            };

            var preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());
            // If the stored preparer id matches no active preparer, `Preparer` is null and the
            // form is generated without preparer data.
            irs941Part1.Preparer = preparers.FirstOrDefault(x => x.Id == irs941.CompanyInformation.PreparerId);

            // The 2500 threshold is compared against total taxes after adjustments for the whole
            // quarter; at 2499.99 the quarterly depositor flag is set, and at exactly 2500 it is
            // left at its default. This revision's calculation writes that total to line 10.
            if (irs941.Part1.Line10 < 2500M)
            {
                irs941Part1.IsQuarterlyDepositor = true;
            }

            // The generated bytes are wrapped in a new stream, and callers either return it
            // directly or copy it out with `ToArray` for merging.
            var result = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + templatePath, IRS941PdfMapping.GetMaps(irs941Part1)).PdfData;
            return new MemoryStream(result);
        }

        /// <summary>
        /// Same watermark and e-file stamp rules as `GetPart1Pdf`, but applied to the Schedule B
        /// template and without preparer lookup or depositor flag.
        /// </summary>
        private MemoryStream GetScheduleBPdf(IRS941 irs941, bool isEnglish = false)
        {
            var templatePath = isEnglish ? "\\Pdf\\941EN_b.pdf" : "\\Pdf\\941PR_b.pdf";

            var shouldShowWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
            var eFileMessage = isEnglish ? string.Format("{0} - {0} - {0} - {0} - {0} - {0} - {0} - {0} - {0}", "e-Filed.") : string.Format("{0} - {0}", "Radicada electrónicamente.");

            var irs941ScheduleBPdf = new IRS941ScheduleBPdf
            {
                TaxReport = irs941,
                HasWatermark = shouldShowWatermarks,
                eFileMessage = irs941.EFileStatus == BrataLorServer.Models.V1.Enums.EfileStatusType.CertifiedSent && !string.IsNullOrEmpty(irs941.ConfirmationNumber) ? eFileMessage : string.Empty
            };

            var result = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + templatePath, IRS941ScheduleBPdfMapping.GetMaps(irs941ScheduleBPdf)).PdfData;
            return new MemoryStream(result);
        }
        #endregion Helper Methods
    }
}
