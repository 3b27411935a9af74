/*
 * Turns a report request (DataReportModel) into the header objects and row lists that payroll
 * report templates consume. Each row builder follows the same path: GetPayrolls(model) resolves
 * the date range and employee set and fetches payrolls through Bus. GetPayrollReport then joins
 * those payrolls with company and employee records into flat PayrollReport rows, and each public
 * builder totals the rows into its own model type. The exempt salaries builder caps exempt pay at
 * 40000.00 per employee. The deductions builder tracks running wages per employee against maximum
 * wage bases from application settings and gathers one shared text of limit notices.
 * GetPayrollReportName and GetPayrollReportModel pick the template file and the header object for
 * the same request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AutoMapper;
using Nancy;
using Nancy.Extensions;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.Payroll;
using RalmeVia.Module.PRPay22.Models.Reports;
using RalmeVia.Module.PRPay22.Models.Reports.Employee;
using Raven.Client.Linq;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Infrastructure.Reports
{
    /// <summary>
    /// Every member is static and the class keeps no fields, so each call fetches fresh data
    /// through Bus.
    /// </summary>
    class PayrollsModelsMapping
    {
        /// <summary>
        /// Forwards the company, employee ids and pay date range to the payroll query and returns
        /// its Payrolls as they come. The from date may be null and is passed on as is, while to is
        /// required.
        /// </summary>
        private static IEnumerable<Payroll> GetPayrolls(string companyId, List<string> employeesId, DateTime? from, DateTime to)
        {
            var query = Bus.Query<PayrollsByEmployeesIdsByPayDateQueryResult>(new PayrollsByEmployeesIdsByPayDateQuery()
            {
				CompanyId = companyId,
                EmployeesIds = employeesId,
                PayDateFrom = from,
                PayDateTo = to
            });

            return query.Payrolls;
        }

        private static IEnumerable<Payroll> GetPayrolls(DataReportModel model)
        {
            // The dates come back as a nullable pair, start first and end second. The end is read
            // with .Value further down, so a null end date throws InvalidOperationException there.
            var dates = Report.GetFromThruDates(model);
            var from = dates[0];
            var to = dates[1];
            // With the All filter, the set is every company employee, with inactive ones only when
            // IncludeInactives is set. Any other filter narrows the set to the single
            // model.EmployeeId.
            var employeesId = model.ReportEmployeeType == ReportEmployeeFilterType.All
                ? Report.GetEmployees(model.CompanyId, model.IncludeInactives).Select(a => a.Id).ToList()
                : new List<string> {model.EmployeeId };

            // The query result is filtered again in memory to the requested ids. Enumerable.Where
            // is deferred, so this filter runs each time a caller enumerates the sequence.
            var payrolls = GetPayrolls(model.CompanyId, employeesId, from, to.Value).Where(p => p.EmployeeId.In(employeesId));
            if (model.ReportEmployeeType != ReportEmployeeFilterType.All)
            {
                payrolls = payrolls.Where(x => x.EmployeeId.In(model.EmployeeId));
            }
            return payrolls;
        }

        /// <summary>
        /// Deduction and exempt salary selections get their own header model carrying the company
        /// name and pay date. Any other selection gets an annual summary header only when the
        /// period is AnnualSummary, and null otherwise. For example, Payrolls with a non-annual
        /// period or EmployeeList both return null, so callers must handle a null header.
        /// </summary>
        public static object GetPayrollReportModel(DataReportModel model, DateTime payDate)
        {
            switch (model.DataSelectionPayrollType)
            {
                case ReportEmployeeType.DeductionsReports:
                    return new PayrollReportDeductionsModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };
                case ReportEmployeeType.ExemptSalaries:
                    return new PayrollReportExemptSalariesLaw135Model
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };
                default:
                {
                    switch (model.PeriodSelectionId)
                    {
                        case ReportPeriodType.AnnualSummary:
                            return new PayrollReportAnnualSummaryModel()
                            {
                                CompanyName = model.CompanyName,
                                PayDate = payDate
                            };
                        default:
                            return null;
                    }
                }
            }
        }

        /// <summary>
        /// Payrolls is the only selection whose template depends on the period: AnnualSummary picks
        /// the annual template and every other period picks PayrollReport.rdl. Selection types not
        /// listed give an empty name.
        /// </summary>
        public static string GetPayrollReportName(DataReportModel model)
        {
            switch (model.DataSelectionPayrollType)
            {
                case ReportEmployeeType.Payrolls:
                {
                    if (model.PeriodSelectionId == ReportPeriodType.AnnualSummary)
                    {
                        return "PayrollReportAnnualSummary.rdl";
                    }

                    return "PayrollReport.rdl";
                }
                case ReportEmployeeType.DeductionsReports:
                    return "PayrollDeductionLimitationReport.rdl";
                case ReportEmployeeType.ExemptSalaries:
                    return "ExemptSalariesLaw135Report.rdl";
                case ReportEmployeeType.EmployeeList:
                    return "EmployeeListReport.rdl";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Flattens payrolls into PayrollReport rows that carry company, employee and payroll
        /// fields together. With no payrolls it returns an empty list without querying the company.
        /// The result is materialized with ToList, so callers can enumerate it many times without
        /// re-running the join.
        /// </summary>
        private static IEnumerable<PayrollReport> GetPayrollReport(IEnumerable<Payroll> payrolls, string companyId, bool includeInactive)
        {
            if (payrolls.Any())
            {
                var company = Bus.Query<Company>(new CompanyQuery()
                {
                    CompanyId = companyId
                });

                var employeeIds = payrolls.Select(x => x.EmployeeId).ToArray();
                // Only employees that appear in the payrolls are kept. Report.GetEmployees applies
                // includeInactive, so with it false, inactive employees are absent here.
                var employees = Report.GetEmployees(companyId, includeInactive).Where(e => e.Id.In(employeeIds));
                // This is an inner join, so any payroll whose employee was not returned above is
                // dropped, for example a payroll of an inactive employee when includeInactive is
                // false. Rows keep the order of the payrolls. Exempt codes are null for an
                // employee without W2PR data.
                return payrolls.Join(employees,
                        p => p.EmployeeId,
                        e => e.Id,
                        (p, e) => new {p, e})
                    .Where(a => a.p.EmployeeId == a.e.Id)
                    .Select(a => new PayrollReport
                    {
                        Id = a.p.Id,
                        EmployeeId = a.p.EmployeeId,
                        PayDate = a.p.PayDate,
                        IsLocked = a.p.IsLocked,
                        EIN = company.EIN,
                        CompanyName = company.Name,
                        CompanyId = company.Id,
                        SSN = a.e.SSN,
                        EmployeeNo = a.e.EmployeeNo,
                        FirstName = a.e.FirstName,
                        MiddleName = a.e.MiddleName,
                        LastName = a.e.LastName,
                        SecondLastName = a.e.SecondLastName,
                        Phone = a.e.Phone,
                        Email = a.e.Email,
                        ExemptCode = a.e.W2PR?.ExemptCode ,
                        ExemptCodeA = a.e.W2PR?.ExemptCodeA ,
                        ExemptCodeB = a.e.W2PR?.ExemptCodeB ,
                        ReferenceNo = a.p.ReferenceNo,
                        Deductions = a.p.Deductions,
                        Taxable = a.p.Taxable,
                        NonTaxable = a.p.NonTaxable,
                        Informational = a.p.Informational,
                        IsInactive = a.e.IsInactive
                    })
                    .ToList();
            }

            return new List<PayrollReport>();
        }

        /// <summary>
        /// Builds one annual summary row per payroll row. In a single-employee report, EIN holds
        /// the employee's SSN and CompanyName holds "Last SecondLast First Middle", so the header
        /// shows the employee instead of the company.
        /// </summary>
        public static List<PayrollReportAnnualSummaryModel> GetAllEmployeesPayrollAnnualSummary(DataReportModel model)
        {
            var payrollReport = GetPayrollReport(GetPayrolls(model), model.CompanyId, model.IncludeInactives);
            var reports = new List<PayrollReportAnnualSummaryModel>();
            foreach (var payroll in payrollReport)
            {
                // Total deductions add seven fields. FICA and TotalWeeks are copied to the row but
                // not added in.
                var deductions = payroll.Deductions.Withholding +
                                 payroll.Deductions.SocialSecurity +
                                 payroll.Deductions.Medicare +
                                 payroll.Deductions.MedicarePlus +
                                 payroll.Deductions.Disability +
                                 payroll.Deductions.Chauffeur +
                                 payroll.Deductions.Other;
                // Non-taxable total adds all eight non-taxable fields, Other included.
                var nonTaxable = payroll.NonTaxable.Cafeteria +
                                 payroll.NonTaxable.CharityContribution +
                                 payroll.NonTaxable.HealthPlan +
                                 payroll.NonTaxable.N401Income +
                                 payroll.NonTaxable.Other +
                                 payroll.NonTaxable.OtherRetirement +
                                 payroll.NonTaxable.Reimbursement +
                                 payroll.NonTaxable.SavingProgram;
                var taxable = payroll.Taxable.Wages +
                              payroll.Taxable.Commissions +
                              payroll.Taxable.Allowances +
                              payroll.Taxable.Tips +
                              payroll.Taxable.Other;
                // Net income is taxable plus non-taxable minus deductions. For example, taxable
                // 1000.00, non-taxable 100.00 and deductions 250.00 give 850.00.
                var netIncome = taxable + nonTaxable - deductions;

                reports.Add(new PayrollReportAnnualSummaryModel
                {
                    PayDate = payroll.PayDate,
                    EIN = model.ReportEmployeeType == ReportEmployeeFilterType.All
                                          ? model.CompanyEIN
                                          : payroll.SSN,
                    CompanyName = model.ReportEmployeeType == ReportEmployeeFilterType.All
                                          ? model.CompanyName
                                          : $"{payroll.LastName} {payroll.SecondLastName} {payroll.FirstName} {payroll.MiddleName}",
                    Wages = payroll.Taxable.Wages,
                    Commissions = payroll.Taxable.Commissions,
                    Allowances = payroll.Taxable.Allowances,
                    Tips = payroll.Taxable.Tips,
                    Other = payroll.Taxable.Other,
                    NonTaxable = nonTaxable,
                    Taxable = taxable,
                    N401Income = payroll.NonTaxable.N401Income,
                    OtherRetirement = payroll.NonTaxable.OtherRetirement,
                    Reimbursement = payroll.NonTaxable.Reimbursement,
                    Cafeteria = payroll.NonTaxable.Cafeteria,
                    HealthPlan = payroll.NonTaxable.HealthPlan,
                    CharityContribution = payroll.NonTaxable.CharityContribution,
                    SavingProgram = payroll.NonTaxable.SavingProgram,
                    Withholding = payroll.Deductions.Withholding,
                    SocialSecurity = payroll.Deductions.SocialSecurity,
                    Medicare = payroll.Deductions.Medicare,
                    MedicarePlus = payroll.Deductions.MedicarePlus,
                    FICA = payroll.Deductions.FICA,
                    Disability = payroll.Deductions.Disability,
                    Chauffeur = payroll.Deductions.Chauffeur,
                    CODA401K = payroll.Informational.CODA401K,
                    Law324 = payroll.Informational.Law324,
                    ExemptSalary = payroll.ExemptCode,
                    ExemptCodeA = payroll.ExemptCodeA,
                    ExemptCodeB = payroll.ExemptCodeB,
                    OtherDeductions = payroll.Deductions.Other,
                    TotalDeductions = deductions,
                    NetIncome = netIncome,
                    TotalWeeks = payroll.Deductions.TotalWeeks
                });
            }

            return reports;
        }

        /// <summary>
        /// Builds one detail row per payroll with the same totals as the annual summary. The
        /// company EIN and name come from the joined row, and the row adds employee number,
        /// reference number and IsInactive.
        /// </summary>
        public static List<PayrollIndividualReportModel> GetEmployeePayrollIndividual(DataReportModel model)
        {
            var payrollReport = GetPayrollReport(GetPayrolls(model), model.CompanyId, model.IncludeInactives);
            var reports = new List<PayrollIndividualReportModel>();
            foreach (var payroll in payrollReport)
            {
                var deductions = payroll.Deductions.Withholding +
                                 payroll.Deductions.SocialSecurity +
                                 payroll.Deductions.Medicare +
                                 payroll.Deductions.MedicarePlus +
                                 payroll.Deductions.Disability +
                                 payroll.Deductions.Chauffeur +
                                 payroll.Deductions.Other;
                var nonTaxable = payroll.NonTaxable.Cafeteria +
                                 payroll.NonTaxable.CharityContribution +
                                 payroll.NonTaxable.HealthPlan +
                                 payroll.NonTaxable.N401Income +
                                 payroll.NonTaxable.Other +
                                 payroll.NonTaxable.OtherRetirement +
                                 payroll.NonTaxable.Reimbursement +
                                 payroll.NonTaxable.SavingProgram;
                var taxable = payroll.Taxable.Wages +
                              payroll.Taxable.Commissions +
                              payroll.Taxable.Allowances +
                              payroll.Taxable.Tips +
                              payroll.Taxable.Other;
                var netIncome = taxable + nonTaxable - deductions;

                // Surnames come first, and a comma follows them only when FirstName is non-empty.
                // This gives "Last SecondLast, First Middle" or "Last, First Middle". Without a
                // first name the parts are joined by spaces only, so blank parts leave extra
                // spaces.
                var employeeName = string.IsNullOrEmpty(payroll.SecondLastName)
                    ? string.IsNullOrEmpty(payroll.FirstName)
                        ? $"{payroll.LastName} {payroll.FirstName} {payroll.MiddleName}"
                        : $"{payroll.LastName}, {payroll.FirstName} {payroll.MiddleName}"
                    : string.IsNullOrEmpty(payroll.FirstName)
                        ? $"{payroll.LastName} {payroll.SecondLastName} {payroll.FirstName} {payroll.MiddleName}"
                        : $"{payroll.LastName} {payroll.SecondLastName}, {payroll.FirstName} {payroll.MiddleName}";
                
                reports.Add(new PayrollIndividualReportModel
                {
                    CompanyName = payroll.CompanyName,
                    EIN = payroll.EIN,
                    EmployeeNo = payroll.EmployeeNo,
                    EmployeeName = employeeName,
                    SSN = payroll.SSN,
                    ReferenceNo = payroll.ReferenceNo,
                    PayDate = payroll.PayDate,
                    Wages = payroll.Taxable.Wages,
                    Commissions = payroll.Taxable.Commissions,
                    Allowances = payroll.Taxable.Allowances,
                    Tips = payroll.Taxable.Tips,
                    Other = payroll.Taxable.Other,
                    N401Income = payroll.NonTaxable.N401Income,
                    OtherRetirement = payroll.NonTaxable.OtherRetirement,
                    Reimbursement = payroll.NonTaxable.Reimbursement,
                    Cafeteria = payroll.NonTaxable.Cafeteria,
                    HealthPlan = payroll.NonTaxable.HealthPlan,
                    CharityContribution = payroll.NonTaxable.CharityContribution,
                    SavingProgram = payroll.NonTaxable.SavingProgram,
                    NonTaxable = nonTaxable,
                    Taxable = taxable,
                    Withholding = payroll.Deductions.Withholding,
                    SocialSecurity = payroll.Deductions.SocialSecurity,
                    Medicare = payroll.Deductions.Medicare,
                    MedicarePlus = payroll.Deductions.MedicarePlus,
                    FICA = payroll.Deductions.FICA,
                    Disability = payroll.Deductions.Disability,
                    Chauffeur = payroll.Deductions.Chauffeur,
                    TotalWeeks = payroll.Deductions.TotalWeeks,
                    OtherDeductions = payroll.Deductions.Other,
                    CODA401K = payroll.Informational.CODA401K,
                    Law324 = payroll.Informational.Law324,
                    ExemptSalary = payroll.ExemptCode,
                    ExemptCodeA = payroll.ExemptCodeA,
                    ExemptCodeB = payroll.ExemptCodeB,
                    TotalDeductions = deductions,
                    NetIncome = netIncome,
                    IsInactive = payroll.IsInactive
                });
            }

            return reports;
        }

        /// <summary>
        /// Lists payrolls of employees whose exempt code contains "E". For each employee, exempt
        /// pay is capped at 40000.00 of cumulative pay, counted month by month.
        /// </summary>
        public static List<PayrollReportExemptSalariesLaw135Model> GetPayrollExemptSalaries(DataReportModel model)
        {
            var reports = new List<PayrollReportExemptSalariesLaw135Model>();

            // The final Where and OrderBy are deferred over the list from GetPayrollReport. Each
            // later query on payrollReport therefore re-runs the filter and the sort by pay date.
            var payrollReport = GetPayrollReport(GetPayrolls(model).OrderBy(x => x.PayDate),
                    model.CompanyId, model.IncludeInactives).Where(x => x.ExemptCode != null && x.ExemptCode.Contains("E"))
                .OrderBy(x => x.PayDate);
                        
            // The loop variable holds an employee id, not a payroll. Each distinct id gets its own
            // pass over the twelve months.
            foreach (var payroll in payrollReport.DistinctBy(x => x.EmployeeId).Select(x => x.EmployeeId))
            {
                // The running total and the reached flag start fresh for each employee.
                var limitReached = false;
                var total = 0.0M;

                // Months are matched on PayDate.Month alone, so payrolls from the same month of
                // different years fall in one bucket. Months run from 1 to 12, so the running
                // total grows in calendar order.
                for (var month = 1; month < 13; month++)
                {
                    var employeesPayrolls = payrollReport.Where(x => x.EmployeeId == payroll && x.PayDate.Month == month);

                    if (!limitReached)
                    {
                        // The month's total from Taxable.Sum() is used only for the threshold
                        // test. Row amounts use the five-field sum computed below.
                        var count = payrollReport
                            .Where(x => x.EmployeeId == payroll && x.PayDate.Month == month).Sum(x => x.Taxable.Sum());
                        var limit = 40000.00M;
                        // When this month brings the running total to 40000.00 or more, limit
                        // becomes the room that was left before the month. For example, a total of
                        // 36000.00 after March and an April count of 6000.00 give a limit of
                        // 4000.00 and set limitReached.
                        if (total + count >= 40000.00M)
                        {
                            limit = 40000.00M - total;
                            limitReached = true;
                        }

                        total = total + count;
                        // In the month that crosses the cap, the first payroll gets the remaining
                        // limit and each later payroll gets 0.00, because limit is cleared after
                        // each row. In April of the example, payrolls of 2500.00 and 3500.00 get
                        // 4000.00 and 0.00. In earlier months limitReached is false, so each row's
                        // exempt amount is its full taxable amount.
                        foreach (var employeesPayroll in employeesPayrolls)
                        {
                            var actual = employeesPayroll.Taxable.Wages + employeesPayroll.Taxable.Commissions +
                                         employeesPayroll.Taxable.Allowances + employeesPayroll.Taxable.Tips +
                                         employeesPayroll.Taxable.Other;
                            reports.Add(new PayrollReportExemptSalariesLaw135Model
                            {
                                CompanyName = employeesPayroll.CompanyName,
                                EIN = employeesPayroll.EIN,
                                EmployeeId = employeesPayroll.EmployeeId,
                                PayDate = employeesPayroll.PayDate,
                                Wages = employeesPayroll.Taxable.Wages,
                                Commissions = employeesPayroll.Taxable.Commissions,
                                Allowances = employeesPayroll.Taxable.Allowances,
                                Tips = employeesPayroll.Taxable.Tips,
                                Other = employeesPayroll.Taxable.Other,
                                ExemptSalaries = limitReached ? limit : actual,
                                Taxable = actual,
                            });
                            limit = 0.00M;
                        }

                        // Moves to the next month so this month's rows are not added a second time
                        // by the loop below.
                        continue;
                    }

                    // After the cap was reached in an earlier month, every payroll of later months
                    // is listed with ExemptSalaries 0.00 and its full taxable amount.
                    foreach (var employeesPayroll in employeesPayrolls)
                    {
                        var actual = employeesPayroll.Taxable.Wages + employeesPayroll.Taxable.Commissions +
                                     employeesPayroll.Taxable.Allowances + employeesPayroll.Taxable.Tips +
                                     employeesPayroll.Taxable.Other;
                        reports.Add(new PayrollReportExemptSalariesLaw135Model
                        {
                            CompanyName = employeesPayroll.CompanyName,
                            EIN = employeesPayroll.EIN,
                            EmployeeId = employeesPayroll.EmployeeId,
                            PayDate = employeesPayroll.PayDate,
                            Wages = employeesPayroll.Taxable.Wages,
                            Commissions = employeesPayroll.Taxable.Commissions,
                            Allowances = employeesPayroll.Taxable.Allowances,
                            Tips = employeesPayroll.Taxable.Tips,
                            Other = employeesPayroll.Taxable.Other,
                            ExemptSalaries = 0.00M,
                            Taxable = actual,
                        });
                    }
                }
            }

            return reports;
        }

        /// <summary>
        /// Builds one deductions row per payroll. Social Security and disability deductions are
        /// shown until the employee's cumulative wages reach their maximum base. Unemployment wages
        /// are capped at their base and then charged at the company's agricultural or regular rate.
        /// Limit notices are gathered along the way.
        /// </summary>
        public static List<PayrollReportDeductionsModel> GetPayrollDeductions(DataReportModel model)
        {
            var reports = new List<PayrollReportDeductionsModel>();

            // Application settings supply the three maximum wage bases and the language used for
            // notices.
            var application = Bus.Query<Application>(new ApplicationQuery());

            var maximumWageBase = application.Payroll.Values.SSMaximumBaseWage;
            var maximumWageBaseLocalDisability = application.Payroll.Values.LocalDisabilityMaximumWageBase;
            var maximumWageBaseLocalUnemployment = application.Payroll.Values.LocalUnemploymentMaximumWageBase;

            var company = Bus.Query<Company>(new CompanyQuery
            {
                CompanyId = model.CompanyId
            });

            // Rows are sorted by pay date so the running totals below accumulate in date order.
            var payrollReport = GetPayrollReport(GetPayrolls(model).OrderBy(x => x.PayDate),
                    model.CompanyId, model.IncludeInactives)
                .OrderBy(x => x.PayDate);

            // These hold the employee whose rows are being processed. They change only when the
            // loop reaches a new employee id.
            Employee employeePayroll = null;
            string currentEmployeeId = null;

            // The agricultural and regular rates are mapped from the company's quarterly labor
            // information. Only their UnemploymentPercentage is read below.
            var quarterAgriculture =
                Mapper.Map<QuarterAgricultureUnemploymentDisabilityModel>(company.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability);
            var quarterUnemploymentDisability =
                Mapper.Map<QuarterRegularUnemploymentDisabilityModel>(company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability);

            // Tips count toward unemployment or disability wages only when the company's payroll
            // preferences ask for it. Both flags are false when the company has no payroll
            // preferences.
            var tipsInUnemployment = company.Preferences.Payroll != null ? company.Preferences.Payroll.IncludeTipsLine2APRUnemployment : false;
            var tipsInDisability = company.Preferences.Payroll != null ? company.Preferences.Payroll.IncludeTipsLine2BPRDisability : false;


            // Each limit has its own running wages, month name and reached flag, all reset per
            // employee.
            var messageLimitation = string.Empty;
            var monthName = string.Empty;
            var wages = 0.00M;
            var limitationWithholding = false;

            var wagesDisability = 0.00M;
            var monthNameDisability = string.Empty;
            var limitationWithholdingDisability = false;


            var wagesUnemployment = 0.00M;
            var monthNameUnemployment = string.Empty;
            var limitationWithholdingUnemployment = false;

            // Remaining unemployment wage room for the current employee, starting at the full base
            // converted to decimal.
            var maximumWagePR = (decimal)maximumWageBaseLocalUnemployment;
            var languageId = application.SystemSetup.Preferences.LanguageId;
            // Language id 1 selects English notices. Any other id selects the Spanish text and
            // month names from Config.SpanishCulture.
            const int EN_US_LanguageId = 1;
            // Each notice template takes the month name, the employee name and a line break, in
            // that order.
            var EN_US_Message_Limit = "- In {0} {1} met the limit for Social Security. {2}";
            var ES_PR_Message_Limit = "- En {0} {1} cumplió con el límite de Seguro Social. {2}";

            var EN_US_Message_Limit_Disability = "- In {0} {1} met the limit for Disability. {2}";
            var ES_PR_Message_Limit_Disability = "- En {0} {1} cumplió con el límite de Incapacidad. {2}";

            var EN_US_Message_Limit_Unemployment = "- In {0} {1} met the limit for Unemployment. {2}";
            var ES_PR_Message_Limit_Unemployment = "- En {0} {1} cumplió con el límite de Desempleo. {2}";
            // Grouping by employee and flattening makes each employee's rows contiguous while
            // keeping pay date order inside each group. The id-change check below relies on this:
            // rows of one employee split apart would restart that employee's totals.
            foreach (var payroll in payrollReport.GroupBy(x => x.EmployeeId).SelectMany(g => g))
            {
                // On a new employee, the Employee record is loaded for IsAgricultural, and all
                // running wages, flags and the unemployment room are reset.
                if (payroll.EmployeeId != currentEmployeeId)
                {
                    currentEmployeeId = payroll.EmployeeId;
                    employeePayroll = Bus.Query<Employee>(new EmployeeQuery
                    {
                        EmployeeId = payroll.EmployeeId
                    });
                    wages = 0.00M;
                    limitationWithholding = false;
                    wagesDisability = 0.00M;
                    limitationWithholdingDisability = false;
                    wagesUnemployment = 0.00M;
                    limitationWithholdingUnemployment = false;
                    maximumWagePR = (decimal)maximumWageBaseLocalUnemployment;
                }
                var deductions = payroll.Deductions.Withholding +
                                 payroll.Deductions.SocialSecurity +
                                 payroll.Deductions.Medicare +
                                 payroll.Deductions.MedicarePlus +
                                 payroll.Deductions.Disability +
                                 payroll.Deductions.Chauffeur +
                                 payroll.Deductions.Other;
                var nonTaxable = payroll.NonTaxable.Cafeteria +
                                 payroll.NonTaxable.CharityContribution +
                                 payroll.NonTaxable.HealthPlan +
                                 payroll.NonTaxable.N401Income +
                                 payroll.NonTaxable.Other +
                                 payroll.NonTaxable.OtherRetirement +
                                 payroll.NonTaxable.Reimbursement +
                                 payroll.NonTaxable.SavingProgram;
                var taxable = payroll.Taxable.Wages +
                              payroll.Taxable.Commissions +
                              payroll.Taxable.Allowances +
                              payroll.Taxable.Tips +
                              payroll.Taxable.Other;


                // Social Security wages count only wages, commissions and allowances. Tips and
                // Other are left out.
                var taxableSS = payroll.Taxable.Wages +
                                payroll.Taxable.Commissions +
                                payroll.Taxable.Allowances;


                // Disability wages also add Other, and they add tips only when tipsInDisability is
                // set. Unemployment wages below follow the same rule with their own flag.
                var disabilityTaxable = payroll.Taxable.Wages +
                                        payroll.Taxable.Commissions +
                                        payroll.Taxable.Allowances +
                                        payroll.Taxable.Other +
                                        (tipsInDisability
                                            ? payroll.Taxable.Tips
                                            : decimal.Zero);

                var unemploymentTaxable = payroll.Taxable.Wages +
                                       payroll.Taxable.Commissions +
                                       payroll.Taxable.Allowances +
                                       payroll.Taxable.Other +
                                       (tipsInUnemployment
                                     ? payroll.Taxable.Tips
                                     : decimal.Zero);

                var netIncome = taxable + nonTaxable - deductions;


                // The deductions report writes names in "First Middle Last SecondLast" order,
                // leaving out SecondLast when it is empty.
                var employeeName = string.IsNullOrEmpty(payroll.SecondLastName)
                    ? $"{payroll.FirstName} {payroll.MiddleName} {payroll.LastName}"
                    : $"{payroll.FirstName} {payroll.MiddleName} {payroll.LastName} {payroll.SecondLastName}";

                // messageLimitation is reset for each payroll, so it holds only the limits first
                // reached on this payroll. The running totals below are reset when the loop moves
                // to the next employee, so they accumulate per employee.
                messageLimitation = string.Empty;
                // This is the Social Security amount shown on this payroll's row.
                var TotalWithholding = 0m;
                wages += taxableSS;
                // Below the base, the payroll's Social Security deduction is shown as is. For
                // example, with a base of 100000.00, prior wages of 98000.00 and 5000.00 on this
                // payroll give 103000.00. That reaches the base, so this payroll still shows its
                // whole deduction and adds a notice, and the employee's later payrolls show 0.
                if (wages < maximumWageBase)
                {
                    TotalWithholding += payroll.Deductions.SocialSecurity;
                }
                else if (limitationWithholding)
                {
                    TotalWithholding = decimal.Zero;
                }
                else
                {
                    // The first payroll that reaches the base keeps its full deduction without
                    // proration, adds one notice and sets the flag.
                    TotalWithholding += payroll.Deductions.SocialSecurity;
                    // In English mode, ToString("MMMM") without a culture uses the current
                    // culture's month name.
                    monthName = languageId == EN_US_LanguageId
                        ? payroll.PayDate.ToString("MMMM")
                        : payroll.PayDate.ToString("MMMM", Config.SpanishCulture);
                    messageLimitation += string.Format(
                        languageId == EN_US_LanguageId
                            ? EN_US_Message_Limit
                            : ES_PR_Message_Limit,
                        monthName,
                        employeeName,
                        Environment.NewLine);
                    limitationWithholding = true;
                }



                // Disability follows the same pattern, using the local disability base and the
                // payroll's Disability deduction.
                var TotalWithholdingDisability = 0m;
                wagesDisability += disabilityTaxable;
                if (wagesDisability < maximumWageBaseLocalDisability)
                {
                    TotalWithholdingDisability += payroll.Deductions.Disability;
                }
                else if (limitationWithholdingDisability)
                {
                    TotalWithholdingDisability = decimal.Zero;
                }
                else
                {
                    TotalWithholdingDisability += payroll.Deductions.Disability;
                    monthNameDisability = languageId == EN_US_LanguageId
                        ? payroll.PayDate.ToString("MMMM")
                        : payroll.PayDate.ToString("MMMM", Config.SpanishCulture);
                    messageLimitation += string.Format(
                        languageId == EN_US_LanguageId
                            ? EN_US_Message_Limit_Disability
                            : ES_PR_Message_Limit_Disability,
                        monthNameDisability,
                        employeeName,
                        Environment.NewLine);
                    limitationWithholdingDisability = true;
                }



                // This holds the unemployment wages subject to the charge, not a deduction amount.
                var TotalWithholdingUnemployment = 0m;
                // Both branches run the same steps. Agricultural status only changes which rate
                // applies below and zeroes disability on the row.
                if (!employeePayroll.IsAgricultural)
                {
                    wagesUnemployment += unemploymentTaxable;
                    // Below the base, the whole payroll's wages count and the remaining room
                    // shrinks. For example, with a base of 7000.00 and prior wages of 6000.00, the
                    // room is 1000.00. A payroll of 1500.00 then reaches 7500.00, so only 1000.00
                    // counts, a notice is added, and later payrolls count 0.
                    if (wagesUnemployment < maximumWageBaseLocalUnemployment)
                    {
                        TotalWithholdingUnemployment = unemploymentTaxable;
                        maximumWagePR -= unemploymentTaxable;
                    }
                    else if (limitationWithholdingUnemployment)
                    {
                        TotalWithholdingUnemployment = decimal.Zero;
                    }
                    else
                    {
                        // On the payroll that reaches the base, only the remaining room counts.
                        // The room is not reduced here, but the flag stops it from being used
                        // again.
                        TotalWithholdingUnemployment = maximumWagePR;
                        monthNameUnemployment = languageId == EN_US_LanguageId
                            ? payroll.PayDate.ToString("MMMM")
                            : payroll.PayDate.ToString("MMMM", Config.SpanishCulture);
                        messageLimitation += string.Format(
                            languageId == EN_US_LanguageId
                                ? EN_US_Message_Limit_Unemployment
                                : ES_PR_Message_Limit_Unemployment,
                            monthNameUnemployment,
                            employeeName,
                            Environment.NewLine);
                        limitationWithholdingUnemployment = true;
                    }
                }
                else
                {
                    wagesUnemployment += unemploymentTaxable;
                    if (wagesUnemployment < maximumWageBaseLocalUnemployment)
                    {
                        TotalWithholdingUnemployment = unemploymentTaxable;
                        maximumWagePR -= unemploymentTaxable;
                    }
                    else if (limitationWithholdingUnemployment)
                    {
                        TotalWithholdingUnemployment = decimal.Zero;
                    }
                    else
                    {
                        TotalWithholdingUnemployment = maximumWagePR;
                        monthNameUnemployment = languageId == EN_US_LanguageId
                            ? payroll.PayDate.ToString("MMMM")
                            : payroll.PayDate.ToString("MMMM", Config.SpanishCulture);
                        messageLimitation += string.Format(
                            languageId == EN_US_LanguageId
                                ? EN_US_Message_Limit_Unemployment
                                : ES_PR_Message_Limit_Unemployment,
                            monthNameUnemployment,
                            employeeName,
                            Environment.NewLine);
                        limitationWithholdingUnemployment = true;
                    }
                }

                // The agricultural charge is wages times the percentage divided by 100, and only
                // when the rate is set and positive. A null or zero rate gives 0. For example,
                // 1000.00 at 2.5 gives 25.00.
                var UnemploymentAmount = quarterAgriculture.UnemploymentPercentage > 0
                    ? TotalWithholdingUnemployment * (quarterAgriculture.UnemploymentPercentage.Value / 100m)
                    : 0;

                // The regular rate is applied the same way. A missing or non-positive rate makes
                // the charge 0.
                var UnemploymentAmount1 = TotalWithholdingUnemployment * (quarterUnemploymentDisability.UnemploymentPercentage > 0
                    ? (quarterUnemploymentDisability.UnemploymentPercentage.Value / 100m)
                    : 0);

                // The row shows capped Social Security, disability (0 for agricultural employees),
                // the unemployment charge from the matching rate, and this payroll's own notices.
                reports.Add(new PayrollReportDeductionsModel
                {
                    CompanyName = payroll.CompanyName,
                    EIN = payroll.EIN,
                    EmployeeName = employeeName,
                    ReferenceNo = payroll.ReferenceNo,
                    PayDate = payroll.PayDate,
                    Wages = payroll.Taxable.Wages,
                    Commissions = payroll.Taxable.Commissions,
                    Allowances = payroll.Taxable.Allowances,
                    Tips = payroll.Taxable.Tips,
                    Other = payroll.Taxable.Other,
                    N401Income = payroll.NonTaxable.N401Income,
                    OtherRetirement = payroll.NonTaxable.OtherRetirement,
                    Reimbursement = payroll.NonTaxable.Reimbursement,
                    Cafeteria = payroll.NonTaxable.Cafeteria,
                    HealthPlan = payroll.NonTaxable.HealthPlan,
                    CharityContribution = payroll.NonTaxable.CharityContribution,
                    SavingProgram = payroll.NonTaxable.SavingProgram,
                    NonTaxable = nonTaxable,
                    Taxable = taxable,
                    Withholding = payroll.Deductions.Withholding,
                    SocialSecurity = TotalWithholding,
                    Medicare = payroll.Deductions.Medicare,
                    MedicarePlus = payroll.Deductions.MedicarePlus,
                    FICA = payroll.Deductions.FICA,
                    Disability = employeePayroll.IsAgricultural ? decimal.Zero :  TotalWithholdingDisability,
                    Unemployment = employeePayroll.IsAgricultural ? UnemploymentAmount : UnemploymentAmount1,
                    Chauffeur = payroll.Deductions.Chauffeur,
                    TotalWeeks = payroll.Deductions.TotalWeeks,
                    OtherDeductions = payroll.Deductions.Other,
                    CODA401K = payroll.Informational.CODA401K,
                    Law324 = payroll.Informational.Law324,
                    TotalDeductions = deductions,
                    NetIncome = netIncome,
                    LimitationMessage = messageLimitation,
                });
            }

            // Rows are put back into pay date order across all employees, so the combined notices
            // below read in date order.
            reports = reports.OrderBy(x => x.PayDate).ToList();

            // All notices are joined first and then copied into every row, so each row carries the
            // full list. The two passes must stay separate, or earlier rows would receive only
            // part of the text.
            var messageLimitations = new StringBuilder();
            reports.ForEach(x => { messageLimitations.Append(x.LimitationMessage); });
            reports.ForEach(x => { x.LimitationMessage = messageLimitations.ToString(); });
            return reports;
        }
    }
}
