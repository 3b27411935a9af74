/*
 * Builds the field map for the IRS 940 credit-reduction worksheet PDF from one IRS940 record,
 * using the same watermark rule as the Schedule A mapping. Every amount is written with one shared
 * number format. Each worksheet line is blank when the Worksheet is null. The additional-credit
 * table has exactly five fixed rows, taken by index from the AdditionalCredit items; it prints
 * only when ShowAdditionalCredit is set. The column total and the line-3 total come from
 * AdditionalCredit.Total, which does not depend on that flag.
 */
using PdfEngine;

using RalmeVia.Module.PRPay15.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
	/// <summary>
	/// Has no access modifier, so the class is internal to its assembly, unlike the public Schedule
	/// A mapping.
	/// </summary>
	static class IRS940WorksheetPdfMapping
	{
		/// <summary>
		/// Shared format for the amounts: group separators and two decimals, so 12345.6 becomes
		/// "12,345.60". The calls pass no culture, so the separator characters follow the current
		/// culture.
		/// </summary>
		private const string Spec = "#,##0.00";

		/// <summary>
		/// Reads Form.TotalTaxableFUTAWages without any null check, so Form must be non-null.
		/// Everything under Worksheet is guarded before it is read.
		/// </summary>
		public static MapDefinitions GetMaps(IRS940_WorksheetPdf pdf)
		{
			// Table row n is filled only when ShowAdditionalCredit is true, Worksheet and
			// AdditionalCredit are non-null, and the item count is greater than n minus one. With
			// three items, rows 1 to 3 are filled and rows 4 and 5 stay empty. Any items after the
			// fifth are never printed. Once AdditionalCredit is non-null, its Items list is read
			// directly to get Count, so that list must be non-null too. COLUMNHTOTAL and FUTA_WKS3
			// both get the same AdditionalCredit.Total even when ShowAdditionalCredit is false. In
			// that case the total prints while the rows above it are blank.
			return new MapDefinitions()
				.Add("_SAMPLE", pdf.HasWatermark ? string.Format("{0} {0} {0} {0} {0} ", "SAMPLE") : IRS940Pdf.Watermark ?? string.Empty)

				.Add("FUTATOTALTAXABLE", pdf.IRS940.Form.TotalTaxableFUTAWages.ToString(Spec))
				.Add("FUTA_WKS1", (pdf.IRS940.Form.Worksheet == null) ? string.Empty : pdf.IRS940.Form.Worksheet.MaximumAllowableCredit.ToString(Spec))
				.Add("FUTA_WKS2", (pdf.IRS940.Form.Worksheet == null) ? string.Empty : pdf.IRS940.Form.Worksheet.CreditForTimelyState.ToString(Spec))
				.Add("STATENAME1", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 0 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[0].State : string.Empty)
				.Add("STATERATE1", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 0 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[0].Rate.ToString("0.000") : string.Empty)
				.Add("STATEPAYROLL1", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 0 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[0].Taxable.ToString(Spec) : string.Empty)
				.Add("ADDITIONALCREDIT1", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 0 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[0].Amount.ToString(Spec) : string.Empty)

				.Add("STATENAME2", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 1 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[1].State : string.Empty)
				.Add("STATERATE2", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 1 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[1].Rate.ToString("0.000") : string.Empty)
				.Add("STATEPAYROLL2", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 1 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[1].Taxable.ToString(Spec) : string.Empty)
				.Add("ADDITIONALCREDIT2", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 1 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[1].Amount.ToString(Spec) : string.Empty)

				.Add("STATENAME3", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 2 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[2].State : string.Empty)
				.Add("STATERATE3", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 2 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[2].Rate.ToString("0.000") : string.Empty)
				.Add("STATEPAYROLL3", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 2 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[2].Taxable.ToString(Spec) : string.Empty)
				.Add("ADDITIONALCREDIT3", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 2 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[2].Amount.ToString(Spec) : string.Empty)

				.Add("STATENAME4", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 3 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[3].State : string.Empty)
				.Add("STATERATE4", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 3 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[3].Rate.ToString("0.000") : string.Empty)
				.Add("STATEPAYROLL4", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 3 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[3].Taxable.ToString(Spec) : string.Empty)
				.Add("ADDITIONALCREDIT4", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 3 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[3].Amount.ToString(Spec) : string.Empty)

				.Add("STATENAME5", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 4 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[4].State : string.Empty)
				.Add("STATERATE5", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 4 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[4].Rate.ToString("0.000") : string.Empty)
				.Add("STATEPAYROLL5", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 4 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[4].Taxable.ToString(Spec) : string.Empty)
				.Add("ADDITIONALCREDIT5", pdf.ShowAdditionalCredit && pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null && pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count > 4 ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[4].Amount.ToString(Spec) : string.Empty)

				.Add("COLUMNHTOTAL", pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Total.ToString(Spec) : string.Empty)

				.Add("FUTA_WKS3", pdf.IRS940.Form.Worksheet != null && pdf.IRS940.Form.Worksheet.AdditionalCredit != null ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Total.ToString(Spec) : string.Empty)
				.Add("FUTA_WKS4", pdf.IRS940.Form.Worksheet != null ? pdf.IRS940.Form.Worksheet.Subtotal.ToString(Spec) : string.Empty)
				.Add("FUTA_WKS5A", pdf.IRS940.Form.Worksheet != null ? pdf.IRS940.Form.Worksheet.RemainingAllowableCredit.ToString(Spec) : string.Empty)
				.Add("FUTA_WKS5B", pdf.IRS940.Form.Worksheet != null ? pdf.IRS940.Form.Worksheet.StateUnemploymentTaxPayLate.ToString(Spec) : string.Empty)
				.Add("FUTA_WKS5C", pdf.IRS940.Form.Worksheet != null ? pdf.IRS940.Form.Worksheet.StateUnemploymentTaxSmallerNumber.ToString(Spec) : string.Empty)
				.Add("FUTA_WKS5D", pdf.IRS940.Form.Worksheet != null ? pdf.IRS940.Form.Worksheet.AllowableCreditPayingLate.ToString(Spec) : string.Empty)
				.Add("FUTA_WKS6", pdf.IRS940.Form.Worksheet != null ? pdf.IRS940.Form.Worksheet.FUTACredit.ToString(Spec) : string.Empty)
				.Add("FUTA_WKS7", pdf.IRS940.Form.Worksheet != null ? pdf.IRS940.Form.Worksheet.Adjustment.ToString(Spec) : string.Empty)
				;
		}
	}
}
