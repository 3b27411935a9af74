/*
 * Builds contractor payment reports and the contractor list report, returning them as Nancy
 * responses. For payments, the entry method stores the given ReportsModule in a static field. It
 * then runs a search saga through the bus for the selected dates, contractor, company, informative
 * type and business unit, and maps each result first to an intermediate model and then to the
 * informative-specific row type T. The rows are rendered either as an annual summary, padded with
 * placeholder rows for months without payments, or as a year-to-date report, with the RDL file
 * chosen by informative type. The contractor list report loads a company's contractors and filters
 * them by status. An empty data set yields the no-data response instead of a report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Nancy;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.Models.Reports;
using RalmeVia.Module.PRPay22.Models.Reports.Contractor;
using RalmeVia.Module.PRPay22.Modules;
using RalmeVia.Module.PRPay22.RdlBuilder;
using Raven.Abstractions.Extensions;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Infrastructure.Reports
{
    /// <summary>
    /// Every member is static, including the report module field, so that field is shared by all
    /// calls.
    /// </summary>
    public class PaymentsReport
    {
        /// <summary>
        /// Set at the start of GetContractorPaymentsReport and read by
        /// GetContractorsPaymentByInformative for both mapping steps; being static, each call
        /// overwrites the value left by the previous one.
        /// </summary>
        private static ReportsModule _reportModule;

        /// <summary>
        /// Renders the payments with data set "dsPayment". T must be the row type that the report
        /// module maps intermediate models to, and it must match the selected informative type,
        /// because the annual placeholder rows are cast to T.
        /// </summary>
        public static Response GetContractorPaymentsReport<T>(DataReportModel model, Application app, bool forced, ReportsModule reportModule)
            where T : IPaymentI480Report
        {
            // Must run before GetContractorsPaymentByInformative, which uses the stored module for
            // its mappings.
            _reportModule = reportModule;
            var payments = GetContractorsPaymentByInformative<T>(model);
            if (payments.Count == 0)
                return Report.ShowNoData();
            // AnnualSummary takes the padded monthly path; every other period type falls through
            // to the year-to-date layout.
            if (model.PeriodSelectionId == ReportPeriodType.AnnualSummary)
            {
                var months = Report.GetAllMonths(model);
                // A second GetAllMonths call; the rows appended below come from its months without payments.
                var paymentsDate = Report.GetAllMonths(model);
                var allMonths = paymentsDate;
                // Payments without a PayDate never remove a month. The match compares only the
                // month number, so a payment dated 15 March removes the March entry whatever its
                // year or day.
                foreach (T payment in payments)
                {
                    foreach (var payDate in months.Where(payDate => payment.PayDate != null && payment.PayDate.Value.Month == payDate.Month))
                    {
                        // Rebuilds the array without the matched date, comparing by value, so it
                        // drops an equal date from the second GetAllMonths result. A second
                        // payment in the same month finds nothing left to remove.
                        allMonths = allMonths.Where(val => val != payDate).ToArray();
                    }
                }

                // Appends one row per month without payments, holding only CompanyName and PayDate, so every month
                // appears in the annual layout. The cast to T requires GetPaymentI480ReportModel
                // to return the model class that matches T for the selected informative type.
                allMonths.ForEach(x =>
                {
                    payments.Add((T)GetPaymentI480ReportModel(model, x));
                });
                // IsIndividual is true when a single ContractorId was supplied in the model.
                var parameters = new AnnualReportParameters
                    {
                        languageId = app.SystemSetup.Preferences.LanguageId,
                        IsIndividual = model.ContractorId != null,
                        maskSSN = app.SystemSetup.MaskSSN
                    };

                // The RDL name comes from the informative type; an unlisted type yields an empty
                // name.
                return Report.GetReport(model, parameters, payments,
                                        GetPaymentI480ReportAnnualSummaryName(model.DataSelectionInformativeType),
                                        "dsPayment", forced);
            }
            // Unlike the annual parameters, the year-to-date set passes the chosen sort order and
            // carries no IsIndividual flag.
            var ytdParameters = new ReportParameters
                {
                    languageId = app.SystemSetup.Preferences.LanguageId,
                    sortby = model.SortTypeSelectionId,
                    maskSSN = app.SystemSetup.MaskSSN
                };

            return Report.GetReport(model, ytdParameters, payments, GetPaymentI480ReportYtdName(model.DataSelectionInformativeType), "dsPayment", forced);
        }

        /// <summary>
        /// Resolves the from/thru pair from the model and runs the payment search saga through the
        /// bus, returning the result's PaymentsReport collection.
        /// </summary>
        private static IEnumerable<PaymentReportModel> GetPayments(DataReportModel model)
        {
            // Index 0 is the start of the range and index 1 its end.
            var dates = Report.GetFromThruDates(model);
            var fromDate = dates[0];
            var till = dates[1];
            var query = new PaymentsReportsSearchSaga
            {
                ContractorsIds = model.ReportContractorType == ReportContractorFilterType.All ? null : new[] { model.ContractorId },
                CompanyId = model.CompanyId,
                InformativeTypeId = model.DataSelectionInformativeType,
                BusinessUnit = model.DataSelectionBusinessUnit,
                PayDateFrom = fromDate,
                PayDateTo = till ?? till.Value
            };

            return Bus.Execute<PaymentsReportsSearchSagaResult>(query).PaymentsReport;
        }

        /// <summary>
        /// Maps in two steps: each search row becomes an IntermediateInformativeModel, then the
        /// whole list is mapped to List&lt;T&gt;, so only the mapping from the intermediate model
        /// needs to exist for each T.
        /// </summary>
        private static List<T> GetContractorsPaymentByInformative<T>(DataReportModel model)
            where T : IPaymentI480Report
        {
            var paymentsData = GetPayments(model);
            // The list starts empty, since it copies the items of a new, empty BindingList.
            var payments = new List<IntermediateInformativeModel>(new BindingList<IntermediateInformativeModel>());
            foreach (PaymentReportModel payment in paymentsData)
            {
                var itemI480 = _reportModule.Map<PaymentReportModel, IntermediateInformativeModel>(payment);
                payments.Add(itemI480);
            }
            // Relies on _reportModule having been set by the caller; the result's count decides
            // whether the caller shows the no-data response.
            return _reportModule.Map<List<T>>(payments);
        }

        /// <summary>
        /// Loads every contractor of the company, filters by status, and renders
        /// ContractorListReport.rdl with data set "dscontractor", or returns the no-data response
        /// when nothing is left after filtering.
        /// </summary>
        public static Response GetContractorListReport(DataReportModel model, Application app, bool forced)
        {
            var query = new ContractorListReportSaga
            {
                CompanyId = model.CompanyId,
            };
            var contractorData = Bus.Execute<List<ContractorListReportModel>>(query);
            // Only Active and Inactive filter the list; any other filter value keeps all
            // contractors.
            switch (model.ReportContractorType)
            {
                case ReportContractorFilterType.Active:
                    contractorData = contractorData.Where(x => x.IsInactive == false).ToList();
                    break;

                case ReportContractorFilterType.Inactive:
                    contractorData = contractorData.Where(x => x.IsInactive).ToList();
                    break;
            }
            // The emptiness check runs after filtering, so a company whose contractors are all
            // excluded by the status filter also gets the no-data response.
            if (contractorData.Count == 0)
                return Report.ShowNoData();

            var parameters = new ReportParameters
                {   
                    languageId = app.SystemSetup.Preferences.LanguageId,
                    maskSSN = app.SystemSetup.MaskSSN,
                    sortby = model.SortTypeSelectionId,
                };

            return Report.GetReport(model, parameters, contractorData, "ContractorListReport.rdl", "dscontractor", forced);
        }

        /// <summary>
        /// Builds a placeholder row for the annual summary: the informative-specific model with
        /// only CompanyName and PayDate set, so the month appears with no amounts. Returns null for
        /// any informative type not listed.
        /// </summary>
        private static object GetPaymentI480ReportModel(DataReportModel model, DateTime payDate)
        {
            switch (model.DataSelectionInformativeType)
            {
                case InformativeType.I480_6A:
                    return new Payment_I480_6A_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };

                case InformativeType.I480_6B:
                    return new Payment_I480_6B_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };

                case InformativeType.I480_6C:
                    return new Payment_I480_6C_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };

                case InformativeType.I480_6D:
                    return new Payment_I480_6D_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };

                case InformativeType.I480_6G:
                    return new Payment_I480_6G_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };

                case InformativeType.I480_6SP:
                    return new Payment_I480_6SP_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };

                case InformativeType.I480_7:
                    return new Payment_I480_7_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };

                case InformativeType.I480_7A:
                    return new Payment_I480_7A_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };

                case InformativeType.I480_7B:
                    return new Payment_I480_7B_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };

                case InformativeType.I480_7C:
                    return new Payment_I480_7C_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };

                case InformativeType.I480_7D:
                    return new Payment_I480_7D_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };

                case InformativeType.I480_7E:
                    return new Payment_I480_7E_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };

                case InformativeType.I480_7F:
                    return new Payment_I480_7F_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };

                case InformativeType.I480_7G:
                    return new Payment_I480_7G_ReportModel
                    {
                        CompanyName = model.CompanyName,
                        PayDate = payDate
                    };
            }
            // Reached only for informative types outside the fourteen cases above.
            return null;
        }

        /// <summary>
        /// Maps each of the fourteen listed informative types to its annual-summary RDL file,
        /// following the pattern I480_&lt;type&gt;_PaymentsReportAnnualSummary.rdl; for example
        /// I480_7C gives I480_7C_PaymentsReportAnnualSummary.rdl. Any other type returns an empty
        /// string.
        /// </summary>
        private static string GetPaymentI480ReportAnnualSummaryName(InformativeType informativeType)
        {
            switch (informativeType)
            {
                case InformativeType.I480_6A:
                    return "I480_6A_PaymentsReportAnnualSummary.rdl";

                case InformativeType.I480_6B:
                    return "I480_6B_PaymentsReportAnnualSummary.rdl";

                case InformativeType.I480_6C:
                    return "I480_6C_PaymentsReportAnnualSummary.rdl";

                case InformativeType.I480_6D:
                    return "I480_6D_PaymentsReportAnnualSummary.rdl";

                case InformativeType.I480_6G:
                    return "I480_6G_PaymentsReportAnnualSummary.rdl";

                case InformativeType.I480_6SP:
                    return "I480_6SP_PaymentsReportAnnualSummary.rdl";

                case InformativeType.I480_7:
                    return "I480_7_PaymentsReportAnnualSummary.rdl";

                case InformativeType.I480_7A:
                    return "I480_7A_PaymentsReportAnnualSummary.rdl";

                case InformativeType.I480_7B:
                    return "I480_7B_PaymentsReportAnnualSummary.rdl";

                case InformativeType.I480_7C:
                    return "I480_7C_PaymentsReportAnnualSummary.rdl";

                case InformativeType.I480_7D:
                    return "I480_7D_PaymentsReportAnnualSummary.rdl";

                case InformativeType.I480_7E:
                    return "I480_7E_PaymentsReportAnnualSummary.rdl";

                case InformativeType.I480_7F:
                    return "I480_7F_PaymentsReportAnnualSummary.rdl";

                case InformativeType.I480_7G:
                    return "I480_7G_PaymentsReportAnnualSummary.rdl";
            }
            return "";
        }

        /// <summary>
        /// Maps the same fourteen informative types to their year-to-date RDL files, following the
        /// pattern I480_&lt;type&gt;_PaymentsReportYTD.rdl; for example I480_6SP gives
        /// I480_6SP_PaymentsReportYTD.rdl. Any other type returns an empty string.
        /// </summary>
        private static string GetPaymentI480ReportYtdName(InformativeType informativeType)
        {
            switch (informativeType)
            {
                case InformativeType.I480_6A:
                    return "I480_6A_PaymentsReportYTD.rdl";

                case InformativeType.I480_6B:
                    return "I480_6B_PaymentsReportYTD.rdl";

                case InformativeType.I480_6C:
                    return "I480_6C_PaymentsReportYTD.rdl";

                case InformativeType.I480_6D:
                    return "I480_6D_PaymentsReportYTD.rdl";

                case InformativeType.I480_6G:
                    return "I480_6G_PaymentsReportYTD.rdl";

                case InformativeType.I480_6SP:
                    return "I480_6SP_PaymentsReportYTD.rdl";

                case InformativeType.I480_7:
                    return "I480_7_PaymentsReportYTD.rdl";

                case InformativeType.I480_7A:
                    return "I480_7A_PaymentsReportYTD.rdl";

                case InformativeType.I480_7B:
                    return "I480_7B_PaymentsReportYTD.rdl";

                case InformativeType.I480_7C:
                    return "I480_7C_PaymentsReportYTD.rdl";

                case InformativeType.I480_7D:
                    return "I480_7D_PaymentsReportYTD.rdl";

                case InformativeType.I480_7E:
                    return "I480_7E_PaymentsReportYTD.rdl";

                case InformativeType.I480_7F:
                    return "I480_7F_PaymentsReportYTD.rdl";

                case InformativeType.I480_7G:
                    return "I480_7G_PaymentsReportYTD.rdl";
            }
            return "";
        }
    }
}
