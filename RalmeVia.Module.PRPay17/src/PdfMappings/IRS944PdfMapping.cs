/*
 * Builds the keyed values for the IRS944Pdf form fields from pdf.TaxReturn and the optional
 * pdf.Preparer. GetMaps first sets a default money format, then adds entries section by section to
 * a single MapDefinitions: company header, Part 1 tax lines, the monthly Part 2 breakdown, the
 * third-party designee, the preparer and a closing address block. Several sections are guarded by
 * null checks or flags. A skipped section adds no keys at all, so its fields are absent rather
 * than blank.
 */
namespace RalmeVia.Module.PRPay17.PdfMappings
{
    using PdfEngine;
    using RalmeVia.Module.PRPay17.PdfMappings.Entities;
    using RalmeVia.Utils.Extensions;
    using System;

    internal static class IRS944PdfMapping
    {
        /// <summary>
        /// pdf.TaxReturn, its CompanyInformation and PostalAddress are read without null checks and
        /// must be set. Part1, Part2, Contact and Preparer may be null.
        /// </summary>
        public static MapDefinitions GetMaps(IRS944Pdf pdf)
        {
            var results = new MapDefinitions();

            // Set before any AddSplitMoney call. With this format 1234.5 renders as "1,234.50"
            // under a culture that uses comma grouping and a dot decimal.
            results.DefaultMoneyFormat = "#,##0.00";

            // _SAMPLE holds the SAMPLE text only when HasWatermark is true. When Contact is null,
            // the whole Contact?.MainPhone.PhoneFormat() chain yields null, as do the name and
            // title. COUNTRY is filled only for foreign addresses, with a null Country becoming an
            // empty string; CITY, STATE and ZIP are filled either way.
            results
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

            // Both no-wages checkboxes follow the same NoWagesTipsOrOtherPayments flag.
            if (pdf.TaxReturn.Part1 != null)
            {
                // BalanceDue is added twice: right-aligned as BALANCEDUE and with default options
                // as BALANCEDUEC. The overpayment boxes use exact, case-sensitive string equality,
                // so any other value, null included, leaves both unchecked.
                results
                    .AddCheckbox("NOWAGES_Y", pdf.TaxReturn.Part1.NoWagesTipsOrOtherPayments)
                    .AddCheckbox("WAGESNOTTAXABLE_Y", pdf.TaxReturn.Part1.NoWagesTipsOrOtherPayments)
                    .AddSplitMoney("944SSWAGES", pdf.TaxReturn.Part1.TaxableSocialSecurityWages, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("944SSWAGESTAX", pdf.TaxReturn.Part1.TaxableSocialSecurityWagesTotal, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("944SSTIPS", pdf.TaxReturn.Part1.TaxableSocialSecurityTips, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("944SSTIPSTAX", pdf.TaxReturn.Part1.TaxableSocialSecurityTipsTotal, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("944MEDICARE", pdf.TaxReturn.Part1.TaxableMedicareWagesTips, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("944MEDICARETAX", pdf.TaxReturn.Part1.TaxableMedicareWagesTipsTotal, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("944ADDEDMEDWAGES", pdf.TaxReturn.Part1.TaxableAdditionalMedicareWagesTips, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("944ADDEDMEDWAGESTAX", pdf.TaxReturn.Part1.TaxableAdditionalMedicareWagesTipsTotal, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("TOTALWAGES", pdf.TaxReturn.Part1.TotalTaxesBeforeAdjustments, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("ADJCURRENT", pdf.TaxReturn.Part1.CurrentYearsAdjustments, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("TOTALTAXESAFTER", pdf.TaxReturn.Part1.TotalTaxesAfterAdjustments, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("QUALTAXCREDIT", pdf.TaxReturn.Part1.QualifiedSmallBusinessTaxCredit, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("ADJUSTANDCREDITS", pdf.TaxReturn.Part1.TotalTaxesAfterAdjustmentsAndCredits, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("TOTALDEPOSITS", pdf.TaxReturn.Part1.TotalDepositsForThisYear, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("BALANCEDUE", pdf.TaxReturn.Part1.BalanceDue, MoneyMapOptions.RightAligned)
                    .AddSplitMoney("BALANCEDUEC", pdf.TaxReturn.Part1.BalanceDue)
                    .AddSplitMoney("OVERPAYMENT", pdf.TaxReturn.Part1.Overpayment, MoneyMapOptions.RightAligned)
                    .AddCheckbox("944OVER_APPLY_Y", pdf.TaxReturn.Part1.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
                    .AddCheckbox("944OVER_REFUND_Y", pdf.TaxReturn.Part1.ApplyToNextReturnOrReimburse == "Reimburse");
            }

            // Requires both parts and a Part 1 total after adjustments and credits of at least
            // 2500. For example, 2499.99 skips all thirteen monthly and total fields, while
            // 2500.00 writes them. The LESS2500/MORE2500 boxes below use Part2's own flags, not
            // this test.
            if (pdf.TaxReturn.Part1 != null && pdf.TaxReturn.Part2 != null && pdf.TaxReturn.Part1.TotalTaxesAfterAdjustmentsAndCredits >= 2500m)
            {
                results
                    .AddSplitMoney("944M1", pdf.TaxReturn.Part2.January)
                    .AddSplitMoney("944M2", pdf.TaxReturn.Part2.February)
                    .AddSplitMoney("944M3", pdf.TaxReturn.Part2.March)
                    .AddSplitMoney("944M4", pdf.TaxReturn.Part2.April)
                    .AddSplitMoney("944M5", pdf.TaxReturn.Part2.May)
                    .AddSplitMoney("944M6", pdf.TaxReturn.Part2.June)
                    .AddSplitMoney("944M7", pdf.TaxReturn.Part2.July)
                    .AddSplitMoney("944M8", pdf.TaxReturn.Part2.August)
                    .AddSplitMoney("944M9", pdf.TaxReturn.Part2.September)
                    .AddSplitMoney("944M10", pdf.TaxReturn.Part2.October)
                    .AddSplitMoney("944M11", pdf.TaxReturn.Part2.November)
                    .AddSplitMoney("944M12", pdf.TaxReturn.Part2.December)
                    .AddSplitMoney("TOTALFORYEAR", pdf.TaxReturn.Part2.Total)
                    ;
            }

            // A null Part2 leaves both threshold boxes unchecked. FINALDATE is null when
            // FinalDateYouPaidWages has no value.
            results
                 .AddCheckbox("LESS2500_Y", pdf.TaxReturn.Part2?.IsLessThan2500 ?? false)
                 .AddCheckbox("MORE2500_Y", pdf.TaxReturn.Part2?.Is2500OrMore ?? false)
                 .Add("EID_", pdf.TaxReturn.CompanyInformation.EIN.ToEIN())
                 .AddCheckbox("CLOSED_Y", pdf.TaxReturn.IsFinalReturn)
                 .Add("FINALDATE", pdf.TaxReturn.CompanyInformation.FinalDateYouPaidWages?.ToString("MM-dd-yyyy"));

            // Exactly one of ALLOWIRS_Y and ALLOWIRS_N is added, each with a true value.
            // ThirdPartyInformation is read only in this branch. The PIN passes only at exactly
            // five characters, so "1234" becomes an empty string.
            if (pdf.TaxReturn.CompanyInformation.PermitThirdParty)
            {
                results
                    .AddCheckbox("ALLOWIRS_Y", pdf.TaxReturn.CompanyInformation.PermitThirdParty)
                    .Add("DIS_NAME", pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Name)
                    .Add("DIS_PHONE", pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat())
                    .AddSplitString("DIS_PIN", pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN : string.Empty, 1);
            }
            else
            {
                results
                    .AddCheckbox("ALLOWIRS_N", !pdf.TaxReturn.CompanyInformation.PermitThirdParty);
            }

            // PREPARERSS prefixes the PTIN with "P" unless it already contains a "P" anywhere,
            // matched case-sensitively. For example, "01234567" becomes "P01234567", and a null
            // PINS or PTIN gives an empty string. PREP_DATE needs a non-null, non-empty
            // CompleteName and prints unpadded numbers separated by spaces.
            if (pdf.Preparer != null)
            {
                // EMPLOYERID uses ToEIN for Company preparers and ToSSN for every other type.
                // PREP_ZIP is the raw Zip, without ToZipCode.
                results
                   .AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer.PreparerType == Data.Enums.PreparerType.SelfEmployed)
                   .Add("PREPARER", pdf.Preparer.CompleteName)
                   .Add("PREPARERSS", pdf.Preparer.PINS?.PTIN != null ? (pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : $"P{pdf.Preparer.PINS.PTIN}") : string.Empty)
                   .Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == Data.Enums.PreparerType.Individual ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                   .Add("PREP_DATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms && pdf.Preparer.CompleteName.Length > 0 ? $"{DateTime.Now.Month}         {DateTime.Now.Day}        {DateTime.Now.Year}" : string.Empty)
                   .Add("EMPLOYERID", pdf.Preparer.PreparerType == Data.Enums.PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
                   .Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
                   .Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
                   .Add("PREP_CITY", pdf.Preparer.Address.City)
                   .Add("PREP_STATE", pdf.Preparer.Address.State)
                   .Add("PREP_ZIP", pdf.Preparer.Address.Zip);
            }

            // Added whatever the sections above did. DATE spaces its parts differently from
            // PREP_DATE. CSZC joins city, state and the raw Zip with single spaces.
            results
                            .Add("DATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms ? $"{DateTime.Now.Month}        {DateTime.Now.Day}     {DateTime.Now.Year}" : string.Empty)
                            .Add("COMPANYC", pdf.TaxReturn.CompanyInformation.CommercialName)
                            .Add("ADDRESSC", pdf.TaxReturn.CompanyInformation.PostalAddress.Street)
                            .Add("CSZC", $"{pdf.TaxReturn.CompanyInformation.PostalAddress.City} {pdf.TaxReturn.CompanyInformation.PostalAddress.State} {pdf.TaxReturn.CompanyInformation.PostalAddress.Zip}");

            return results;
        }
    }
}
