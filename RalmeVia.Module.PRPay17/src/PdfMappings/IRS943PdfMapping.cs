/*
 * Builds the set of named values that fill an IRS Form 943 PDF from one tax return. GetMaps reads
 * the company information, the form amounts and the monthly liabilities from the IRS943Pdf it is
 * given, and adds them one after another to a single MapDefinitions with a default money format.
 * Preparer fields are added only when a preparer is attached. Most fields are conditional:
 * checkboxes come from flags or ids, and several text fields become empty strings when their flag
 * is off.
 */
using System;
using System.Linq;

using PdfEngine;
using RalmeVia.Utils.Log;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay17.Extensions;
using RalmeVia.Module.PRPay17.Data;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.SummaryEntities;
using RalmeVia.Module.PRPay17.Configuration;
using RalmeVia.Module.PRPay17.Configuration.Tasks;
using RalmeVia.Module.PRPay17.Data.Entities.TaxReturn;
using NLog;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    /// <summary>
    /// Stateless holder for the Form 943 field mapping. It keeps no state between calls.
    /// </summary>
    internal static class IRS943PdfMapping
    {
        /// <summary>
        /// Returns the filled map for one PDF. It assumes that TaxReturn, CompanyInformation,
        /// PostalAddress and Form are non-null, because they are dereferenced without null checks.
        /// Contact and QuarterIRSDepartment are read with null-conditional access.
        /// </summary>
        public static MapDefinitions GetMaps(IRS943Pdf pdf)
        {

            MapDefinitions maps = new MapDefinitions()
            {
                DefaultMoneyFormat = "#,##0.00",
            }
                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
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
                .AddSplitMoney("943SSTAX", pdf.TaxReturn.Form.TaxableSocialSecurityWagesTotal, MoneyMapOptions.BlankIfZero, "DEC", 2)
                .AddSplitMoney("943MEDWAGES", pdf.TaxReturn.Form.TaxableMedicareWages, MoneyMapOptions.BlankIfZero, "DEC", 2)
                .AddSplitMoney("943MEDTAX", pdf.TaxReturn.Form.TaxableMedicareWagesTotal, MoneyMapOptions.BlankIfZero, "DEC", 2)
                .AddSplitMoney("943ADDEDMEDWAGES", pdf.TaxReturn.Form.TaxableAdditionalMedicareWages, MoneyMapOptions.BlankIfZero, "DEC", 2)
                .AddSplitMoney("943ADDEDMEDWAGESTAX", pdf.TaxReturn.Form.TaxableAdditionalMedicareWagesTotal, MoneyMapOptions.BlankIfZero, "DEC", 2)
                .AddSplitMoney("943TAX", pdf.TaxReturn.Form.TotalTaxesBeforeAdjustments, MoneyMapOptions.BlankIfZero, "DEC", 2)
                .AddSplitMoney("943ADJUST", pdf.TaxReturn.Form.CurrentYearAdjustments, MoneyMapOptions.BlankIfZero, "DEC", 2)
                .AddSplitMoney("943TOTALTAX", pdf.TaxReturn.Form.TotalTaxesAfterAdjustments, MoneyMapOptions.BlankIfZero, "DEC", 2)
                .AddSplitMoney("QUALTAXCREDIT", pdf.TaxReturn.Form.QualifiedSmallBusinessTaxCredit, MoneyMapOptions.BlankIfZero, "DEC", 2)
                .AddSplitMoney("ADJUSTANDCREDITS", pdf.TaxReturn.Form.TotalTaxesAfterAdjustmentsAndCredits, MoneyMapOptions.BlankIfZero, "DEC", 2)
                .AddSplitMoney("943DEPOSITS", pdf.TaxReturn.Form.TotalDepositsForThisYear, MoneyMapOptions.BlankIfZero, "DEC", 2)
                .AddSplitMoney("BALANCEC", pdf.TaxReturn.Form.BalanceDue, "DEC", 2)
                .AddSplitMoney("943BALANCE", pdf.TaxReturn.Form.BalanceDue, "DEC", 2)
                .AddSplitMoney("OVERPAID", pdf.TaxReturn.Form.Overpayment, MoneyMapOptions.BlankIfZero, "DEC", 2)
                .AddMoney("OVERPAIDFULL", pdf.TaxReturn.Form.Overpayment, MoneyMapOptions.BlankIfZero, null)

                .AddCheckbox("CBCREDIT_Y", pdf.TaxReturn.Form.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
                .AddCheckbox("CBREFUND_Y", pdf.TaxReturn.Form.ApplyToNextReturnOrReimburse == "Reimburse")
                .AddCheckbox("CBSEMIWEEKLY_Y", pdf.TaxReturn.CompanyInformation.QuarterIRSDepartment?.TypeOfDepositorId == 1)
                .AddCheckbox("CBMONTHLY_Y", pdf.TaxReturn.CompanyInformation.QuarterIRSDepartment?.TypeOfDepositorId == 2)
                .AddSplitMoney("943MONTH1", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.January > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.January : 0, "DEC", 2)
                .AddSplitMoney("943MONTH2", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.February > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.February : 0, "DEC", 2)
                .AddSplitMoney("943MONTH3", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.March > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.March : 0, "DEC", 2)
                .AddSplitMoney("943MONTH4", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.April > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.April : 0, "DEC", 2)
                .AddSplitMoney("943MONTH5", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.May > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.May : 0, "DEC", 2)
                .AddSplitMoney("943MONTH6", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.June > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.June : 0, "DEC", 2)
                .AddSplitMoney("943MONTH7", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.July > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.July : 0, "DEC", 2)
                .AddSplitMoney("943MONTH8", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.August > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.August : 0, "DEC", 2)
                .AddSplitMoney("943MONTH9", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.September > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.September : 0, "DEC", 2)
                .AddSplitMoney("943MONTH10", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.October > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.October : 0, "DEC", 2)
                .AddSplitMoney("943MONTH11", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.November > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.November : 0, "DEC", 2)
                .AddSplitMoney("943MONTH12", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.December > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.December : 0, "DEC", 2)
                .AddSplitMoney("943TOTALMONTHS", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.Total > 0 ? pdf.TaxReturn.Form.MonthlyTaxLiability.Total : 0, "DEC", 2)
                .AddCheckbox("DISCUSS_Y", pdf.TaxReturn.CompanyInformation.PermitThirdParty)
                .AddCheckbox("DISCUSS_N", !pdf.TaxReturn.CompanyInformation.PermitThirdParty)
                .Add("DISNAME", pdf.TaxReturn.CompanyInformation.PermitThirdParty ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Name : string.Empty)
                .Add("DISPHONE", pdf.TaxReturn.CompanyInformation.PermitThirdParty ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat() : string.Empty)
                .Add("DISPIN1", pdf.TaxReturn.CompanyInformation.PermitThirdParty && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN?.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN : string.Empty)
                .Add("PRINTNAME", pdf.TaxReturn.CompanyInformation.Contact?.CompleteName)
                .Add("PRINTTITLE", pdf.TaxReturn.CompanyInformation.Contact?.Title)
                .Add("PRINTDATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                .Add("COMPANYC", pdf.TaxReturn.CompanyInformation.CommercialName)
                .Add("ADDRESSC", pdf.TaxReturn.CompanyInformation.PostalAddress.Street)
                .Add("CSZC", string.Format("{0} {1} {2}", pdf.TaxReturn.CompanyInformation.PostalAddress.City, pdf.TaxReturn.CompanyInformation.PostalAddress.State, pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode()));

            // Without a preparer, none of the paid-preparer fields and no EIDC1 are added. Their
            // PDF fields keep whatever the template holds.
            if (pdf.Preparer != null)
            {
                // This chain starts on maps, but its return value is not kept. The entries reach
                // the returned map only because each call is made on the same maps instance. PTIN
                // gets a "P" prefix unless it already contains a P anywhere: "12345678" becomes
                // "P12345678", while "P12345678" is left unchanged. If PINS or PTIN is null, the
                // field is empty. SELFEMPLOYED_Y is checked only for a self-employed preparer.
                // PREPARERCOMPANY shows the preparer's own name for an individual and CompanyName
                // for anyone else. EMPLOYERID formats the same SSN field as an EIN for a company
                // preparer and as an SSN for anyone else. PREP_DATE needs both PrintDateOnForms
                // and a non-empty CompleteName. A null CompleteName would throw on Length. The
                // date is built from three separate DateTime.Now reads, and its month and day are
                // not zero-padded, unlike PRINTDATE. Address and Phone are dereferenced without
                // null checks. EIDC1 repeats the company EIN, not the preparer's.
                maps.AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer.PreparerType == Data.Enums.PreparerType.SelfEmployed)
                .Add("PREPARER", pdf.Preparer.CompleteName)
                .Add("PREPARERSS", pdf.Preparer.PINS?.PTIN != null ? (pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : string.Format("P{0}", pdf.Preparer.PINS.PTIN)) : string.Empty)
                .Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == Data.Enums.PreparerType.Individual ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                .Add("PREP_DATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms && pdf.Preparer.CompleteName.Length > 0 ? string.Format("{0}/{1}/{2}", DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Year) : string.Empty)
                .Add("EMPLOYERID", pdf.Preparer.PreparerType == Data.Enums.PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
                .Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
                .Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
                .Add("PREP_CITY", pdf.Preparer.Address.City)
                .Add("PREP_STATE", pdf.Preparer.Address.State)
                .Add("PREP_ZIP", pdf.Preparer.Address.Zip.ToZipCode())
                .Add("EIDC1", pdf.TaxReturn.CompanyInformation.EIN.ToEIN());
            }

            // The same MapDefinitions instance is returned, with or without the preparer entries
            // added to it.
            return maps;
        }
    }
}
