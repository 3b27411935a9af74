/*
 * Serves the HTTP API for a company's quarterly 499R1B form and for a retention-benefit wage
 * report. Form routes load a Hacienda499R1B record through Bus queries, or build one from the
 * company and application settings. Part 1-2 and Part 3 are recomputed from payroll data when the
 * record is new, when the client sets ForceRecalc, or when stored values are missing, and records
 * are saved through Hacienda499R1BSaveCommand; the save routes reject a locked quarter. The
 * retention-benefit routes all start from RetentionBenefitMergeIrmaMariaDataByEmployee, which
 * reads date ranges from the query string and merges per-employee Irma and Maria wages capped at
 * 6000. RemoveEmployees, RetentionBenefitOrderBy and paging then turn that list into a grid page,
 * a PDF report or a pipe-delimited text file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Nancy;
using Nancy.ModelBinding;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.Hacienda499R;
using RalmeVia.Module.PRPay22.Models.Infrastructure;
using RalmeVia.Module.PRPay22.Models.Paging;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using RalmeVia.Module.PRPay22.RdlBuilder;
using RalmeVia.Module.PRPay22.Models.Employee;
using RalmeVia.Utils;
using RalmeVia.Module.PRPay22.Models;
using Raven.Client.Linq;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class Hacienda499R1BModule : NancyModule
    {
        /// <summary>
        /// Registers every route under the base path from RoutesConfig.Instance.ApiHacienda499R1B.
        /// The route lambdas use the module's Request and Bus, so each one reads the current
        /// request's query string.
        /// </summary>
        public Hacienda499R1BModule() : base(RoutesConfig.Instance.ApiHacienda499R1B)
        {
            // Returns the stored form for companyId and the route's quarter, or an unsaved default
            // form when none exists; an unknown company gives a 400 before any form lookup.
            Get["/q/{quarter}"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                if (company == null)
                {
                    return Response.BadRequestAsJson("Company not found.");
                }

                var form499R1B =
                    Bus.Query<Hacienda499R1B>(new Hacienda499R1BQuery { CompanyId = companyId, Quarter = _.quarter });

                var preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());

                // The default form is built only in memory and is never sent to the bus here, so
                // repeated GETs rebuild it until something saves a record.
                if (form499R1B == null)
                {
                    form499R1B = new Hacienda499R1B { Quarter = _.quarter, Part1and2 = new Hacienda499R1BPart1_2() };
                    var app = Bus.Query<Application>(new ApplicationQuery());
                    form499R1B.Year = Convert.ToInt32(app.Year);
                    form499R1B.CompanyInformation = this.Map<Company, Hacienda499R1BCompanyInfo>(company);
                    // A preparer already mapped from the company is kept; otherwise the first
                    // active preparer flagged as default is used, and the value stays null if
                    // there is none.
                    form499R1B.CompanyInformation.PreparerId = form499R1B.CompanyInformation.PreparerId ??
                                                              preparers.Where(x => x.IsDefaultPreparer && !x.IsInactive).Select(a => a.Id).FirstOrDefault();

                    // A missing SystemSetup leaves PrintDateOnForms false.
                    form499R1B.CompanyInformation.PrintDateOnForms = app.SystemSetup != null && app.SystemSetup.PrintDateOnForms;
                }

                var model = this.Map<Hacienda499R1B, Hacienda499R1BModel>(form499R1B);

                // Name, EIN and the preparer list always come from the live company and query, not
                // from the stored form, so a saved form still shows current company values.
                model.CompanyInformation.CompanyName = company.Name;
                model.CompanyInformation.EIN = company.EIN;
                model.CompanyInformation.Preparers = preparers;
                model.CompanyInformation.AddressChange = HasAddressChange(company, model.CompanyInformation);
                // An address change alone is enough to mark the company information as different.
                model.CompanyInformation.HasDifferentCompanyInformation = HasDifferentCompanyInformation(company, model.CompanyInformation)
                                                                        || model.CompanyInformation.AddressChange;

                return Response.AsJson(model);
            };

            Get["/pdf"] = _ =>
            {
                bool forceDownload = (bool)Request.Query["forceDownload"];
                // The blank template is read from a Pdf folder next to the assembly on every
                // request and returned unchanged; the path is joined with a backslash.
                return new FileResponse(() => new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\499_r1b.pdf")), "application/pdf", "499_r1b_blank.pdf", forceDownload);
            };

            // Builds the retention-benefit text file for the same filters that the grid and PDF
            // routes use.
            Get["/retentionBenefitFile"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var isLine2Checked = (bool)Request.Query["isLine2Checked"];
                var isPerLocation = (bool)Request.Query["isPerLocation"];
                var removedEmployeesSsn = (string)Request.Query["removedEmployeesSsn"];

                // removedEmployeesSsn is a comma-separated list, and each piece is matched by
                // exact string equality, so a space after a comma makes that SSN match nothing.
                var employeesSsn = !string.IsNullOrEmpty(removedEmployeesSsn) ? removedEmployeesSsn.Split(',').ToList() : new List<string>();

                // The company name is only used to name the backup copy of the file.
                var companyName = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId }).Name;
                var retentionbenefitRepor = RetentionBenefitMergeIrmaMariaDataByEmployee(companyId, isLine2Checked, isPerLocation);

                return RetentionBenefitFile(employeesSsn, companyName, retentionbenefitRepor);
            };

            // Renders the retention-benefit list to a PDF through the RDL report, after the same
            // removal and ordering steps as the text file.
            Get["/retentionBenefitReportPdf"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var isLine1Checked = (bool)Request.Query["isLine1Checked"];
                var isLine2Checked = (bool)Request.Query["isLine2Checked"];
                var isPerLocation = (bool)Request.Query["isPerLocation"];
                var isSsnMasked = (bool)Request.Query["isSsnMasked"];
                var removedEmployeesSsn = (string)Request.Query["removedEmployeesSsn"];

                var employeesSsn = !string.IsNullOrEmpty(removedEmployeesSsn) ? removedEmployeesSsn.Split(',').ToList() : new List<string>();

                var companyName = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId }).Name;
                var retentionbenefitRepor = RetentionBenefitMergeIrmaMariaDataByEmployee(companyId, isLine2Checked, isPerLocation);

                // Removal happens before ordering, so excluded employees never reach the report.
                RemoveEmployees(employeesSsn, retentionbenefitRepor);

                // An empty orderBy falls back to LastName; RetentionBenefitOrderBy sorts any
                // unrecognised value by FirstName.
                string orderBy = !string.IsNullOrEmpty((string)Request.Query["orderBy"]) ? (string)Request.Query["orderBy"] : "LastName";
                var model = RetentionBenefitOrderBy(orderBy, retentionbenefitRepor);

                // The report receives its flags as the strings "YES" and "NO", not as booleans.
                var parameters = new Dictionary<string, string>
                {
                    {"isLine1Checked", isLine1Checked ? "YES" : "NO"},
                    {"company", companyName},
                    {"isSsnMasked", isSsnMasked ? "YES" : "NO"}
                };

                byte[] bytes = GetRetentionReport(model, parameters);

                MemoryStream ms = new MemoryStream(bytes);

                // forceDownload is false here, unlike the text file route, which always forces a
                // download.
                return new FileResponse(() => ms, "application/pdf", "RETENTION_BENEFIT_REPORT.pdf", false);
            };

            // Returns one page of the merged retention-benefit rows for the grid. Paging, sort and
            // search come from the bound body, while the wage filters come from the query string.
            Put["/retentionBenefit"] = _ =>
            {
                var pg = this.Bind<PagingModel>();
                pg.orderBy = string.IsNullOrEmpty(pg.orderBy) ? "LastName" : pg.orderBy;

                var companyId = (string)Request.Query["companyId"];
                var isLine2Checked = (bool)Request.Query["isLine2Checked"];
                var isPerLocation = (bool)Request.Query["isPerLocation"];
                var removedEmployeesSsn = (string)Request.Query["removedEmployeesSsn"];

                var employeesSsn = !string.IsNullOrEmpty(removedEmployeesSsn) ? removedEmployeesSsn.Split(',').ToList() : new List<string>();

                var retentionBenefitReport = RetentionBenefitMergeIrmaMariaDataByEmployee(companyId, isLine2Checked, isPerLocation);

                var model = GetRetentionBenefit(pg, retentionBenefitReport, employeesSsn);

                // The paged result goes through content negotiation with the index view, so the
                // response format follows the request.
                return Negotiate.WithView("index").WithModel(model);
            };

            // Previews recalculated Part 1-2 values. This route never sends a save command, so
            // nothing it computes is stored.
            Post["/part1and2"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var updateHaciendaModel = this.Bind<Hacienda499R1BModel>();

                Hacienda499R1BViewModel model;
                // The stored form is looked up by the bound model's CompanyId, while the lock
                // check and the payroll calculations use the query-string companyId.
                var form499R1B = Bus.Query<Hacienda499R1B>(
                    new Hacienda499R1BQuery { CompanyId = updateHaciendaModel.CompanyId, Quarter = updateHaciendaModel.Quarter });
                bool isQuarterLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery { CompanyId = companyId, Quarter = updateHaciendaModel.Quarter });

                if (form499R1B == null)
                {
                    // A form with no stored record is always fully recalculated, whatever the
                    // client sent.
                    updateHaciendaModel.Part1and2.ForceRecalc = true;

                    var part1And2 = GetNewHc499R1BPart1And2(updateHaciendaModel, companyId);
                    var part3 = GetNewPart3(updateHaciendaModel, companyId);
                    form499R1B = new Hacienda499R1B
                    {
                        CompanyId = updateHaciendaModel.CompanyId,
                        Quarter = updateHaciendaModel.Quarter,
                        Year = updateHaciendaModel.Year,
                        CompanyInformation = this.Map<Hacienda499R1BCompanyInfo>(updateHaciendaModel.CompanyInformation),
                        Part1and2 = part1And2,
                        Part3 = part3
                    };

                    // A form with no language chosen defaults to Spanish.
                    form499R1B.Part1and2.Language = form499R1B.Part1and2.Language == Language.None ? Language.Spanish : form499R1B.Part1and2.Language;
                }
                else
                {
                    // In a locked quarter the stored form is returned as it is, with no
                    // recalculation.
                    if (!isQuarterLocked)
                    {
                        // The stored monthly liabilities are captured before Part1and2 is
                        // replaced, so they can be put back afterwards.
                        decimal firstMonthLiability = form499R1B.Part1and2.FirstMonthLiability;
                        decimal secondMonthLiability = form499R1B.Part1and2.SecondMonthLiability;
                        decimal thirdMonthLiability = form499R1B.Part1and2.ThirdMonthLiability;

                        var part1And2 = GetNewHc499R1BPart1And2(updateHaciendaModel, companyId);
                        form499R1B.Part1and2 = part1And2;

                        // Without ForceRecalc, the three monthly liabilities keep their stored
                        // values and only the other Part 1-2 fields take the new figures. For
                        // example, a stored first month of 100 stays 100 even if payroll now gives
                        // 120.
                        if (!updateHaciendaModel.Part1and2.ForceRecalc)
                        {
                            form499R1B.Part1and2.FirstMonthLiability = firstMonthLiability;
                            form499R1B.Part1and2.SecondMonthLiability = secondMonthLiability;
                            form499R1B.Part1and2.ThirdMonthLiability = thirdMonthLiability;
                        }
                        form499R1B.CompanyInformation = this.Map<Hacienda499R1BCompanyInfo>(updateHaciendaModel.CompanyInformation);
                    }
                }

                model = this.Map<Hacienda499R1BViewModel>(form499R1B);

                return Response.AsJson(model);
            };

            // Saves a form. A new one is calculated from payroll; an existing one is stored with
            // the client's values.
            Post["/"] = _ =>
            {
                var model = this.Bind<Hacienda499R1BModel>();

                var form499R1B = this.Map<Hacienda499R1B>(model);
                var isQuarterLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery
                {
                    CompanyId = model.CompanyId,
                    Quarter = model.Quarter
                });
                // The lock check runs before the record is examined, so a locked quarter rejects
                // both new and existing forms.
                if (isQuarterLocked)
                    return Response.BadRequestAsJson("Quarter is locked.");

                // A null or "0" Id marks a new record: the client's part values are discarded and
                // both parts are rebuilt from payroll before saving.
                if (form499R1B.Id == null || form499R1B.Id == "0")
                {
                    model.Part1and2.ForceRecalc = true;

                    var Part1and2 = GetNewHc499R1BPart1And2(model, model.CompanyId);
                    var Part3 = GetNewPart3(model, model.CompanyId);
                    form499R1B = new Hacienda499R1B
                    {
                        CompanyId = model.CompanyId,
                        CompanyInformation = this.Map<Hacienda499R1BCompanyInfo>(model.CompanyInformation),
                        Quarter = model.Quarter,
                        Year = model.Year,
                        Part1and2 = Part1and2,
                        Part3 = Part3
                    };

                    Bus.Send(new Hacienda499R1BSaveCommand { Hacienda499R1B = form499R1B });

                    var newViewModel = this.Map<Hacienda499R1BViewModel>(form499R1B);

                    return Response.AsJson(newViewModel);
                }

                // For an existing record all three parts are overwritten from the client model
                // with no recalculation. Id and Quarter come from the mapping of the whole model
                // above.
                form499R1B.CompanyInformation = this.Map<Hacienda499R1BCompanyInfo>(model.CompanyInformation);
                form499R1B.Part1and2 = this.Map<Hacienda499R1BPart1_2>(model.Part1and2);
                form499R1B.Part3 = this.Map<Hacienda499R1BPart3>(model.Part3);
                form499R1B.CompanyId = model.CompanyId;
                // Submitted is copied only on this path; a newly created record never takes
                // model.Submitted.
                form499R1B.Submitted = model.Submitted;
                form499R1B.Year = model.Year;

                Bus.Send(new Hacienda499R1BSaveCommand { Hacienda499R1B = form499R1B });

                var viewModel = this.Map<Hacienda499R1BViewModel>(form499R1B);

                return Response.AsJson(viewModel);
            };

            // Fills the 499R1B PDF template for the form with the given id. The query-string
            // companyId selects the company data and the EIN used in the file name.
            Get["/pdfForm"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                var form499R1BQuery = new Hacienda499R1BQuery { Hacienda499R1BId = (string)Request.Query["id"] };
                var form499R1B = Bus.Query<Hacienda499R1B>(form499R1BQuery);
                bool forceDownload = (bool)Request.Query["forceDownload"];

                // A missing form returns a "no data" message in the language set in the
                // application preferences.
                if (form499R1B == null)
                {
                    var appQry = new ApplicationQuery();
                    var app = Bus.Query<Application>(appQry);
                    return Response.BadRequestAsJson(MessageHelper.NoData(app.SystemSetup.Preferences.LanguageId));
                }

                var pdfData = new Hacienda499R1BPdf { Form499R1B = form499R1B };

                pdfData.Company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                var preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());

                // Preparer stays null when no preparer list comes back, when the form has no
                // PreparerId, or when that id is not in the active list.
                if (preparers != null)
                {
                    pdfData.Preparer = !string.IsNullOrEmpty(pdfData.Form499R1B.CompanyInformation.PreparerId) ?
                        preparers.FirstOrDefault(x => x.Id == pdfData.Form499R1B.CompanyInformation.PreparerId) : null;
                }

                // For example, EIN "66-0000000" and quarter 2 give "499R1B_66-0000000_2.pdf".
                string fileName = $"499R1B_{pdfData.Company.EIN}_{pdfData.Form499R1B.Quarter}.pdf";
                const string templateName = "499_r1b.pdf";
                // The template sits in the same Pdf folder as the blank form.
                // Hacienda499R1BPdfMapping turns the form, company and preparer into the field
                // maps that Generator.Generate writes into it.
                var pdfBytes =
                    Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\" + templateName,
                        Hacienda499R1BPdfMapping.GetMaps(pdfData), true, false).PdfData;

                MemoryStream ms = new MemoryStream(pdfBytes);

                return new FileResponse(() => ms, "application/pdf", fileName, forceDownload);
            };

            // Previews Part 3 without saving. A quarter of 0 is replaced with the quarter before
            // the current date.
            Post["/part3"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var model = this.Bind<Hacienda499R1BModel>();
                model.Quarter = model.Quarter == 0 ? DateExtensions.PreviousQuarter(DateTime.Now) : model.Quarter;

                bool isQuarterLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery { CompanyId = companyId, Quarter = model.Quarter });

                var data = Bus.Query<Hacienda499R1B>(new Hacienda499R1BQuery { CompanyId = companyId, Quarter = model.Quarter });

                // With no stored form or no stored Part 3, the posted model is mapped onto a new
                // or stored record, and Part 3 is computed from payroll even in a locked quarter.
                if (data?.Part3 == null)
                {
                    data = this.Map(model, data ?? new Hacienda499R1B());
                    data.Part3 = GetNewPart3(model, model.CompanyId);
                }
                else if (!isQuarterLocked)
                {
                    // An unlocked quarter recomputes Part 3 when its months are missing or
                    // ForceRecalc is set; otherwise the client's Part 3 values are used as sent.
                    if (data.Part3.Months == null || model.Part3.ForceRecalc)
                    {
                        data.Part3 = GetNewPart3(model, model.CompanyId);
                    }
                    else
                    {
                        data.Part3 = this.Map<Hacienda499R1BPart3>(model.Part3);
                    }
                }

                // When the quarter is locked and Part 3 exists, the stored Part 3 is what gets
                // mapped back into the model and returned.
                model = this.Map(data, model);
                return Response.AsJson(this.Map<Hacienda499R1BPart3ViewModel>(model.Part3));
            };

            // Saves the client's Part 3 (and the rest of the posted model) onto the stored form.
            Put["/part3"] = _ =>
            {
                var model = this.Bind<Hacienda499R1BModel>();
                var isQuarterLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery
                {
                    CompanyId = model.CompanyId,
                    Quarter = model.Quarter
                });
                if (isQuarterLocked)
                    return Response.BadRequestAsJson("Quarter is locked.");

                // An Id of "0" builds the record from the posted body; any other Id loads the
                // stored record by id.
                var data = model.Id == "0" ? this.Map<Hacienda499R1B>(model) : Bus.Query<Hacienda499R1B>(new Hacienda499R1BQuery { Hacienda499R1BId = model.Id });
                // A record that has no Part 3 is rejected rather than saved.
                if (data.Part3 == null)
                    return Response.BadRequestAsJson("Hacienda499R1BPart3 not found.");
                // The posted model overwrites the record before saving. The response echoes the
                // posted model, not the saved record.
                data = this.Map(model, data);

                Bus.Send(new Hacienda499R1BSaveCommand { Hacienda499R1B = data });

                return Response.AsJson(model);
            };
        }

        /// <summary>
        /// Builds one report row per employee from two query-string date ranges. Irma payrolls are
        /// used only when isLine2Checked is set, and Maria payrolls only when both Maria dates
        /// parse. Irma wages are capped at 6000, and Maria wages are capped so that Maria plus Irma
        /// stays at or below 6000 for employees who have both.
        /// </summary>
        List<Hacienda499R1BRetentionBenefitReportModel> RetentionBenefitMergeIrmaMariaDataByEmployee(string companyId, bool isLine2Checked, bool isPerLocation)
        {
            // isPerLocation filters against this list of municipality names, and the filter
            // applies only to Irma rows; employees who appear only in Maria payrolls are added
            // regardless of location.
            var municipalities = new List<string>()
            { "Canóvanas", "Cataño", "Culebra", "Dorado", "Fajardo", "Loíza", "Luquillo", "Toa Baja", "Vega Baja", "Vieques"};

            List<Hacienda499R1BRetentionBenefitReportModel> retentionbenefitRepor = new List<Hacienda499R1BRetentionBenefitReportModel>();

            #region INCLUDE IRMA WORKER PAYROLL
            // The Irma dates are read with DateTime.Parse, so a missing or malformed date throws
            // here; the Maria dates below use TryParse and simply skip that section.
            if (isLine2Checked)
            {
                #region IRMA DATE FROM TO

                var irmaDateFrom = DateTime.Parse((string)Request.Query["irmaDateFrom"]);
                var irmaDateTo = DateTime.Parse((string)Request.Query["irmaDateTo"]);
                #endregion

                // Sorting by EmployeeId puts each employee's payrolls next to each other, which
                // the grouping below depends on.
                var irmaPayrolls = GetPayrollsByFromAndToDate(companyId, irmaDateFrom, irmaDateTo)?.OrderBy(s => s.EmployeeId);

                if (irmaPayrolls != null)
                {
                    var irmaData = new List<Hacienda499R1BRetentionBenefitReportModel>();
                    // testEmployeeId holds the previous payroll's employee, so a payroll for the
                    // same employee adds to the last row instead of starting a new one.
                    string testEmployeeId = "";

                    foreach (var irmaPayroll in irmaPayrolls)
                    {
                        if (irmaPayroll.EmployeeId.Equals(testEmployeeId))
                        {
                            var irma = irmaData.Last();
                            irma.IrmaWages = irma.IrmaWages + irmaPayroll.Taxable.Wages;

                            // This is a running cap: for example, 4000 plus a 2500 payroll gives
                            // 6500, which becomes 6000. A single first payroll above 6000 is
                            // capped later, in the final pass.
                            irma.IrmaWages = irma.IrmaWages > 6000 ? 6000 : irma.IrmaWages;
                            testEmployeeId = irmaPayroll.EmployeeId;
                        }
                        else
                        {
                            // One employee query runs per distinct employee, and the name, SSN and
                            // location fields are copied onto the row.
                            var employee = GetEmployee(irmaPayroll.EmployeeId);

                            irmaData.Add(new Hacienda499R1BRetentionBenefitReportModel()
                            {
                                EmployeeId = irmaPayroll.EmployeeId,
                                Employee = employee,
                                SSN = employee.SSN,
                                FirstName = employee.FirstName,
                                LastName = employee.LastName,
                                SecondLastName = employee.SecondLastName,
                                MiddleName = employee.MiddleName,
                                Location = employee.Location,
                                MariaWages = 0.00m,
                                IrmaWages = irmaPayroll.Taxable.Wages
                            });
                            testEmployeeId = irmaPayroll.EmployeeId;
                        }
                    }

                    // Each Irma row is kept unless isPerLocation is set and its location is null
                    // or not in the list.
                    foreach (var worker in irmaData)
                    {
                        if (isPerLocation)
                        {
                            if (worker.Location != null && worker.Location.In(municipalities))
                            {
                                retentionbenefitRepor.Add(worker);
                            }
                        }
                        else
                        {
                            retentionbenefitRepor.Add(worker);
                        }
                    }
                }
            }
            #endregion

            #region INCLUDE MARIA WORKER PAYROLL

            #region MARIA DATE FROM TO
            
            if (DateTime.TryParse((string)Request.Query["mariaDateFrom"].ToString(), out DateTime mariaFrom)
                && DateTime.TryParse((string)Request.Query["mariaDateTo"].ToString(), out DateTime mariaTo))
            {
                #region CONFIGURATION
                // Maria payrolls are also sorted by employee, although the matching below searches
                // by id and does not rely on the order.
                var mariaPayrolls = GetPayrollsByFromAndToDate(companyId, mariaFrom, mariaTo)?.OrderBy(s => s.EmployeeId);
                #endregion

                if (mariaPayrolls != null)
                {
                    var localData = new List<Hacienda499R1BRetentionBenefitReportModel>();
                    foreach (var mariaPayroll in mariaPayrolls)
                    {
                        // An employee who already has an Irma row gets the Maria wages added and
                        // recapped after every payroll. For example, with Irma 4000, a 1500
                        // payroll gives 1500 (total 5500); a further 1000 gives 2500, total 6500,
                        // so the value is cut to 2000.
                        if (retentionbenefitRepor.FirstOrDefault(e => e.EmployeeId == mariaPayroll.EmployeeId) != null)
                        {
                            var retention = retentionbenefitRepor.First(e => e.EmployeeId == mariaPayroll.EmployeeId);
                            retention.MariaWages = retention.MariaWages + mariaPayroll.Taxable.Wages;
                            retention.MariaWages = CalculateMariaWage(retention.MariaWages, retention.IrmaWages);
                        }
                        else if (localData.Count > 0 && localData.FirstOrDefault(e => e.EmployeeId == mariaPayroll.EmployeeId) != null)
                        {
                            var retention = localData.First(e => e.EmployeeId == mariaPayroll.EmployeeId);
                            retention.MariaWages = retention.MariaWages + mariaPayroll.Taxable.Wages;
                        }
                        else
                        {
                            var employee = GetEmployee(mariaPayroll.EmployeeId);

                            localData.Add(new Hacienda499R1BRetentionBenefitReportModel()
                            {
                                EmployeeId = mariaPayroll.EmployeeId,
                                Employee = employee,
                                SSN = employee.SSN,
                                FirstName = employee.FirstName,
                                LastName = employee.LastName,
                                SecondLastName = employee.SecondLastName,
                                MiddleName = employee.MiddleName,
                                Location = employee.Location,
                                MariaWages = mariaPayroll.Taxable.Wages,
                                IrmaWages = 0.00m
                            });
                        }
                    }
                    // Each Maria-only total is capped at 6000 once, then appended after the Irma
                    // rows.
                    if (localData.Count > 0)
                    {
                        foreach (var retention in localData)
                        {
                            retention.MariaWages = CheckMariaTotalWages(retention.MariaWages);
                            retentionbenefitRepor.Add(retention);
                        }
                    }
                }
            }
            #endregion

            #endregion

            // The final pass caps Irma wages at 6000 and rounds them to two decimals through
            // string formatting, so 1234.567 becomes 1234.57.
            if (retentionbenefitRepor.Count > 0)
            {
                foreach (var retention in retentionbenefitRepor)
                {
                    retention.IrmaWages = retention.IrmaWages > 6000 ? decimal.Parse($"{6000.ToString("0.00")}") : decimal.Parse(retention.IrmaWages.ToString("0.00"));
                }
            }
            return retentionbenefitRepor;
        }

        /// <summary>
        /// Returns the Maria wages limited so that Maria plus Irma does not exceed 6000. With Irma
        /// 4000 and Maria 3000 the result is 2000. With Irma 6000 or more the result is 0. When the
        /// total is 6000 or less, Maria is only rounded to two decimals.
        /// </summary>
        private decimal CalculateMariaWage(decimal mariaWages, decimal irmaWages)
        {
            if (mariaWages + irmaWages > 6000)
            {
                if (irmaWages >= 6000)
                {
                    return 0.00m;
                }
                else if (mariaWages >= 6000)
                {
                    // When Irma is 0 this branch gives 6000, so Maria 7000 with Irma 0 returns
                    // 6000.
                    var calculateMariaWage = irmaWages > 0 ? 6000.00m - irmaWages : 6000.00m;
                    return decimal.Parse(calculateMariaWage.ToString("0.00"));
                }
                else
                {
                    var calculateMariaWage = 6000.00m - irmaWages;
                    return decimal.Parse(calculateMariaWage.ToString("0.00"));
                }
            }
            else
            {
                return decimal.Parse(mariaWages.ToString("0.00"));
            }
        }

        /// <summary>
        /// Caps a Maria-only total at 6000 and rounds it to two decimals. For example, 6200 becomes
        /// 6000 and 5999.999 formats to "6000.00", which is 6000.
        /// </summary>
        private decimal CheckMariaTotalWages(decimal wage)
        {
            if (wage > 6000)
            {
                return decimal.Parse(6000.00m.ToString("0.00"));
            }
            else
            {
                return decimal.Parse(wage.ToString("0.00"));
            }
        }

        /// <summary>
        /// Writes the filtered, ordered rows as pipe-delimited ASCII lines. It saves a copy under
        /// the forms backup path and returns the same bytes as a download.
        /// </summary>
        FileResponse RetentionBenefitFile(List<string> employeesSsn, string companyName, List<Hacienda499R1BRetentionBenefitReportModel> retentionbenefitRepor)
        {
            RemoveEmployees(employeesSsn, retentionbenefitRepor);

            string orderBy = !string.IsNullOrEmpty((string)Request.Query["orderBy"]) ? (string)Request.Query["orderBy"] : "LastName";

            var model = RetentionBenefitOrderBy(orderBy, retentionbenefitRepor);

            // The backup name adds the cleaned company name and a timestamp that uses the 12-hour
            // hh with no AM/PM marker.
            string destinationNewPath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), $"RETENTION_BENEFIT_{PathHelper.CleanCompanyName(companyName)}_{DateTime.Now:MMddyyyy-hhmmss}.txt");

            var format = new List<string>();

            foreach (var worker in model)
            {
                // Each line is the SSN without dashes, the name parts joined by single spaces with
                // empty middle, last or second-last names skipped, then the Maria and Irma wages.
                // For example: "123456789|A B|2000.00|4000.00".
                string lineTxt = $"{worker.SSN.Replace("-", "")}" +
                        $"|{worker.FirstName.Trim()}" +
                        $"{(string.IsNullOrEmpty(worker.MiddleName) ? "" : $" {worker.MiddleName.Trim()}")}" +
                        $"{(string.IsNullOrEmpty(worker.LastName) ? "" : $" {worker.LastName.Trim()}")}" +
                        $"{(string.IsNullOrEmpty(worker.SecondLastName) ? "" : $" {worker.SecondLastName.Trim()}")}" +
                        $"|{worker.MariaWages}" +
                        $"|{worker.IrmaWages}";
                format.Add(lineTxt);
            }

            // ASCII encoding turns any non-ASCII character, such as an accented letter in a name,
            // into '?'. Every line, including the last, ends with Environment.NewLine.
            var bytes = format.SelectMany(s => Encoding.ASCII.GetBytes($"{s}{Environment.NewLine}")).ToArray();

            // File.WriteAllBytes replaces any file that already exists at this path.
            File.WriteAllBytes(destinationNewPath, bytes);

            MemoryStream ms = new MemoryStream(bytes) { Position = 0 };

            return new FileResponse(() => ms, MimeTypes.GetMimeType("RETENTION_BENEFIT.txt"), "RETENTION_BENEFIT.txt", true);
        }

        /// <summary>
        /// Removes, in place, the first row whose SSN exactly equals each listed value; a row is
        /// removed once for each time its SSN appears in the list.
        /// </summary>
        private static void RemoveEmployees(List<string> employeesSsn, List<Hacienda499R1BRetentionBenefitReportModel> retentionbenefitRepor)
        {
            if (employeesSsn.Count > 0)
            {
                foreach (var ssn in employeesSsn)
                {
                    var worker = retentionbenefitRepor.FirstOrDefault(x => x.SSN == ssn);
                    if (worker != null)
                        retentionbenefitRepor.Remove(worker);
                }
            }
        }

        #region METHODS

        /// <summary>
        /// Computes Part 1-2 from year-to-date payrolls of the application year, from no start date
        /// through the end of the requested quarter, for every employee of the company. When there
        /// are no payrolls it returns an empty Part 1-2 instead of calling the calculator.
        /// </summary>
        private Hacienda499R1BPart1_2 GetNewHc499R1BPart1And2(Hacienda499R1BModel model, string companyId)
        {
            var app = Bus.Query<Application>(new ApplicationQuery());
            // GetQuarterStartEndDates returns the start at index 0 and the end at index 1; only
            // the end is needed here.
            var endDate = DatesUtil.GetQuarterStartEndDates(model.Quarter, app.Year)[1];
            var employeesId = GetEmployees(companyId)
                .Select(a => a.Id)
                .ToList();

            // The Where keeps only payrolls whose employee is in the fetched list, on top of the
            // query's own employee filter.
            var payrolls = GetPayrolls(companyId, employeesId, app.Year, null, endDate)
                .Where(p => p.EmployeeId.In(employeesId))
                .ToList();

            if (!payrolls.Any())
            {
                return new Hacienda499R1BPart1_2();
            }

            return CalculateHacienda499R1B.ReturnPart1And2(payrolls, app, model);
        }

        /// <summary>
        /// Builds Part 3 as a grid of daily withholding for each month of the quarter, then rounds
        /// each day and totals the months and the quarter.
        /// </summary>
        private Hacienda499R1BPart3 GetNewPart3(Hacienda499R1BModel model, string companyId)
        {
            var app = Bus.Query<Application>(new ApplicationQuery());
            var quarterDates = DatesUtil.GetQuarterStartEndDates(model.Quarter, app.Year);
            var pStartDate = quarterDates[0];
            var pEndDate = quarterDates[1];
            var part3 = Hacienda499R1BPart3.Initialize(pStartDate);

            var employeesId = GetEmployees(companyId)
                .Select(a => a.Id)
                .ToList();

            var payrolls = GetPayrolls(companyId, employeesId, app.Year, pStartDate, pEndDate)
                .Where(p => p.EmployeeId.In(employeesId));

            foreach (var payroll in payrolls)
            {
                // Month index is the pay month minus the quarter's first month, and day index is
                // the day minus one. For example, in a quarter that starts in April, a 15 May
                // payroll adds to Months[1].Amounts[14].
                part3.Months[payroll.PayDate.Month - pStartDate.Month].Amounts[payroll.PayDate.Day - 1] +=
                    payroll.Deductions.Withholding;
            }

            // For each month:
            // 1. Round each amount
            // 2. Sum amounts to compute month's total
            // 3. Add month's total to the quarter total
            foreach (MonthData month in part3.Months)
            {
                int index = 0;
                foreach (decimal value in month.Amounts)
                {
                    // Each daily amount is rounded with RoundAway to NumberRoundDecimals before
                    // totals are taken, so the totals match the sum of the rounded amounts.
                    month.Amounts[index] = value.RoundAway(app.SystemSetup.NumberRoundDecimals);
                    index++;
                }

                month.Total = month.Amounts.Sum(a => a);
                // MonthTotal adds up the month totals, building the quarter total.
                part3.MonthTotal += month.Total;
            }

            return part3;
        }

        /// <summary>
        /// Inactive employees are included, so their payrolls still count toward the quarter.
        /// </summary>
        private IEnumerable<Employee> GetEmployees(string companyId)
        {
            var qry = new EmployeesAllFromCompanyIdQuery
            {
                CompanyId = companyId,
                IncludeInactives = true,
            };
            var qryResult = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(qry);
            return qryResult.Employees.ToList();
        }
        /// <summary>
        /// appYear is parsed with int.Parse, which throws on a non-numeric year. A null from means
        /// no lower pay-date bound is passed.
        /// </summary>
        private IEnumerable<Payroll> GetPayrolls(string companyId, List<string> employeesId, string appYear, DateTime? from, DateTime to)
        {
            var qry = new PayrollsByEmployeesIdByPayDateFromToQuery
            {
                CompanyId = companyId,
                EmployeesId = employeesId,
                Year = int.Parse(appYear),
                PayDateFrom = from,
                PayDateTo = to
            };
            var qryResult = Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(qry);

            return qryResult.Payrolls.ToList();
        }
        /// <summary>
        /// Fetches every payroll of the company in the pay-date range, with no employee or year
        /// filter; the retention-benefit merge uses these results.
        /// </summary>
        private IEnumerable<Payroll> GetPayrollsByFromAndToDate(string companyId, DateTime from, DateTime to)
        {
            var qry = new PayrollsByPayDateFromToQuery
            {
                CompanyId = companyId,
                PayDateFrom = from,
                PayDateTo = to
            };
            var qryResult = Bus.Query<PayrollsByPayDateFromToQueryResult>(qry);
            return qryResult.Payrolls.ToList();
        }

        /// <summary>
        /// Called once for each new row during the retention-benefit merge.
        /// </summary>
        private Employee GetEmployee(string employeeId)
        {
            var qry = new EmployeeQuery { EmployeeId = employeeId };
            return Bus.Query<Employee>(qry);
        }

        /// <summary>
        /// Binds the rows as dataset dsRetentionBenefit of data source dsReport and renders
        /// Hacienda499R1BRetentionBenefitReport.rdl to PDF bytes with the given parameters.
        /// </summary>
        private byte[] GetRetentionReport(IEnumerable<Hacienda499R1BRetentionBenefitReportModel> model, Dictionary<string, string> parameters)
        {
            var rs = new List<ReportSource>
            {
                new ReportSource
                {
                    Name = "dsRetentionBenefit",
                    Value = model,
                    DataMember = "dsRetentionBenefit",
                    DataSourceId = "dsReport"
                }
            };

            var rb = new ReportBuilder();

            rb.ReportDisplayName = "dsRetentionBenefit";
            return rb.SetRdlReportToBytes(parameters, rs, "Hacienda499R1BRetentionBenefitReport.rdl", "Pdf");
        }

        /// <summary>
        /// Filters, orders, removes excluded SSNs, then pages the result. The response's Extra
        /// carries the count of all remaining rows, not only the current page.
        /// </summary>
        private SuccessResponse<Hacienda499R1BRetentionBenefitReportModel, int> GetRetentionBenefit(PagingModel pg,
            List<Hacienda499R1BRetentionBenefitReportModel> retentionBenefitReport, List<string> employeesSsn)
        {
            List<Hacienda499R1BRetentionBenefitReportModel> retention = new List<Hacienda499R1BRetentionBenefitReportModel>();

            if (!string.IsNullOrEmpty(pg.query))
            {
                // First and last names are matched against the uppercased query, the SSN against
                // the query as typed, and the location case-insensitively.
                retentionBenefitReport = retentionBenefitReport.Where(r => r.FirstName.Contains(pg.query.ToUpper()) ||
                            (r.LastName != null && r.LastName.Contains(pg.query.ToUpper())) ||
                            (r.SSN.Contains(pg.query)) ||
                            (r.Location != null && r.Location.ToUpper().Contains(pg.query.ToUpper()))).ToList();
            }

            var orderBy = RetentionBenefitOrderBy(pg.orderBy, retentionBenefitReport);

            RemoveEmployees(employeesSsn, orderBy);

            // The count is taken after removal, so excluded employees are not counted.
            var itemCount = orderBy.Count;


            // Page numbers start at 1, so page 3 with size 10 skips 20 rows and takes 10. A page
            // below 1 returns an empty collection with the full count.
            if (pg.currentPage >= 1)
            {
                retention = orderBy.Skip((pg.currentPage - 1) * pg.pageSize).Take(pg.pageSize).ToList();
            }

            return new SuccessResponse<Hacienda499R1BRetentionBenefitReportModel, int>
            {
                Exist = true,
                Collection = this.Map<IList<Hacienda499R1BRetentionBenefitReportModel>>(retention),
                Extra = itemCount,
                PageSize = pg.pageSize,
                Status = pg.status
            };
        }

        /// <summary>
        /// Sorts by SSN, LastName or Location; any other value, including FirstName or null, sorts
        /// by FirstName. A new list is returned and the input is left unchanged.
        /// </summary>
        private static List<Hacienda499R1BRetentionBenefitReportModel> RetentionBenefitOrderBy(string orderBy, List<Hacienda499R1BRetentionBenefitReportModel> retentionBenefitReport)
        {
            List<Hacienda499R1BRetentionBenefitReportModel> model;
            switch (orderBy)
            {
                case "SSN":
                    model = retentionBenefitReport.OrderBy(x => x.SSN).ToList();
                    break;
                case "LastName":
                    model = retentionBenefitReport.OrderBy(x => x.LastName).ToList();
                    break;
                case "Location":
                    model = retentionBenefitReport.OrderBy(x => x.Location).ToList();
                    break;
                default:
                    model = retentionBenefitReport.OrderBy(x => x.FirstName).ToList();
                    break;
            }

            return model;
        }

        /// <summary>
        /// Reports a difference only when the company has stored treasury quarterly information and
        /// a non-null CompanyTypeId or TypeOfDepositorId on the company differs from the quarter's
        /// value. A null value on the company side never counts as different.
        /// </summary>
        public bool HasDifferentCompanyInformation(Company defaultCompany, Hacienda499R1BCompanyInfoModel quarterCompany)
        {
            if (defaultCompany.QuarterlyInformation == null || defaultCompany.QuarterlyInformation.PRTreasuryDepartment == null)
                return false;

            var quarterTreasury = defaultCompany.QuarterlyInformation.PRTreasuryDepartment;
            var quarterCompanyInfo = quarterCompany.PRTreasuryDepartmentQuarterlyInfo;
            if (quarterTreasury.CompanyTypeId != null && quarterTreasury.CompanyTypeId != quarterCompanyInfo.CompanyTypeId)
                return true;

            if (quarterTreasury.TypeOfDepositorId != null && quarterTreasury.TypeOfDepositorId != quarterCompanyInfo.TypeOfDepositorId)
                return true;

            return false;
        }

        /// <summary>
        /// Compares each address field only when both sides have a value, after trimming and
        /// case-sensitively. For example, "Main St " and "Main St" match, while "MAIN ST" and "Main
        /// St" do not.
        /// </summary>
        public bool HasAddressChange(Company defaultCompany, Hacienda499R1BCompanyInfoModel companyModel)
        {
            var companyAddress = defaultCompany.PostalAddress;
            var modelAddress = companyModel.PostalAddress;

            if (companyAddress.Street != null && modelAddress.Street != null && companyAddress.Street.Trim() != modelAddress.Street.Trim())
                return true;

            if (companyAddress.Urbanization != null && modelAddress.Urbanization != null && companyAddress.Urbanization.Trim() != modelAddress.Urbanization.Trim())
                return true;

            if (companyAddress.City != null && modelAddress.City != null && companyAddress.City.Trim() != modelAddress.City.Trim())
                return true;

            if (companyAddress.State != null && modelAddress.State != null && companyAddress.State.Trim() != modelAddress.State.Trim())
                return true;

            if (companyAddress.Zip != null && modelAddress.Zip != null && companyAddress.Zip.Trim() != modelAddress.Zip.Trim())
                return true;

            var companyCountry = companyAddress.Country ?? string.Empty;
            // A foreign address compares Country, treating a missing country on either side as
            // empty.
            if (modelAddress.IsForeign && companyCountry.Trim() != (modelAddress.Country ?? string.Empty).Trim())
                return true;

            return false;
        }
        #endregion
    }
}
