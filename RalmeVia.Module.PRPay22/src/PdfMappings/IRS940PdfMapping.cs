/*
 * Turns one IRS940Pdf object into the keyed field values that fill the Form 940 PDF, using
 * MapDefinitions as the single accumulator. A long fluent chain writes the header, address, filing
 * checkboxes and money lines. Three conditional blocks then add the quarterly liability lines, the
 * third-party designee section and the paid preparer section. A final chain writes the signature
 * dates and the name and address lines with a C suffix. Each value comes straight from the pdf
 * argument or the current clock, so nothing is kept between calls.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    /// <summary>
    /// Stateless holder whose only member is GetMaps, so every call builds a fresh MapDefinitions
    /// and callers cannot share or corrupt state through it.
    /// </summary>
    internal static class IRS940PdfMapping
    {
        /// <summary>
        /// Expects pdf.IRS940 with non-null CompanyInformation, PostalAddress, Form and
        /// Form.ScheduleA, and an EIN of at least two characters, because Substring(0, 2) throws on
        /// anything shorter. Each money line goes through AddSplitMoney with the "DEC" key and 2
        /// decimals.
        /// </summary>
        public static MapDefinitions GetMaps(IRS940Pdf pdf)
        {
            // Sets the map's default money pattern, under which 12345.6 reads "12,345.60".
            var maps = new MapDefinitions
            {
                DefaultMoneyFormat = "#,##0.00"
            };

            // With a watermark, _SAMPLE is "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE " including the
            // trailing space; otherwise it is eFileMessage, or empty when that is null. The EIN is
            // split after two characters, so "661234567" gives EIN1 "66" and EIN2 "1234567".
            // IsForeign blanks the domestic city, state and zip and fills the F_ fields instead,
            // and only the domestic zip goes through ToZipCode. PROnly puts "R" in FUTASTATE1 and
            // "P" in FUTASTATE2. The two _N boxes need MoreThanOneState with more than one, or
            // exactly one, Schedule A item; null Items leaves both unchecked.
            maps.Add("_SAMPLE", pdf.HasWatermark ? string.Format("{0} {0} {0} {0} {0} ", "SAMPLE") : pdf.eFileMessage ?? string.Empty)
                .Add("EFILECONFIRMATION", pdf.IRS940.ConfirmationNumber)
                .Add("EIN1", $"{pdf.IRS940.CompanyInformation.EIN.Substring(0, 2)}")
                .Add("EIN2", $"{pdf.IRS940.CompanyInformation.EIN.Substring(2)}")
                .Add("NAME", pdf.IRS940.CompanyInformation.CompanyName)
                .Add("COMMERCIAL_NAME", pdf.IRS940.CompanyInformation.CommercialName)
                .Add("ADDRESS_1", $"{pdf.IRS940.CompanyInformation.PostalAddress.Street} {pdf.IRS940.CompanyInformation.PostalAddress.Urbanization}")
                .Add("ADDRESS_CITY", pdf.IRS940.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.IRS940.CompanyInformation.PostalAddress.City)
                .Add("ADDRESS_STATE", pdf.IRS940.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.IRS940.CompanyInformation.PostalAddress.State)
                .Add("ADDRESS_ZIP", pdf.IRS940.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.IRS940.CompanyInformation.PostalAddress.Zip.ToZipCode())
                .Add("ADDRESS_F_COUNTRY", pdf.IRS940.CompanyInformation.PostalAddress.IsForeign ? pdf.IRS940.CompanyInformation.PostalAddress.Country : string.Empty)
                .Add("ADDRESS_F_CITY", pdf.IRS940.CompanyInformation.PostalAddress.IsForeign ? pdf.IRS940.CompanyInformation.PostalAddress.City : string.Empty)
                .Add("ADDRESS_F_ZIP", pdf.IRS940.CompanyInformation.PostalAddress.IsForeign ? pdf.IRS940.CompanyInformation.PostalAddress.Zip : string.Empty)
                .Add("YEAR", pdf.IRS940.Year.ToString())
                .AddCheckbox("FUTAAMENDED_Y", pdf.IRS940.IsAmended)
                .AddCheckbox("FUTASUCCESSOR_Y", pdf.IRS940.HasSuccessorEmployer)
                .AddCheckbox("FUTANOPAYMENT_Y", pdf.IRS940.HasNoPaymentsThisYear)
                .AddCheckbox("FUTAFINAL_Y", pdf.IRS940.IsFinal)
                .Add("PAGE2_YEAR", pdf.IRS940.Year.ToString())
                .Add("PAGE3_YEAR", pdf.IRS940.Year.ToString())
                .Add("FUTASTATE2", pdf.IRS940.Form.WhereYouRequiredToPay == WhereYouRequiredToPay.PROnly ? "P" : string.Empty)
                .Add("FUTASTATE1", pdf.IRS940.Form.WhereYouRequiredToPay == WhereYouRequiredToPay.PROnly ? "R" : string.Empty)
                .AddCheckbox("FUTAPAIDALLTAX_N", pdf.IRS940.Form.WhereYouRequiredToPay == WhereYouRequiredToPay.MoreThanOneState && pdf.IRS940.Form.ScheduleA.Items != null && (pdf.IRS940.Form.ScheduleA.Items.Count > 1))
                .AddCheckbox("FUTAPAIDONESTATETAX_CREDITREDUC_N", pdf.IRS940.Form.WhereYouRequiredToPay == WhereYouRequiredToPay.MoreThanOneState && pdf.IRS940.Form.ScheduleA.Items != null && (pdf.IRS940.Form.ScheduleA.Items.Count == 1))
                .AddSplitMoney("FUTATOTALWAGES", pdf.IRS940.Form.TotalPayments, "DEC", 2)
                .AddSplitMoney("FUTAEXEMPT", pdf.IRS940.Form.PaymentsExemptFromFUTA, "DEC", 2)
                .AddCheckbox("FUTAE_FRINGE_Y", pdf.IRS940.Form.HasFringeBenefits)
                .AddCheckbox("FUTAE_GROUP_Y", pdf.IRS940.Form.HasGroupTermLifeInsurance)
                .AddCheckbox("FUTAE_PENSION_Y", pdf.IRS940.Form.HasRetirement)
                .AddCheckbox("FUTAE_DEPENDENT_Y", pdf.IRS940.Form.HasDependentCare)
                .AddCheckbox("FUTAE_OTHER_Y", pdf.IRS940.Form.HasOther)
                .AddSplitMoney("FUTAOVER7000", pdf.IRS940.Form.PaymentsInExcessOf7000, "DEC", 2)
                .AddSplitMoney("FUTATOTALEXEMPT", pdf.IRS940.Form.Subtotal, "DEC", 2)
                .AddSplitMoney("FUTATOTALTAXABLE", pdf.IRS940.Form.TotalTaxableFUTAWages, "DEC", 2)
                .AddSplitMoney("FUTATAXBEFOREADJ", pdf.IRS940.Form.FUTATaxBeforeAdjustments, "DEC", 2)
                .AddSplitMoney("FUTAALLEXCLUDED", pdf.IRS940.Form.AllWagesExcludedFromStateUnempTax, "DEC", 2)
                .AddSplitMoney("FUTASOMEEXCLUDED", pdf.IRS940.Form.SomeWagesExcludedFromStateUnempTax, "DEC", 2)
                .AddSplitMoney("FUTACREDITREDUCTION", pdf.IRS940.Form.TotalScheduleA, "DEC", 2)
                .AddSplitMoney("FUTATAXAFTERADJ", pdf.IRS940.Form.TotalTaxAfterAdjustments, "DEC", 2)
                .AddSplitMoney("FUTADEPOSITS", pdf.IRS940.Form.TaxDepositedForTheYear, "DEC", 2)
                .AddSplitMoney("FUTABALANCEDUE", pdf.IRS940.Form.BalanceDue, "DEC", 2)
                .AddSplitMoney("FUTAOVERPAYMENT", pdf.IRS940.Form.Overpayment, "DEC", 2)
                .AddCheckbox("FUTAEXCESSAPPLY_Y", pdf.IRS940.Form.ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.ApplyToNextReturn)
                .AddCheckbox("FUTAEXCESSREFUND_Y", pdf.IRS940.Form.ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.Reimburse)
                .Add("COMPANY", pdf.IRS940.CompanyInformation.CompanyName)
                .Add("EID_", pdf.IRS940.CompanyInformation.EIN.ToEIN());

            // The liability lines appear only when tax after adjustments is strictly above 500, so
            // exactly 500.00 leaves them out.
            if (pdf.IRS940.Form.TotalTaxAfterAdjustments > 500m)
            {
                // A null TaxLiability prints 0 in each quarter and in the total instead of
                // throwing. FirsQuarter is the property's actual name.
                maps.AddSplitMoney("FIRSTQLIAB", pdf.IRS940.Form.TaxLiability?.FirsQuarter ?? 0m, "DEC", 2)
                    .AddSplitMoney("SECONDQLIAB", pdf.IRS940.Form.TaxLiability?.SecondQuarter ?? 0m, "DEC", 2)
                    .AddSplitMoney("THIRDQLIAB", pdf.IRS940.Form.TaxLiability?.ThirdQuarter ?? 0m, "DEC", 2)
                    .AddSplitMoney("FOURTHQLIAB", pdf.IRS940.Form.TaxLiability?.FourthQuarter ?? 0m, "DEC", 2)
                    .AddSplitMoney("TOTALLIAB", pdf.IRS940.Form.TaxLiability?.Total ?? 0m, "DEC", 2);
            }

            // Exactly one of DISCUSS_Y and DISCUSS_N gets checked. When ThirdPartyInformation is
            // null, the designee name, phone and PIN reach Add as null.
            if (pdf.IRS940.CompanyInformation.PermitThirdParty)
            {
                // Phone is null-conditional too, so a designee without a phone gets a null phone
                // field rather than a PhoneFormat call.
                maps.AddCheckbox("DISCUSS_Y", true)
                    .Add("DIS_NAME", pdf.IRS940.CompanyInformation.ThirdPartyInformation?.Name)
                    .Add("DIS_PHONE", pdf.IRS940.CompanyInformation.ThirdPartyInformation?.Phone?.PhoneFormat())
                    .Add("DIS_PIN", pdf.IRS940.CompanyInformation.ThirdPartyInformation?.PIN);

            }
            else
                maps.AddCheckbox("DISCUSS_N", true);

            // The preparer block is skipped entirely when there is no preparer. Inside it, a missing
            // PINS leaves the address and PTIN lines blank; PhysicalAddress and Phone are
            // dereferenced without checks.
            if (pdf.Preparer != null)
            {
                // A Self preparer repeats CompleteName as the company line, and other types use
                // CompanyName. EMPLOYERID formats the preparer's SSN with ToEIN. PREPARERSS adds a
                // leading "P" unless the PTIN already contains "P" anywhere, so "01234567" becomes
                // "P01234567" and a null PTIN gives an empty string.
                maps.Add("PREPARER", pdf.Preparer.CompleteName)
                    .AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
                    .Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == PreparerType.Self ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                    .Add("PREP_ADDRESS", pdf.Preparer.PINS?.PhysicalAddress.Street)
                    .Add("PREP_CITY", pdf.Preparer.PINS?.PhysicalAddress.City)
                    .Add("PREP_STATE", pdf.Preparer.PINS?.PhysicalAddress.State)
                    .Add("PREP_ZIP", pdf.Preparer.PINS?.PhysicalAddress.Zip.ToZipCode())
                    .Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
                    .Add("EMPLOYERID", pdf.Preparer.SSN.ToEIN())
                    .Add("PREPARERSS", pdf.Preparer != null && pdf.Preparer.PINS != null && pdf.Preparer.PINS.PTIN != null ? pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : string.Format("P{0}", pdf.Preparer.PINS.PTIN) : string.Empty);
            }

            // Both dates use the local DateTime.Now at mapping time, with different embedded
            // spacing per field, and stay empty unless PrintDateOnForms is set. PREP_DATE is
            // written even when there is no preparer. A null Contact leaves the three sign fields
            // null. COMPANYC falls back to CompanyName when CommercialName is null or empty, and
            // CSZC joins the domestic city, state and zip with spaces without checking IsForeign.
            maps.Add("PREP_DATE", pdf.IRS940.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM       dd      yyyy") : string.Empty)
                .Add("DATE", pdf.IRS940.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString(" MM      dd    yyyy") : string.Empty)
                .Add("SIGN_NAME", pdf.IRS940.CompanyInformation.Contact?.CompleteName)
                .Add("SIGN_TITLE", pdf.IRS940.CompanyInformation.Contact?.Title)
                .Add("SIGN_PHONE", pdf.IRS940.CompanyInformation.Contact?.MainPhone?.PhoneFormat())
                .AddSplitMoney("FUTABALANCEDUEC", pdf.IRS940.Form.BalanceDue, "DEC", 2)
                .Add("COMPANYC", string.IsNullOrEmpty(pdf.IRS940.CompanyInformation.CommercialName) ? pdf.IRS940.CompanyInformation.CompanyName : pdf.IRS940.CompanyInformation.CommercialName)
                .Add("ADDRESSC", pdf.IRS940.CompanyInformation.PostalAddress.Street)
                .Add("CSZC", $"{pdf.IRS940.CompanyInformation.PostalAddress.City} {pdf.IRS940.CompanyInformation.PostalAddress.State} {pdf.IRS940.CompanyInformation.PostalAddress.Zip.ToZipCode()}");

            // Returns the same instance the chains mutated, since each Add call is applied to maps
            // in place.
            return maps;
        }
    }
}
