/*
 * Builds the field map that fills an IRS 943 return PDF from the tax return, its company
 * information and an optional preparer held by the pdf argument. GetMaps makes a single pass: it
 * creates one MapDefinitions, registers a key for each form field through a chain of Add,
 * AddCheckbox and AddSplitMoney calls, and returns that instance. Text fields receive formatted
 * strings, checkboxes receive booleans, and money fields receive nullable decimals with a split
 * option, a "DEC" suffix and two decimal places. No state is kept between calls, so each call
 * reads every value from pdf afresh.
 */
using System;
using System.Linq;
using PdfEngine;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.Data.ViewModels;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
	/// <summary>
	/// Static holder with no fields, so GetMaps depends only on its argument and the current clock.
	/// </summary>
	internal static class IRS943PdfMapping
	{
		/// <summary>
		/// Company fields switch on flags: ADDRESSFOREIGN gets the country only when the address is
		/// foreign, and the DIS fields are filled only when PermitThirdParty is set. DISPIN1 needs
		/// a PIN of exactly five characters, so a four-character PIN maps to an empty string.
		/// Exactly one of DISCUSS_Y and DISCUSS_N is checked. For the preparer, PREPARERSS keeps a
		/// PTIN that contains "P" anywhere and otherwise prefixes one, so "12345678" becomes
		/// "P12345678". EMPLOYERID is formatted as an EIN for a Company preparer and as an SSN for
		/// any other type.
		/// </summary>
		public static MapDefinitions GetMaps(IRS943Pdf pdf)
		{
			// The format "#,##0.00" groups thousands and always shows two decimals, so 1234.5
			// renders as "1,234.50".
			var localDefinitions = new MapDefinitions() { DefaultMoneyFormat = "#,##0.00" };

			// _SAMPLE carries repeated SAMPLE text when HasWatermark is set and the eFile message
			// otherwise. The depositor checkboxes test TypeOfDepositorId against 1 and 2, and the
			// refund checkboxes test the exact strings "ApplyToNextReturn" and "Reimburse", so any
			// other value or null leaves both boxes of a pair unchecked. The monthly liabilities
			// are read only when IsMonthlyScheduleDepositors is true, and otherwise null is
			// passed. BALANCEC and 943BALANCE both take BalanceDue with ImpliedPoint, while the
			// other amounts use DecimalPoint. Dates use DateTime.Now: PRINTDATE is zero-padded
			// MM/dd/yyyy, PREP_DATE leaves month and day unpadded, and FINALDEPOSITDATE uses
			// hyphens.
			localDefinitions.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
				.Add("EID", pdf.TaxReturn.CompanyInformation.EIN.ToEIN())
				.Add("YEAR", pdf.TaxReturn.Year.ToString())
				.Add("COMPANY", pdf.TaxReturn.CompanyInformation.CompanyName)
				.Add("SIGN_NAME", pdf.TaxReturn.CompanyInformation.Contact != null && pdf.TaxReturn.CompanyInformation.Contact.CompleteName != null ? pdf.TaxReturn.CompanyInformation.Contact.CompleteName : string.Empty)
				.Add("SIGN_TITLE", pdf.TaxReturn.CompanyInformation.Contact != null && pdf.TaxReturn.CompanyInformation.Contact.Title != null ? pdf.TaxReturn.CompanyInformation.Contact.Title : string.Empty)
				.Add("PHONE", pdf.TaxReturn.CompanyInformation.Contact != null && pdf.TaxReturn.CompanyInformation.Contact.MainPhone != null ? pdf.TaxReturn.CompanyInformation.Contact.MainPhone.PhoneFormat() : string.Empty)
				.Add("COMMERCIALNAME", pdf.TaxReturn.CompanyInformation.CommercialName)
				.Add("ADDRESS", $"{pdf.TaxReturn.CompanyInformation.PostalAddress.Street} {pdf.TaxReturn.CompanyInformation.PostalAddress.Urbanization}")
				.Add("CITY", pdf.TaxReturn.CompanyInformation.PostalAddress.City)
				.Add("ADDRESSFOREIGN", pdf.TaxReturn.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReturn.CompanyInformation.PostalAddress.Country : string.Empty)
				.Add("STATE", pdf.TaxReturn.CompanyInformation.PostalAddress.State)
				.Add("ZIP", pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode())
				.AddCheckbox("CBADDCHANGE_Y", pdf.TaxReturn.CompanyInformation.AddressChange)
				.AddCheckbox("CBFINALREPORT_Y", pdf.TaxReturn.IsFinalReturn)
				.Add("CSZ", pdf.TaxReturn.CompanyInformation != null ? $"{pdf.TaxReturn.CompanyInformation.PostalAddress.City} {pdf.TaxReturn.CompanyInformation.PostalAddress.State} {pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode()}" : string.Empty)
				.Add("FINALDEPOSITDATE", pdf.TaxReturn.CompanyInformation != null && pdf.TaxReturn.CompanyInformation.FinalDateYouPaidWages != null ? pdf.TaxReturn.CompanyInformation.FinalDateYouPaidWages.Value.ToString("MM-dd-yyyy") : string.Empty)
				.Add("943NOEMPS", pdf.TaxReturn.Form?.NumberOfEmployeesInThePaidPeriod.ToString())
				.AddSplitMoney("943SSWAGES", pdf.TaxReturn.Form?.TaxableSocialSecurityWages, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943SSTAX", pdf.TaxReturn.Form?.TaxableSocialSecurityWagesTotal, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943MEDWAGES", pdf.TaxReturn.Form?.TaxableMedicareWages, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943MEDTAX", pdf.TaxReturn.Form?.TaxableMedicareWagesTotal, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943ADDEDMEDWAGES", pdf.TaxReturn.Form?.TaxableAdditionalMedicareWages, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943ADDEDMEDWAGESTAX", pdf.TaxReturn.Form?.TaxableAdditionalMedicareWagesTotal, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943TAX", pdf.TaxReturn.Form?.TotalTaxesBeforeAdjustments, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943ADJUST", pdf.TaxReturn.Form?.CurrentYearAdjustments, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943TOTALTAX", pdf.TaxReturn.Form?.TotalTaxesAfterAdjustments, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943DEPOSITS", pdf.TaxReturn.Form?.TotalDepositsForThisYear, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("BALANCEC", pdf.TaxReturn.Form?.BalanceDue, MoneyMapOptions.ImpliedPoint, "DEC", 2)
				.AddSplitMoney("943BALANCE", pdf.TaxReturn.Form?.BalanceDue, MoneyMapOptions.ImpliedPoint, "DEC", 2)
				.AddSplitMoney("OVERPAID", pdf.TaxReturn.Form?.Overpayment, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddCheckbox("CBCREDIT_Y", pdf.TaxReturn.Form?.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
				.AddCheckbox("CBREFUND_Y", pdf.TaxReturn.Form?.ApplyToNextReturnOrReimburse == "Reimburse")
				.AddCheckbox("CBSEMIWEEKLY_Y", pdf.TaxReturn.CompanyInformation.QuarterIRSDepartment?.TypeOfDepositorId == 1)
				.AddCheckbox("CBMONTHLY_Y", pdf.TaxReturn.CompanyInformation.QuarterIRSDepartment?.TypeOfDepositorId == 2)
				.AddSplitMoney("943MONTH1", !pdf.IsMonthlyScheduleDepositors ? default(decimal?) : pdf.TaxReturn.Form.MonthlyTaxLiability.January, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943MONTH2", !pdf.IsMonthlyScheduleDepositors ? default(decimal?) : pdf.TaxReturn.Form.MonthlyTaxLiability.February, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943MONTH3", !pdf.IsMonthlyScheduleDepositors ? default(decimal?) : pdf.TaxReturn.Form.MonthlyTaxLiability.March, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943MONTH4", !pdf.IsMonthlyScheduleDepositors ? default(decimal?) : pdf.TaxReturn.Form.MonthlyTaxLiability.April, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943MONTH5", !pdf.IsMonthlyScheduleDepositors ? default(decimal?) : pdf.TaxReturn.Form.MonthlyTaxLiability.May, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943MONTH6", !pdf.IsMonthlyScheduleDepositors ? default(decimal?) : pdf.TaxReturn.Form.MonthlyTaxLiability.June, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943MONTH7", !pdf.IsMonthlyScheduleDepositors ? default(decimal?) : pdf.TaxReturn.Form.MonthlyTaxLiability.July, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943MONTH8", !pdf.IsMonthlyScheduleDepositors ? default(decimal?) : pdf.TaxReturn.Form.MonthlyTaxLiability.August, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943MONTH9", !pdf.IsMonthlyScheduleDepositors ? default(decimal?) : pdf.TaxReturn.Form.MonthlyTaxLiability.September, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943MONTH10", !pdf.IsMonthlyScheduleDepositors ? default(decimal?) : pdf.TaxReturn.Form.MonthlyTaxLiability.October, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943MONTH11", !pdf.IsMonthlyScheduleDepositors ? default(decimal?) : pdf.TaxReturn.Form.MonthlyTaxLiability.November, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943MONTH12", !pdf.IsMonthlyScheduleDepositors ? default(decimal?) : pdf.TaxReturn.Form.MonthlyTaxLiability.December, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddSplitMoney("943TOTALMONTHS", !pdf.IsMonthlyScheduleDepositors ? default(decimal?) : pdf.TaxReturn.Form.MonthlyTaxLiability.Total, MoneyMapOptions.DecimalPoint, "DEC", 2)
				.AddCheckbox("DISCUSS_Y", pdf.TaxReturn.CompanyInformation.PermitThirdParty)
				.AddCheckbox("DISCUSS_N", !pdf.TaxReturn.CompanyInformation.PermitThirdParty)
				.Add("DISNAME", pdf.TaxReturn.CompanyInformation.PermitThirdParty ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Name : string.Empty)
				.Add("DISPHONE", pdf.TaxReturn.CompanyInformation.PermitThirdParty ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat() : string.Empty)
				.Add("DISPIN1", pdf.TaxReturn.CompanyInformation.PermitThirdParty && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN : string.Empty) // Format verif. https://www.irs.gov/pub/irs-pdf/f94112.pdf pg 3
				.Add("PRINTNAME", pdf.TaxReturn.CompanyInformation.Contact != null ? pdf.TaxReturn.CompanyInformation.Contact.CompleteName : string.Empty)
				.Add("PRINTTITLE", pdf.TaxReturn.CompanyInformation.Contact != null ? pdf.TaxReturn.CompanyInformation.Contact.Title : string.Empty)
				.Add("PRINTDATE", !pdf.TaxReturn.CompanyInformation.PrintDateOnForms ? string.Empty : DateTime.Now.ToString("MM/dd/yyyy"))
				.Add("SELFEMPLOYED_Y", pdf.Preparer != null && pdf.Preparer.PreparerType == PreparerType.Independent ? "Yes" : string.Empty)
				.Add("PREPARER", pdf.Preparer != null ? pdf.Preparer.CompleteName : string.Empty)
				.Add("PREPARERSS", pdf.Preparer != null && pdf.Preparer.PINS != null && pdf.Preparer.PINS.PTIN != null ? pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : $"P{pdf.Preparer.PINS.PTIN}" : string.Empty)
				.Add("PREPARERCOMPANY", pdf.Preparer != null ? pdf.Preparer.PreparerType == PreparerType.Independent ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName : string.Empty)
				.Add("PREP_DATE", pdf.Preparer != null && pdf.TaxReturn.CompanyInformation.PrintDateOnForms && pdf.Preparer.CompleteName.Length > 0 ? $"{DateTime.Now.Month}/{DateTime.Now.Day}/{DateTime.Now.Year}" : string.Empty)
				.Add("EMPLOYERID", pdf.Preparer == null || pdf.Preparer.SSN == null ? string.Empty : pdf.Preparer.PreparerType == PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
				.Add("PREP_ADDRESS", pdf.Preparer != null ? pdf.Preparer.Address.Street : string.Empty)
				.Add("TELEPHONE", pdf.Preparer != null ? pdf.Preparer.Phone.PhoneFormat() : string.Empty)
				.Add("PREP_CITY", pdf.Preparer != null ? pdf.Preparer.Address.City : string.Empty)
				.Add("PREP_STATE", pdf.Preparer != null ? pdf.Preparer.Address.State : string.Empty)
				.Add("PREP_ZIP", pdf.Preparer != null ? pdf.Preparer.Address.Zip.ToZipCode() : string.Empty)
				.Add("EIDC1", pdf.TaxReturn.CompanyInformation != null ? pdf.TaxReturn.CompanyInformation.EIN.ToEIN() : string.Empty)
				.Add("COMPANYC", pdf.TaxReturn.CompanyInformation != null ? pdf.TaxReturn.CompanyInformation.CommercialName : string.Empty)
				.Add("ADDRESSC", pdf.TaxReturn.CompanyInformation != null ? pdf.TaxReturn.CompanyInformation.PostalAddress.Street : string.Empty)
				.Add("CSZC", pdf.TaxReturn.CompanyInformation != null ? $"{pdf.TaxReturn.CompanyInformation.PostalAddress.City} {pdf.TaxReturn.CompanyInformation.PostalAddress.State} {pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode()}" : string.Empty);

			// The result of the chain is not kept, so the caller receives localDefinitions itself.
			// The keys ending in C repeat the EIN, commercial name, street and city-state-zip;
			// ADDRESSC omits the Urbanization that ADDRESS appends, and COMPANYC uses
			// CommercialName where COMPANY uses CompanyName.
			return localDefinitions;
		}
	}
}
