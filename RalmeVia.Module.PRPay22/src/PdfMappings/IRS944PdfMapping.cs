/*
 * Builds the set of named field values used to fill one IRS 944 PDF from an IRS944Pdf's tax return
 * and preparer data. A single MapDefinitions instance is created with the company header fields,
 * then extended in place by fluent Add calls, section by section. Part1, Part2 and Part3 amounts,
 * the third-party designee block and the preparer block are each added only when their source data
 * is present or permitted. Part2's monthly amounts also depend on Part1's total, so Part1 must be
 * filled before the monthly section can appear.
 */
using PdfEngine;
using RalmeVia.Utils.Extensions;
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    /// <summary>
    /// Stateless helper: every call builds and returns a fresh map, so nothing is shared between
    /// calls.
    /// </summary>
    internal static class IRS944PdfMapping
    {
        /// <summary>
        /// Reads pdf.TaxReturn.CompanyInformation and its PostalAddress unconditionally, so both
        /// must be non-null; Part1, Part2, Part3 and Preparer may each be null and their fields are
        /// then simply omitted.
        /// </summary>
        public static MapDefinitions GetMaps(IRS944Pdf pdf)
        {
            // The .NET custom format "#,##0.00" groups thousands and keeps two decimals, so 1234.5
            // becomes "1,234.50"; this is only the map's default, and each Add call below passes
            // its own options.
            var maps = new MapDefinitions
            {
                DefaultMoneyFormat = "#,##0.00"
            }
                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .AddSplitString("EID", pdf.TaxReturn.CompanyInformation.EIN, 1)
                .Add("COMPANY", pdf.TaxReturn.CompanyInformation.CompanyName)
                .Add("PRINTNAME", pdf.TaxReturn.CompanyInformation.Contact?.CompleteName)
                .Add("PRINTTITLE", pdf.TaxReturn.CompanyInformation.Contact?.Title)
                .Add("PHONE", pdf.TaxReturn.CompanyInformation.Contact?.MainPhone.PhoneFormat())
                .Add("COMMERCIALNAME", pdf.TaxReturn.CompanyInformation.CommercialName)
                .Add("ADDRESS", $"{pdf.TaxReturn.CompanyInformation.PostalAddress.Street} {pdf.TaxReturn.CompanyInformation.PostalAddress.Urbanization}")
                .Add("CITY", pdf.TaxReturn.CompanyInformation.PostalAddress.City)
                .Add("COUNTRY", pdf.TaxReturn.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReturn.CompanyInformation.PostalAddress.Country ?? string.Empty : string.Empty)
                .Add("STATE", pdf.TaxReturn.CompanyInformation.PostalAddress.State)
                .Add("ZIP", pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode());

            // With no Part1, none of the line amounts or overpayment checkboxes are added.
            if (pdf.TaxReturn.Part1 != null)
            {
                maps
                    .AddCheckbox("NOWAGES_Y", pdf.TaxReturn.Part1.NoWagesTipsOrOtherPayments)
                    .AddCheckbox("WAGESNOTTAXABLE_Y", pdf.TaxReturn.Part1.NoWagesTipsOrOtherPayments)
                    .AddSplitMoney("944SSWAGES", pdf.TaxReturn.Part1.TaxableSocialSecurityWages, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("944SSWAGESTAX", pdf.TaxReturn.Part1.TaxableSocialSecurityWagesTotal, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line4Ai", pdf.TaxReturn.Part1.Line4Ai, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line4AiTotal", pdf.TaxReturn.Part1.Line4AiTotal, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line4Aii", pdf.TaxReturn.Part1.Line4Aii, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line4AiiTotal", pdf.TaxReturn.Part1.Line4AiiTotal, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("944SSTIPS", pdf.TaxReturn.Part1.TaxableSocialSecurityTips, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("944SSTIPSTAX", pdf.TaxReturn.Part1.TaxableSocialSecurityTipsTotal, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("944MEDICARE", pdf.TaxReturn.Part1.TaxableMedicareWagesTips, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("944MEDICARETAX", pdf.TaxReturn.Part1.TaxableMedicareWagesTipsTotal, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("944ADDEDMEDWAGES", pdf.TaxReturn.Part1.TaxableAdditionalMedicareWagesTips, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("944ADDEDMEDWAGESTAX", pdf.TaxReturn.Part1.TaxableAdditionalMedicareWagesTipsTotal, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("TOTALWAGES", pdf.TaxReturn.Part1.TotalTaxesBeforeAdjustments, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("ADJCURRENT", pdf.TaxReturn.Part1.CurrentYearsAdjustments, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("TOTALTAXESAFTER", pdf.TaxReturn.Part1.TotalTaxesAfterAdjustments, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("QUALTAXCREDIT", pdf.TaxReturn.Part1.QualifiedSmallBusinessTaxCredit, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line8B", pdf.TaxReturn.Part1.Line8B, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line8C", pdf.TaxReturn.Part1.Line8C, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line8D", pdf.TaxReturn.Part1.Line8D, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line8E", pdf.TaxReturn.Part1.Line8E, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .Add("Line8F", pdf.TaxReturn.Part1.Line8F.ToString())
                    .AddSplitMoney("Line8G", pdf.TaxReturn.Part1.Line8G, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("ADJUSTANDCREDITS", pdf.TaxReturn.Part1.TotalTaxesAfterAdjustmentsAndCredits, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("TOTALDEPOSITS", pdf.TaxReturn.Part1.TotalDepositsForThisYear, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line10D", pdf.TaxReturn.Part1.Line10D, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line10E", pdf.TaxReturn.Part1.Line10E, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line10F", pdf.TaxReturn.Part1.Line10F, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line10G", pdf.TaxReturn.Part1.Line10G, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line10H", pdf.TaxReturn.Part1.Line10H, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line10I", pdf.TaxReturn.Part1.Line10I, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("Line10J", pdf.TaxReturn.Part1.Line10J, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("BALANCEDUE", pdf.TaxReturn.Part1.BalanceDue, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddSplitMoney("BALANCEDUEC", pdf.TaxReturn.Part1.BalanceDue, "DEC", 2)
                    .AddSplitMoney("OVERPAYMENT", pdf.TaxReturn.Part1.Overpayment, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                    .AddCheckbox("944OVER_APPLY_Y", pdf.TaxReturn.Part1.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
                    .AddCheckbox("944OVER_REFUND_Y", pdf.TaxReturn.Part1.ApplyToNextReturnOrReimburse == "Reimburse");
            }

            // The monthly-deposit lines are filled only when total taxes after adjustments and
            // credits reach 2500 and Part2 is present. A return with no Part1 skips this section.
            if (pdf.TaxReturn.Part2 != null && pdf.TaxReturn.Part1 != null && pdf.TaxReturn.Part1.TotalTaxesAfterAdjustmentsAndCredits >= 2500)
            {
                // The monthly amounts and their total are passed without
                // MoneyMapOptions.NonZeroDecimals, unlike the Part1 and Part3 lines. With Part1's
                // total at 2499.99 nothing is written here even when Part2 holds figures; at
                // 2500.00 every month is written.
                maps
                    .AddSplitMoney("944M1", pdf.TaxReturn.Part2.January, "DEC", 2)
                    .AddSplitMoney("944M2", pdf.TaxReturn.Part2.February, "DEC", 2)
                    .AddSplitMoney("944M3", pdf.TaxReturn.Part2.March, "DEC", 2)
                    .AddSplitMoney("944M4", pdf.TaxReturn.Part2.April, "DEC", 2)
                    .AddSplitMoney("944M5", pdf.TaxReturn.Part2.May, "DEC", 2)
                    .AddSplitMoney("944M6", pdf.TaxReturn.Part2.June, "DEC", 2)
                    .AddSplitMoney("944M7", pdf.TaxReturn.Part2.July, "DEC", 2)
                    .AddSplitMoney("944M8", pdf.TaxReturn.Part2.August, "DEC", 2)
                    .AddSplitMoney("944M9", pdf.TaxReturn.Part2.September, "DEC", 2)
                    .AddSplitMoney("944M10", pdf.TaxReturn.Part2.October, "DEC", 2)
                    .AddSplitMoney("944M11", pdf.TaxReturn.Part2.November, "DEC", 2)
                    .AddSplitMoney("944M12", pdf.TaxReturn.Part2.December, "DEC", 2)
                    .AddSplitMoney("TOTALFORYEAR", pdf.TaxReturn.Part2.Total, "DEC", 2);
            }

            // Line15 through Line26 are added only when Part3 exists; each uses the same
            // non-zero-decimals split as Part1.
            if (pdf.TaxReturn.Part3 != null)
            {
                maps
                .AddSplitMoney("Line15", pdf.TaxReturn.Part3.Line15, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                .AddSplitMoney("Line16", pdf.TaxReturn.Part3.Line16, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                .AddSplitMoney("Line17", pdf.TaxReturn.Part3.Line17, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                .AddSplitMoney("Line18", pdf.TaxReturn.Part3.Line18, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                .AddSplitMoney("Line19", pdf.TaxReturn.Part3.Line19, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                .AddSplitMoney("Line20", pdf.TaxReturn.Part3.Line20, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                .AddSplitMoney("Line21", pdf.TaxReturn.Part3.Line21, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                .AddSplitMoney("Line22", pdf.TaxReturn.Part3.Line22, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                .AddSplitMoney("Line23", pdf.TaxReturn.Part3.Line23, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                .AddSplitMoney("Line24", pdf.TaxReturn.Part3.Line24, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                .AddSplitMoney("Line25", pdf.TaxReturn.Part3.Line25, MoneyMapOptions.NonZeroDecimals, "DEC", 2)
                .AddSplitMoney("Line26", pdf.TaxReturn.Part3.Line26, MoneyMapOptions.NonZeroDecimals, "DEC", 2);
            }

            // These two checkboxes come from Part2's own flags, not from the 2500 test above, and
            // default to unticked when Part2 is null. The two sources can therefore disagree:
            // MORE2500_Y can be ticked while the monthly lines stay empty.
            maps
                .AddCheckbox("LESS2500_Y", pdf.TaxReturn.Part2?.IsLessThan2500 ?? false)
                .AddCheckbox("MORE2500_Y", pdf.TaxReturn.Part2?.Is2500OrMore ?? false)
                .Add("EID_", pdf.TaxReturn.CompanyInformation.EIN.ToEIN())
                .AddCheckbox("CLOSED_Y", pdf.TaxReturn.IsFinalReturn)
                .Add("FINALDATE", pdf.TaxReturn.CompanyInformation.FinalDateYouPaidWages?.ToString("MM-dd-yyyy"));


            // ThirdPartyInformation is dereferenced only inside this branch, so it must be
            // non-null whenever PermitThirdParty is true.
            if (pdf.TaxReturn.CompanyInformation.PermitThirdParty)
            {
                // DIS_PIN receives the PIN only when it is non-null and exactly five characters
                // long; a four- or six-character PIN is replaced by an empty string.
                maps.AddCheckbox("ALLOWIRS_Y", pdf.TaxReturn.CompanyInformation.PermitThirdParty)
                    .Add("DIS_NAME", pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Name)
                    .Add("DIS_PHONE", pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat())
                    .AddSplitString("DIS_PIN", pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN : string.Empty, 1);
            }
            else
            {
                // The argument here is always true, because this branch runs only when
                // PermitThirdParty is false; exactly one of ALLOWIRS_Y and ALLOWIRS_N is ticked.
                maps.AddCheckbox("ALLOWIRS_N", !pdf.TaxReturn.CompanyInformation.PermitThirdParty);
            }

            // Preparer.CompleteName, Address and Phone are dereferenced without null checks inside
            // this block, so a present preparer must carry all three.
            if (pdf.Preparer != null)
            {
                // A PTIN that already contains "P" anywhere is used as-is; otherwise a leading "P"
                // is added, so "01234567" becomes "P01234567". A null PTIN or PINS gives an empty
                // field. For a self-employed preparer, the preparer's own name also fills the
                // company field. The same SSN value is formatted as an EIN for company preparers
                // and as an SSN for everyone else. The preparer date needs both PrintDateOnForms
                // and a non-empty preparer name. It uses the local clock, with unpadded month and
                // day numbers. The runs of spaces between the numbers are part of the value, so
                // changing them moves the digits within the field. PREP_ZIP receives the raw Zip,
                // unlike the ToZipCode formatting used for ZIP.
                maps.AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
                    .Add("PREPARER", pdf.Preparer.CompleteName)
                    .Add("PREPARERSS", pdf.Preparer.PINS?.PTIN != null ?
                    (pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : $"P{pdf.Preparer.PINS.PTIN}") : string.Empty)
                    .Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == PreparerType.SelfEmployed ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                    .Add("PREP_DATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms && pdf.Preparer.CompleteName.Length > 0 ? $"{DateTime.Now.Month}       {DateTime.Now.Day}     {DateTime.Now.Year}" : string.Empty)
                    .Add("EMPLOYERID", pdf.Preparer.PreparerType == PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
                    .Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
                    .Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
                    .Add("PREP_CITY", pdf.Preparer.Address.City)
                    .Add("PREP_STATE", pdf.Preparer.Address.State)
                    .Add("PREP_ZIP", pdf.Preparer.Address.Zip)
                    ;
            }

            // DATE uses a wider first gap than PREP_DATE, and the two literals are independent.
            // CSZC joins city, state and the unformatted Zip with single spaces, while ADDRESSC
            // holds only the street, without the urbanization used in ADDRESS.
            maps.Add("DATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms ? $"{DateTime.Now.Month}        {DateTime.Now.Day}     {DateTime.Now.Year}" : string.Empty)
                     .Add("COMPANYC", pdf.TaxReturn.CompanyInformation.CommercialName)
                     .Add("ADDRESSC", pdf.TaxReturn.CompanyInformation.PostalAddress.Street)
                     .Add("CSZC", $"{pdf.TaxReturn.CompanyInformation.PostalAddress.City} {pdf.TaxReturn.CompanyInformation.PostalAddress.State} {pdf.TaxReturn.CompanyInformation.PostalAddress.Zip}");


            // The caller receives the single instance that every section above appended to.
            return maps;
        }
    }
}
