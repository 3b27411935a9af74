/*
 * Serves the HTTP endpoints for one company's quarterly form record, keyed by company and quarter.
 * The endpoints load the stored record, or build one, and return it as JSON. Parts 1–2 and Part 3
 * are recalculated from payroll withholding through the Bus, and a PDF template is filled from the
 * stored data. Some routes only preview results and never send a save command. The routes that do
 * save (POST "/" and PUT "/part3") refuse to run while the quarter is locked. The preview routes
 * for parts 1–2 and Part 3 check the lock only to decide whether an existing record may be changed
 * in the returned result.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay16.Models;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using RalmeVia.Module.PRPay17.Models;
using simplyCQRS;
using RalmeVia.Module.PRPay17.PdfMappings;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using PdfEngine;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    /// <summary>
    /// Every route is registered in the constructor under the base path from RoutesConfig. All
    /// reads and writes go through Bus queries and commands, not a direct store.
    /// </summary>
    public class Hacienda499R1BModule : NancyModule
    {
        public Hacienda499R1BModule() : base(RoutesConfig.Instance.ApiHacienda499R1B)
        {
            // Returns the stored record for companyId and the quarter. When none exists, it
            // returns an unsaved default instead; nothing is persisted by this route.
            Get["/q/{quarter}"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
				var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                // The company lookup comes first because the company's name, EIN and address are
                // needed later in the response.
                if (company == null)
                    return Response.BadRequestAsJson("Company not found.");

                Hacienda499R1B hacienda499R1B;
                var query = new Hacienda499R1BQuery { CompanyId = companyId, Quarter = _.quarter };
                hacienda499R1B = Bus.Query<Hacienda499R1B>(query);
                var preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());

                // The default record has Part1and2 initialised but Part3 left unset. Its year
                // comes from the application setting, not from the current date.
                if (hacienda499R1B == null)
                {
                    hacienda499R1B = new Hacienda499R1B()
                    {
                        Quarter = _.quarter,
                    };
                    hacienda499R1B.Part1and2 = new Hacienda499R1BPart1_2();
                    var application = Bus.Query<Application>(new ApplicationQuery());
                    hacienda499R1B.Year = Convert.ToInt32(application.Year);
                    hacienda499R1B.CompanyInformation = this.Map<Company, Hacienda499R1BCompanyInfo>(company);
                    // Keeps any PreparerId the mapping produced. Otherwise it takes the first
                    // preparer flagged as default and not inactive; FirstOrDefault leaves it null
                    // when no such preparer exists.
                    hacienda499R1B.CompanyInformation.PreparerId = hacienda499R1B.CompanyInformation.PreparerId
                        ?? preparers.Where(x => x.IsDefaultPreparer && !x.IsInactive).Select(a => a.Id).FirstOrDefault();
                    // When SystemSetup is null, PrintDateOnForms falls back to false instead of
                    // throwing.
                    hacienda499R1B.CompanyInformation.PrintDateOnForms = application.SystemSetup != null && application.SystemSetup.PrintDateOnForms;
                }

                // Name and EIN are always overwritten from the current company record, so the
                // response shows current values even for a stored quarter.
                var model = this.Map<Hacienda499R1B, Hacienda499R1BModel>(hacienda499R1B);
                model.CompanyInformation.CompanyName = company.Name;
                model.CompanyInformation.EIN = company.EIN;
                model.CompanyInformation.Preparers = preparers;
                model.CompanyInformation.AddressChange = HasAddressChange(company, model.CompanyInformation);
                // An address change alone is enough to set the different-information flag.
                model.CompanyInformation.HasDifferentCompanyInformation = HasDifferentCompanyInformation(company, model.CompanyInformation) || model.CompanyInformation.AddressChange;

                return Response.AsJson(model);
            };

            // Streams the blank template from the Pdf folder beside the assembly. The file is read
            // only when the response invokes the stream factory.
            Get["/pdf"] = _ =>
            {
                bool forceDownload = (bool)Request.Query["forceDownload"];
                return new FileResponse(() => new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\499_r1b.pdf")), "application/pdf", "499_r1b_blank.pdf", forceDownload);
            };
            

            // Recalculates parts 1 and 2 and returns the result without saving it. The stored
            // record is looked up by the body's CompanyId, while the lock check and the payroll
            // queries use the companyId query parameter.
            Post["/part1and2"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];

                var model = this.Bind<Hacienda499R1BModel>();
                var hacienda499R1B = Bus.Query<Hacienda499R1B>(new Hacienda499R1BQuery { CompanyId = model.CompanyId, Quarter = model.Quarter });
                var quarterLockedStatus = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery { CompanyId = companyId, Quarter = model.Quarter });

                if (hacienda499R1B == null)
                {
                    // ForceRecalc is set on the model before it is passed to the calculation, so a
                    // brand-new record is always fully computed.
                    model.Part1and2.ForceRecalc = true;
                    var hc499R1BPart1And2 = GetNewHc499R1BPart1And2(model, companyId);
                    var part3 = GetNewPart3(model, companyId);
                    hacienda499R1B = new Hacienda499R1B
                    {
                        CompanyId = model.CompanyId,
                        Quarter = model.Quarter,
                        Year = model.Year,
                        CompanyInformation = this.Map<Hacienda499R1BCompanyInfo>(model.CompanyInformation),
                        Part1and2 = hc499R1BPart1And2,
                        Part3 = part3
                    };
                    // A Language left at the enum default is replaced by Spanish.
                    hacienda499R1B.Part1and2.Language = hacienda499R1B.Part1and2.Language == default(Language) ? Language.Spanish : hacienda499R1B.Part1and2.Language;
                    
                }

                else if (!quarterLockedStatus)
                {
                    // These eight amounts are captured before the recalculation replaces
                    // Part1and2, so they can be put back afterwards.
                    decimal creditForExcessIncomeTaxWithheldInPreviousQuarters = hacienda499R1B.Part1and2.CreditForExcessIncomeTaxWithheldInPreviousQuarters;
                    decimal totalDepositForTheQuarter = hacienda499R1B.Part1and2.TotalDepositForTheQuarter;
                    decimal firstMonthLiability = hacienda499R1B.Part1and2.FirstMonthLiability;
                    decimal secondMonthLiability = hacienda499R1B.Part1and2.SecondMonthLiability;
                    decimal thirdMonthLiability = hacienda499R1B.Part1and2.ThirdMonthLiability;
                    decimal firstMonthTaxPaid = hacienda499R1B.Part1and2.FirstMonthTaxPaid;
                    decimal secondMonthTaxPaid = hacienda499R1B.Part1and2.SecondMonthTaxPaid;
                    decimal thirdMonthTaxPaid = hacienda499R1B.Part1and2.ThirdMonthTaxPaid;

                    var hc499R1BPart1And2 = GetNewHc499R1BPart1And2(model, companyId);
                    hacienda499R1B.Part1and2 = hc499R1BPart1And2;
                    // Unless ForceRecalc is set, the captured amounts win over the recalculated
                    // ones. For example, a stored FirstMonthLiability of 500 stays 500 even if the
                    // recalculation gives 480. Every other field keeps its recalculated value.
                    if (!model.Part1and2.ForceRecalc)
                    {
                        hacienda499R1B.Part1and2.CreditForExcessIncomeTaxWithheldInPreviousQuarters = creditForExcessIncomeTaxWithheldInPreviousQuarters;
                        hacienda499R1B.Part1and2.TotalDepositForTheQuarter = totalDepositForTheQuarter;
                        hacienda499R1B.Part1and2.FirstMonthLiability = firstMonthLiability;
                        hacienda499R1B.Part1and2.SecondMonthLiability = secondMonthLiability;
                        hacienda499R1B.Part1and2.ThirdMonthLiability = thirdMonthLiability;
                        hacienda499R1B.Part1and2.FirstMonthTaxPaid = firstMonthTaxPaid;
                        hacienda499R1B.Part1and2.SecondMonthTaxPaid = secondMonthTaxPaid;
                        hacienda499R1B.Part1and2.ThirdMonthTaxPaid = thirdMonthTaxPaid;
                    }
                    // Company information from the request replaces the stored one in the returned
                    // result.
                    hacienda499R1B.CompanyInformation = this.Map<Hacienda499R1BCompanyInfo>(model.CompanyInformation);
                }
                
                return Response.AsJson(this.Map<Hacienda499R1BViewModel>(hacienda499R1B));
            };

            // Saves the posted form. A locked quarter is rejected before anything is mapped onto a
            // save command.
            Post["/"] = _ =>
            {
                var model = this.Bind<Hacienda499R1BModel>();

                var hacienda499R1B = this.Map<Hacienda499R1B>(model);
                var quarterLockedStatus = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery { CompanyId = model.CompanyId, Quarter = model.Quarter });
                if (quarterLockedStatus)
                {
                    return Response.BadRequestAsJson("Quarter is locked.");
                }

                // A null or "0" Id marks a new record. The posted parts 1–2 and Part 3 are ignored
                // and both are recomputed from payroll before saving. Submitted is not copied in
                // this branch.
                if (hacienda499R1B.Id == null || hacienda499R1B.Id == "0")
                {
                    model.Part1and2.ForceRecalc = true;
                    var hc499R1BPart1And2 = GetNewHc499R1BPart1And2(model, model.CompanyId);
                    var part3 = GetNewPart3(model, model.CompanyId);
                    hacienda499R1B = new Hacienda499R1B
                    {
                        CompanyId = model.CompanyId,
                        CompanyInformation = this.Map<Hacienda499R1BCompanyInfo>(model.CompanyInformation),
                        Quarter = model.Quarter,
                        Year = model.Year,
                        Part1and2 = hc499R1BPart1And2,
                        Part3 = part3
                    };

                    Bus.Send(new Hacienda499R1BSaveCommand { Hacienda499R1B = hacienda499R1B });

                    return Response.AsJson(this.Map<Hacienda499R1BViewModel>(hacienda499R1B));
                }

                // An existing record is saved exactly as posted: every part is mapped from the
                // request and nothing is recalculated.
                hacienda499R1B.CompanyInformation = this.Map<Hacienda499R1BCompanyInfo>(model.CompanyInformation);
                hacienda499R1B.Part1and2 = this.Map<Hacienda499R1BPart1_2>(model.Part1and2);
                hacienda499R1B.Part3 = this.Map<Hacienda499R1BPart3>(model.Part3);
                hacienda499R1B.CompanyId = model.CompanyId;
                hacienda499R1B.Submitted = model.Submitted;
                hacienda499R1B.Year = model.Year;

                Bus.Send(new Hacienda499R1BSaveCommand { Hacienda499R1B = hacienda499R1B });

                return Response.AsJson(this.Map<Hacienda499R1BViewModel>(hacienda499R1B));
            };

            // Fills the PDF template for the record given by the id parameter. companyId is used
            // only to fetch the company details printed on the form.
            Get["/pdfForm"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                string hacienda499R1BId = (string)Request.Query["id"];
                bool forceDownload = (bool)Request.Query["forceDownload"];

                var hacienda499R1B = Bus.Query<Hacienda499R1B>(new Hacienda499R1BQuery { Hacienda499R1BId = hacienda499R1BId });
                if (hacienda499R1B == null)
                {
                    var application = Bus.Query<Application>(new ApplicationQuery());
                    // The no-data message is chosen by the configured preference language.
                    return Response.BadRequestAsJson(MessageHelper.NoData(application.SystemSetup.Preferences.LanguageId));
                }

                var pdf = new Hacienda499R1BPdf
                {
                    Form499R1B = hacienda499R1B,
                    Company = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId})
                };

                var preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());
                // Preparer is set only when the active list was returned and the form names a
                // preparer. It stays null when that Id does not match any active preparer.
                if (preparers != null)
                    pdf.Preparer =
                        !string.IsNullOrEmpty(pdf.Form499R1B.CompanyInformation.PreparerId)
                            ? preparers.FirstOrDefault(x => x.Id == pdf.Form499R1B.CompanyInformation.PreparerId)
                            : null;

                // The name combines the company EIN and the quarter number; for quarter 2 it ends
                // in "_2.pdf".
                string fileName = $"499R1B_{pdf.Company.EIN}_{pdf.Form499R1B.Quarter}.pdf";
                var filePath = Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\499_r1b.pdf";
                // The PDF is generated in full before the response is built, and the factory hands
                // back this same stream.
                var stream = new MemoryStream(Generator.Generate(filePath, Hacienda499R1BPdfMapping.GetMaps(pdf), true, false).PdfData);

                return new FileResponse(() => stream, "application/pdf", fileName, forceDownload);
            };

            // Returns a Part 3 preview without saving it. A quarter of 0 is replaced by the
            // quarter before the current date.
            Post["/part3"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                var model = this.Bind<Hacienda499R1BModel>();
                model.Quarter = model.Quarter == 0 ? DateExtensions.PreviousQuarter(DateTime.Now) : model.Quarter;
                var quarterLockedStatus = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery { CompanyId = companyId, Quarter = model.Quarter });
                var hacienda499R1B = Bus.Query<Hacienda499R1B>(new Hacienda499R1BQuery { CompanyId = companyId, Quarter = model.Quarter });

                // With no record, or a record without Part3, the request is mapped onto a new or
                // the existing record and Part3 is computed. This happens even when the quarter is
                // locked.
                if (hacienda499R1B?.Part3 == null)
                {
                    hacienda499R1B = this.Map(model, hacienda499R1B ?? new Hacienda499R1B());
                    hacienda499R1B.Part3 = GetNewPart3(model, model.CompanyId);
                }
                else if (!quarterLockedStatus)
                {
                    // Part3 is recomputed when it has no months or when the client forces it.
                    // Otherwise the posted Part3 is taken as-is. For a locked quarter, the stored
                    // Part3 is kept.
                    if (hacienda499R1B.Part3.Months == null || model.Part3.ForceRecalc)
                    {
                        hacienda499R1B.Part3 = GetNewPart3(model, model.CompanyId);
                    }
                    else
                    {
                        hacienda499R1B.Part3 = this.Map<Hacienda499R1BPart3>(model.Part3);
                    }
                }

                // The record is mapped back onto the model so the response reflects whichever
                // Part3 was chosen.
                model = this.Map(hacienda499R1B, model);
                return Response.AsJson(this.Map<Hacienda499R1BPart3ViewModel>(model.Part3));
            };

            // Saves Part 3 edits. An Id of "0" builds the record from the request; any other Id
            // loads the stored record.
            Put["/part3"] = _ =>
            {
                var model = this.Bind<Hacienda499R1BModel>();

                var quarterLockedStatus = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery { CompanyId = model.CompanyId, Quarter = model.Quarter });
                if (quarterLockedStatus)
                {
                    return Response.BadRequestAsJson("Quarter is locked.");
                }

                Hacienda499R1B hacienda499R1B;

                hacienda499R1B = model.Id == "0"
                    ? this.Map<Hacienda499R1B>(model)
                    : Bus.Query<Hacienda499R1B>(new Hacienda499R1BQuery { Hacienda499R1BId = model.Id });

                if (hacienda499R1B.Part3 == null)
                    return Response.BadRequestAsJson("Hacienda499R1BPart3 not found.");

                // Request values overwrite the record before saving, and the response echoes the
                // bound model rather than the saved entity.
                hacienda499R1B = this.Map(model, hacienda499R1B);
               
                Bus.Send(new Hacienda499R1BSaveCommand { Hacienda499R1B = hacienda499R1B });

                return Response.AsJson(model);
            };
        }

        /// <summary>
        /// No start date is passed to the payroll query, only the application year and the
        /// quarter's end date. When there are no payrolls, it returns an empty part instead of
        /// calling the calculation.
        /// </summary>
        private Hacienda499R1BPart1_2 GetNewHc499R1BPart1And2(Hacienda499R1BModel model, string companyId)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());
            // Element 1 of the quarter dates is the end date; element 0 is the start date.
            var endDate = DatesUtil.GetQuarterStartEndDates(model.Quarter, application.Year)[1];
            var employeesId = GetEmployees(companyId).Select(a => a.Id).ToList();
            // The result is filtered again to the company's employee ids before calculation.
            var payrolls = GetPayrolls(companyId, employeesId, application.Year, toDate: endDate).Where(p => p.EmployeeId.In(employeesId)).ToList();
            if (!payrolls.Any())
            {
                return new Hacienda499R1BPart1_2();
            }

            return CalculateHacienda499R1B.ReturnPart1And2(payrolls, application, model);
        }

        /// <summary>
        /// Builds a per-day withholding grid for each month of the quarter, then rounds it and
        /// totals it.
        /// </summary>
        private Hacienda499R1BPart3 GetNewPart3(Hacienda499R1BModel model, string companyId)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());
            var dates = DatesUtil.GetQuarterStartEndDates(model.Quarter, application.Year);

            var startDate = dates[0];
            var endDate = dates[1];
            var part3 = Hacienda499R1BPart3.Initialize(startDate);
            var employeesId = GetEmployees(companyId).Select(a => a.Id).ToList();
            var payrolls = GetPayrolls(companyId, employeesId, application.Year, from: startDate, toDate: endDate).Where(p => p.EmployeeId.In(employeesId)).ToList();

            // Each payroll adds to its month offset from the quarter start and to its zero-based
            // day. For a quarter starting in April, a May 15 payroll with 120.00 withholding adds
            // to Months[1].Amounts[14]. Several payrolls on the same day are summed.
            payrolls.ForEach(p => part3.Months[p.PayDate.Month - startDate.Month].Amounts[p.PayDate.Day - 1] += p.Deductions.Withholding);
            foreach (var part in part3.Months)
            {
                var instance = 0;
                foreach (var amount in part.Amounts)
                {
                    // Rounding is applied to each day's summed total, not to individual payrolls.
                    part.Amounts[instance] = amount.RoundAway(application.SystemSetup.NumberRoundDecimals);
                    instance++;
                }
                
                // The month total is the sum of the rounded days. MonthTotal accumulates across
                // all months of the quarter, starting from whatever Initialize set.
                part.Total = part.Amounts.Sum(a => a);
                part3.MonthTotal += part.Total;
            }

            return part3;
        }


        /// <summary>
        /// Inactive employees are included, so payroll paid to former employees still counts.
        /// </summary>
        IEnumerable<Employee> GetEmployees(string companyId)
        {
            return Bus.Query<EmployeesAllFromCompanyIdQueryResult>(
                new EmployeesAllFromCompanyIdQuery
                {
                    CompanyId = companyId,
                    IncludeInactives = true
                }).Employees.ToList();
        }

        /// <summary>
        /// appYear must parse as an integer; int.Parse throws FormatException otherwise. Null dates
        /// are passed through unchanged to the query.
        /// </summary>
        IEnumerable<Payroll> GetPayrolls(string companyId, List<string> employeesId, string appYear, DateTime? from = null, DateTime? toDate = null)
        {
            var currentYear = int.Parse(appYear);
            return Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(
                new PayrollsByEmployeesIdByPayDateFromToQuery
                {
                    CompanyId = companyId,
                    EmployeesId = employeesId,
                    Year = currentYear,
                    PayDateFrom = from,
                    PayDateTo = toDate
                }).Payrolls.ToList();
        }

        /// <summary>
        /// Only company type and depositor type are compared. A null default value never counts as
        /// a difference, and when the company has no quarterly treasury information the result is
        /// false.
        /// </summary>
        public bool HasDifferentCompanyInformation(Company defaultCompany, Hacienda499R1BCompanyInfoModel quarterCompany)
        {
            if (defaultCompany.QuarterlyInformation != null && defaultCompany.QuarterlyInformation.PRTreasuryDepartment != null)
            {
                var d = defaultCompany.QuarterlyInformation.PRTreasuryDepartment;
                var q = quarterCompany.PRTreasuryDepartmentQuarterlyInfo;

                if (d.CompanyTypeId != null && d.CompanyTypeId != q.CompanyTypeId)
                    return true;

                if (d.TypeOfDepositorId != null && d.TypeOfDepositorId != q.TypeOfDepositorId)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Each field counts only when both sides are non-null and differ after trimming. The
        /// comparison is case-sensitive, so "Main St " equals "Main St" but "main st" does not.
        /// </summary>
        public bool HasAddressChange(Company defaultCompany, Hacienda499R1BCompanyInfoModel companyModel)
        {
            var d = defaultCompany.PostalAddress;
            var q = companyModel.PostalAddress;

            if (d.Street != null && q.Street != null && d.Street.Trim() != q.Street.Trim())
                return true;

            if (d.Urbanization != null && q.Urbanization != null && d.Urbanization.Trim() != q.Urbanization.Trim())
                return true;

            if (d.City != null && q.City != null && d.City.Trim() != q.City.Trim())
                return true;

            if (d.State != null && q.State != null && d.State.Trim() != q.State.Trim())
                return true;

            if (d.Zip != null && q.Zip != null && d.Zip.Trim() != q.Zip.Trim())
                return true;

            var defaultCountry = d.Country ?? string.Empty;

            // Country is compared only for a foreign address, with null treated as empty on both
            // sides.
            if (q.IsForeign && defaultCountry.Trim() != (q.Country ?? string.Empty).Trim())
                return true;

            return false;
        }
    }
}
