/*
 * Fills in the named fields of an IRS 944 PDF form from an IRS944Pdf's tax return, company and
 * preparer data, and returns the result for the caller to apply. All values go into one
 * MapDefinitions object through chained calls, whose return values are discarded. Sections that
 * depend on optional data are guarded, so their fields are left out entirely when that data is
 * absent. Company header fields, the Part 2 checkboxes and the closing signature fields are added
 * on every call.
 */
#region Imports

using PdfEngine;
using RalmeVia.Module.PRPay26.Data.Enums;
using RalmeVia.Module.PRPay26.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

#endregion Imports

namespace RalmeVia.Module.PRPay26.PdfMappings
{
    /// <summary>
    /// Stateless: each call builds a new map from its argument only.
    /// </summary>
    internal static class IRS944PdfMapping
    {
        /// <summary>
        /// Keys are the form's field names; the values are text, checkbox states or money amounts
        /// split by the PdfEngine helpers.
        /// </summary>
        public static MapDefinitions GetMaps(IRS944Pdf pdf)
        {
            // Uses the .NET custom numeric format, so 1234.5 renders as "1,234.50".
            var maps = new MapDefinitions
                {
                    DefaultMoneyFormat = "#,##0.00"
                };

            // When Contact is null, the null-conditional calls pass null for the name, title and
            // phone. ADDRESS joins Street and Urbanization with one space. ADDRESS_F_COUNTRY stays
            // empty unless the address is foreign, and a null Country becomes empty too.
            maps
                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .AddSplitString("EID", pdf.TaxReturn.CompanyInformation.EIN, 1)
                .Add("COMPANY", pdf.TaxReturn.CompanyInformation.CompanyName)
                .Add("PRINTNAME", pdf.TaxReturn.CompanyInformation.Contact?.CompleteName)
                .Add("PRINTTITLE", pdf.TaxReturn.CompanyInformation.Contact?.Title)
                .Add("PHONE", pdf.TaxReturn.CompanyInformation.Contact?.MainPhone.PhoneFormat())
                .Add("COMMERCIALNAME", pdf.TaxReturn.CompanyInformation.CommercialName)
                .Add("ADDRESS", $"{pdf.TaxReturn.CompanyInformation.PostalAddress.Street} {pdf.TaxReturn.CompanyInformation.PostalAddress.Urbanization}")
                .Add("CITY", pdf.TaxReturn.CompanyInformation.PostalAddress.City)
                .Add("ADDRESS_F_COUNTRY", pdf.TaxReturn.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReturn.CompanyInformation.PostalAddress.Country ?? string.Empty : string.Empty)
                .Add("STATE", pdf.TaxReturn.CompanyInformation.PostalAddress.State)
                .Add("ZIP", pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode());

            // Without Part1, no Part 1 amount or checkbox field is added.
            if (pdf.TaxReturn.Part1 != null)
            {
                // Line11 is mapped twice: BALANCEDUE uses SeparateDecimals and BALANCEDUEC uses
                // the overload without options. The two overpayment checkboxes compare against
                // exact strings, so any other value, including null, leaves both unchecked.
                maps
                    .AddCheckbox("NOWAGES_Y", pdf.TaxReturn.Part1.NoWagesTipsOrOtherPayments)
                    .AddCheckbox("WAGESNOTTAXABLE_Y", pdf.TaxReturn.Part1.NoWagesTipsOrOtherPayments)
                    .AddSplitMoney("944SSWAGES", pdf.TaxReturn.Part1.TaxableSocialSecurityWages, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("944SSWAGESTAX", pdf.TaxReturn.Part1.Line4ACol2, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("944SSTIPS", pdf.TaxReturn.Part1.TaxableSocialSecurityTips, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("944SSTIPSTAX", pdf.TaxReturn.Part1.Line4BCol2, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("944MEDICARE", pdf.TaxReturn.Part1.TaxableMedicareWagesTips, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("944MEDICARETAX", pdf.TaxReturn.Part1.Line4CCol2, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("944ADDEDMEDWAGES", pdf.TaxReturn.Part1.TaxableAdditionalMedicareWagesTips, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("944ADDEDMEDWAGESTAX", pdf.TaxReturn.Part1.Line4DCol2, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("TOTALWAGES", pdf.TaxReturn.Part1.TotalTaxesBeforeAdjustments, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("ADJCURRENT", pdf.TaxReturn.Part1.CurrentYearsAdjustments, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("TOTALTAXESAFTER", pdf.TaxReturn.Part1.Line7, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("QUALTAXCREDIT", pdf.TaxReturn.Part1.Line8, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("ADJUSTANDCREDITS", pdf.TaxReturn.Part1.Line9, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("TOTALDEPOSITS", pdf.TaxReturn.Part1.Line10, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("BALANCEDUE", pdf.TaxReturn.Part1.Line11, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddSplitMoney("BALANCEDUEC", pdf.TaxReturn.Part1.Line11, "DEC", 2)
                    .AddSplitMoney("OVERPAYMENT", pdf.TaxReturn.Part1.Line12, MoneyMapOptions.SeparateDecimals, "DEC", 2)
                    .AddCheckbox("944OVER_APPLY_Y", pdf.TaxReturn.Part1.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
                    .AddCheckbox("944OVER_REFUND_Y", pdf.TaxReturn.Part1.ApplyToNextReturnOrReimburse == "Reimburse");
            }

            // The monthly breakdown from Part2 is added only when Line9 is at least 2500. For
            // example, 2500.00 includes the months and 2499.99 leaves them out.
            if (pdf.TaxReturn.Part1 != null && pdf.TaxReturn.Part1.Line9 >= 2500)
            {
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

            // These are added whether or not Part1 exists. When Part2 is null, the ?? false leaves
            // both checkboxes unchecked. EID_ takes the same EIN as the split EID field, but as
            // one ToEIN-formatted string.
            maps
                .AddCheckbox("LESS2500_Y", pdf.TaxReturn.Part2?.IsLessThan2500 ?? false)
                .AddCheckbox("MORE2500_Y", pdf.TaxReturn.Part2?.Is2500OrMore ?? false)
                .Add("EID_", pdf.TaxReturn.CompanyInformation.EIN.ToEIN())
                .AddCheckbox("CLOSED_Y", pdf.TaxReturn.IsFinalReturn);

            // Bank fields appear only when ProcessingInformation is set. An AccountType other than
            // Checking or Savings leaves both boxes unchecked.
            if (pdf.TaxReturn.CompanyInformation.ProcessingInformation != null)
            {
                maps
                    .Add("ROUTING_NUMBER", pdf.TaxReturn.CompanyInformation.ProcessingInformation.BankRoutingNumber)
                    .Add("ACCOUNT_NUMBER", pdf.TaxReturn.CompanyInformation.ProcessingInformation.BankAccountNumber)
                    .AddCheckbox("CHECKING", pdf.TaxReturn.CompanyInformation.ProcessingInformation.AccountType == AccountType.Checking)
                    .AddCheckbox("SAVINGS", pdf.TaxReturn.CompanyInformation.ProcessingInformation.AccountType == AccountType.Savings);
            }

            // In this branch the ALLOWIRS_Y value is always true. The designee PIN is used only
            // when it is exactly 5 characters long; for example, "1234" or null maps DIS_PIN to an
            // empty string.
            if (pdf.TaxReturn.CompanyInformation.PermitThirdParty)
            {
                maps
                    .AddCheckbox("ALLOWIRS_Y", pdf.TaxReturn.CompanyInformation.PermitThirdParty)
                    .Add("DIS_NAME", pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Name)
                    .Add("DIS_PHONE", pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat())
                    .AddSplitString("DIS_PIN", (pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN : string.Empty), 1);
            }
            else
            {
                // Reached only when PermitThirdParty is false, so the negation always checks
                // ALLOWIRS_N and leaves ALLOWIRS_Y unset.
                maps
                    .AddCheckbox("ALLOWIRS_N", !pdf.TaxReturn.CompanyInformation.PermitThirdParty);
            }

            // PREPARERSS adds a "P" prefix unless the PTIN already contains a "P" anywhere, so
            // "01234567" becomes "P01234567". PREPARERCOMPANY repeats the preparer's own name for
            // self-employed preparers. PREP_DATE uses the current local date without zero padding:
            // month 3 and day 5 give "3", seven spaces, "5", five spaces, then the year. It is
            // printed only when PrintDateOnForms is set and CompleteName is non-empty. EMPLOYERID
            // formats the SSN property as an EIN for company preparers and as an SSN otherwise.
            if (pdf.Preparer != null)
            {
                maps
                    .AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
                    .Add("PREPARER", pdf.Preparer.CompleteName)
                    .Add("PREPARERSS", pdf.Preparer.PINS?.PTIN != null ? (pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : $"P{pdf.Preparer.PINS.PTIN}") : string.Empty)
                    .Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == PreparerType.SelfEmployed ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                    .Add("PREP_DATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms && pdf.Preparer.CompleteName.Length > 0 ? $"{System.DateTime.Now.Month}       {System.DateTime.Now.Day}     {System.DateTime.Now.Year}" : string.Empty)
                    .Add("EMPLOYERID", pdf.Preparer.PreparerType == PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
                    .Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
                    .Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
                    .Add("PREP_CITY", pdf.Preparer.Address.City)
                    .Add("PREP_STATE", pdf.Preparer.Address.State)
                    .Add("PREP_ZIP", pdf.Preparer.Address.Zip);
            }

            // DATE puts eight spaces after the month where PREP_DATE puts seven. CSZC joins city,
            // state and the raw Zip with single spaces, without the ToZipCode formatting used for
            // ZIP.
            maps
                .Add("DATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms ? $"{System.DateTime.Now.Month}        {System.DateTime.Now.Day}     {System.DateTime.Now.Year}" : string.Empty)
                .Add("COMPANYC", pdf.TaxReturn.CompanyInformation.CommercialName)
                .Add("ADDRESSC", pdf.TaxReturn.CompanyInformation.PostalAddress.Street)
                .Add("CSZC", $"{pdf.TaxReturn.CompanyInformation.PostalAddress.City} {pdf.TaxReturn.CompanyInformation.PostalAddress.State} {pdf.TaxReturn.CompanyInformation.PostalAddress.Zip}");

            // The same instance that every chained call above extended.
            return maps;
        }
    }
}
