/*
 * Builds the field map used to fill an IRS 943 PDF from a single IRS943Pdf. Values are read from
 * the tax return's company information and form totals. Each value is placed under a fixed PDF
 * key, as text, a checkbox, or a money amount, all in one fluent chain on a new MapDefinitions.
 * The preparer fields are added in a second chain, and only when a preparer is present. No state
 * is kept between calls, so each call returns a new map.
 */
using System;

using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils.Extensions;
using PdfEngine;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
	/// <summary>
	/// Stateless holder for the 943 mapping. Its one method can be called any number of times and
	/// in any order.
	/// </summary>
	internal static class IRS943PdfMapping
	{
		/// <summary>
		/// Requires pdf, TaxReturn, CompanyInformation, PostalAddress and Form to be non-null,
		/// since they are dereferenced with no check. Contact, FinalDateYouPaidWages,
		/// QuarterIRSDepartment, the third-party PIN and Preparer are the only parts the code
		/// tolerates as null.
		/// </summary>
		public static MapDefinitions GetMaps(IRS943Pdf pdf)
		{
			// A fresh map on every call, so two PDFs never share field values.
			var maps = new MapDefinitions();
			// Set before any money is added so the amounts below can use it. Under .NET custom
			// numeric format rules, "#,##0.00" renders 1234.5 as 1,234.50 and 0 as 0.00.
			maps.DefaultMoneyFormat = "#,##0.00";

			maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
				.Add("EID", pdf.TaxReturn.CompanyInformation.EIN.ToEIN())
				.Add("YEAR", pdf.TaxReturn.Year.ToString())
				.Add("COMPANY", pdf.TaxReturn.CompanyInformation.CompanyName)
				.Add("SIGN_NAME", pdf.TaxReturn.CompanyInformation.Contact?.CompleteName)
				.Add("SIGN_TITLE", pdf.TaxReturn.CompanyInformation.Contact?.Title)
				.Add("PHONE", pdf.TaxReturn.CompanyInformation.Contact?.MainPhone.PhoneFormat())
				.Add("COMMERCIALNAME", pdf.TaxReturn.CompanyInformation.CommercialName)
				.Add("ADDRESS", string.Format("{0} {1}", pdf.TaxReturn.CompanyInformation.PostalAddress.Street, pdf.TaxReturn.CompanyInformation.PostalAddress.Urbanization))
				.Add("CITY", pdf.TaxReturn.CompanyInformation.PostalAddress.City)
				.Add("ADDRESSFOREIGN", pdf.TaxReturn.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReturn.CompanyInformation.PostalAddress.Country : string.Empty)
				.Add("STATE", pdf.TaxReturn.CompanyInformation.PostalAddress.State)
				.Add("ZIP", pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode())
				.AddCheckbox("CBADDCHANGE_Y", pdf.TaxReturn.CompanyInformation.AddressChange)
				.AddCheckbox("CBFINALREPORT_Y", pdf.TaxReturn.IsFinalReturn)
				.Add("CSZ", string.Format("{0} {1} {2}", pdf.TaxReturn.CompanyInformation.PostalAddress.City, pdf.TaxReturn.CompanyInformation.PostalAddress.State, pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode()))
				.Add("FINALDEPOSITDATE", pdf.TaxReturn.CompanyInformation.FinalDateYouPaidWages?.ToString("MM-dd-yyyy"))
				.Add("943NOEMPS", pdf.TaxReturn.Form.NumberOfEmployeesInThePaidPeriod.ToString())
				.AddSplitMoney("943SSWAGES", pdf.TaxReturn.Form.TaxableSocialSecurityWages, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line2A", pdf.TaxReturn.Form.Line2A, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line2B", pdf.TaxReturn.Form.Line2B, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("943SSTAX", pdf.TaxReturn.Form.TaxableSocialSecurityWagesTotal, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line3A", pdf.TaxReturn.Form.Line3A, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line3B", pdf.TaxReturn.Form.Line3B, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("943MEDWAGES", pdf.TaxReturn.Form.TaxableMedicareWages, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("943MEDTAX", pdf.TaxReturn.Form.TaxableMedicareWagesTotal, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("943ADDEDMEDWAGES", pdf.TaxReturn.Form.TaxableAdditionalMedicareWages, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("943ADDEDMEDWAGESTAX", pdf.TaxReturn.Form.TaxableAdditionalMedicareWagesTotal, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("943TAX", pdf.TaxReturn.Form.TotalTaxesBeforeAdjustments, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("943ADJUST", pdf.TaxReturn.Form.CurrentYearAdjustments, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("943TOTALTAX", pdf.TaxReturn.Form.TotalTaxesAfterAdjustments, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("QUALTAXCREDIT", pdf.TaxReturn.Form.QualifiedSmallBusinessTaxCredit, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line12B", pdf.TaxReturn.Form.Line12B, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line12C", pdf.TaxReturn.Form.Line12C, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line12D", pdf.TaxReturn.Form.Line12D, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line12E", pdf.TaxReturn.Form.Line12E, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.Add("Line12F", pdf.TaxReturn.Form.Line12F.ToString())
				.AddSplitMoney("Line12G", pdf.TaxReturn.Form.Line12G, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("ADJUSTANDCREDITS", pdf.TaxReturn.Form.TotalTaxesAfterAdjustmentsAndCredits, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("943DEPOSITS", pdf.TaxReturn.Form.TotalDepositsForThisYear, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line14B", pdf.TaxReturn.Form.Line14B, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line14C", pdf.TaxReturn.Form.Line14C, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line14D", pdf.TaxReturn.Form.Line14D, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line14E", pdf.TaxReturn.Form.Line14E, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line14F", pdf.TaxReturn.Form.Line14F, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line14G", pdf.TaxReturn.Form.Line14G, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line14H", pdf.TaxReturn.Form.Line14H, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line14I", pdf.TaxReturn.Form.Line14I, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line14J", pdf.TaxReturn.Form.Line14J, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("BALANCEC", pdf.TaxReturn.Form.BalanceDue, "DEC", 2)
				.AddSplitMoney("943BALANCE", pdf.TaxReturn.Form.BalanceDue, "DEC", 2)
				.AddSplitMoney("OVERPAID", pdf.TaxReturn.Form.Overpayment, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line18", pdf.TaxReturn.Form.Line18, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line19", pdf.TaxReturn.Form.Line19, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line20", pdf.TaxReturn.Form.Line20, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line21", pdf.TaxReturn.Form.Line21, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line22", pdf.TaxReturn.Form.Line22, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line23", pdf.TaxReturn.Form.Line23, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line24", pdf.TaxReturn.Form.Line24, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line25", pdf.TaxReturn.Form.Line25, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line26", pdf.TaxReturn.Form.Line26, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line27", pdf.TaxReturn.Form.Line27, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line28", pdf.TaxReturn.Form.Line28, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddSplitMoney("Line29", pdf.TaxReturn.Form.Line29, MoneyMapOptions.BlankIfZero, "DEC", 2)
				.AddMoney("OVERPAIDFULL", pdf.TaxReturn.Form.Overpayment, MoneyMapOptions.BlankIfZero, null)
				.AddCheckbox("CBCREDIT_Y", pdf.TaxReturn.Form.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
				.AddCheckbox("CBREFUND_Y", pdf.TaxReturn.Form.ApplyToNextReturnOrReimburse == "Reimburse")
				.AddCheckbox("CBSEMIWEEKLY_Y", pdf.TaxReturn.CompanyInformation.QuarterIRSDepartment is not null && pdf.TaxReturn.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == (int) TypeOfDepositor.SemiWeekly)
				.AddCheckbox("CBMONTHLY_Y", pdf.TaxReturn.CompanyInformation.QuarterIRSDepartment is not null && pdf.TaxReturn.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == (int) TypeOfDepositor.Monthly)
				.AddSplitMoney("943MONTH1", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.January > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.January : decimal.Zero, "DEC", 2)
				.AddSplitMoney("943MONTH2", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.February > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.February : decimal.Zero, "DEC", 2)
				.AddSplitMoney("943MONTH3", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.March > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.March : decimal.Zero, "DEC", 2)
				.AddSplitMoney("943MONTH4", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.April > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.April : decimal.Zero, "DEC", 2)
				.AddSplitMoney("943MONTH5", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.May > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.May : decimal.Zero, "DEC", 2)
				.AddSplitMoney("943MONTH6", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.June > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.June : decimal.Zero, "DEC", 2)
				.AddSplitMoney("943MONTH7", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.July > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.July : decimal.Zero, "DEC", 2)
				.AddSplitMoney("943MONTH8", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.August > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.August : decimal.Zero, "DEC", 2)
				.AddSplitMoney("943MONTH9", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.September > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.September : decimal.Zero, "DEC", 2)
				.AddSplitMoney("943MONTH10", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.October > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.October : decimal.Zero, "DEC", 2)
				.AddSplitMoney("943MONTH11", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.November > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.November : decimal.Zero, "DEC", 2)
				.AddSplitMoney("943MONTH12", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.December > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.December : decimal.Zero, "DEC", 2)
				.AddSplitMoney("943TOTALMONTHS", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.Total > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.Total : decimal.Zero, "DEC", 2)
				.AddCheckbox("DISCUSS_Y", pdf.TaxReturn.CompanyInformation.PermitThirdParty)
				.AddCheckbox("DISCUSS_N", !pdf.TaxReturn.CompanyInformation.PermitThirdParty)
				.Add("DISNAME", pdf.TaxReturn.CompanyInformation.PermitThirdParty ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Name : string.Empty)
				.Add("DISPHONE", pdf.TaxReturn.CompanyInformation.PermitThirdParty ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat() : string.Empty)
				.Add("DISPIN1", pdf.TaxReturn.CompanyInformation.PermitThirdParty && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN?.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN : string.Empty)
				.Add("PRINTNAME", pdf.TaxReturn.CompanyInformation.Contact?.CompleteName)
				.Add("PRINTTITLE", pdf.TaxReturn.CompanyInformation.Contact?.Title)
				.Add("PRINTDATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
				.Add("EIDC1", pdf.TaxReturn.CompanyInformation.EIN.ToEIN())
				.Add("COMPANYC", pdf.TaxReturn.CompanyInformation.CommercialName)
				.Add("ADDRESSC", pdf.TaxReturn.CompanyInformation.PostalAddress.Street)
				.Add("CSZC", string.Format("{0} {1} {2}", pdf.TaxReturn.CompanyInformation.PostalAddress.City, pdf.TaxReturn.CompanyInformation.PostalAddress.State, pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode()));

			// Without a preparer, none of the preparer keys is added at all, rather than being
			// added as blanks.
			if (pdf.Preparer is not null)
			{
				// PREPARERSS is empty when PINS or its PTIN is null. A PTIN already containing an
				// uppercase "P" anywhere is kept as is; otherwise a "P" is prefixed, so 01234567
				// becomes P01234567. A self-employed preparer's own name fills the company field.
				// PREP_DATE is built from integers with literal slashes and no padding, so month 3
				// day 5 gives 3/5, unlike PRINTDATE's 03/05. The && means CompleteName must be
				// non-null only when PrintDateOnForms is true. SSN is formatted as an EIN for
				// Company preparers and as an SSN for every other type. Address and Phone are
				// dereferenced with no null check.
				maps.AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
					.Add("PREPARER", pdf.Preparer.CompleteName)
					.Add("PREPARERSS", pdf.Preparer.PINS?.PTIN != null ? (pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : string.Format("P{0}", pdf.Preparer.PINS.PTIN)) : string.Empty)
					.Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == PreparerType.SelfEmployed ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
					.Add("PREP_DATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms && pdf.Preparer.CompleteName.Length > 0 ? string.Format("{0}/{1}/{2}", DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Year) : string.Empty)
					.Add("EMPLOYERID", pdf.Preparer.PreparerType == PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
					.Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
					.Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
					.Add("PREP_CITY", pdf.Preparer.Address.City)
					.Add("PREP_STATE", pdf.Preparer.Address.State)
					.Add("PREP_ZIP", pdf.Preparer.Address.Zip.ToZipCode());
			}

			// Returns the map the main chain was added to, plus the preparer keys when a preparer
			// was present.
			return maps;
		}
	}
}
