/*
 * Builds the field-name-to-value map used to fill a Form 943 PDF from an IRS943Pdf and its tax
 * return. A single static method reads company details, Form 943 line amounts, monthly
 * liabilities, third-party designee data and signer details, and formats each value for its named
 * field. Preparer fields are added in a second step, only when a preparer is attached. No state is
 * kept between calls, so each call yields a new, independent map.
 */
using PdfEngine;
using RalmeVia.Module.PRPay24.Data.Enums;
using RalmeVia.Module.PRPay24.PdfMappings.Entities;
using static RalmeVia.Utils.Extensions.StringExtensions;
using System;

namespace RalmeVia.Module.PRPay24.PdfMappings {
	/// <summary>
	/// Holds the Form 943 field mapping as a single static method with no instance state.
	/// </summary>
	internal static class IRS943PdfMapping {
		/// <summary>
		/// Returns the definitions for one return. All data comes from pdf.TaxReturn (its
		/// CompanyInformation and Form) and pdf.Preparer. Several fields repeat the same source
		/// under different names, such as COMMERCIALNAME and COMPANYC, or CSZ and CSZC.
		/// </summary>
		public static MapDefinitions GetMaps(IRS943Pdf pdf) {
			// Sets the default money pattern. Under standard .NET formatting, 1234.5 renders as
			// "1,234.50".
			var maps = new MapDefinitions {
				DefaultMoneyFormat = "#,##0.00"
			};
			// When HasWatermark is set, _SAMPLE shows repeated SAMPLE text in place of
			// eFileMessage. A null Contact makes the signer and phone values null through the ?.
			// chain. ADDRESSFOREIGN gets a country only for foreign addresses. Credit and refund
			// boxes match exact strings, so any other value leaves both unchecked. Depositor ids 1
			// and 2 pick semiweekly or monthly; anything else, or a null department, checks
			// neither. Monthly amounts pass through only for monthly depositors and only when
			// positive, so a January of -50 maps as 0. DISPIN1 is filled only for a five-character
			// PIN.
			maps
			.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
			.Add("EID", pdf.TaxReturn.CompanyInformation.EIN.ToEIN())
			.Add("YEAR", pdf.TaxReturn.Year.ToString())
			.Add("COMPANY", pdf.TaxReturn.CompanyInformation.CompanyName)
			.Add("SIGN_NAME", pdf.TaxReturn.CompanyInformation.Contact?.CompleteName)
			.Add("SIGN_TITLE", pdf.TaxReturn.CompanyInformation.Contact?.Title)
			.Add("PHONE", pdf.TaxReturn.CompanyInformation.Contact?.MainPhone.PhoneFormat())
			.Add("COMMERCIALNAME", pdf.TaxReturn.CompanyInformation.CommercialName)
			.Add("ADDRESS", $"{pdf.TaxReturn.CompanyInformation.PostalAddress.Street} {pdf.TaxReturn.CompanyInformation.PostalAddress.Urbanization}")
			.Add("CITY", pdf.TaxReturn.CompanyInformation.PostalAddress.City)
			.Add("ADDRESSFOREIGN", pdf.TaxReturn.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReturn.CompanyInformation.PostalAddress.Country : string.Empty)
			.Add("STATE", pdf.TaxReturn.CompanyInformation.PostalAddress.State)
			.Add("ZIP", pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode())
			.AddCheckbox("CBADDCHANGE_Y", pdf.TaxReturn.CompanyInformation.AddressChange)
			.AddCheckbox("CBFINALREPORT_Y", pdf.TaxReturn.IsFinalReturn)
			.Add("CSZ", $"{pdf.TaxReturn.CompanyInformation.PostalAddress.City} {pdf.TaxReturn.CompanyInformation.PostalAddress.State} {pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode()}")
			.Add("FINALDEPOSITDATE", pdf.TaxReturn.CompanyInformation.FinalDateYouPaidWages?.ToString("MM-dd-yyyy"))
			// F 943
			.Add("943NOEMPS", pdf.TaxReturn.Form.NumberOfEmployeesInThePaidPeriod.ToString())
			.AddSplitMoney("943SSWAGES", pdf.TaxReturn.Form.TaxableSocialSecurityWages, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal)
			.AddSplitMoney("943SSTAX", pdf.TaxReturn.Form.Line3, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal)
			.AddSplitMoney("943MEDWAGES", pdf.TaxReturn.Form.TaxableMedicareWages, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal)
			.AddSplitMoney("943MEDTAX", pdf.TaxReturn.Form.Line5, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal)
			.AddSplitMoney("943ADDEDMEDWAGES", pdf.TaxReturn.Form.TaxableAdditionalMedicareWages, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal)
			.AddSplitMoney("943ADDEDMEDWAGESTAX", pdf.TaxReturn.Form.Line7, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal)
			.AddSplitMoney("943TAX", pdf.TaxReturn.Form.Line9, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal)
			.AddSplitMoney("943ADJUST", pdf.TaxReturn.Form.Line10, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal)
			.AddSplitMoney("943TOTALTAX", pdf.TaxReturn.Form.Line11, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal)
			.AddSplitMoney("QUALTAXCREDIT", pdf.TaxReturn.Form.Line12, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal)
			.AddSplitMoney("ADJUSTANDCREDITS", pdf.TaxReturn.Form.Line13, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal)
			.AddSplitMoney("943DEPOSITS", pdf.TaxReturn.Form.Line14, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal)
			.AddSplitMoney("BALANCEC", pdf.TaxReturn.Form.Line15)
			.AddSplitMoney("943BALANCE", pdf.TaxReturn.Form.Line15)
			.AddSplitMoney("OVERPAID", pdf.TaxReturn.Form.Line16, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal)
			.AddMoney("OVERPAIDFULL", pdf.TaxReturn.Form.Line16, MoneyMapOptions.SkipCommaSplitAndUseDotAsDecimal, null)
			.AddCheckbox("CBCREDIT_Y", pdf.TaxReturn.Form.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
			.AddCheckbox("CBREFUND_Y", pdf.TaxReturn.Form.ApplyToNextReturnOrReimburse == "Reimburse")
			.AddCheckbox("CBSEMIWEEKLY_Y", pdf.TaxReturn.CompanyInformation.QuarterIRSDepartment?.TypeOfDepositorId == 1)
			.AddCheckbox("CBMONTHLY_Y", pdf.TaxReturn.CompanyInformation.QuarterIRSDepartment?.TypeOfDepositorId == 2)
			.AddSplitMoney("943MONTH1", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.January > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.January : 0)
			.AddSplitMoney("943MONTH2", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.February > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.February : 0)
			.AddSplitMoney("943MONTH3", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.March > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.March : 0)
			.AddSplitMoney("943MONTH4", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.April > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.April : 0)
			.AddSplitMoney("943MONTH5", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.May > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.May : 0)
			.AddSplitMoney("943MONTH6", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.June > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.June : 0)
			.AddSplitMoney("943MONTH7", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.July > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.July : 0)
			.AddSplitMoney("943MONTH8", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.August > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.August : 0)
			.AddSplitMoney("943MONTH9", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.September > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.September : 0)
			.AddSplitMoney("943MONTH10", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.October > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.October : 0)
			.AddSplitMoney("943MONTH11", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.November > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.November : 0)
			.AddSplitMoney("943MONTH12", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.December > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.December : 0)
			.AddSplitMoney("943TOTALMONTHS", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.Total > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.Total : 0)
			// third party section start
			.AddCheckbox("DISCUSS_Y", pdf.TaxReturn.CompanyInformation.PermitThirdParty)
			.AddCheckbox("DISCUSS_N", !pdf.TaxReturn.CompanyInformation.PermitThirdParty)
			.Add("DISNAME", pdf.TaxReturn.CompanyInformation.PermitThirdParty ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Name : string.Empty)
			.Add("DISPHONE", pdf.TaxReturn.CompanyInformation.PermitThirdParty ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat() : string.Empty)
			.Add("DISPIN1", pdf.TaxReturn.CompanyInformation.PermitThirdParty && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN?.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN : string.Empty)
			// third party section end
			.Add("PRINTNAME", pdf.TaxReturn.CompanyInformation.Contact?.CompleteName)
			.Add("PRINTTITLE", pdf.TaxReturn.CompanyInformation.Contact?.Title)
			.Add("PRINTDATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
			.Add("COMPANYC", pdf.TaxReturn.CompanyInformation.CommercialName)
			.Add("ADDRESSC", pdf.TaxReturn.CompanyInformation.PostalAddress.Street)
			.Add("CSZC", $"{pdf.TaxReturn.CompanyInformation.PostalAddress.City} {pdf.TaxReturn.CompanyInformation.PostalAddress.State} {pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode()}");
			// PREPARER
			if (pdf.Preparer != null) {
				// Preparer fields are added only when a preparer exists. A PTIN gets a "P" prefix
				// unless it already contains "P" anywhere, so "01234567" becomes "P01234567". A
				// null PINS or PTIN yields an empty value. A self-employed preparer's own name
				// fills the company field. PREP_DATE needs PrintDateOnForms and a non-empty name,
				// and uses unpadded month and day, unlike the zero-padded PRINTDATE. EMPLOYERID is
				// formatted as an EIN for company preparers and as an SSN for all other types.
				maps.AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
				.Add("PREPARER", pdf.Preparer.CompleteName)
				.Add("PREPARERSS", pdf.Preparer.PINS?.PTIN != null ? (pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : $"P{pdf.Preparer.PINS.PTIN}") : string.Empty)
				.Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == PreparerType.SelfEmployed ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
				.Add("PREP_DATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms && pdf.Preparer.CompleteName.Length > 0 ? $"{DateTime.Now.Month}/{DateTime.Now.Day}/{DateTime.Now.Year}" : string.Empty)
				.Add("EMPLOYERID", pdf.Preparer.PreparerType == PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
				.Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
				.Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
				.Add("PREP_CITY", pdf.Preparer.Address.City)
				.Add("PREP_STATE", pdf.Preparer.Address.State)
				.Add("PREP_ZIP", pdf.Preparer.Address.Zip.ToZipCode())
				.Add("EIDC1", pdf.TaxReturn.CompanyInformation.EIN.ToEIN());
			}
			// With no preparer, the returned map simply lacks every preparer field, including
			// EIDC1.
			return maps;
		}
	}
}
