/*
 * Serves the HTTP API for a quarterly unemployment and disability tax report, which has a regular
 * form and an agriculture form plus a Sinot section. Each route reads the company, the stored
 * report for the quarter or the application settings through the Bus. It then either recalculates
 * forms with CalculateUnemploymentAndDisability and returns them as JSON, saves a client-edited
 * form with a command, or renders PDFs, RDL reports and an export file for download. The
 * recalculating routes merge three sources: fresh calculations, values the client sent, and fields
 * kept from the stored form. Nothing is saved until the client posts to the root route, and that
 * route and the totals route refuse to run when the quarter is locked.
 */
using FileHelpers;
using Nancy;
using Nancy.ModelBinding;
using Nancy.Responses;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Export;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.ImportExport;
using RalmeVia.Module.PRPay22.Models.Reports.Employee;
using RalmeVia.Module.PRPay22.Models.UnemploymentDisability;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Module.PRPay22.RdlBuilder;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using simplyCQRS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    /// <summary>
    /// Every route is registered in the constructor under the prefix from
    /// RoutesConfig.Instance.ApiUnemploynDisab, so its paths are relative to that prefix.
    /// </summary>
    public class UnemploymentNDisabilityModule : NancyModule
    {
        /// <summary>
        /// The injected exporter is captured by the /digitalFile handler below; no other route uses
        /// it.
        /// </summary>
        public UnemploymentNDisabilityModule(TextExporter exporter)
      : base(RoutesConfig.Instance.ApiUnemploynDisab)
        {

            // Loads the screen model for one quarter; the companyId comes from the query string,
            // and the quarter comes from the route segment.
            this.Get["/q/{quarter}"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                // With no matching company, the handler stops with 400 before it queries the form
                // or the application.
                if (company == null)
                    return Response.BadRequestAsJson("Company not found.");

                // Form is created as a two-slot array with both slots null. Neither return path of
                // this route fills the slots, so the client gets no form figures here and has to
                // ask /sinot or /form for them.
                var model = new UnemploymentAndDisabilityUIModel
                {
                    EmployeeType = EmployeeType.Regular,
                    Quarter = _.quarter,
                    Form = new UnemploymentAndDisabilityViewModel[2]
                }; ;

                var unemploymentNdisQuery = new UnemploymentAndDisabilityQuery
                {
                    CompanyId = companyId,
                    Quarter = _.quarter
                };

                // Looks up the form already stored for this company and quarter; a null result
                // means no form has been saved yet.
                UnemploymentAndDisability unemploymentDisab = Bus.Query<UnemploymentAndDisability>(unemploymentNdisQuery);
                Application application = Bus.Query<Application>(new ApplicationQuery());
                // int.Parse throws when the application year is not numeric, so this route fails
                // with a server error in that case, not a 400.
                model.Year = int.Parse(application.Year);

                // No stored form yet: the company header is built from the live company record and
                // its default contact, so the client starts from current master data.
                if (unemploymentDisab == null)
                {
                    model.CompanyInformation = this.Map<UnemploymentAndDisabilityCompanyInfoModel>(company);
                    CompanyContact companyContact = company.Contacts.FirstOrDefault(x => x.IsDefaultContact);
                    model.CompanyInformation.Contact = this.Map<CompanyContactModel>(companyContact);
                    // PrintDateOnForms is true only when SystemSetup exists and its flag is set; a
                    // missing SystemSetup counts as false instead of throwing.
                    model.CompanyInformation.PrintDateOnForms = application.SystemSetup != null && application.SystemSetup.PrintDateOnForms;

                    return Response.AsJson(model);
                }

                // A stored form exists: the header comes from the values saved with the form, not
                // from the company record.
                model.FormId = unemploymentDisab.Id;
                model.Submitted = unemploymentDisab.Submitted;
                model.CompanyInformation = this.Map<UnemploymentAndDisabilityCompanyInfoModel>(unemploymentDisab.CompanyInformation);
                // Name and EIN are always overwritten with the live company values, so only the
                // other header fields can differ from master data.
                model.CompanyInformation.CompanyName = company.Name;
                model.CompanyInformation.EIN = company.EIN;
                // AddressChange must be set before the next line, which reads it into
                // HasDifferentCompanyInformation.
                model.CompanyInformation.AddressChange = this.HasAddressChange(company, model.CompanyInformation);
                // The flag is true when the saved header disagrees with the company's quarterly
                // settings or its postal address.
                model.CompanyInformation.HasDifferentCompanyInformation = this.HasDifferentCompanyInformation(company, model.CompanyInformation) || model.CompanyInformation.AddressChange;

                return Response.AsJson(model);
            };

            // Recalculates the regular form's Sinot section and the agriculture form for display
            // and returns them; this route sends no save command.
            this.Post["/sinot"] = _ =>
            {
                var formModel = this.Bind<UnemploymentAndDisabilityUIModel>();
                var companyInfo = this.Map<UnemploymentAndDisabilityCompanyInfo>(formModel.CompanyInformation);

                // The stored form is looked up by the company ID inside the posted header and the
                // posted quarter, not by the form ID.
                var currentForm = Bus.Query<UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery
                {
                    CompanyId = formModel.CompanyInformation.CompanyId,
                    Quarter = formModel.Quarter
                });
                

                CalculateUnemploymentAndDisability calculate = new CalculateUnemploymentAndDisability();

                // When nothing is stored yet, both forms are built from scratch by
                // InitializeUnemploymentAndDisability, and everything the client posted in Form is
                // ignored.
                if (currentForm == null)
                {
                    UnemploymentAndDisabilityUIModel model = this.InitializeUnemploymentAndDisability(formModel, calculate, companyInfo);
                    return Response.AsJson(model);
                }

                UnemploymentAndDisability editedForm = new UnemploymentAndDisability { CompanyInformation = companyInfo };
                UnemploymentAndDisability agricultureForm = new UnemploymentAndDisability { CompanyInformation = companyInfo };

                // The saga's answer decides whether stored figures are stale and must be
                // recalculated; it is checked together with the client's ResetEmployees flag
                // below.
                var doAnticipationCalculation = Bus.Execute<bool>(new UnemploymentAndDisabilityExecutionRequiredSaga
                {
                    CompanyId = formModel.CompanyInformation.CompanyId,
                    Quarter = formModel.Quarter,
                });

                // The agriculture form is recalculated when a recalculation is due, when a reset
                // is requested, or when the client sent no agriculture slot. Otherwise the
                // client's own agriculture figures are kept.
                if (doAnticipationCalculation || formModel.ResetEmployees || formModel.Form[1] == null)
                {
                    agricultureForm = calculate.GetAgricultureForm(companyInfo, formModel.Quarter);
                }
                else
                {
                    agricultureForm = this.Map<UnemploymentAndDisability>(formModel.Form[1]);
                }

                // The regular form starts from the Copy() of the stored form, and the object
                // created above is replaced. All later edits go to editedForm, while currentForm
                // is used only as the source of values to carry over.
                editedForm = currentForm.Copy();

                // Recalculation applies only when the saga asks for it or the client asks for a
                // reset. Otherwise the stored Sinot figures pass through unchanged.
                if (doAnticipationCalculation || formModel.ResetEmployees)
                {
                    UnemploymentAndDisability regularForm = calculate.GetRegularForm(companyInfo, formModel.Quarter);

                    // The rate is kept from the stored form, because the fresh regular calculation
                    // is used only for employee counts and wages.
                    editedForm.Sinot.Rate = currentForm.Sinot.Rate;
                    editedForm.Sinot.TotalQuarterEmployees = regularForm.TotalQuarterEmployees;

                    // Wage figures are replaced only when the client sent a regular slot and did
                    // not mark total wages as hand-edited. A null slot or a manual edit keeps the
                    // copied values.
                    if (formModel.Form[0] != null && !formModel.Form[0].ManualEditedTotalWagesPaidUnemployment)
                    {
                        // Inside this block the client flag is false, so both branches end up with
                        // the regular form's total wages and taxable wages and a cleared manual
                        // flag.
                        if (!formModel.ResetEmployees)
                        {
                            editedForm.TotalWagesPaidUnemployment = formModel.Form[0].ManualEditedTotalWagesPaidUnemployment ? editedForm.TotalWagesPaidUnemployment : regularForm.TotalWagesPaidUnemployment;
                            editedForm.ManualEditedTotalWagesPaidUnemployment = formModel.Form[0].ManualEditedTotalWagesPaidUnemployment;
                            editedForm.Sinot.TaxableWages = formModel.Form[0].ManualEditedTotalWagesPaidUnemployment ? editedForm.Sinot.TaxableWages : regularForm.Sinot.TaxableWages;
                        }
                        else
                        {
                            editedForm.ManualEditedTotalWagesPaidUnemployment = false;
                            editedForm.TotalWagesPaidUnemployment = editedForm.ManualEditedTotalWagesPaidUnemployment && !formModel.ResetEmployees ? editedForm.TotalWagesPaidUnemployment : regularForm.TotalWagesPaidUnemployment;
                            editedForm.Sinot.TaxableWages = editedForm.ManualEditedTotalWagesPaidUnemployment && !formModel.ResetEmployees ? editedForm.Sinot.TaxableWages : regularForm.Sinot.TaxableWages;
                        }
                    }

                    // The Sinot section is recalculated from the merged form, and its result
                    // replaces editedForm. The user-entered Sinot fields restored just below would
                    // otherwise be lost.
                    editedForm = CalculateUnemploymentAndDisability.GetSinotCalculation(companyInfo, editedForm, formModel.Quarter);
                }

                // These carrier, policy, closure and sale details are entered by the user, so they
                // are always copied from the stored form, whether or not a recalculation happened.
                editedForm.Sinot.InsuranceCarrier = currentForm.Sinot.InsuranceCarrier;
                editedForm.Sinot.ChangeInEmployerCondition = currentForm.Sinot.ChangeInEmployerCondition;
                editedForm.Sinot.ContractNo = currentForm.Sinot.ContractNo;
                editedForm.Sinot.LocationNo = currentForm.Sinot.LocationNo;
                editedForm.Sinot.ClientCode = currentForm.Sinot.ClientCode;
                editedForm.Sinot.Producer = currentForm.Sinot.Producer;
                editedForm.Sinot.PolicyNo = currentForm.Sinot.PolicyNo;
                editedForm.Sinot.PrivatePlanNo = currentForm.Sinot.PrivatePlanNo;
                editedForm.Sinot.Closed = currentForm.Sinot.Closed;
                editedForm.Sinot.ClosedDate = currentForm.Sinot.ClosedDate;
                editedForm.Sinot.Sold = currentForm.Sinot.Sold;
                editedForm.Sinot.SoldDate = currentForm.Sinot.SoldDate;
                editedForm.Sinot.SoldCompanyName = currentForm.Sinot.SoldCompanyName;
                editedForm.Sinot.SoldAccountNo = currentForm.Sinot.SoldAccountNo;
                editedForm.Sinot.NumberOfEmployeesCoveredByPolicy = currentForm.Sinot.NumberOfEmployeesCoveredByPolicy;
                editedForm.Sinot.Rate = currentForm.Sinot.Rate;

                // Each manual-edit flag comes from the client's regular slot when the slot was
                // sent, and falls back to the stored flag when Form[0] is null.
                editedForm.ManualEditedTotalWagesPaidUnemployment = formModel.Form[0]?.ManualEditedTotalWagesPaidUnemployment ?? currentForm.ManualEditedTotalWagesPaidUnemployment;
                editedForm.ManualEditedNonTaxableWages = formModel.Form[0]?.ManualEditedNonTaxableWages ?? currentForm.ManualEditedNonTaxableWages;
                editedForm.ManualEditedTaxableWages = formModel.Form[0]?.ManualEditedTaxableWages ?? currentForm.ManualEditedTaxableWages;
                // A set manual flag pins the wage figure to the stored Sinot value, so a
                // recalculation cannot overwrite a hand-entered amount. For example,
                // ManualEditedTaxableWages true with 5000 stored and 6200 recalculated gives 5000.
                editedForm.Sinot.NonTaxableWages = (formModel.Form[0]?.ManualEditedNonTaxableWages ?? editedForm.ManualEditedNonTaxableWages) ? currentForm.Sinot.NonTaxableWages : editedForm.Sinot.NonTaxableWages;
                editedForm.Sinot.TaxableWages = (formModel.Form[0]?.ManualEditedTaxableWages ?? editedForm.ManualEditedTaxableWages) ? currentForm.Sinot.TaxableWages : editedForm.Sinot.TaxableWages;

                // Unless the client asked for a reset, the stored counts and wage breakdowns win
                // over the recalculated ones. So when a recalculation runs with ResetEmployees
                // false, the count set earlier from the regular form is replaced by the stored
                // count.
                if (!formModel.ResetEmployees)
                {
                    editedForm.TotalQuarterEmployees = currentForm.TotalQuarterEmployees;
                    editedForm.Sinot.TotalQuarterEmployees = currentForm.Sinot.TotalQuarterEmployees;
                    editedForm.Sinot.WagesPaidInExcessOf9000 = currentForm.Sinot.WagesPaidInExcessOf9000;
                    editedForm.Sinot.SalariesPaidToChauffeurs = currentForm.Sinot.SalariesPaidToChauffeurs;
                }

                // Agriculture totals are recomputed on every path, whether the form came from the
                // calculator or from the client's slot.
                agricultureForm = CalculateUnemploymentAndDisability.GetAgricultureTotals(agricultureForm);

                UnemploymentAndDisabilityUIModel viewModel = new UnemploymentAndDisabilityUIModel
                {
                    FormId = currentForm.Id,
                    Submitted = currentForm.Submitted,
                    CompanyInformation = formModel.CompanyInformation,
                    CompanyId = formModel.CompanyInformation.CompanyId,
                    EmployeeType = EmployeeType.Regular,
                    Quarter = formModel.Quarter,
                    Year = formModel.Year,
                    Form = new UnemploymentAndDisabilityViewModel[]
                    {
                        this.Map<UnemploymentAndDisabilityViewModel>(editedForm),
                        this.Map<UnemploymentAndDisabilityViewModel>(agricultureForm)
                    }
                };

                // The response always reports EmployeeType Regular and carries the stored form's
                // ID and Submitted flag, with the regular form first and the agriculture form
                // second.
                formModel = viewModel;
                // Fills in each form's company header from the posted header when the form's own
                // header has no EIN.
                SetModelCompanyInfoIfNull(formModel);

                return Response.AsJson(formModel);
            };

            // Serves a blank Sinot template chosen by the insuranceCarrier query value; an unknown
            // or missing carrier falls back to the multiple worksite report template.
            this.Get["/sinotEmptyPdf"] = _ =>
            {
                // Request.Query values are dynamic, so the forceDownload value is converted to
                // bool on assignment.
                bool forceDownload = Request.Query["forceDownload"];
                string insuranceCarrier = GetSinotFileName(Request.Query["insuranceCarrier"]);

                return new FileResponse(() =>
                {
                    // The template is read from a Pdf folder beside the module assembly, and the
                    // read happens inside the stream factory rather than when the route runs.
                    byte[] file = System.IO.File.ReadAllBytes(Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\" + insuranceCarrier);
                    return new MemoryStream(file);
                }, "application/pdf", "LocalUnemploymentAndDisabilitySinot_blank.pdf", forceDownload);
            };

            // Fills the chosen carrier's Sinot template with a stored report, which is looked up
            // by the id query value rather than by company and quarter.
            this.Get["/sinotPdfForm"] = _ =>
            {
                bool forceDownload = Request.Query["forceDownload"];
                string insuranceCarrier = GetSinotFileName(Request.Query["insuranceCarrier"]);

                var unemploymentNdisQuery = new UnemploymentAndDisabilityQuery { UnemploymentAndDisabilityId = Request.Query["id"] };
                UnemploymentAndDisability unemploymentNdis = Bus.Query<UnemploymentAndDisability>(unemploymentNdisQuery);

                var application = Bus.Query<Application>(new ApplicationQuery());
                // Missing reports get a no-data message in the configured language. This reads
                // SystemSetup.Preferences without a null check, unlike the /q route.
                if (unemploymentNdis == null)
                    return Response.BadRequestAsJson(MessageHelper.NoData(application.SystemSetup.Preferences.LanguageId));

                // The PDF model works on the result of Copy(), so clearing its header below acts
                // on that object and not on the queried entity.
                var model = new UnemploymentAndDisabilityPdf { TaxReport = unemploymentNdis.Copy() };

                // A report without a CompanyId gets an empty header, so the field mapping has an
                // object to read from.
                if (model.TaxReport != null && string.IsNullOrEmpty(model.TaxReport.CompanyId))
                    model.TaxReport.CompanyInformation = new UnemploymentAndDisabilityCompanyInfo();

                // The download name uses the regular account number, or ten zeros when the header
                // has no regular section. For example, account 1234567890 in quarter 2 gives
                // Unemployment_SINOT_1234567890_2.pdf.
                string fileNameGenerated = $"Unemployment_SINOT_{(model.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability != null ? model.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo : "0000000000")}_{model.TaxReport.Quarter}.pdf";
                // The template path comes from GetSinotFileName, so the same Sinot field maps are
                // applied to whichever carrier layout was requested.
                Output generatedPdf = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\" + insuranceCarrier, UnemploymentAndDisabilitySinotPdfMapping.GetMaps(model), true);

                MemoryStream strm = new MemoryStream(generatedPdf.PdfData);

                return new FileResponse(() =>
                {
                    return strm;
                }, "application/pdf", fileNameGenerated, forceDownload);
            };

            // Builds the multiple worksite report: one summary page from the fixed template,
            // followed by detail pages when there are more worksites than the summary holds.
            this.Get["/sinotWorksitesPdf"] = _ =>
            {
                bool forceDownload = Request.Query["forceDownload"];

                var unemploymentNdisQuery = new UnemploymentAndDisabilityQuery { UnemploymentAndDisabilityId = Request.Query["id"] };
                UnemploymentAndDisability unemploymentNdis = Bus.Query<UnemploymentAndDisability>(unemploymentNdisQuery);

                var application = Bus.Query<Application>(new ApplicationQuery());
                if (unemploymentNdis == null)
                    return Response.BadRequestAsJson(MessageHelper.NoData(application.SystemSetup.Preferences.LanguageId));

                var model = new UnemploymentAndDisabilityPdf { TaxReport = unemploymentNdis.Copy() };

                if (model.TaxReport != null && string.IsNullOrEmpty(model.TaxReport.CompanyId))
                    model.TaxReport.CompanyInformation = new UnemploymentAndDisabilityCompanyInfo();

                var generatedPdfs = new List<byte[]>();

                string fileNameGenerated = $"Unemployment_SINOT_Worksites_{(model.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability != null ? model.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo : "0000000000")}_{model.TaxReport.Quarter}.pdf";
                // The summary page always uses the worksite report template, whatever carrier the
                // report names.
                generatedPdfs.Add(Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\BLS_3020_Multiple_Worksite_Report.pdf", UnemploymentAndDisabilitySinotPdfMapping.GetMaps(model), true).PdfData);

                // Appends the detail-list pages to generatedPdfs in order; it must run before the
                // merge so they follow the summary page.
                this.AddWorksitesListPdfPage(model.TaxReport, generatedPdfs);

                // All generated documents are merged, in list order, into one byte array that the
                // response streams.
                byte[] byteArrayAllPdfs = Merger.Merge(generatedPdfs, true, true);

                return new FileResponse(() => new MemoryStream(byteArrayAllPdfs), "application/pdf", fileNameGenerated, forceDownload);
            };

            // Switches the screen between the regular and agriculture tabs and returns both forms,
            // with the tab named by EmployeeType as the one taken from storage; this route sends
            // no save command.
            this.Post["/form"] = _ =>
            {
                UnemploymentAndDisabilityUIModel model = this.Bind<UnemploymentAndDisabilityUIModel>();

                var query = new UnemploymentAndDisabilityQuery
                {
                    CompanyId = model.CompanyId,
                    Quarter = model.Quarter,
                };

                UnemploymentAndDisability currentForm = Bus.Query<UnemploymentAndDisability>(query);

                // The requested tab type is written onto the stored entity first, because the
                // branch below is chosen from currentForm.EmployeeType.
                if (currentForm != null)
                    currentForm.EmployeeType = model.EmployeeType;

                UnemploymentAndDisabilityCompanyInfo companyInfo = this.Map<UnemploymentAndDisabilityCompanyInfo>(model.CompanyInformation);

                CalculateUnemploymentAndDisability calculate = new CalculateUnemploymentAndDisability();

                // As in /sinot, when nothing is stored, both forms are built fresh and the posted
                // slots are ignored.
                if (currentForm == null)
                {
                    UnemploymentAndDisabilityUIModel initializedModel = this.InitializeUnemploymentAndDisability(model, calculate, companyInfo);
                    return Response.AsJson(initializedModel);
                }

                // The posted header replaces the stored one on the entity. When the stored form is
                // reused below, it carries the header the client just sent.
                currentForm.CompanyInformation = companyInfo;
                UnemploymentAndDisability editedForm = new UnemploymentAndDisability { CompanyInformation = companyInfo };
                UnemploymentAndDisability otherForm = new UnemploymentAndDisability { CompanyInformation = companyInfo };

                var doAnticipationCalculation = Bus.Execute<bool>(new UnemploymentAndDisabilityExecutionRequiredSaga
                {
                    CompanyId = model.CompanyId,
                    Quarter = model.Quarter,
                });

                // For a Regular tab, the regular form comes from storage or a recalculation, and
                // the agriculture form from the client or a recalculation. Any other type runs the
                // mirror-image branch.
                if (currentForm.EmployeeType == EmployeeType.Regular)
                {
                    // A recalculation builds the regular form anew, which drops the stored
                    // amounts; the lines after the else branch restore the user-entered ones.
                    if (doAnticipationCalculation || model.ResetEmployees)
                    {
                        editedForm = calculate.GetRegularForm(companyInfo, model.Quarter);
                    }
                    else
                    {
                        // Without a recalculation, editedForm is the stored entity itself, so the
                        // copies that follow leave its values unchanged.
                        editedForm = currentForm;
                    }

                    // Credits, check amounts and the report flags are user entries, so they always
                    // carry over from the stored form.
                    editedForm.AmountOfCreditUnemployment = currentForm.AmountOfCreditUnemployment;
                    editedForm.AmountOfCreditDisability = currentForm.AmountOfCreditDisability;
                    editedForm.AmountOfCheckUnemployment = currentForm.AmountOfCheckUnemployment;
                    editedForm.AmountOfCheckDisability = currentForm.AmountOfCheckDisability;
                    editedForm.SuplementaryReport = currentForm.SuplementaryReport;
                    editedForm.WagesSentOnMagneticMedia = currentForm.WagesSentOnMagneticMedia;
                    editedForm.PrintYourOwnCustomAtachment = currentForm.PrintYourOwnCustomAtachment;
                    editedForm.Amended = currentForm.Amended;

                    // Same rule as in /sinot: the agriculture form is recalculated unless the
                    // client supplied it and no refresh is due.
                    if (doAnticipationCalculation || model.ResetEmployees || model.Form[1] == null)
                    {
                        otherForm = calculate.GetAgricultureForm(companyInfo, model.Quarter);
                    }
                    else
                    {
                        otherForm = this.Map<UnemploymentAndDisability>(model.Form[1]);
                    }

                    // Without a reset, the stored employee count replaces any recalculated one.
                    if (!model.ResetEmployees)
                    {
                        editedForm.TotalQuarterEmployees = currentForm.TotalQuarterEmployees;
                    }
                }
                else
                {
                    // This branch mirrors the regular one: the stored form now supplies the
                    // agriculture form, and the regular form comes from the client or a
                    // recalculation.
                    if (doAnticipationCalculation || model.ResetEmployees)
                    {
                        otherForm = calculate.GetAgricultureForm(companyInfo, model.Quarter);
                    }
                    else
                    {
                        otherForm = currentForm;
                    }

                    otherForm.AmountOfCreditUnemployment = currentForm.AmountOfCreditUnemployment;
                    otherForm.AmountOfCreditDisability = currentForm.AmountOfCreditDisability;
                    otherForm.AmountOfCheckUnemployment = currentForm.AmountOfCheckUnemployment;
                    otherForm.AmountOfCheckDisability = currentForm.AmountOfCheckDisability;
                    otherForm.SuplementaryReport = currentForm.SuplementaryReport;
                    otherForm.WagesSentOnMagneticMedia = currentForm.WagesSentOnMagneticMedia;
                    otherForm.PrintYourOwnCustomAtachment = currentForm.PrintYourOwnCustomAtachment;
                    otherForm.Amended = currentForm.Amended;

                    // A missing regular slot from the client forces a fresh regular calculation.
                    if (doAnticipationCalculation || model.ResetEmployees || model.Form[0] == null)
                    {
                        editedForm = calculate.GetRegularForm(companyInfo, model.Quarter);
                    }
                    else
                    {
                        editedForm = this.Map<UnemploymentAndDisability>(model.Form[0]);
                    }

                    if (!model.ResetEmployees)
                    {
                        otherForm.TotalQuarterEmployees = currentForm.TotalQuarterEmployees;
                    }
                }

                // Totals are recomputed for both forms after the merge, so the figures returned
                // always match the merged details.
                editedForm = CalculateUnemploymentAndDisability.GetRegularTotals(editedForm);
                otherForm = CalculateUnemploymentAndDisability.GetAgricultureTotals(otherForm);

                // The stored Sinot section is attached to the regular form on both branches,
                // because the Sinot data belongs with the regular form.
                editedForm.Sinot = currentForm.Sinot;

                // An Internal type stored on the form is reported to the client as Regular; any
                // other type is returned as stored.
                UnemploymentAndDisabilityUIModel viewModel = new UnemploymentAndDisabilityUIModel
                {
                    FormId = currentForm.Id,
                    Submitted = currentForm.Submitted,
                    CompanyInformation = model.CompanyInformation,
                    CompanyId = model.CompanyInformation.CompanyId,
                    EmployeeType = currentForm.EmployeeType == EmployeeType.Internal ? EmployeeType.Regular : currentForm.EmployeeType,
                    Quarter = model.Quarter,
                    Year = model.Year,
                    Form = new UnemploymentAndDisabilityViewModel[]
                    {
                        this.Map<UnemploymentAndDisabilityViewModel>(editedForm),
                        this.Map<UnemploymentAndDisabilityViewModel>(otherForm)
                    }
                };

                model = viewModel;
                SetModelCompanyInfoIfNull(model);

                return Response.AsJson(model);
            };

            // Saves one form: the slot named by EmployeeType is mapped to an entity and sent as a
            // save command.
            this.Post["/"] = _ =>
            {
                UnemploymentAndDisabilityUIModel model = this.Bind<UnemploymentAndDisabilityUIModel>();

                var query = new CompanyQuarterLockedStatusQuery
                {
                    CompanyId = model.CompanyId,
                    Quarter = model.Quarter,
                };

                bool isLocked = Bus.Query<bool>(query);

                // A locked quarter rejects the save with 400 before anything is mapped or sent.
                if (isLocked)
                    return Response.BadRequestAsJson("Quarter is locked.");

                // Regular selects slot 0, and every other type selects slot 1; the chosen slot
                // takes the screen's FormId, so the save targets the existing record.
                UnemploymentAndDisabilityViewModel viewModel = (model.EmployeeType == EmployeeType.Regular) ? model.Form[0] : model.Form[1];
                viewModel.Id = model.FormId;

                UnemploymentAndDisability unemploymentNdis = this.Map<UnemploymentAndDisability>(viewModel);
                unemploymentNdis.CompanyInformation = this.Map<UnemploymentAndDisabilityCompanyInfo>(model.CompanyInformation);
                unemploymentNdis.Submitted = model.Submitted;
                // Internal is stored as Regular, in line with how /form reports it.
                unemploymentNdis.EmployeeType = (unemploymentNdis.EmployeeType == EmployeeType.Internal) ? EmployeeType.Regular : unemploymentNdis.EmployeeType;

                Bus.Send(new UnemploymentAndDisabilitySaveCommand { UnemploymentAndDisability = unemploymentNdis });
                // FormId is read from the entity after Bus.Send, so the response carries whatever
                // Id the entity holds once the command has been sent.
                model.FormId = unemploymentNdis.Id;

                // Success is answered with 203 Non-Authoritative Information, and the body is the
                // posted model.
                return Response.AsJson(model, HttpStatusCode.NonAuthoritativeInformation);
            };

            // Serves the blank form. When the saga asks for watermarks, the template is filled
            // with only the watermark mapping; otherwise the file's bytes are returned as they
            // are.
            this.Get["/pdf"] = _ =>
            {
                bool forceDownload = Request.Query["forceDownload"];

                // The watermark check is made for the current module's configured application
                // name.
                if (Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name }))
                {
                    WatermarkEmptyPdf watermarkEmptyPdf = new WatermarkEmptyPdf
                    {
                        HasWatermark = true,
                    };

                    Output outputEmpty = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\UnempAndDisab.pdf", WatermarkEmptyPdfMapping.GetMaps(watermarkEmptyPdf), true);

                    MemoryStream strmEmpty = new MemoryStream(outputEmpty.PdfData);

                    return new FileResponse(() =>
                    {
                        return strmEmpty;
                    }, "application/pdf", $"LocalUnemploymentAndDisability_blank.pdf", forceDownload);
                }

                // The unwatermarked template is read inside the stream factory, like the blank
                // Sinot route.
                return new FileResponse(() =>
                {
                    byte[] file = System.IO.File.ReadAllBytes(Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\UnempAndDisab.pdf");
                    return new MemoryStream(file);
                }, "application/pdf", $"LocalUnemploymentAndDisability_blank.pdf", forceDownload);
            };

            // Renders the insurance detail list for a report found by id through an RDL report.
            this.Get["/detaillist"] = _ =>
            {
                var query = new UnemploymentAndDisabilityQuery { UnemploymentAndDisabilityId = Request.Query["id"] };

                UnemploymentAndDisability taxReport = Bus.Query<UnemploymentAndDisability>(query);

                // A missing report, a null detail list and an empty detail list all give the same
                // 400 message.
                if (taxReport == null)
                    return Response.BadRequestAsJson("Unemployment and Disability Insurance Detail List not found.");

                if (taxReport.Details == null)
                    return Response.BadRequestAsJson("Unemployment and Disability Insurance Detail List not found.");

                if (taxReport.Details.Count == 0)
                    return Response.BadRequestAsJson("Unemployment and Disability Insurance Detail List not found.");

                var calculateDisability = new CalculateUnemploymentAndDisability();

                // The calculator turns the stored details into the rows the report binds to.
                var detaillist = calculateDisability.GetDetailList(taxReport);

                // The RDL report takes quarter, company name and EIN as string parameters; the
                // quarter is converted with ToString.
                var pdfBytes = GetInsuranceDetailListReport(detaillist, new Dictionary<string, string>
                {
                     { "quarter", taxReport.Quarter.ToString() },
                     { "company", taxReport.CompanyInformation.CompanyName },
                     { "ein", taxReport.CompanyInformation.EIN }
                });

                bool forceDownload = Request.Query["forceDownload"];

                MemoryStream strm = new MemoryStream(pdfBytes);

                // The file name holds the literal DetaiList and the regular account number, or ten
                // zeros when there is none; it carries no quarter.
                string fileName = $"Unemployment_{"DetaiList"}_{(taxReport.CompanyInformation.QuarterRegularUnemploymentDisability != null ? taxReport.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo : "0000000000")}.pdf";

                return new FileResponse(() =>
                {
                    return strm;
                }, "application/pdf", fileName, forceDownload);
            };

            // Fills the main tax form PDF for a stored report. When there are more than 25
            // employees, an RDL-built employee list is appended.
            this.Get["/pdfForm"] = _ =>
            {
                bool forceDownload = Request.Query["forceDownload"];

                var query = new UnemploymentAndDisabilityQuery { UnemploymentAndDisabilityId = Request.Query["id"] };
                UnemploymentAndDisability unemploymentNdis = Bus.Query<UnemploymentAndDisability>(query);
                var application = Bus.Query<Application>(new ApplicationQuery());
                if (unemploymentNdis == null)
                    return Response.BadRequestAsJson(MessageHelper.NoData(application.SystemSetup.Preferences.LanguageId));

                // The watermark decision travels in the PDF model, so the field mapping can apply
                // it.
                bool showWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

                var model = new UnemploymentAndDisabilityPdf { TaxReport = unemploymentNdis.Copy(), HasWatermark = showWatermark };

                // Employees with zero total wages are dropped from the copy before the count
                // below, so they neither print nor count toward the 25 limit.
                if (model.TaxReport != null)
                    model.TaxReport.Details = model.TaxReport.Details?.Where(d => d.TotalWages != 0).ToList();

                if (model.TaxReport?.Details != null)
                    foreach (UnemploymentAndDisabilityDetail employee in model.TaxReport?.Details)
                    {
                        // Chauffeur employees get the suffix " - LEY" added to their printed name;
                        // the change is made on the copied details.
                        employee.EmployeeName = employee.ChauffeurType == ChauffeurType.Chauffeur ? $"{employee.EmployeeName}{" - LEY"}" : employee.EmployeeName;
                    }

                // The address block is built from the queried entity, not from the copy. The
                // contact name line is filled only when a contact exists and
                // LeaveSignatureDateBlank is false. The last line reads City, State followed by
                // the zip code formatted with ToZipCode.
                model.ContactInfo = $"{(unemploymentNdis.CompanyInformation.Contact != null && !unemploymentNdis.CompanyInformation.LeaveSignatureDateBlank ? $"{unemploymentNdis.CompanyInformation.Contact.FirstName} {unemploymentNdis.CompanyInformation.Contact.MiddleName} {unemploymentNdis.CompanyInformation.Contact.LastName} {unemploymentNdis.CompanyInformation.Contact.SecondLastName}" : string.Empty)}" +
                                 $"{Environment.NewLine}{unemploymentNdis.CompanyInformation.CompanyName}" +
                                 $"{Environment.NewLine}{unemploymentNdis.CompanyInformation.PostalAddress.Street}" +
                                 $"{Environment.NewLine}{unemploymentNdis.CompanyInformation.PostalAddress.Urbanization}" +
                                 $"{Environment.NewLine}{$"{unemploymentNdis.CompanyInformation.PostalAddress.City}, {unemploymentNdis.CompanyInformation.PostalAddress.State} {unemploymentNdis.CompanyInformation.PostalAddress.Zip.ToZipCode()}"}";

                // A report with no CompanyId is replaced with an empty report. Its detail list is
                // empty, so the single-form path below is always taken.
                if (model.TaxReport != null && string.IsNullOrEmpty(model.TaxReport.CompanyId))
                {
                    model.TaxReport = new UnemploymentAndDisability();
                    model.TaxReport.Details = new List<UnemploymentAndDisabilityDetail>();
                    model.TaxReport.CompanyInformation = new UnemploymentAndDisabilityCompanyInfo();
                }

                var detailLists = new List<UnemploymentAndDisabilityModel>();

                if (model.TaxReport.Details != null)
                {
                    // Both arms of the ternary yield the detail count, so TotalEmployees is the
                    // number of nonzero-wage details.
                    model.TaxReport.TotalEmployees = model.TaxReport.Details.Count() > 0 ? model.TaxReport.Details.Count() : 0;

                    // Over 25 employees, the form is flagged as having an attached list, and every
                    // employee goes to the RDL list.
                    if (model.TaxReport.TotalEmployees > 25)
                    {
                        model.HasAttachedList = true;

                        foreach (UnemploymentAndDisabilityDetail d in model.TaxReport.Details)
                        {
                            // A nine-character EIN is printed as two digits, a dash, then seven
                            // digits, for example 123456789 as 12-3456789. Quarter is the last two
                            // digits of the application year followed by the quarter number, for
                            // example year 2022 and quarter 3 give 223.
                            detailLists.Add(new UnemploymentAndDisabilityModel
                            {
                                CompanyName = model.TaxReport.CompanyInformation.CompanyName,
                                EIN = (model.TaxReport.CompanyInformation.EIN.Length == 9 ? model.TaxReport.CompanyInformation.EIN.Substring(0, 2) + "-" + model.TaxReport.CompanyInformation.EIN.Substring(2, 7) : model.TaxReport.CompanyInformation.EIN),
                                QuarterEnd = model.TaxReport.QuarterEnd,
                                SSN = d.SSN,
                                EmployeeName = d.EmployeeName,
                                Quarter = $"{application.Year.Substring(2, 2)}{model.TaxReport.Quarter}",
                                TotalWages = d.TotalWages,
                                PartialWages = d.PartialWages
                            });
                        }

                        // The main form is generated from the same template and mapping as on the
                        // short path; HasAttachedList is the only difference in the model.
                        Output generatedPdf = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\UnempAndDisabww.pdf", UnemploymentAndDisabilityPdfMapping.GetMaps(model), true);

                        var generatedPdfs = new List<byte[]> { generatedPdf.PdfData };
                        generatedPdfs.Add(this.GetUnemploymentAndDisabilityTaxReportPdfAttachedList(detailLists));

                        // The form comes first and the attached list second in the merged PDF.
                        byte[] pdfsMerged = Merger.Merge(generatedPdfs, true, true);

                        string fileNameList = $"Unemployment_{(model.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability != null ? model.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo : "0000000000")}_{model.TaxReport.Quarter}.pdf";

                        return new FileResponse(() => new MemoryStream(pdfsMerged), "application/pdf", fileNameList, forceDownload);
                    }
                }

                // The short path returns the filled form alone, with the same file name pattern as
                // the merged one.
                string fileName = $"Unemployment_{(model.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability != null ? model.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo : "0000000000")}_{model.TaxReport.Quarter}.pdf";

                Output generatedData = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\UnempAndDisabww.pdf", UnemploymentAndDisabilityPdfMapping.GetMaps(model), true);

                MemoryStream strm = new MemoryStream(generatedData.PdfData);

                return new FileResponse(() =>
                {
                    return strm;
                }, "application/pdf", fileName, forceDownload);
            };

            // Exports a stored report as a text file through the injected exporter.
            this.Get["/digitalFile"] = _ =>
            {
                LicenseStatus status = Bus.Execute<LicenseStatus>(new LicenseStatusSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

                // Missing and Demo license states block the export with 400; every other state
                // proceeds.
                if (status == LicenseStatus.Missing || status == LicenseStatus.Demo)
                    return Response.BadRequestAsJson("Create a File is disable in DEMO mode");

                try
                {
                    TextExporter exporter2 = exporter;
                    ExportType exportType = ExportType.UnemploymentAndDisability;
                    string dataId = Request.Query["id"];
                    // ExportType.UnemploymentAndDisability selects the export layout, and the
                    // report is identified by the id query value.
                    ExportResultModel exportResult = exporter2.Export(exportType, dataId);

                    // A null result is answered with the message as a JSON string and the default
                    // status, not as an error status.
                    if (exportResult == null)
                        return Response.AsJson("UnemploymentAndDisabilityTaxReport not found.");

                    // Validation messages from the exporter come back with status 200 in the
                    // Errors array, so the client has to inspect the body to tell failure from
                    // success.
                    if (exportResult.MessageList.Count > 0)
                        return Response.AsJson(new ExportResultModel { Errors = exportResult.MessageList.ToArray() }, HttpStatusCode.OK);

                    // The stream is served inline with a .txt name built from the exporter's file
                    // name.
                    var streamResponse = new StreamResponse(() => exportResult.OutputStream, "application/text")
                        .WithHeader("Content-Disposition", "inline; filename=" + exportResult.FileName + ".txt");

                    // The two cookies let the client page detect that the download started; the
                    // first holds the file name and expires one day after the request.
                    streamResponse.Cookies.Add(new Nancy.Cookies.NancyCookie("efileDownloadCookie", exportResult.FileName) { Expires = DateTime.Now.AddDays(1) });
                    streamResponse.AddCookie("fileDownload", "true");

                    return streamResponse;
                }
                catch (FileHelpersException ex)
                {
                    // Only FileHelpers exceptions are turned into an Errors response; any other
                    // exception leaves the handler.
                    return Response.AsJson(new ExportResultModel { Errors = new[] { ex.Message } }, HttpStatusCode.OK);
                }
            };

            // Produces the mass employee import spreadsheet for a company, quarter and employee
            // type, after checking every employee's required fields.
            this.Get["/downloadExcelSheet"] = _ =>
            {
                // On this GET route the model is bound from the query string.
                UnemploymentAndDisabilityModel model = this.Bind<UnemploymentAndDisabilityModel>();

                var query = new CompanyQuery { CompanyId = model.CompanyId };
                Company company = Bus.Query<Company>(query);

                if (company == null)
                    return Response.BadRequestAsJson("Company not found.");

                // The commercial name, not the legal name, is used for the spreadsheet and its
                // file name.
                model.CompanyName = company.CommercialName;

                var sagaQuery = new UnemploymentAndDisabilityEmployeeListReportSaga { CompanyId = model.CompanyId, EmployeeType = model.EmployeeType.ToString(), Quarter = model.Quarter };
                List<UnemploymentAndDisabilityEmployeeListReportModel> employeeListReportModel = Bus.Execute<List<UnemploymentAndDisabilityEmployeeListReportModel>>(sagaQuery);

                // An empty list returns a localized plain message instead of a file.
                if (employeeListReportModel.Count == 0)
                    return ShowNoData();

                var SSNWithMissingData = new List<string>();
                foreach (UnemploymentAndDisabilityEmployeeListReportModel employee in employeeListReportModel)
                {
                    // Any one of these fields being null, empty or whitespace flags the employee,
                    // so a single gap blocks the whole download.
                    if (string.IsNullOrWhiteSpace(employee.CompanyName) ||
                        string.IsNullOrWhiteSpace(employee.CompanyPostalAddressStreet) ||
                        string.IsNullOrWhiteSpace(employee.CompanyPostalAddressCity) ||
                        string.IsNullOrWhiteSpace(employee.CompanyPostalAddressState) ||
                        string.IsNullOrWhiteSpace(employee.CompanyPostalAddressZip) ||
                        string.IsNullOrWhiteSpace(employee.EIN) ||
                        string.IsNullOrWhiteSpace(employee.AccountNo) ||
                        string.IsNullOrWhiteSpace(employee.SSN) ||
                        string.IsNullOrWhiteSpace(employee.FirstName) ||
                        string.IsNullOrWhiteSpace(employee.LastName) ||
                        string.IsNullOrWhiteSpace(employee.SecondLastName) ||
                        string.IsNullOrWhiteSpace(employee.BirthDate) ||
                        string.IsNullOrWhiteSpace(employee.PostalAddressStreet) ||
                        string.IsNullOrWhiteSpace(employee.PostalAddressCity) ||
                        string.IsNullOrWhiteSpace(employee.PostalAddressState) ||
                        string.IsNullOrWhiteSpace(employee.PostalAddressZip) ||
                        string.IsNullOrWhiteSpace(employee.ChauffeurHireDate) ||
                        string.IsNullOrWhiteSpace(employee.ChauffeurHireState)
                        )
                        SSNWithMissingData.Add(employee.SSN.ToSSN());
                }

                // Flagged employees are listed by formatted SSN in an HTML message, and no file is
                // produced.
                if (SSNWithMissingData.Count > 0)
                    return MissingData(SSNWithMissingData);

                var application = Bus.Query<Application>(new ApplicationQuery());

                // Sort order 1 is fixed; the language and SSN masking come from system setup.
                var reportParameters = new ReportParameters { languageId = application.SystemSetup.Preferences.LanguageId, maskSSN = application.SystemSetup.MaskSSN, sortby = 1 };

                return GetMassiveImportEmployeeXls(model, reportParameters, employeeListReportModel);
            };

            // Recomputes totals for the one form named by EmployeeType and returns the model with
            // that slot replaced; nothing is saved.
            this.Post["/calculateTotals"] = _ =>
            {
                UnemploymentAndDisabilityUIModel model = this.Bind<UnemploymentAndDisabilityUIModel>();

                var query = new CompanyQuarterLockedStatusQuery
                {
                    CompanyId = model.CompanyId,
                    Quarter = model.Quarter,
                };

                bool isLocked = Bus.Query<bool>(query);

                if (isLocked)
                    return Response.BadRequestAsJson("Quarter is locked.");

                // Regular picks slot 0 and any other type picks slot 1; a null slot skips the
                // calculation and echoes the model back.
                UnemploymentAndDisabilityViewModel viewModel = (model.EmployeeType == EmployeeType.Regular) ? model.Form[0] : model.Form[1];

                if (viewModel != null)
                {
                    viewModel.Id = model.FormId;
                    UnemploymentAndDisability unemployments = new UnemploymentAndDisability();

                    // Regular totals go back to slot 0 and agriculture totals to slot 1, so the
                    // other slot is returned as posted.
                    if (model.EmployeeType == EmployeeType.Regular)
                    {
                        unemployments = CalculateUnemploymentAndDisability.GetRegularTotals(this.Map<UnemploymentAndDisability>(viewModel));
                        model.Form[0] = this.Map<UnemploymentAndDisabilityViewModel>(unemployments);
                    }
                    else
                    {
                        unemployments = CalculateUnemploymentAndDisability.GetAgricultureTotals(this.Map<UnemploymentAndDisability>(viewModel));
                        model.Form[1] = this.Map<UnemploymentAndDisabilityViewModel>(unemployments);
                    }
                }

                // As with the save route, the reply uses 203 Non-Authoritative Information.
                return Response.AsJson(model, HttpStatusCode.NonAuthoritativeInformation);
            };
        }

        /// <summary>
        /// Maps a carrier name to its Sinot template file; a null, unparsable or unlisted value
        /// falls back to the multiple worksite report.
        /// </summary>
        private static string GetSinotFileName(string fileType)
        {
            InsuranceCarrierType insuranceCarrierType;

            // Enum.TryParse without an ignoreCase argument is case sensitive, so the query value
            // must match the member name's casing, and it also accepts numeric strings.
            if (Enum.TryParse(fileType, out insuranceCarrierType))
            {
                switch (insuranceCarrierType)
                {
                    case InsuranceCarrierType.Mapfre:
                        return "Mapfre_Sinot.pdf";
                    case InsuranceCarrierType.TripleS:
                        return "TripleS_Sinot.pdf";
                    case InsuranceCarrierType.Integrand:
                        return "Integrand_Sinot.pdf";
                    case InsuranceCarrierType.Universal:
                        return "Universal_Sinot.pdf";
                }
            }

            return "BLS_3020_Multiple_Worksite_Report.pdf";
        }


        /// <summary>
        /// Appends worksite detail pages to pdfs when there are more than six worksites.
        /// </summary>
        private void AddWorksitesListPdfPage(UnemploymentAndDisability form, List<byte[]> pdfs)
        {
            if (form.Sinot.Worksites.Count > 6)
            {
                int pageNumber = 0;
                int firstWorksiteForOptional = 0;

                // Each pass adds one page, and the worksite counter advances by ten. Tracing 15
                // worksites: the first page is generated with arguments 0 and 11, then 15 > 11
                // repeats; the second with 10 and 21, then 15 > 21 stops. So 7 to 11 worksites
                // give one page and 12 to 21 give two.
                do
                {
                    firstWorksiteForOptional = firstWorksiteForOptional + 10;
                    pdfs.Add(Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\BLS_3020_Multiple_Worksite_Detail_List.pdf", UnemploymentAndDisabilitySinotPdfMapping.GetWorksitesMap(form, pageNumber, firstWorksiteForOptional + 1), true).PdfData);
                    pageNumber = pageNumber + 10;
                } while (form.Sinot.Worksites.Count > firstWorksiteForOptional + 1);
            }
        }

        /// <summary>
        /// Gives each returned form the screen's company header when the form's own header has no
        /// EIN. Both slots and their headers must be non-null here.
        /// </summary>
        private static void SetModelCompanyInfoIfNull(UnemploymentAndDisabilityUIModel model)
        {
            if (string.IsNullOrEmpty(model.Form[0].CompanyInformation.EIN))
                model.Form[0].CompanyInformation = model.CompanyInformation;

            if (string.IsNullOrEmpty(model.Form[1].CompanyInformation.EIN))
                model.Form[1].CompanyInformation = model.CompanyInformation;
        }

        /// <summary>
        /// Builds both forms from scratch for a quarter with no stored report; the Sinot section is
        /// computed only for the regular form.
        /// </summary>
        private UnemploymentAndDisabilityUIModel InitializeUnemploymentAndDisability(UnemploymentAndDisabilityUIModel model, CalculateUnemploymentAndDisability calculate, UnemploymentAndDisabilityCompanyInfo companyInfo)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());
            // The first element of the quarter's date pair is the quarter start, used below for
            // months and year in the fallback forms.
            DateTime firstDay = DatesUtil.GetQuarterStartEndDates(model.Quarter, application.Year)[0];

            var calculateOldVersion = calculate.GetRegularForm(companyInfo, model.Quarter);
            var calculateNewVersion = calculate.GetAgricultureForm(companyInfo, model.Quarter);

            // The Sinot calculation runs on the regular result, and the Sinot employee count is
            // then copied from the form's count so the two agree.
            calculateOldVersion = CalculateUnemploymentAndDisability.GetSinotCalculation(companyInfo, calculateOldVersion, model.Quarter);
            calculateOldVersion.Sinot.TotalQuarterEmployees = calculateOldVersion.TotalQuarterEmployees;

            var forms = new UnemploymentAndDisability[2];
            // Slot 0 always holds the regular form and slot 1 the agriculture form. If a
            // calculation returns null, an empty form with the quarter's months and year is used.
            forms[0] = calculateOldVersion ?? new UnemploymentAndDisability
            {
                CompanyId = companyInfo.CompanyId,
                Months = calculate.GetMonths(firstDay),
                Quarter = model.Quarter,
                Year = firstDay.Year,
                CompanyInformation = companyInfo
            };
            forms[1] = calculateNewVersion ?? new UnemploymentAndDisability
            {
                CompanyId = companyInfo.CompanyId,
                Months = calculate.GetMonths(firstDay),
                Quarter = model.Quarter,
                Year = firstDay.Year,
                CompanyInformation = companyInfo
            };

            var viewModel = new UnemploymentAndDisabilityUIModel
            {
                EmployeeType = model.EmployeeType,
                Quarter = model.Quarter,
                Year = model.Year,
                CompanyId = companyInfo.CompanyId,
                CompanyInformation = model.CompanyInformation,
                Form = new UnemploymentAndDisabilityViewModel[]
                {
                    this.Map<UnemploymentAndDisabilityViewModel>(forms[0]),
                    this.Map<UnemploymentAndDisabilityViewModel>(forms[1])
                }
            };

            // Both forms carry the request's header, whatever header the calculation produced.
            viewModel.Form[0].CompanyInformation = model.CompanyInformation;
            viewModel.Form[1].CompanyInformation = model.CompanyInformation;

            return viewModel;
        }

        /// <summary>
        /// The message string becomes the Response through Nancy's implicit string conversion, so
        /// it is sent as the body with the default success status.
        /// </summary>
        private Response ShowNoData()
        {
            var application = Bus.Query<Application>(new ApplicationQuery());

            // English is used only when the language ID equals the English value; every other
            // setting gets Spanish.
            return application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English ? "No data was found with the selection criteria." : "No se encontraron datos con los criterios de selecci&oacute;n";
        }

        /// <summary>
        /// Builds an HTML list of the flagged SSNs, with one list item for each SSN.
        /// </summary>
        private Response MissingData(List<string> ssn)
        {
            List<string> list = new List<string>();

            foreach (string s in ssn)
            {
                list.Add($"<li>{s}</li>");
            }

            var application = Bus.Query<Application>(new ApplicationQuery());

            // The message names the fields to check and then the SSN list; like ShowNoData, it
            // goes back as a string Response in the selected language.
            return application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English ? $"<strong>Please verify the following information for employee(s):</strong> <br/> 'Second Last Name',&nbsp;&nbsp;'Date of Birth',&nbsp;&nbsp;'Address',&nbsp;&nbsp;'Hired Date',&nbsp;&nbsp;'Hired State',&nbsp;&nbsp;'Medical Insurance' <br/> <strong>Employee's SSN:</strong> <br/> <ul>{String.Join("", list.ToArray())}</ul>" : $"<strong>Por favor verifique la siguiente información para el/los siguiente(s) empleado(s):</strong> <br/> 'Segundo apellido',&nbsp;&nbsp;'Fecha de nacimiento',&nbsp;&nbsp;'Dirección',&nbsp;&nbsp;'Fecha de contratación',&nbsp;&nbsp;'Estado contratado',&nbsp;&nbsp;'Seguro médico' <br/> <strong>SSN del empleado:</strong> <br/> <ul>{String.Join("", list.ToArray())}</ul>";
        }

        /// <summary>
        /// Renders the MassiveImportEmployee RDL report to Excel bytes and always forces the
        /// download.
        /// </summary>
        private Response GetMassiveImportEmployeeXls(UnemploymentAndDisabilityModel model, object reportParams, object dataSource)
        {
            // Every non-word character is stripped from the company name for the file name; for
            // example, Acme, Inc. becomes MassiveImportEmployee_AcmeInc.xls.
            string entityName = Regex.Replace(model.CompanyName, @"\W", string.Empty);

            string fileNameGenerated = $"MassiveImportEmployee_{entityName}{".xls"}";

            List<ReportSource> reportSource = new List<ReportSource>
            {
                new ReportSource { DataMember = "dsmassiveimportemployee", DataSourceId = "dsReport", Name = "dsmassiveimportemployee", Value = dataSource }
            };

            ReportBuilder builder = new ReportBuilder { ReportDisplayName = "dsmassiveimportemployee" };

            byte[] reportToGeneratePdf = builder.SetRdlReportToBytes(reportParams, reportSource, "MassiveImportEmployee.rdl", RalmeVia.Module.PRPay22.Models.Reports.ExportType.Excel.ToString());

            MemoryStream strm = new MemoryStream(reportToGeneratePdf);

            // The stream is created before the response and returned by the factory as is.
            return new FileResponse(() =>
            {
                return strm;
            }, "application/vnd.ms-excel", fileNameGenerated, true);
        }

        /// <summary>
        /// Renders the detail list RDL to PDF bytes; the dictionary keys must match the report's
        /// parameter names.
        /// </summary>
        private byte[] GetInsuranceDetailListReport(IEnumerable<UnemploymentAndDisabilityDetailListModel> model, Dictionary<string, string> parameters)
        {
            var reportSource = new List<ReportSource>
            {
                new ReportSource { DataMember = "dsDetailList", DataSourceId = "dsReport", Name = "dsDetailList", Value = model }
            };

            var builder = new ReportBuilder { ReportDisplayName = "dsDetailList" };
            return builder.SetRdlReportToBytes(parameters, reportSource, "UnemploymentAndDisabilityInsuranceDetailList.rdl", "Pdf");
        }

        /// <summary>
        /// Renders the attached employee list RDL to PDF bytes, for the over-25 case in /pdfForm.
        /// </summary>
        private byte[] GetUnemploymentAndDisabilityTaxReportPdfAttachedList(IEnumerable<UnemploymentAndDisabilityModel> model)
        {
            var reportSource = new List<ReportSource>
            {
                new ReportSource { DataMember = "dsTaxReport", DataSourceId = "dsReport", Name = "dsTaxReport", Value = model }
            };

            var builder = new ReportBuilder { ReportDisplayName = "dsTaxReport" };
            // The null is cast to IDictionary so the call binds to the dictionary parameter
            // overload; the report gets no parameters.
            return builder.SetRdlReportToBytes((IDictionary<string, string>)null, reportSource, "UnemploymentAndDisabilityInsuranceAtachedList.rdl", "Pdf");
        }

        /// <summary>
        /// Compares the company's quarterly labor department settings with the header saved on the
        /// form, and returns true at the first difference.
        /// </summary>
        public bool HasDifferentCompanyInformation(Company defaultCompany, UnemploymentAndDisabilityCompanyInfoModel quarterCompany)
        {
            // When the company has no quarterly info, labor department section or regular section,
            // nothing is compared and the result is false.
            if (defaultCompany.QuarterlyInformation != null && defaultCompany.QuarterlyInformation.PRLaborDepartment != null)
                if (defaultCompany.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability != null)
                {
                    QuarterRegularUnemploymentDisability info = defaultCompany.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability;
                    RegularUnemploymentDisabilityModel quarter = quarterCompany.QuarterRegularUnemploymentDisability;
                    // A form with no regular section counts as different whenever the company has
                    // one.
                    if (quarter == null)
                        return true;

                    // The account and policy numbers are compared only when the company value is
                    // set; a null company value never counts as a difference.
                    if (info.AccountNo != null && info.AccountNo != quarter.AccountNo)
                        return true;

                    if (info.InsurancePolicyNo != null && info.InsurancePolicyNo != quarter.InsurancePolicyNo)
                        return true;

                    // Percentages and the private plan flag are compared directly, so any
                    // difference in value returns true.
                    if (info.DisabilityPercentage != quarter.DisabilityPercentage)
                        return true;

                    if (info.HasPrivateDisabilityPlan != quarter.HasPrivateDisabilityPlan)
                        return true;

                    if (info.SpecialAssessmentPercentage != quarter.SpecialAssessmentPercentage)
                        return true;

                    if (info.UnemploymentPercentage != quarter.UnemploymentPercentage)
                        return true;

                    // Agriculture settings are compared only when the company has an agriculture
                    // section.
                    if (defaultCompany.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability != null)
                    {
                        QuarterAgricultureUnemploymentDisability infoA = defaultCompany.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability;
                        AgricultureUnemploymentDisabilityModel quarterA = quarterCompany.QuarterAgricultureUnemploymentDisability;

                        if (infoA.AccountNo != null && infoA.AccountNo != quarterA.AccountNo)
                            return true;

                        if (infoA.SpecialAssessmentPercentage != quarterA.SpecialAssessmentPercentage)
                            return true;

                        if (infoA.UnemploymentPercentage != quarterA.UnemploymentPercentage)
                            return true;
                    }
                }

            return false;
        }

        /// <summary>
        /// Compares the company's postal address with the form's header field by field, ignoring
        /// surrounding spaces.
        /// </summary>
        public bool HasAddressChange(Company defaultCompany, UnemploymentAndDisabilityCompanyInfoModel companyModel)
        {
            Address address = defaultCompany.PostalAddress;
            AddressModel model = companyModel.PostalAddress;

            // A field counts only when both sides are non-null, so a blank on either side is not a
            // change. For example, " Main St" and "Main St" are equal after Trim.
            if (address.Street != null && model.Street != null && address.Street.Trim() != model.Street.Trim())
                return true;

            if (address.Urbanization != null && model.Urbanization != null && address.Urbanization.Trim() != model.Urbanization.Trim())
                return true;

            if (address.City != null && model.City != null && address.City.Trim() != model.City.Trim())
                return true;

            if (address.State != null && model.State != null && address.State.Trim() != model.State.Trim())
                return true;

            if (address.Zip != null && model.Zip != null && address.Zip.Trim() != model.Zip.Trim())
                return true;

            // Country is compared only for foreign addresses, with null on either side read as
            // empty.
            var companyCountry = address.Country ?? string.Empty;
            if (model.IsForeign && companyCountry.Trim() != (model.Country ?? string.Empty).Trim())
                return true;

            return false;
        }
    }
}
