/*
 * Builds the named field values used to fill a fillable PDF of a tax return from an in-memory
 * return model. The single static method reads company details, Part1 totals, Part2 monthly
 * amounts, designee data and preparer data from the object it is given. It chains Add,
 * AddCheckbox, AddSplitString and AddSplitMoney calls onto one MapDefinitions instance and returns
 * it to the caller. No state is kept between calls, so every call yields a fresh map, with each
 * value registered under its own string key.
 */
using System;
using System.Linq;
using PdfEngine;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay15.Data.Enums;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    /// <summary>
    /// Holds no fields, so each GetMaps call is independent. The only outside input is the system
    /// clock, read for DATE and PREP_DATE, which write the current month, day and year separated by
    /// runs of spaces. PREP_DATE is filled only when a preparer with a non-empty name exists and
    /// PrintDateOnForms is set. FINALDATE instead uses the stored final wage date in MM-dd-yyyy
    /// form. When PermitThirdParty is true, ThirdPartyInformation must be non-null, because its
    /// Name and Phone are read without a check.
    /// </summary>
    static class IRS944PdfMapping
    {
        /// <summary>
        /// Parts of the model are handled unevenly for null. Part1, Part2 and Preparer are read
        /// through null checks or null-conditional access, so a missing one gives blank text, null
        /// money or an unchecked box. CompanyInformation, its PostalAddress and the EIN are
        /// dereferenced from the start and must be present. The twelve monthly amounts and the
        /// yearly total are passed only when IncludePart2 is true, otherwise null, while the two
        /// threshold checkboxes beside them read Part2 regardless. The overpayment boxes compare
        /// against the exact strings ApplyToNextReturn and Reimburse, so any other value, null
        /// included, leaves both unchecked.
        /// </summary>
        public static MapDefinitions GetMaps(IRS944Pdf pdf)
        {
            // The default pattern #,##0.00 groups thousands and keeps two decimals, so 1234.5
            // renders as 1,234.50 under standard .NET formatting. The designee PIN is spread one
            // character per field only when it is exactly five characters long: 12345 fills
            // DIS_PIN1 to DIS_PIN5 with 1 through 5, while a four-character PIN leaves all five
            // blank. The PTIN gets a leading P unless it already contains a P anywhere, so
            // 01234567 becomes P01234567. Company-type preparers have their identifier formatted
            // with ToEIN and all others with ToSSN, and a default-type preparer shows their own
            // name as company.
            var mapDefinition = new MapDefinitions { DefaultMoneyFormat = "#,##0.00" };

            //-------------------- COMPANY INFORMATION --------------------------
            mapDefinition
                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .AddSplitString("EID", pdf.TaxReturn.CompanyInformation.EIN, 1)
                .Add("COMPANY", pdf.TaxReturn.CompanyInformation.CompanyName)
                .Add("PRINTNAME", pdf.TaxReturn.CompanyInformation.Contact != null && pdf.TaxReturn.CompanyInformation.Contact.CompleteName != null ? pdf.TaxReturn.CompanyInformation.Contact.CompleteName : string.Empty)
                .Add("PRINTTITLE", pdf.TaxReturn.CompanyInformation.Contact != null && pdf.TaxReturn.CompanyInformation.Contact.Title != null ? pdf.TaxReturn.CompanyInformation.Contact.Title : string.Empty)
                .Add("PHONE", pdf.TaxReturn.CompanyInformation.Contact != null && pdf.TaxReturn.CompanyInformation.Contact.MainPhone != null ? pdf.TaxReturn.CompanyInformation.Contact.MainPhone.PhoneFormat() : string.Empty)
                .Add("COMMERCIALNAME", pdf.TaxReturn.CompanyInformation.CommercialName)
                .Add("ADDRESS", $"{pdf.TaxReturn.CompanyInformation.PostalAddress.Street} {pdf.TaxReturn.CompanyInformation.PostalAddress.Urbanization}")
                .Add("CITY", pdf.TaxReturn.CompanyInformation.PostalAddress.City)
                .Add("COUNTRY", pdf.TaxReturn.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReturn.CompanyInformation.PostalAddress.Country ?? string.Empty : string.Empty)
                .Add("STATE", pdf.TaxReturn.CompanyInformation.PostalAddress.State)
                .Add("ZIP", pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode());
            //-------------------- COMPANY INFORMATION --------------------------

            //-------------------- PART 2 ---------------------
            mapDefinition
                .AddCheckbox("NOWAGES_Y", pdf.TaxReturn.Part1?.NoWagesTipsOrOtherPayments ?? false)
                .AddCheckbox("WAGESNOTTAXABLE_Y", pdf.TaxReturn.Part1?.NoWagesTipsOrOtherPayments ?? false)
                .AddSplitMoney("944SSWAGES", pdf.TaxReturn.Part1?.TaxableSocialSecurityWages, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddSplitMoney("944SSWAGESTAX", pdf.TaxReturn.Part1?.TaxableSocialSecurityWagesTotal, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddSplitMoney("944SSTIPS", pdf.TaxReturn.Part1?.TaxableSocialSecurityTips, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddSplitMoney("944SSTIPSTAX", pdf.TaxReturn.Part1?.TaxableSocialSecurityTipsTotal, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddSplitMoney("944MEDICARE", pdf.TaxReturn.Part1?.TaxableMedicareWagesTips, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddSplitMoney("944MEDICARETAX", pdf.TaxReturn.Part1?.TaxableMedicareWagesTipsTotal, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddSplitMoney("944ADDEDMEDWAGES", pdf.TaxReturn.Part1?.TaxableAdditionalMedicareWagesTips, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddSplitMoney("944ADDEDMEDWAGESTAX", pdf.TaxReturn.Part1?.TaxableAdditionalMedicareWagesTipsTotal, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddSplitMoney("TOTALWAGES", pdf.TaxReturn.Part1?.TotalTaxesBeforeAdjustments, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddSplitMoney("ADJCURRENT", pdf.TaxReturn.Part1?.CurrentYearsAdjustments, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddSplitMoney("TOTALTAXESAFTER", pdf.TaxReturn.Part1?.TotalTaxesAfterAdjustments, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddSplitMoney("TOTALDEPOSITS", pdf.TaxReturn.Part1?.TotalDepositsForThisYear, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddSplitMoney("BALANCEDUE", pdf.TaxReturn.Part1?.BalanceDue, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddSplitMoney("BALANCEDUEC", pdf.TaxReturn.Part1?.BalanceDue, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddSplitMoney("OVERPAYMENT", pdf.TaxReturn.Part1?.Overpayment, MoneyMapOptions.DisplayMoneyValue, "DEC", 2)
                .AddCheckbox("944OVER_APPLY_Y", pdf.TaxReturn.Part1?.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
                .AddCheckbox("944OVER_REFUND_Y", pdf.TaxReturn.Part1?.ApplyToNextReturnOrReimburse == "Reimburse")
                .AddSplitMoney("944M1", pdf.IncludePart2 ? pdf.TaxReturn.Part2?.January : (decimal?)null, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddSplitMoney("944M2", pdf.IncludePart2 ? pdf.TaxReturn.Part2?.February : (decimal?)null, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddSplitMoney("944M3", pdf.IncludePart2 ? pdf.TaxReturn.Part2?.March : (decimal?)null, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddSplitMoney("944M4", pdf.IncludePart2 ? pdf.TaxReturn.Part2?.April : (decimal?)null, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddSplitMoney("944M5", pdf.IncludePart2 ? pdf.TaxReturn.Part2?.May : (decimal?)null, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddSplitMoney("944M6", pdf.IncludePart2 ? pdf.TaxReturn.Part2?.June : (decimal?)null, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddSplitMoney("944M7", pdf.IncludePart2 ? pdf.TaxReturn.Part2?.July : (decimal?)null, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddSplitMoney("944M8", pdf.IncludePart2 ? pdf.TaxReturn.Part2?.August : (decimal?)null, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddSplitMoney("944M9", pdf.IncludePart2 ? pdf.TaxReturn.Part2?.September : (decimal?)null, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddSplitMoney("944M10", pdf.IncludePart2 ? pdf.TaxReturn.Part2?.October : (decimal?)null, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddSplitMoney("944M11", pdf.IncludePart2 ? pdf.TaxReturn.Part2?.November : (decimal?)null, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddSplitMoney("944M12", pdf.IncludePart2 ? pdf.TaxReturn.Part2?.December : (decimal?)null, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddSplitMoney("TOTALFORYEAR", pdf.IncludePart2 ? pdf.TaxReturn.Part2?.Total : (decimal?)null, MoneyMapOptions.DisplayCurrency, "DEC", 2)
                .AddCheckbox("LESS2500_Y", pdf.TaxReturn.Part2?.IsLessThan2500 ?? false)
                .AddCheckbox("MORE2500_Y", pdf.TaxReturn.Part2?.Is2500OrMore ?? false);
            //--------------------- PART 2 ---------------------
            //--------------------- PART 5 ---------------------
            mapDefinition
                .Add("EID_", pdf.TaxReturn.CompanyInformation.EIN.ToEIN())
                .AddCheckbox("CLOSED_Y", pdf.TaxReturn.IsFinalReturn)
                .Add("FINALDATE", pdf.TaxReturn.CompanyInformation == null || !pdf.TaxReturn.CompanyInformation.FinalDateYouPaidWages.HasValue ? string.Empty : pdf.TaxReturn.CompanyInformation.FinalDateYouPaidWages.Value.ToString("MM-dd-yyyy"))
                .AddCheckbox("ALLOWIRS_Y", pdf.TaxReturn.CompanyInformation.PermitThirdParty)
                .AddCheckbox("ALLOWIRS_N", !pdf.TaxReturn.CompanyInformation.PermitThirdParty)
                .Add("DIS_NAME", pdf.TaxReturn.CompanyInformation.PermitThirdParty ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Name : string.Empty)
                .Add("DIS_PHONE", pdf.TaxReturn.CompanyInformation.PermitThirdParty ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat() : string.Empty)
                .Add("DIS_PIN1", pdf.TaxReturn.CompanyInformation.PermitThirdParty && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN[0].ToString() : string.Empty)
                .Add("DIS_PIN2", pdf.TaxReturn.CompanyInformation.PermitThirdParty && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN[1].ToString() : string.Empty)
                .Add("DIS_PIN3", pdf.TaxReturn.CompanyInformation.PermitThirdParty && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN[2].ToString() : string.Empty)
                .Add("DIS_PIN4", pdf.TaxReturn.CompanyInformation.PermitThirdParty && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN[3].ToString() : string.Empty)
                .Add("DIS_PIN5", pdf.TaxReturn.CompanyInformation.PermitThirdParty && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN[4].ToString() : string.Empty)
                .AddCheckbox("DISCUSS_N", !pdf.TaxReturn.CompanyInformation.PermitThirdParty)
                .AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer?.PreparerType == PreparerType.SelfEmployed)
                .Add("PREPARER", pdf.Preparer != null ? pdf.Preparer.CompleteName : string.Empty)
                .Add("PREPARERSS", pdf.Preparer != null && pdf.Preparer.PINS != null && pdf.Preparer.PINS.PTIN != null ? (pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : $"P{pdf.Preparer.PINS.PTIN}") : string.Empty)
                .Add("PREPARERCOMPANY", pdf.Preparer != null ? (pdf.Preparer.PreparerType == default(PreparerType) ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName) : string.Empty)
                .Add("DATE", pdf.TaxReturn.CompanyInformation != null && pdf.TaxReturn.CompanyInformation.PrintDateOnForms ? $"{DateTime.Now.Month}        {DateTime.Now.Day}     {DateTime.Now.Year}" : string.Empty)
                .Add("PREP_DATE", (pdf.Preparer != null && pdf.TaxReturn.CompanyInformation.PrintDateOnForms && pdf.Preparer.CompleteName.Length > 0) ? $"{DateTime.Now.Month}         {DateTime.Now.Day}        {DateTime.Now.Year}" : string.Empty)
                .Add("EMPLOYERID", pdf.Preparer == null || pdf.Preparer.SSN == null ? string.Empty : (pdf.Preparer.PreparerType == PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN()))
                .Add("PREP_ADDRESS", pdf.Preparer != null ? pdf.Preparer.Address.Street : string.Empty)
                .Add("TELEPHONE", pdf.Preparer != null ? pdf.Preparer.Phone.PhoneFormat() : string.Empty)
                .Add("PREP_CITY", pdf.Preparer != null ? pdf.Preparer.Address.City : string.Empty)
                .Add("PREP_STATE", pdf.Preparer != null ? pdf.Preparer.Address.State : string.Empty)
                .Add("PREP_ZIP", pdf.Preparer != null ? pdf.Preparer.Address.Zip : string.Empty)
                .Add("COMPANYC", pdf.TaxReturn.CompanyInformation != null ? pdf.TaxReturn.CompanyInformation.CommercialName : pdf.TaxReturn.CompanyInformation.CommercialName)
                .Add("ADDRESSC", pdf.TaxReturn.CompanyInformation != null && pdf.TaxReturn.CompanyInformation.AddressChange ? pdf.TaxReturn.CompanyInformation.PostalAddress.Street : pdf.TaxReturn.CompanyInformation.PostalAddress.Street)
                .Add("CSZC", pdf.TaxReturn.CompanyInformation != null && pdf.TaxReturn.CompanyInformation.AddressChange ? $"{pdf.TaxReturn.CompanyInformation.PostalAddress.City} {pdf.TaxReturn.CompanyInformation.PostalAddress.State} {pdf.TaxReturn.CompanyInformation.PostalAddress.Zip}" : $"{pdf.TaxReturn.CompanyInformation.PostalAddress.City} {pdf.TaxReturn.CompanyInformation.PostalAddress.State} {pdf.TaxReturn.CompanyInformation.PostalAddress.Zip}");
            //--------------------- PART 5 ---------------------
            return mapDefinition;
        }
    }
}
