/*
 * Serves a single GET route under the configured reports base path that turns request criteria
 * into a report response. Each request binds a DataReportModel, fetches the Application through a
 * bus query and reads the forceDownload flag, then dispatches on the data selection. Contractor
 * selections go to PaymentsReport and employee selections go to PayrollsReports. Each builder
 * receives the same model, application and flag. Every selection without a matching case ends on
 * the no-data page.
 */
#region Using Directives

using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Reports;
using RalmeVia.Module.PRPay22.Models.Reports;
using RalmeVia.Module.PRPay22.Models.Reports.Contractor;
using simplyCQRS;

#endregion Using Directives

namespace RalmeVia.Module.PRPay22.Modules
{
	public class ReportsModule : NancyModule
	{
		#region Constructors

		/// <summary>
		/// The base path comes from RoutesConfig.Instance.Reports, so "/viewer/pdf/" is relative to
		/// it and changing that setting moves the route.
		/// </summary>
		public ReportsModule()
			: base( RoutesConfig.Instance.Reports )
		{
			// Criteria are bound from request values such as the query string, and the handler
			// returns whatever response the chosen builder produces.
			Get["/viewer/pdf/"] = p =>
			{
				// Report criteria and data retrieval
				var model	 				= this.Bind<DataReportModel>();
				// Fetched once per request, before any branching, so every report builder receives
				// the same Application instance.
				Application application 	= Bus.Query<Application>( new ApplicationQuery() );

				// Converting and flag to show as file download
				var forceDownload			= (bool)Request.Query["forceDownload"];

				// Get selected report to show
				if( model.DataSelectionId == ReportType.Contractors )
				{
					// Retrieve Contractor Reports
					if( model.DataSelectionPaymentType == ReportContractorType.ContractorList )
					{
						// Contractor List
						return PaymentsReport.GetContractorListReport( model, application, forceDownload );
					}
					else
					{
						// Contractor Payments Reports by Informative Type
						switch( model.DataSelectionInformativeType )
						{
							// The informative type only picks the generic report model type; the
							// arguments stay the same, and only this builder also receives the
							// module instance. For example, I480_7A selects
							// Payment_I480_7A_ReportModel.
							case InformativeType.I480_6A:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_6A_ReportModel>( model, application, forceDownload, this );

							case InformativeType.I480_6B:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_6B_ReportModel>( model, application, forceDownload, this );

							case InformativeType.I480_6C:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_6C_ReportModel>( model, application, forceDownload, this );

							case InformativeType.I480_6D:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_6D_ReportModel>( model, application, forceDownload, this );

							case InformativeType.I480_6G:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_6G_ReportModel>( model, application, forceDownload, this );

							case InformativeType.I480_6SP:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_6SP_ReportModel>( model, application, forceDownload, this );

							case InformativeType.I480_7:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_7_ReportModel>( model, application, forceDownload, this );

							case InformativeType.I480_7A:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_7A_ReportModel>( model, application, forceDownload, this );

							case InformativeType.I480_7B:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_7B_ReportModel>( model, application, forceDownload, this );

							case InformativeType.I480_7C:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_7C_ReportModel>( model, application, forceDownload, this );

							case InformativeType.I480_7D:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_7D_ReportModel>( model, application, forceDownload, this );

							case InformativeType.I480_7E:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_7E_ReportModel>( model, application, forceDownload, this );

							case InformativeType.I480_7F:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_7F_ReportModel>( model, application, forceDownload, this );

							case InformativeType.I480_7G:
								return PaymentsReport.GetContractorPaymentsReport<Payment_I480_7G_ReportModel>( model, application, forceDownload, this );

							// Informative types without a case here fall back to the no-data page
							// instead of a default payments report.
							default:
								// Return no data found page
								return Report.ShowNoData();
						}
					}
				}
				else
				{
					// Only employee data selection is supported here
					if( model.DataSelectionId != ReportType.Employees )
						return Report.ShowNoData();

					// Retrieve Payroll Type Reports
					switch( model.DataSelectionPayrollType )
					{
						// The payroll type alone chooses the builder, except for Payrolls, where
						// the period also decides.
						case ReportEmployeeType.DeductionsReports:
							return PayrollsReports.GetPayrollDeductionsReport( model, application, forceDownload );

						case ReportEmployeeType.EmployeeList:
							return PayrollsReports.GetPayrollEmployeeListReport( model, application, forceDownload );

						case ReportEmployeeType.ExemptSalaries:
							return PayrollsReports.GetPayrollExemptSalariesReport( model, application, forceDownload );

						case ReportEmployeeType.Payrolls:
							// Only the AnnualSummary period gives the summary report; every other
							// period value goes to the individual report.
							if( model.PeriodSelectionId == ReportPeriodType.AnnualSummary )
								return PayrollsReports.GetPayrollEmployeeAnnualSummaryReport( model, application, forceDownload );
							else
								return PayrollsReports.GetPayrollEmployeeIndividualReport( model, application, forceDownload );

						// Payroll types not listed above reach the no-data page, the same result
						// as an unsupported data selection.
						default:
							// Return no data found page
							return Report.ShowNoData();
					}
				}
			};
		}

		#endregion Constructors
	}
}
