/*
 * Serves one Nancy GET route that turns a bound DataReportModel into a rendered report file for
 * either payroll or contractor-payment data. The handler tests selection codes in a fixed order
 * and acts on the first match. It loads rows through bus queries and sagas, pads annual summaries
 * with one placeholder row per month, builds a parameter object and passes it all to
 * GetReportBuilded, which names the file and renders an RDL template to bytes. Payroll rows come
 * from GetPayrolls joined to employees in GetPayrollReport, while payment rows come from
 * GetPayments mapped into per-form models. Empty results and unmatched selections get a short HTML
 * message in English or Spanish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.RdlBuilder;
using RalmeVia.Utils.CustomResponses;
using Raven.Abstractions.Extensions;
using Raven.Client.Linq;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Modules
{
    /// <summary>
    /// Nancy module that mounts its routes under the base path held in
    /// RoutesConfig.Instance.Reports; everything below the constructor is a private helper reached
    /// from the single route.
    /// </summary>
    public class ReportsModule : NancyModule
    {
        /// <summary>
        /// Registers the route when Nancy builds the module; the handler is a lambda, so it runs
        /// anew on every request and carries no state between requests apart from what it reads
        /// through Bus.
        /// </summary>
        public ReportsModule()
            : base(RoutesConfig.Instance.Reports)
        {
            // One handler serves every report kind. The if-blocks are tested top to bottom and the
            // first match returns. Order matters: each annual check (PeriodSelectionId "5") must
            // stay above the matching year-to-date check, because the year-to-date condition is
            // the same test without the period and would also match annual requests.
            Get["/viewer/pdf/"] = p =>
            {
                // Binds query-string and form values into a DataReportModel; every selection code
                // on it is a string, so the checks below compare against literals such as "1", "2"
                // and "5".
                var model = this.Bind<DataReportModel>();
                // Application settings supply the report language and the SSN-masking flag passed
                // to every template.
                var app = Bus.Query<Application>(new ApplicationQuery());
                // The forceDownload query value is only applied to PDF output; GetReportBuilded
                // ignores it for Excel.
                bool force = (bool)Request.Query["forceDownload"];

                // Contractor list branch. It is tested before the informative branches, so a
                // payment type of "2" wins even when an informative type is also set.
                if (model.DataSelectionId == "2" && model.DataSelectionPaymentType == "2")
                {
                    var contractorsList = Bus.Execute<List<ContractorListReportModel>>(new ContractorListReportSaga() { CompanyId = model.CompanyId });

                    // "-2" keeps active contractors, "-3" keeps inactive ones, and any other value
                    // (including a specific contractor id) leaves the whole company list
                    // unfiltered.
                    switch (model.DataSelectionContractorId)
                    {
                        case "-2":
                            contractorsList = contractorsList.Where(x => !x.IsInactive).ToList();
                            break;
                        case "-3":
                            contractorsList = contractorsList.Where(x => x.IsInactive).ToList();
                            break;
                        default:
                            break;
                    }

                    // Tested after the active/inactive filter, so a company whose contractors are
                    // all filtered out also gets the no-data page.
                    if (contractorsList.Count == 0)
                    {
                        return ShowNoData();
                    }

                    // Sort order comes from SortBy, which also writes the normalised value back
                    // onto the model.
                    var reportParamsContractors = new ReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        maskSSN = app.SystemSetup.MaskSSN,
                        sortby = this.SortBy(model)
                    };

                    // The last two strings name the RDL template and the dataset member the rows
                    // are bound to; both must match names defined inside the template.
                    return this.GetReportBuilded(model, reportParamsContractors, contractorsList,
                        "ContractorListReport.rdl", "dscontractor", force);
                }

                #region Informative

                // Informative type "13" selects the 480.6AB form; with period "5" it produces the
                // annual summary, otherwise the year-to-date block at the next check handles it.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "13" && model.PeriodSelectionId == "5")
                {
                    // This is the only payment loader that also filters rows by the requested date
                    // range after mapping.
                    var payments = this.GetContractorsPaymentInformative6AB(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    // GetAllMonths returns six months (July to December) when the selected year is
                    // the one before the application year, otherwise all twelve.
                    var months = this.GetAllMonths(model);
                    var allmonths = this.GetAllMonths(model);
                    var monthsAvailable = allmonths;

                    foreach (var pay in payments)
                    {
                        foreach (var day in months)
                        {
                            if (pay.PayDate.Value.Month == day.Month)
                            {
                                monthsAvailable = monthsAvailable.Where(val => val != day).ToArray();
                            }
                        }
                    }

                    // Adds one placeholder row per month from GetAllMonths, with only CompanyName
                    // and PayDate (the first of that month) set, whether or not real payments
                    // exist for it. Padding comes after the empty check, so a period with no
                    // payments still gets the no-data page instead of a report of blank months.
                    allmonths.ForEach(x =>
                    {
                        payments.Add(new Payment_I480_6AB_ReportModel()
                        {
                            CompanyName = model.CompanyName,
                            PayDate = x
                        });
                    });

                    // A non-null contractor id marks the summary as belonging to one contractor;
                    // null means the whole company.
                    var reportParamsAnnualSummaryInformativeSDA = new AnnualReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        IsIndividual = model.DataSelectionContractorId != null,
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    // Annual templates receive AnnualReportParameters, which carry no sort order,
                    // unlike the year-to-date branches.
                    return this.GetReportBuilded(model, reportParamsAnnualSummaryInformativeSDA, payments,
                        "I480_6ABPaymentsReportAnnualSummary.rdl", "dsPayment", force);
                }

                // Year-to-date 480.6AB report for any period other than "5"; reached only because
                // the annual check above did not match.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "13")
                {
                    var payments = this.GetContractorsPaymentInformative6AB(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    // Year-to-date reports keep the row order chosen by SortBy; for payments,
                    // SortBy returns 1 or 2.
                    var reportParamsInformative6ABYDT = new ReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        sortby = this.SortBy(model),
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParamsInformative6ABYDT, payments, "I480_6ABPaymentsReportYTD.rdl", "dsPayment", force);
                }

                // Informative type "3" selects the 480.6C form, annual variant; same shape as the
                // 480.6AB annual branch.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "3" && model.PeriodSelectionId == "5")
                {
                    // Unlike the 480.6AB loader, this one returns the mapped rows without
                    // filtering them again by date.
                    var payments = this.GetContractorsPaymentByInformative6C(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var months = this.GetAllMonths(model);
                    var allmonths = this.GetAllMonths(model);
                    var monthsAvailable = allmonths;

                    foreach (var pay in payments)
                    {
                        foreach (var day in months)
                        {
                            if (pay.PayDate.Value.Month == day.Month)
                            {
                                monthsAvailable = monthsAvailable.Where(val => val != day).ToArray();
                            }
                        }
                    }

                    // Pads with one placeholder row per month of the period, each with only
                    // company name and PayDate set.
                    allmonths.ForEach(x =>
                    {
                        payments.Add(new Payment_I480_6C_ReportModel()
                        {
                            CompanyName = model.CompanyName,
                            PayDate = x,
                        });
                    });

                    // IsIndividual follows the same rule as the other payment summaries: any
                    // contractor id set means a single contractor.
                    var reportParams6CAnnual = new AnnualReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        IsIndividual = model.DataSelectionContractorId != null,
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParams6CAnnual, payments,
                        "I480_6C_PaymentsReportAnnualSummary.rdl", "dsPayment", force);
                }

                // Year-to-date 480.6C report; must stay below the annual check for the same type.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "3")
                {
                    var payments = this.GetContractorsPaymentByInformative6C(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var reportParams6CYDT = new ReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        sortby = this.SortBy(model),
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    // Template and dataset names have to stay in step with the files that
                    // ReportBuilder loads.
                    return this.GetReportBuilded(model, reportParams6CYDT, payments, "I480_6C_PaymentsReportYTD.rdl", "dsPayment", force);
                }

                // Informative type "4" selects the 480.6D form, annual variant.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "4" && model.PeriodSelectionId == "5")
                {
                    var payments = this.GetContractorsPaymentByInformative6D(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var months = this.GetAllMonths(model);
                    var allmonths = this.GetAllMonths(model);
                    var monthsAvailable = allmonths;

                    foreach (var pay in payments)
                    {
                        foreach (var day in months)
                        {
                            if (pay.PayDate.Value.Month == day.Month)
                            {
                                monthsAvailable = monthsAvailable.Where(val => val != day).ToArray();
                            }
                        }
                    }

                    // Month padding identical to the other annual payment branches.
                    allmonths.ForEach(x =>
                    {
                        payments.Add(new Payment_I480_6D_ReportModel()
                        {
                            CompanyName = model.CompanyName,
                            PayDate = x
                        });
                    });

                    var reportParams6DAnnual = new AnnualReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        IsIndividual = model.DataSelectionContractorId != null,
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParams6DAnnual, payments, "I480_6D_PaymentsReportAnnualSummary.rdl", "dsPayment", force);
                }

                // Year-to-date 480.6D report for any period but "5".
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "4")
                {
                    var payments = this.GetContractorsPaymentByInformative6D(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var reportParams6DYDT = new ReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        sortby = this.SortBy(model),
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParams6DYDT, payments, "I480_6D_PaymentsReportYTD.rdl", "dsPayment", force);
                }

                // Informative type "5" selects the 480.7 form, annual variant.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "5" && model.PeriodSelectionId == "5")
                {
                    var payments = this.GetContractorsPaymentByInformative7(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var months = this.GetAllMonths(model);
                    var allmonths = this.GetAllMonths(model);
                    var monthsAvailable = allmonths;

                    foreach (var pay in payments)
                    {
                        foreach (var day in months)
                        {
                            if (pay.PayDate.Value.Month == day.Month)
                            {
                                monthsAvailable = monthsAvailable.Where(val => val != day).ToArray();
                            }
                        }
                    }

                    // Appends one placeholder row per month of the period.
                    allmonths.ForEach(x =>
                    {
                        payments.Add(new Payment_I480_7_ReportModel()
                        {
                            CompanyName = model.CompanyName,
                            PayDate = x
                        });
                    });

                    var reportParams7Annual = new AnnualReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        IsIndividual = model.DataSelectionContractorId != null,
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParams7Annual, payments, "I480_7_PaymentsReportAnnualSummary.rdl", "dsPayment", force);
                }

                // Year-to-date 480.7 report.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "5")
                {
                    var payments = this.GetContractorsPaymentByInformative7(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var reportParams7YDT = new ReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        sortby = this.SortBy(model),
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParams7YDT, payments, "I480_7_PaymentsReportYTD.rdl",
                        "dsPayment", force);
                }

                // Informative type "6" selects the 480.7A form, annual variant.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "6" && model.PeriodSelectionId == "5")
                {
                    var payments = this.GetContractorsPaymentByInformative7A(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var months = this.GetAllMonths(model);
                    var allmonths = this.GetAllMonths(model);
                    var monthsAvailable = allmonths;

                    foreach (var pay in payments)
                    {
                        foreach (var day in months)
                        {
                            if (pay.PayDate.Value.Month == day.Month)
                            {
                                monthsAvailable = monthsAvailable.Where(val => val != day).ToArray();
                            }
                        }
                    }

                    // Appends one placeholder row per month of the period.
                    allmonths.ForEach(x =>
                    {
                        payments.Add(new Payment_I480_7A_ReportModel()
                        {
                            CompanyName = model.CompanyName,
                            PayDate = x
                        });
                    });

                    var reportParams7AAnnual = new AnnualReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        IsIndividual = model.DataSelectionContractorId != null,
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParams7AAnnual, payments, "I480_7A_PaymentsReportAnnualSummary.rdl", "dsPayment", force);
                }

                // Year-to-date 480.7A report.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "6")
                {
                    var payments = this.GetContractorsPaymentByInformative7A(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var reportParams7AYDT = new ReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        sortby = this.SortBy(model),
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParams7AYDT, payments, "I480_7A_PaymentsReportYTD.rdl", "dsPayment", force);
                }

                // Informative type "7" selects the 480.7B form, annual variant.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "7" && model.PeriodSelectionId == "5")
                {
                    var payments = this.GetContractorsPaymentByInformative7B(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var months = this.GetAllMonths(model);
                    var allmonths = this.GetAllMonths(model);
                    var monthsAvailable = allmonths;

                    foreach (var pay in payments)
                    {
                        foreach (var day in months)
                        {
                            if (pay.PayDate.Value.Month == day.Month)
                            {
                                monthsAvailable = monthsAvailable.Where(val => val != day).ToArray();
                            }
                        }
                    }

                    // Appends one placeholder row per month of the period.
                    allmonths.ForEach(x =>
                    {
                        payments.Add(new Payment_I480_7B_ReportModel()
                        {
                            CompanyName = model.CompanyName,
                            PayDate = x
                        });
                    });

                    var reportParams7BAnnual = new AnnualReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        IsIndividual = model.DataSelectionContractorId != null,
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParams7BAnnual, payments, "I480_7B_PaymentsReportAnnualSummary.rdl", "dsPayment", force);
                }

                // Year-to-date 480.7B report.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "7")
                {
                    var payments = this.GetContractorsPaymentByInformative7B(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var reportParams7BYDT = new ReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        sortby = this.SortBy(model),
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParams7BYDT, payments, "I480_7B_PaymentsReportYTD.rdl", "dsPayment", force);
                }

                // Informative type "8" selects the 480.7C form, annual variant.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "8" && model.PeriodSelectionId == "5")
                {
                    var payments = this.GetContractorsPaymentByInformative7C(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var months = this.GetAllMonths(model);
                    var allmonths = this.GetAllMonths(model);
                    var monthsAvailable = allmonths;

                    foreach (var pay in payments)
                    {
                        foreach (var day in months)
                        {
                            if (pay.PayDate.Value.Month == day.Month)
                            {
                                monthsAvailable = monthsAvailable.Where(val => val != day).ToArray();
                            }
                        }
                    }

                    // Appends one placeholder row per month of the period.
                    allmonths.ForEach(x =>
                    {
                        payments.Add(new Payment_I480_7C_ReportModel()
                        {
                            CompanyName = model.CompanyName,
                            PayDate = x
                        });
                    });

                    var reportParams7CAnnual = new AnnualReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        IsIndividual = model.DataSelectionContractorId != null,
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParams7CAnnual, payments, "I480_7C_PaymentsReportAnnualSummary.rdl", "dsPayment", force);
                }

                // Year-to-date 480.7C report.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "8")
                {
                    var payments = this.GetContractorsPaymentByInformative7C(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var reportParams7CYDT = new ReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        sortby = this.SortBy(model),
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParams7CYDT, payments, "I480_7C_PaymentsReportYTD.rdl", "dsPayment", force);
                }

                // Informative type "9" selects the 480.7D form, annual variant.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "9" && model.PeriodSelectionId == "5")
                {
                    var payments = this.GetContractorsPaymentByInformative7D(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var months = this.GetAllMonths(model);
                    var allmonths = this.GetAllMonths(model);
                    var monthsAvailable = allmonths;

                    foreach (var pay in payments)
                    {
                        foreach (var day in months)
                        {
                            if (pay.PayDate.Value.Month == day.Month)
                            {
                                monthsAvailable = monthsAvailable.Where(val => val != day).ToArray();
                            }
                        }
                    }

                    // Appends one placeholder row per month of the period.
                    allmonths.ForEach(x =>
                    {
                        payments.Add(new Payment_I480_7D_ReportModel()
                        {
                            CompanyName = model.CompanyName,
                            PayDate = x
                        });
                    });

                    var reportParams7DAnnual = new AnnualReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        IsIndividual = model.DataSelectionContractorId != null,
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParams7DAnnual, payments, "I480_7D_PaymentsReportAnnualSummary.rdl", "dsPayment", force);
                }

                // Year-to-date 480.7D report, the last informative check; a payment selection
                // matching none of these falls through the payroll checks to the no-data page.
                if (model.DataSelectionId == "2" && model.DataSelectionInformativeType == "9")
                {
                    var payments = this.GetContractorsPaymentByInformative7D(model);

                    if (payments.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var reportParams7DYDT = new ReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        sortby = this.SortBy(model),
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParams7DYDT, payments, "I480_7D_PaymentsReportYTD.rdl", "dsPayment", force);
                }

                #endregion

                // Payroll type "1" is the deductions-limitation report. It is tested before the
                // annual check at the period test below, so it is chosen even when the period is
                // "5".
                if (model.DataSelectionId == "1" && model.DataSelectionPayrollType == "1")
                {
                    // Rows come back in pay-date order with running limit totals already applied.
                    var payrolls = this.GetPayrollDeductions(model);

                    if (payrolls.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var months = this.GetAllMonths(model);
                    var allmonths = this.GetAllMonths(model);
                    var monthsAvailable = allmonths;

                    foreach (var payroll in payrolls)
                    {
                        foreach (var day in months)
                        {
                            if (payroll.PayDate.Month == day.Month)
                            {
                                monthsAvailable = monthsAvailable.Where(val => val != day).ToArray();
                            }
                        }
                    }

                    // Placeholder rows are appended after the limit calculation, so they carry no
                    // amounts or limitation message.
                    allmonths.ForEach(x =>
                    {
                        payrolls.Add(new PayrollReportDeductionsModel()
                        {
                            CompanyName = model.CompanyName,
                            PayDate = x
                        });
                    });

                    // This template receives only the language; no sort order or SSN masking is
                    // passed.
                    var reportParamsDeductios = new DeductionsReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                    };

                    return this.GetReportBuilded(model, reportParamsDeductios, payrolls, "PayrollDeductionLimitationReport.rdl", "dspayroll", force);
                }

                // Payroll type "2" is the employee list, built from a saga rather than from
                // payroll rows.
                if (model.DataSelectionId == "1" && model.DataSelectionPayrollType == "2")
                {
                    var employeesByName = Bus.Execute<List<EmployeeListReportModel>>(new EmployeeListReportSaga() { CompanyId = model.CompanyId });

                    // Same filter codes as the contractor list: "-2" active only, "-3" inactive
                    // only, anything else keeps everyone.
                    switch (model.DataSelectionEmployeeId)
                    {
                        case "-2":
                            employeesByName = employeesByName.Where(x => !x.IsInactive).ToList();
                            break;
                        case "-3":
                            employeesByName = employeesByName.Where(x => x.IsInactive).ToList();
                            break;
                        default:
                            break;
                    }

                    if (employeesByName.Count == 0)
                    {
                        return ShowNoData();
                    }

                    // Unlike the contractor list, this template receives both masking and sort
                    // order.
                    var reportParamsPayroll = new ReportParameters()
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        maskSSN = app.SystemSetup.MaskSSN,
                        sortby = this.SortBy(model)
                    };

                    return this.GetReportBuilded(model, reportParamsPayroll, employeesByName, "EmployeeListReport.rdl",
                    "dsemployee", force);
                }

                // Annual payroll summary. It sits below the deductions and employee-list checks so
                // those payroll types never land here.
                if (model.DataSelectionId == "1" && model.PeriodSelectionId == "5")
                {
                    var payrolls = this.GetAllEmployeesPayrollAnnualSummary(model);

                    if (payrolls.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var months = this.GetAllMonths(model);
                    var allmonths = this.GetAllMonths(model);
                    var monthsAvailable = allmonths;

                    foreach (var payroll in payrolls)
                    {
                        foreach (var day in months)
                        {
                            if (payroll.PayDate.Month == day.Month)
                            {
                                monthsAvailable = monthsAvailable.Where(val => val != day).ToArray();
                            }
                        }
                    }

                    allmonths.ForEach(x =>
                    {
                        payrolls.Add(new PayrollReportAnnualSummaryModel()
                        {
                            CompanyName = model.CompanyName,
                            PayDate = x
                        });
                    });

                    // For payroll, an employee id of "0" means all employees, so any other value
                    // marks a single-employee summary.
                    var reportParamsAnnual = new AnnualReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        IsIndividual = model.DataSelectionEmployeeId != "0",
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                    return this.GetReportBuilded(model, reportParamsAnnual, payrolls,
                        "PayrollReportAnnualSummary.rdl", "dspayroll", force);
                }

                // Catch-all for any remaining payroll selection: one row per payroll within the
                // date range.
                if (model.DataSelectionId == "1")
                {
                    var payrolls = this.GetEmployeePayrollIndividual(model);

                    if (payrolls.Count == 0)
                    {
                        return ShowNoData();
                    }

                    var reportParamsPayrollReport = new ReportParameters()
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        sortby = this.SortBy(model),
                        maskSSN = app.SystemSetup.MaskSSN,
                    };

                    return this.GetReportBuilded(model, reportParamsPayrollReport, payrolls,
                    "PayrollReport.rdl", "dspayroll", force);
                }

                // Reached when DataSelectionId is neither "1" nor "2", or a payment selection
                // matched none of the branches above.
                return ShowNoData();
            };
        }

        #region Private methods

        /// <summary>
        /// Normalises the sort code and writes it back onto the model. Payroll allows 1, 2 and 3;
        /// payments allow 1 and 2 and map 4 to 2; any other value becomes 1. Example: a payment
        /// request with 4 returns 2, a payroll request with 7 returns 1. For other DataSelectionId
        /// values the stored code is returned unchanged.
        /// </summary>
        private int SortBy(DataReportModel model)
        {
            // The cases that assign a value to itself just confirm that the value is allowed; only
            // the default (and, for payments, case 4) changes it.
            if (model.DataSelectionId == "1")
            {
                switch (model.SortTypeSelectionId)
                {
                    case 1:
                        model.SortTypeSelectionId = 1;
                        break;
                    case 2:
                        model.SortTypeSelectionId = 2;
                        break;
                    case 3:
                        model.SortTypeSelectionId = 3;
                        break;
                    default:
                        model.SortTypeSelectionId = 1;
                        break;
                }
            }

            if (model.DataSelectionId == "2")
            {
                switch (model.SortTypeSelectionId)
                {
                    case 1:
                        model.SortTypeSelectionId = 1;
                        break;
                    case 2:
                        model.SortTypeSelectionId = 2;
                        break;
                    case 4:
                        model.SortTypeSelectionId = 2;
                        break;
                    default:
                        model.SortTypeSelectionId = 1;
                        break;
                }
            }

            // The caller reads the return value, but the model now also holds the normalised code
            // for any later reader.
            return model.SortTypeSelectionId;
        }

        /// <summary>
        /// Builds the "no data" page. LanguageId 1 gives English and every other id gives Spanish.
        /// </summary>
        private Response ShowNoData()
        {
            // The application settings are queried again here, so the language follows the current
            // settings rather than any value held by the caller.
            var app = Bus.Query<Application>(new ApplicationQuery());
            var message = app.SystemSetup.Preferences.LanguageId == 1
                ? "No data was found with the selection criteria."
                : "No se encontraron datos con los criterios de selecci&oacute;n";

            var htmlresponse = "<br><br><center><span style='font-family:sans-serif;font-size:14pt;font-weight:bold;'>" +
                message + "</span></center>";

            // Nancy converts the returned string into an HTML response by implicit conversion.
            return htmlresponse;
        }

        /// <summary>
        /// Shared renderer for every branch. It derives the download file name from the selection
        /// codes, wraps the rows in a single ReportSource and renders the named RDL template into
        /// PDF or Excel bytes.
        /// </summary>
        private Response GetReportBuilded(DataReportModel model, Object reportParams, Object dataSource, string reportName, string dataMember, bool force)
        {
            // ExportType value 0 means PDF; any other value is treated as Excel for the extension
            // and MIME type.
            var fileExt = (int)model.ExportType == 0 ? ".pdf" : ".xls";
            var fileMime = (int)model.ExportType == 0 ? "application/pdf" : "application/vnd.ms-excel";


            // Strips every non-word character from the company name for use in the file name;
            // "Acme, Inc." becomes "AcmeInc".
            var csn = Regex.Replace(model.CompanyName, "\\W", string.Empty);
            // reportType grows in stages. For example, DataSelectionId "1" with payroll type "1"
            // and period "5" gives "PayrollsDeductionsAnnualSummary", and DataSelectionId "2" with
            // payment type "2" gives "PaymentsContractorList".
            var reportType = model.DataSelectionId == "1" ? "Payrolls" : "Payments";

            // Each of these lines either appends a suffix or rewrites the value unchanged, so
            // their order sets the order of the suffixes.
            reportType = model.DataSelectionId == "1" && model.DataSelectionPayrollType == "1" ? string.Format("{0}{1}", reportType, "Deductions") : string.Format("{0}", reportType);
            reportType = model.DataSelectionId == "1" && model.DataSelectionPayrollType == "2" ? string.Format("{0}{1}", reportType, "EmployeeList") : string.Format("{0}", reportType);
            reportType = model.DataSelectionId == "2" && model.DataSelectionPaymentType == "2" ? string.Format("{0}{1}", reportType, "ContractorList") : string.Format("{0}", reportType);
            reportType = model.PeriodSelectionId == "5" ? string.Format("{0}{1}", reportType, "AnnualSummary") : string.Format("{0}", reportType);

            // int.Parse throws on a null or non-numeric informative type, so the bound model must
            // carry a number here even for payroll reports.
            if (int.Parse(model.DataSelectionInformativeType) != 0)
            {
                // For payment reports, prefixes the name of the InformativeType enum member for
                // that number, joined by an underscore.
                reportType = model.DataSelectionId == "2" ? string.Format("{0}_{1}", (InformativeType)int.Parse(model.DataSelectionInformativeType), reportType) : string.Format("{0}", reportType);
            }

            // Pattern is "{reportType}Report_{company}{ext}", for example
            // "PaymentsContractorListReport_AcmeInc.pdf" before the replacements below.
            var title = string.Format("{0}Report_{1}{2}", reportType, csn, fileExt);

            // List reports drop the "Payrolls" or "Payments" word, turning the example above into
            // "ContractorListReport_AcmeInc.pdf". Each replacement is keyed only on its type code,
            // not on DataSelectionId.
            title = model.DataSelectionPayrollType == "2" ? title.Replace("Payrolls", "") : title;
            title = model.DataSelectionPaymentType == "2" ? title.Replace("Payments", "") : title;

            // One data source whose Name and DataMember both take the dataset name passed in by
            // the route, so it must match the dataset defined in the template.
            var sources = new List<ReportSource>() 
            { 
                new ReportSource()
                {
                    DataMember = dataMember,
                    DataSourceId = "dsReport",
                    Name = dataMember,
                    Value = dataSource
                } 
            };

            var reportBuilder = new ReportBuilder { ReportDisplayName = "dspayment" };
            // The export format reaches the builder as the enum member name, not as its number.
            var bytes = reportBuilder.SetRdlReportToBytes(reportParams, sources, reportName, model.ExportType.ToString());

            // The stream is created once and captured by the lambda, so FileResponse reads these
            // bytes when it writes the body.
            var stream = new MemoryStream(bytes);

            // Excel output always passes true as the last argument; only PDF output honours the
            // forceDownload value.
            if (model.ExportType == ExportType.Excel)
            {
                return new FileResponse(() => stream, fileMime, title, true);
            }

            return new FileResponse(() => stream, fileMime, title, force);
        }

        /// <summary>
        /// Returns false for null, empty or whitespace input, otherwise true only if every
        /// character is a digit; char.IsDigit also accepts Unicode decimal digits outside 0-9.
        /// </summary>
        private bool IsNumber(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return false;

            return value.All(x => char.IsDigit(x));
        }

        /// <summary>
        /// Loads the payrolls in the requested range. An employee id of "0" expands to every
        /// employee of the company (inactive ones only when IncludeInactives is set); any other id
        /// is used alone.
        /// </summary>
        private IEnumerable<Payroll> GetPayrolls(DataReportModel model)
        {
            // GetFromThruDates always fills the end date on every path, which the to.Value call
            // below depends on.
            var dates = this.GetFromThruDates(model);
            var from = dates[0];
            var to = dates[1];
            var employeesId = model.DataSelectionEmployeeId == "0" ? this.GetEmployees(model.CompanyId, model.IncludeInactives).Select(a => a.Id).ToList() : new List<string> { model.DataSelectionEmployeeId };

            // The In filter keeps only payrolls whose employee is in the id list, even if the
            // query returns others. The result is a deferred LINQ sequence, so these filters run
            // each time the caller enumerates it.
            var pays = this.GetPayrolls(model.CompanyId, employeesId, from, to.Value).Where(p => p.EmployeeId.In(employeesId));

            // For a single employee this second filter keeps the same rows the first one already
            // kept.
            if (model.DataSelectionEmployeeId != "0")
            {
                pays = pays.Where(x => x.EmployeeId.In(model.DataSelectionEmployeeId));
            }

            return pays;
        }

        /// <summary>
        /// Joins payrolls with their employees and the company into flat PayrollReport rows. An
        /// empty input returns an empty list without querying the company.
        /// </summary>
        private IEnumerable<PayrollReport> GetPayrollReport(IEnumerable<Payroll> payrolls, string companyId, bool includeInactives)
        {
            if (payrolls.Any())
            {
                // One company lookup serves every row, so all rows share the same EIN and company
                // name.
                var company = Bus.Query<Company>(new CompanyQuery() { CompanyId = companyId });
                var empsIds = payrolls.Select(x => x.EmployeeId).ToArray();

                // Employees are filtered by the includeInactives flag, and the inner join below
                // drops any payroll whose employee is not in that set.
                var employees = this.GetEmployees(companyId, includeInactives).Where(e => e.Id.In(empsIds));
                // ExemptCode is null when the employee has no W2PR record. The result is
                // materialised with ToList, so later passes do not rerun the join.
                var payrollReport = payrolls
                    .Join(employees, p => p.EmployeeId, e => e.Id, (p, e) => new { p, e })
                    .Where(a => a.p.EmployeeId == a.e.Id).Select(a => new PayrollReport()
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
                        ExemptCode = a.e.W2PR != null ? a.e.W2PR.ExemptCode : null,
                        ReferenceNo = a.p.ReferenceNo,
                        Deductions = a.p.Deductions,
                        Taxable = a.p.Taxable,
                        NonTaxable = a.p.NonTaxable,
                        Informational = a.p.Informational,
                        IsInactive = a.e.IsInactive
                    })
                    .ToList();
                return payrollReport;
            }

            return new List<PayrollReport>();
        }

        /// <summary>
        /// Builds one annual-summary row per payroll, with taxable, non-taxable and deduction
        /// totals and a net income.
        /// </summary>
        private List<PayrollReportAnnualSummaryModel> GetAllEmployeesPayrollAnnualSummary(DataReportModel model)
        {
            var payrolls = this.GetPayrolls(model);
            var payrollReport = this.GetPayrollReport(payrolls, model.CompanyId, model.IncludeInactives);

            var reportModels = new List<PayrollReportAnnualSummaryModel>();

            foreach (var pay in payrollReport)
            {
                // FICA and TotalWeeks are reported per row but are not part of totalDeductions.
                var totalDeductions = pay.Deductions.Withholding + pay.Deductions.SocialSecurity + pay.Deductions.Medicare + pay.Deductions.MedicarePlus + pay.Deductions.Disability + pay.Deductions.Chauffeur + pay.Deductions.Other;
                var totalNonTaxable = pay.NonTaxable.Cafeteria + pay.NonTaxable.CharityContribution + pay.NonTaxable.HealthPlan + pay.NonTaxable.N401Income + pay.NonTaxable.Other + pay.NonTaxable.OtherRetirement + pay.NonTaxable.Reimbursement + pay.NonTaxable.SavingProgram;
                decimal totalTaxable = pay.Taxable.Wages + pay.Taxable.Commissions + pay.Taxable.Allowances + pay.Taxable.Tips + pay.Taxable.Other;
                // Net income is taxable plus non-taxable minus deductions. Example: wages 1000,
                // commissions 200 and tips 50 give taxable 1250; with non-taxable 100 and
                // deductions 300, net income is 1050.
                var netIncome = totalTaxable + totalNonTaxable - totalDeductions;
                // For a company-wide summary (employee id "0") the EIN and CompanyName fields hold
                // the company's values. For a single employee they hold the SSN and the name as
                // "Last SecondLast First Middle".
                reportModels.Add(new PayrollReportAnnualSummaryModel()
                {
                    PayDate = pay.PayDate,
                    EIN = (model.DataSelectionEmployeeId == "0") ? model.CompanyEIN : pay.SSN,
                    CompanyName = (model.DataSelectionEmployeeId == "0") ? model.CompanyName : string.Format("{0} {1} {2} {3}", pay.LastName, pay.SecondLastName, pay.FirstName, pay.MiddleName),
                    Wages = pay.Taxable.Wages,
                    Commissions = pay.Taxable.Commissions,
                    Allowances = pay.Taxable.Allowances,
                    Tips = pay.Taxable.Tips,
                    Other = pay.Taxable.Other,
                    NonTaxable = totalNonTaxable,
                    Taxable = totalTaxable,
                    N401Income = pay.NonTaxable.N401Income,
                    OtherRetirement = pay.NonTaxable.OtherRetirement,
                    Reimbursement = pay.NonTaxable.Reimbursement,
                    Cafeteria = pay.NonTaxable.Cafeteria,
                    HealthPlan = pay.NonTaxable.HealthPlan,
                    CharityContribution = pay.NonTaxable.CharityContribution,
                    SavingProgram = pay.NonTaxable.SavingProgram,
                    Withholding = pay.Deductions.Withholding,
                    SocialSecurity = pay.Deductions.SocialSecurity,
                    Medicare = pay.Deductions.Medicare,
                    MedicarePlus = pay.Deductions.MedicarePlus,
                    FICA = pay.Deductions.FICA,
                    Disability = pay.Deductions.Disability,
                    Chauffeur = pay.Deductions.Chauffeur,
                    CODA401K = pay.Informational.CODA401K,
                    Law324 = pay.Informational.Law324,
                    ExemptSalary = pay.ExemptCode,
                    OtherDeductions = pay.Deductions.Other,
                    TotalDeductions = totalDeductions,
                    NetIncome = netIncome,
                    TotalWeeks = pay.Deductions.TotalWeeks
                });
            }

            return reportModels;
        }

        /// <summary>
        /// Builds one row per payroll for the general payroll report, using the same totals as the
        /// annual summary plus employee number, reference number and inactive flag.
        /// </summary>
        private List<PayrollIndividualReportModel> GetEmployeePayrollIndividual(DataReportModel model)
        {
            var payrolls = this.GetPayrolls(model);
            var payrollReport = this.GetPayrollReport(payrolls, model.CompanyId, model.IncludeInactives);

            var reportModels = new List<PayrollIndividualReportModel>();
            foreach (var pay in payrollReport)
            {
                var totalDeductions = pay.Deductions.Withholding + pay.Deductions.SocialSecurity + pay.Deductions.Medicare + pay.Deductions.MedicarePlus + pay.Deductions.Disability + pay.Deductions.Chauffeur + pay.Deductions.Other;
                var totalNonTaxable = pay.NonTaxable.Cafeteria + pay.NonTaxable.CharityContribution + pay.NonTaxable.HealthPlan + pay.NonTaxable.N401Income + pay.NonTaxable.Other + pay.NonTaxable.OtherRetirement + pay.NonTaxable.Reimbursement + pay.NonTaxable.SavingProgram;
                decimal totalTaxable = pay.Taxable.Wages + pay.Taxable.Commissions + pay.Taxable.Allowances + pay.Taxable.Tips + pay.Taxable.Other;
                var netIncome = totalTaxable + totalNonTaxable - totalDeductions;

                // The name is last-name first in four forms. With last "A", second last "B", first
                // "C" and middle "D" it is "A B, C D". Without a second last name it is "A, C D".
                // When the first name is empty the comma is left out.
                reportModels.Add(new PayrollIndividualReportModel
                {
                    CompanyName = pay.CompanyName,
                    EIN = pay.EIN,
                    EmployeeNo = pay.EmployeeNo,
                    EmployeeName = (string.IsNullOrEmpty(pay.SecondLastName)) ? ((string.IsNullOrEmpty(pay.FirstName)) ? string.Format("{0} {1} {2}", pay.LastName, pay.FirstName, pay.MiddleName) : string.Format("{0}, {1} {2}", pay.LastName, pay.FirstName, pay.MiddleName)) : ((string.IsNullOrEmpty(pay.FirstName)) ? string.Format("{0} {1} {2} {3}", pay.LastName, pay.SecondLastName, pay.FirstName, pay.MiddleName) : string.Format("{0} {1}, {2} {3}", pay.LastName, pay.SecondLastName, pay.FirstName, pay.MiddleName)),
                    SSN = pay.SSN,
                    ReferenceNo = pay.ReferenceNo,
                    PayDate = pay.PayDate,
                    Wages = pay.Taxable.Wages,
                    Commissions = pay.Taxable.Commissions,
                    Allowances = pay.Taxable.Allowances,
                    Tips = pay.Taxable.Tips,
                    Other = pay.Taxable.Other,
                    N401Income = pay.NonTaxable.N401Income,
                    OtherRetirement = pay.NonTaxable.OtherRetirement,
                    Reimbursement = pay.NonTaxable.Reimbursement,
                    Cafeteria = pay.NonTaxable.Cafeteria,
                    HealthPlan = pay.NonTaxable.HealthPlan,
                    CharityContribution = pay.NonTaxable.CharityContribution,
                    SavingProgram = pay.NonTaxable.SavingProgram,
                    NonTaxable = totalNonTaxable,
                    Taxable = totalTaxable,
                    Withholding = pay.Deductions.Withholding,
                    SocialSecurity = pay.Deductions.SocialSecurity,
                    Medicare = pay.Deductions.Medicare,
                    MedicarePlus = pay.Deductions.MedicarePlus,
                    FICA = pay.Deductions.FICA,
                    Disability = pay.Deductions.Disability,
                    Chauffeur = pay.Deductions.Chauffeur,
                    TotalWeeks = pay.Deductions.TotalWeeks,
                    OtherDeductions = pay.Deductions.Other,
                    CODA401K = pay.Informational.CODA401K,
                    Law324 = pay.Informational.Law324,
                    ExemptSalary = pay.ExemptCode,
                    TotalDeductions = totalDeductions,
                    NetIncome = netIncome,
                    IsInactive = pay.IsInactive
                });
            }

            return reportModels;
        }

        /// <summary>
        /// Builds the deductions-limitation rows. Rows are walked in pay-date order, keeping
        /// running totals for Social Security, disability and unemployment wages against the
        /// wage-base limits from the application settings, and the row where a limit is first
        /// reached gets a message.
        /// </summary>
        private List<PayrollReportDeductionsModel> GetPayrollDeductions(DataReportModel model)
        {
            decimal unemploymentAmount;
            decimal disabilityAmount;
            decimal ssPercentage;

            var reportModels = new List<PayrollReportDeductionsModel>();

            var app = Bus.Query<Application>(new ApplicationQuery());

            // Three wage-base ceilings, one for each running total below.
            var ssLimit = app.Payroll.Values.SSMaximumBaseWage;
            var lDisabilityLimit = app.Payroll.Values.LocalDisabilityMaximumWageBase;
            var lUnemploymentLimit = app.Payroll.Values.LocalUnemploymentMaximumWageBase;

            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = model.CompanyId });
            // Ordering by pay date is what makes the running totals meaningful; GetPayrollReport
            // keeps the payroll order through its join, and the result is ordered again here.
            var payrolls = this.GetPayrolls(model).OrderBy(x => x.PayDate);
            var payrollReport = this.GetPayrollReport(payrolls, model.CompanyId, model.IncludeInactives).OrderBy(x => x.PayDate);

            // A single employee is looked up by the selected id, and its IsAgricultural flag
            // decides the rate and disability handling for every row in the loop.
            var employee = Bus.Query<Employee>(new EmployeeQuery { EmployeeId = model.DataSelectionEmployeeId });
            // The quarterly agricultural and regular unemployment settings each supply a
            // percentage; which one is used depends on the employee flag.
            var quarterInfoAgricultureUnemploymentDisability = this.Map<QuarterAgricultureUnemploymentDisabilityModel>(company.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability);
            var quarterInfoRegularUnemploymentDisability = this.Map<QuarterRegularUnemploymentDisabilityModel>(company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability);

            // Whether tips count toward the unemployment and disability wage totals is a company
            // preference; a missing payroll preference counts as false.
            var includeTipsInUnemploymentB = company.Preferences.Payroll != null && company.Preferences.Payroll.IncludeTipsLine2APRUnemployment;
            var includeTipsInDisabilityC = company.Preferences.Payroll != null && company.Preferences.Payroll.IncludeTipsLine2BPRDisability;

            var unemploymentDisabilityDate = string.Empty;
            var unemploymentDate = string.Empty;
            var socialSecurityDate = string.Empty;

            // The accumulators and reached flags live outside the loop, so every row adds to the
            // same totals.
            ssPercentage = 0;
            decimal ssAccumulated = 0;
            var ssLimitHasBeenReached = false;

            disabilityAmount = 0;
            decimal disabilityAccumulated = 0;
            var localDisabilityLimitHasBeenReached = false;

            unemploymentAmount = 0;
            decimal unemploymentAccumulated = 0;
            var localUnemplimentLimitHasBeenReached = false;
            // Starts at the unemployment limit and is reduced by each row's wages while the total
            // stays under it, so it holds what remains up to the limit.
            var unemploymentAmountLeftToPay = (decimal)lUnemploymentLimit;

            // Any language id other than 1 is treated as Spanish, matching ShowNoData.
            var languageSpanish = app.SystemSetup.Preferences.LanguageId != 1;

            // Placeholders: {0} is the month name, {1} the employee name and {2} a line break, so
            // messages can be concatenated one per line.
            var ssMessage = languageSpanish ? "- En {0} {1} cumplió con el límite de Seguro Social. {2}" : "- In {0} {1} met the limit for Social Security. {2}";
            var sdMessage = languageSpanish ? "- En {0} {1} cumplió con el límite de Incapacidad. {2}" : "- In {0} {1} met the limit for Disability. {2}";
            var unemploymentMessage = languageSpanish ? "- En {0} {1} cumplió con el límite de Desempleo. {2}" : "- In {0} {1} met the limit for Unemployment. {2}";


            foreach (var pay in payrollReport)
            {
                var totalDeductions = pay.Deductions.Withholding + pay.Deductions.SocialSecurity + pay.Deductions.Medicare + pay.Deductions.MedicarePlus + pay.Deductions.Disability + pay.Deductions.Chauffeur + pay.Deductions.Other;
                var totalNonTaxable = pay.NonTaxable.Cafeteria + pay.NonTaxable.CharityContribution + pay.NonTaxable.HealthPlan + pay.NonTaxable.N401Income + pay.NonTaxable.Other + pay.NonTaxable.OtherRetirement + pay.NonTaxable.Reimbursement + pay.NonTaxable.SavingProgram;
                var totalTaxable = pay.Taxable.Wages + pay.Taxable.Commissions + pay.Taxable.Allowances + pay.Taxable.Tips + pay.Taxable.Other;
                var netIncome = totalTaxable + totalNonTaxable - totalDeductions;

                // The Social Security base counts only wages, commissions and allowances. The
                // disability and unemployment bases also add Other and, if the preference allows,
                // tips.
                var totalSS = pay.Taxable.Wages + pay.Taxable.Commissions + pay.Taxable.Allowances;
                var totalDS = pay.Taxable.Wages + pay.Taxable.Commissions + pay.Taxable.Allowances + pay.Taxable.Other + (includeTipsInDisabilityC ? pay.Taxable.Tips : 0);
                var totalUA = pay.Taxable.Wages + pay.Taxable.Commissions + pay.Taxable.Allowances + pay.Taxable.Other + (includeTipsInUnemploymentB ? pay.Taxable.Tips : 0);

                // Name order here is first-name first, unlike the other payroll reports.
                var composedName = string.IsNullOrEmpty(pay.SecondLastName) ? string.Format("{0} {1} {2}", pay.FirstName, pay.MiddleName, pay.LastName) :
                    string.Format("{0} {1} {2} {3}", pay.FirstName, pay.MiddleName, pay.LastName, pay.SecondLastName);

                var general = string.Empty;

                // Example with a limit of 10000 and rows of 6000, 5000 and 3000. Row one totals
                // 6000 and keeps its deduction. Row two reaches 11000, keeps its deduction, logs
                // the message and sets the flag. Row three reports 0.
                ssAccumulated += totalSS;
                // The comparison is strict, so a total exactly equal to the limit counts as
                // reaching it.
                if (ssAccumulated < ssLimit)
                {
                    ssPercentage = pay.Deductions.SocialSecurity;
                }
                else if (ssLimitHasBeenReached)
                {
                    // After the limit row, Social Security is reported as 0 for every later row.
                    ssPercentage = 0;
                }
                else
                {
                    ssPercentage = pay.Deductions.SocialSecurity;
                    // The month name comes from Config.SpanishCulture in Spanish and from the
                    // current thread culture otherwise.
                    socialSecurityDate = (languageSpanish) ? pay.PayDate.ToString("MMMM", Config.SpanishCulture) : pay.PayDate.ToString("MMMM");
                    general += string.Format(ssMessage, socialSecurityDate, composedName, Environment.NewLine);
                    ssLimitHasBeenReached = true;
                }

                // Disability follows the same three states as Social Security: under the limit,
                // the single row that reaches it, and zero afterwards.
                disabilityAccumulated += totalDS;
                if (disabilityAccumulated < lDisabilityLimit)
                {
                    disabilityAmount = pay.Deductions.Disability;
                }
                else if (localDisabilityLimitHasBeenReached)
                {
                    disabilityAmount = 0;
                }
                else
                {
                    disabilityAmount = pay.Deductions.Disability;
                    unemploymentDisabilityDate = (languageSpanish) ? pay.PayDate.ToString("MMMM", Config.SpanishCulture) : pay.PayDate.ToString("MMMM");
                    general += string.Format(sdMessage, unemploymentDisabilityDate, composedName, Environment.NewLine);
                    localDisabilityLimitHasBeenReached = true;
                }

                // Reset per row. Unlike the other two totals, this holds a wage amount, which is
                // turned into money by the rate further down.
                unemploymentAmount = 0;
                // Both branches apply the same accumulation; the agricultural flag matters only
                // for the rate and for disability further down.
                if (employee.IsAgricultural)
                {
                    unemploymentAccumulated += totalUA;

                    // Example with a limit of 7000 and rows of 4000 then 5000. Row one stays under
                    // it, so its amount is 4000 and 3000 is left. Row two brings the total to
                    // 9000, so its amount is the remaining 3000 and the message is logged. Later
                    // rows get 0.
                    if (unemploymentAccumulated < lUnemploymentLimit)
                    {
                        unemploymentAmount = totalUA;
                        unemploymentAmountLeftToPay = unemploymentAmountLeftToPay - totalUA;
                    }
                    else if (localUnemplimentLimitHasBeenReached)
                    {
                        unemploymentAmount = 0;
                    }
                    else
                    {
                        // The row that reaches the limit is charged only for what was left under
                        // the ceiling, not for its full wages.
                        unemploymentAmount = unemploymentAmountLeftToPay;
                        unemploymentDate = (languageSpanish) ? pay.PayDate.ToString("MMMM", Config.SpanishCulture) : pay.PayDate.ToString("MMMM");
                        general += string.Format(unemploymentMessage, unemploymentDate, composedName, Environment.NewLine);
                        localUnemplimentLimitHasBeenReached = true;
                    }
                }
                else
                {
                    unemploymentAccumulated += totalUA;

                    if (unemploymentAccumulated < lUnemploymentLimit)
                    {
                        unemploymentAmount = totalUA;
                        unemploymentAmountLeftToPay = unemploymentAmountLeftToPay - totalUA;
                    }
                    else if (localUnemplimentLimitHasBeenReached)
                    {
                        unemploymentAmount = 0;
                    }
                    else
                    {
                        unemploymentAmount = unemploymentAmountLeftToPay;
                        unemploymentDate = (languageSpanish) ? pay.PayDate.ToString("MMMM", Config.SpanishCulture) : pay.PayDate.ToString("MMMM");
                        general += string.Format(unemploymentMessage, unemploymentDate, composedName, Environment.NewLine);
                        localUnemplimentLimitHasBeenReached = true;
                    }
                }

                // A percentage that is null or not positive gives a multiplier of 0, since a
                // lifted comparison with null is false. Example: an amount of 3000 at a rate of
                // 1.0 gives 30.
                var percent = unemploymentAmount * (quarterInfoAgricultureUnemploymentDisability.UnemploymentPercentage > 0 ? quarterInfoAgricultureUnemploymentDisability.UnemploymentPercentage.Value / 100 : 0);
                var percent2 = unemploymentAmount * (quarterInfoRegularUnemploymentDisability.UnemploymentPercentage > 0 ? quarterInfoRegularUnemploymentDisability.UnemploymentPercentage.Value / 100 : 0);

                // Disability is reported as 0 for agricultural employees, and Unemployment uses
                // the agricultural or regular rate by the same flag.
                reportModels.Add(new PayrollReportDeductionsModel()
                {
                    CompanyName = pay.CompanyName,
                    EIN = pay.EIN,
                    EmployeeName = composedName,
                    ReferenceNo = pay.ReferenceNo,
                    PayDate = pay.PayDate,
                    Wages = pay.Taxable.Wages,
                    Commissions = pay.Taxable.Commissions,
                    Allowances = pay.Taxable.Allowances,
                    Tips = pay.Taxable.Tips,
                    Other = pay.Taxable.Other,
                    N401Income = pay.NonTaxable.N401Income,
                    OtherRetirement = pay.NonTaxable.OtherRetirement,
                    Reimbursement = pay.NonTaxable.Reimbursement,
                    Cafeteria = pay.NonTaxable.Cafeteria,
                    HealthPlan = pay.NonTaxable.HealthPlan,
                    CharityContribution = pay.NonTaxable.CharityContribution,
                    SavingProgram = pay.NonTaxable.SavingProgram,
                    NonTaxable = totalNonTaxable,
                    Taxable = totalTaxable,
                    Withholding = pay.Deductions.Withholding,
                    SocialSecurity = ssPercentage,
                    Medicare = pay.Deductions.Medicare,
                    MedicarePlus = pay.Deductions.MedicarePlus,
                    FICA = pay.Deductions.FICA,
                    Disability = employee.IsAgricultural ? 0 : disabilityAmount,
                    Unemployment = employee.IsAgricultural ? percent : percent2,
                    Chauffeur = pay.Deductions.Chauffeur,
                    TotalWeeks = pay.Deductions.TotalWeeks,
                    OtherDeductions = pay.Deductions.Other,
                    CODA401K = pay.Informational.CODA401K,
                    Law324 = pay.Informational.Law324,
                    TotalDeductions = totalDeductions,
                    NetIncome = netIncome,
                    LimitationMessage = general
                });
            }

            // Joins every row's message in pay-date order into one text.
            StringBuilder messageLimitation = new StringBuilder();
            reportModels.ForEach(x =>
            {
                messageLimitation.Append(x.LimitationMessage);
            });

            // Every row then carries the full combined text, so the template can show all limit
            // messages from any row.
            reportModels.ForEach(x =>
            {
                x.LimitationMessage = messageLimitation.ToString();
            });

            return reportModels;
        }

        /// <summary>
        /// Loads payments of one informative type through a saga, for the model's date range and
        /// either one contractor (single-element id array) or all (null ids).
        /// </summary>
        private IEnumerable<PaymentReportModel> GetPayments(InformativeType informativeType, DataReportModel model)
        {
            var dates = this.GetFromThruDates(model);
            var from = dates[0];
            var to = dates[1];

            // GetFromThruDates always sets the end date, so PayDateTo always receives a value.
            return Bus.Execute<PaymentsReportsSearchSagaResult>(new PaymentsReportsSearchSaga { ContractorsIds = (model.DataSelectionContractorId == null ? null : new[] { model.DataSelectionContractorId }), CompanyId = model.CompanyId, InformativeTypeId = informativeType, PayDateFrom = from, PayDateTo = to ?? to.Value }).PaymentsReport;
        }

        /// <summary>
        /// Maps saga results to the 480.6AB model through an intermediate model, then keeps only
        /// rows whose PayDate lies within the range, inclusive at both ends.
        /// </summary>
        private List<Payment_I480_6AB_ReportModel> GetContractorsPaymentInformative6AB(DataReportModel model)
        {

            // These dates are computed again here, after GetPayments computed them;
            // GetFromThruDates only fills a blank side of the model, so both calls return the same
            // range.
            var dates = this.GetFromThruDates(model);
            var dfrom = dates[0];
            var dTo = dates[1];

            var paymets = GetPayments(InformativeType.I480_6AB, model);

            // Starts as an empty list; rows are added one by one below.
            var payments = new List<IntermediateInformativeModel>(new BindingList<IntermediateInformativeModel>());
            foreach (var x in paymets)
            {
                // Each payment is converted to the intermediate model first, and the whole list is
                // then mapped to the form-specific model in one call.
                payments.Add(this.Map<PaymentReportModel, IntermediateInformativeModel>(x));
            }

            // A row with a null PayDate fails both lifted comparisons and is dropped.
            return (from x in this.Map<List<Payment_I480_6AB_ReportModel>>(payments) where x.PayDate >= dfrom && x.PayDate <= dTo select x).ToList();
        }

        /// <summary>
        /// Same two-step mapping for 480.6C, without the extra date filter.
        /// </summary>
        private List<Payment_I480_6C_ReportModel> GetContractorsPaymentByInformative6C(DataReportModel model)
        {
            var paymets = GetPayments(InformativeType.I480_6C, model);
            var payments = new List<IntermediateInformativeModel>(new BindingList<IntermediateInformativeModel>());
            foreach (var x in paymets)
            {
                payments.Add(this.Map<PaymentReportModel, IntermediateInformativeModel>(x));
            }
            // The mapped list is returned as-is; the caller appends month placeholders to it
            // directly.
            return this.Map<List<Payment_I480_6C_ReportModel>>(payments);
        }

        /// <summary>
        /// Same two-step mapping for 480.6D.
        /// </summary>
        private List<Payment_I480_6D_ReportModel> GetContractorsPaymentByInformative6D(DataReportModel model)
        {
            var paymets = GetPayments(InformativeType.I480_6D, model);
            var payments = new List<IntermediateInformativeModel>(new BindingList<IntermediateInformativeModel>());
            foreach (var x in paymets)
            {
                payments.Add(this.Map<PaymentReportModel, IntermediateInformativeModel>(x));
            }
            return this.Map<List<Payment_I480_6D_ReportModel>>(payments);
        }

        /// <summary>
        /// Same two-step mapping for 480.7.
        /// </summary>
        private List<Payment_I480_7_ReportModel> GetContractorsPaymentByInformative7(DataReportModel model)
        {
            var paymets = GetPayments(InformativeType.I480_7, model);
            var payments = new List<IntermediateInformativeModel>(new BindingList<IntermediateInformativeModel>());
            foreach (var x in paymets)
            {
                payments.Add(this.Map<PaymentReportModel, IntermediateInformativeModel>(x));
            }

            return this.Map<List<Payment_I480_7_ReportModel>>(payments);
        }

        /// <summary>
        /// Same two-step mapping for 480.7A.
        /// </summary>
        private List<Payment_I480_7A_ReportModel> GetContractorsPaymentByInformative7A(DataReportModel model)
        {
            var paymets = GetPayments(InformativeType.I480_7A, model);
            var payments = new List<IntermediateInformativeModel>(new BindingList<IntermediateInformativeModel>());
            foreach (var x in paymets)
            {
                payments.Add(this.Map<PaymentReportModel, IntermediateInformativeModel>(x));
            }

            return this.Map<List<Payment_I480_7A_ReportModel>>(payments);
        }

        /// <summary>
        /// Same two-step mapping for 480.7B.
        /// </summary>
        private List<Payment_I480_7B_ReportModel> GetContractorsPaymentByInformative7B(DataReportModel model)
        {
            var paymets = GetPayments(InformativeType.I480_7B, model);
            var payments = new List<IntermediateInformativeModel>(new BindingList<IntermediateInformativeModel>());
            foreach (var x in paymets)
            {
                payments.Add(this.Map<PaymentReportModel, IntermediateInformativeModel>(x));
            }
            return this.Map<List<Payment_I480_7B_ReportModel>>(payments);
        }

        /// <summary>
        /// Same two-step mapping for 480.7C.
        /// </summary>
        private List<Payment_I480_7C_ReportModel> GetContractorsPaymentByInformative7C(DataReportModel model)
        {
            var paymets = GetPayments(InformativeType.I480_7C, model);
            var payments = new List<IntermediateInformativeModel>(new BindingList<IntermediateInformativeModel>());
            foreach (var x in paymets)
            {
                payments.Add(this.Map<PaymentReportModel, IntermediateInformativeModel>(x));
            }
            return this.Map<List<Payment_I480_7C_ReportModel>>(payments);
        }

        /// <summary>
        /// Same two-step mapping for 480.7D.
        /// </summary>
        private List<Payment_I480_7D_ReportModel> GetContractorsPaymentByInformative7D(DataReportModel model)
        {
            var paymets = GetPayments(InformativeType.I480_7D, model);
            var payments = new List<IntermediateInformativeModel>(new BindingList<IntermediateInformativeModel>());
            foreach (var x in paymets)
            {
                payments.Add(this.Map<PaymentReportModel, IntermediateInformativeModel>(x));
            }
            return this.Map<List<Payment_I480_7D_ReportModel>>(payments);
        }

        /// <summary>
        /// Returns a two-element array, start date then end date; neither element is ever null on
        /// any path. The method also copies a lone date onto the empty side of the model, which
        /// later callers then see.
        /// </summary>
        private DateTime?[] GetFromThruDates(DataReportModel model)
        {
            var app = Bus.Query<Application>(new ApplicationQuery());
            // The application year is the anchor; int.Parse throws if it is not numeric.
            var year = int.Parse(app.Year);

            // With only one date supplied, the range becomes that single day.
            if (string.IsNullOrEmpty(model.DateFrom) && !string.IsNullOrEmpty(model.DateTo))
            {
                model.DateFrom = model.DateTo;
            }

            if (!string.IsNullOrEmpty(model.DateFrom) && string.IsNullOrEmpty(model.DateTo))
            {
                model.DateTo = model.DateFrom;
            }

            DateTime? from;
            DateTime? to;
            // For annual requests the typed dates are ignored. If the application year is Y and
            // DataSelectionYear is Y-1, the range is July 1 to December 31 of Y-1; any other
            // selected year gives January 1 to December 31 of Y.
            if (model.PeriodSelectionId == "5")
            {
                from = model.DataSelectionYear == (year - 1).ToString()
                    ? (DateTime?)new DateTime(year - 1, 7, 1)
                    : new DateTime(year, 1, 1);

                to = model.DataSelectionYear == (year - 1).ToString()
                    ? (DateTime?)new DateTime(year - 1, 12, 31)
                    : new DateTime(year, 12, 31);

                return new[] { from, to };
            }

            // DateTime.Parse uses the current culture and throws on text it cannot read.
            if (!string.IsNullOrEmpty(model.DateFrom) && !string.IsNullOrEmpty(model.DateTo))
            {
                from = DateTime.Parse(model.DateFrom);
                to = DateTime.Parse(model.DateTo);

                // A reversed range collapses to the single end day instead of being swapped.
                if (from > to)
                {
                    from = to;
                }
            }
            else
            {
                // With no dates at all, the same year rule as the annual case applies.
                from = model.DataSelectionYear == (year - 1).ToString()
                    ? (DateTime?)new DateTime(year - 1, 7, 1)
                    : new DateTime(year, 1, 1);

                to = model.DataSelectionYear == (year - 1).ToString()
                    ? (DateTime?)new DateTime(year - 1, 12, 31)
                    : new DateTime(year, 12, 31);
            }

            return new[] { from, to };
        }

        /// <summary>
        /// Returns the first day of each month of the selected year, used to pad annual reports.
        /// </summary>
        private DateTime[] GetAllMonths(DataReportModel model)
        {
            var app = Bus.Query<Application>(new ApplicationQuery());

            // int.Parse throws if DataSelectionYear is empty or non-numeric, so every annual
            // request must carry a year.
            var january = new DateTime(int.Parse(model.DataSelectionYear), 1, 1);
            var february = new DateTime(int.Parse(model.DataSelectionYear), 2, 1);
            var march = new DateTime(int.Parse(model.DataSelectionYear), 3, 1);
            var april = new DateTime(int.Parse(model.DataSelectionYear), 4, 1);
            var may = new DateTime(int.Parse(model.DataSelectionYear), 5, 1);
            var june = new DateTime(int.Parse(model.DataSelectionYear), 6, 1);
            var july = new DateTime(int.Parse(model.DataSelectionYear), 7, 1);
            var august = new DateTime(int.Parse(model.DataSelectionYear), 8, 1);
            var september = new DateTime(int.Parse(model.DataSelectionYear), 9, 1);
            var october = new DateTime(int.Parse(model.DataSelectionYear), 10, 1);
            var november = new DateTime(int.Parse(model.DataSelectionYear), 11, 1);
            var december = new DateTime(int.Parse(model.DataSelectionYear), 12, 1);

            // The year before the application year gets only July to December, matching the range
            // GetFromThruDates uses for that year.
            if (model.DataSelectionYear == (int.Parse(app.Year) - 1).ToString())
            {
                return new[] { july, august, september, october, november, december };
            }

            // Any other selected year gets all twelve months of that year; unlike
            // GetFromThruDates, this uses DataSelectionYear and not the application year.
            return new[] { january, february, march, april, may, june, july, august, september, october, november, december };
        }

        #endregion

        /// <summary>
        /// Fetches the company's employees, optionally including inactive ones.
        /// </summary>
        private IEnumerable<Employee> GetEmployees(string companyId, bool includeInactives)
        {
            var result = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery
                {
                    CompanyId = companyId,
                    IncludeInactives = includeInactives
                });

            // Materialised with ToList so that callers can enumerate the result several times
            // without repeating the query.
            return result.Employees.ToList();
        }

        /// <summary>
        /// Queries payrolls by company, employee ids and pay-date range; the model-based overload
        /// above passes its computed range here.
        /// </summary>
        private IEnumerable<Payroll> GetPayrolls(string companyId, List<string> employeesId, DateTime? from, DateTime to)
        {
            var result = Bus.Query<PayrollsByEmployeesIdsByPayDateQueryResult>(new PayrollsByEmployeesIdsByPayDateQuery
           {
               CompanyId = companyId,
               EmployeesIds = employeesId,
               PayDateFrom = from,
               PayDateTo = to
           });

            // Returned as the query result holds it; the model-based overload adds deferred
            // filters on top of it.
            return result.Payrolls;
        }
    }
}
