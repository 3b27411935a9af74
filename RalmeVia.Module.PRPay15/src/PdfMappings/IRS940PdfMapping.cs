/*
 * Maps one IRS940Pdf onto the 940 PDF fields; its IRS940 property carries the company information
 * and the computed form. The whole map is built in one chained statement that GetMaps returns.
 * Header fields come from CompanyInformation, money lines are copied from Form through
 * AddSplitMoney, and checkboxes are driven by booleans or by enum comparisons. Later fields cover
 * the third-party designee, the paid preparer, the signer and a final block of C-suffixed fields
 * that repeat the balance due, name and address. No totals are computed here; every amount arrives
 * already calculated on Form.
 */
using System;
using System.Linq;

using PdfEngine;

using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.Jobs;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Number.Extensions;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    /// <summary>
    /// Preparer fields stay blank when Preparer is null, and the address fields also need
    /// Preparer.PINS. PREPARERCOMPANY shows CompleteName when PreparerType has its default value
    /// and CompanyName for any other type. SELFEMPLOYED_Y is ticked only for
    /// PreparerType.SelfEmployed. PREPARERSS adds a leading P to the PTIN unless the PTIN already
    /// contains a P anywhere, so "01234567" becomes "P01234567" and "P01234567" is kept as is.
    /// PREP_DATE and DATE print the current local date, in two different spacing layouts, only when
    /// PrintDateOnForms equals true.
    /// </summary>
    internal static class IRS940PdfMapping
    {
        /// <summary>
        /// IRS940, CompanyInformation, its EIN and PostalAddress, and Form are all used without
        /// null checks, so each must be set. EIN also needs at least two characters, or Substring
        /// throws. EIN1 takes the first two characters and EIN2 the rest, so "123456789" gives "12"
        /// and "3456789", while EID_ prints the whole EIN through ToEIN. The designee name, phone
        /// and PIN are filled only when PermitThirdParty is true and ThirdPartyInformation exists,
        /// and DISCUSS_Y and DISCUSS_N are always opposites. The signer fields need Contact and
        /// stay blank without it.
        /// </summary>
        public static MapDefinitions GetMaps(IRS940Pdf pdf)
        {
            // With HasWatermark set, _SAMPLE gets SAMPLE five times, each followed by a space.
            // Otherwise it falls back to the static IRS940Pdf.Watermark, or to an empty string
            // when that is null. ADDRESS_1 joins Street and Urbanization with one space. A foreign
            // postal address blanks the domestic city, state and zip and fills the ADDRESS_F
            // fields instead, and only the foreign zip goes through ToZipCode. When
            // WhereYouRequiredToPay is PROnly, FUTASTATE1 gets R and FUTASTATE2 gets P, one letter
            // per box; for any other value both stay empty. YEAR, PAGE2_YEAR and PAGE3_YEAR all
            // repeat the same year.
            var maps = new MapDefinitions();
            // The two _N boxes apply only when WhereYouRequiredToPay is MoreThanOneState. More
            // than one ScheduleA item ticks FUTAPAIDALLTAX_N, exactly one ticks
            // FUTAPAIDONESTATETAX_CREDITREDUC_N, and a null or empty list ticks neither; ScheduleA
            // is read only in that case. FUTAEXCESSAPPLY_Y and FUTAEXCESSREFUND_Y test a single
            // enum value, so at most one is ticked. The four quarter fields and TOTALLIAB print
            // zero when TotalTaxAfterAdjustments is 500 or less or TaxLiability is null: 500.00
            // gives zeros, while 500.01 gives the stored values. COMPANYC prefers a non-empty
            // CommercialName over CompanyName.
            maps.Add("_SAMPLE", pdf.HasWatermark ? string.Format("{0} {0} {0} {0} {0} ", "SAMPLE") : IRS940Pdf.Watermark ?? string.Empty)
                .Add("EIN1", pdf.IRS940.CompanyInformation.EIN.Substring(0, 2))
                .Add("EIN2", pdf.IRS940.CompanyInformation.EIN.Substring(2))
                .Add("NAME", pdf.IRS940.CompanyInformation.CompanyName)
                .Add("COMMERCIAL_NAME", pdf.IRS940.CompanyInformation.CommercialName)
                .Add("ADDRESS_1", pdf.IRS940.CompanyInformation.PostalAddress.Street + " " + pdf.IRS940.CompanyInformation.PostalAddress.Urbanization)
                .Add("ADDRESS_CITY", pdf.IRS940.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.IRS940.CompanyInformation.PostalAddress.City)
                .Add("ADDRESS_STATE", pdf.IRS940.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.IRS940.CompanyInformation.PostalAddress.State)
                .Add("ADDRESS_ZIP", pdf.IRS940.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.IRS940.CompanyInformation.PostalAddress.Zip)
                .Add("ADDRESS_F_COUNTRY", pdf.IRS940.CompanyInformation.PostalAddress.IsForeign ? pdf.IRS940.CompanyInformation.PostalAddress.Country : string.Empty)
                .Add("ADDRESS_F_CITY", pdf.IRS940.CompanyInformation.PostalAddress.IsForeign ? pdf.IRS940.CompanyInformation.PostalAddress.City : string.Empty)
                .Add("ADDRESS_F_ZIP", pdf.IRS940.CompanyInformation.PostalAddress.IsForeign ? pdf.IRS940.CompanyInformation.PostalAddress.Zip.ToZipCode() : string.Empty)
                .Add("YEAR", pdf.IRS940.Year.ToString())
                .AddCheckbox("FUTAAMENDED_Y", pdf.IRS940.IsAmended)
                .AddCheckbox("FUTASUCCESSOR_Y", pdf.IRS940.HasSuccessorEmployer)
                .AddCheckbox("FUTANOPAYMENT_Y", pdf.IRS940.HasNoPaymentsThisYear)
                .AddCheckbox("FUTAFINAL_Y", pdf.IRS940.IsFinal)

                .Add("PAGE2_YEAR", pdf.IRS940.Year.ToString())
                .Add("PAGE3_YEAR", pdf.IRS940.Year.ToString())

                .Add("FUTASTATE2", pdf.IRS940.Form.WhereYouRequiredToPay == WhereYouRequiredToPay.PROnly ? "P" : string.Empty)
                .Add("FUTASTATE1", pdf.IRS940.Form.WhereYouRequiredToPay == WhereYouRequiredToPay.PROnly ? "R" : string.Empty)

                .AddCheckbox("FUTAPAIDALLTAX_N",
                    pdf.IRS940.Form.WhereYouRequiredToPay == WhereYouRequiredToPay.MoreThanOneState &&
                    pdf.IRS940.Form.ScheduleA.Items != null &&
                    pdf.IRS940.Form.ScheduleA.Items.Count > 1)
                .AddCheckbox("FUTAPAIDONESTATETAX_CREDITREDUC_N",
                    pdf.IRS940.Form.WhereYouRequiredToPay == WhereYouRequiredToPay.MoreThanOneState &&
                    pdf.IRS940.Form.ScheduleA.Items != null &&
                    pdf.IRS940.Form.ScheduleA.Items.Count == 1)

                .AddSplitMoney("FUTATOTALWAGES", pdf.IRS940.Form.TotalPayments)
                .AddSplitMoney("FUTAEXEMPT", pdf.IRS940.Form.PaymentsExemptFromFUTA)
                .AddCheckbox("FUTAE_FRINGE_Y", pdf.IRS940.Form.HasFringeBenefits)
                .AddCheckbox("FUTAE_GROUP_Y", pdf.IRS940.Form.HasGroupTermLifeInsurance)
                .AddCheckbox("FUTAE_PENSION_Y", pdf.IRS940.Form.HasRetirement)
                .AddCheckbox("FUTAE_DEPENDENT_Y", pdf.IRS940.Form.HasDependentCare)
                .AddCheckbox("FUTAE_OTHER_Y", pdf.IRS940.Form.HasOther)
                .AddSplitMoney("FUTAOVER7000", pdf.IRS940.Form.PaymentsInExcessOf7000)
                .AddSplitMoney("FUTATOTALEXEMPT", pdf.IRS940.Form.Subtotal)
                .AddSplitMoney("FUTATOTALTAXABLE", pdf.IRS940.Form.TotalTaxableFUTAWages)
                .AddSplitMoney("FUTATAXBEFOREADJ", pdf.IRS940.Form.FUTATaxBeforeAdjustments)
                .AddSplitMoney("FUTAALLEXCLUDED", pdf.IRS940.Form.AllWagesExcludedFromStateUnempTax)
                .AddSplitMoney("FUTASOMEEXCLUDED", pdf.IRS940.Form.SomeWagesExcludedFromStateUnempTax)
                .AddSplitMoney("FUTACREDITREDUCTION", pdf.IRS940.Form.TotalScheduleA)
                .AddSplitMoney("FUTATAXAFTERADJ", pdf.IRS940.Form.TotalTaxAfterAdjustments)
                .AddSplitMoney("FUTADEPOSITS", pdf.IRS940.Form.TaxDepositedForTheYear)
                .AddSplitMoney("FUTABALANCEDUE", pdf.IRS940.Form.BalanceDue)
                .AddSplitMoney("FUTAOVERPAYMENT", pdf.IRS940.Form.Overpayment)

                .AddCheckbox("FUTAEXCESSAPPLY_Y", pdf.IRS940.Form.ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.ApplyToNextReturn)
                .AddCheckbox("FUTAEXCESSREFUND_Y", pdf.IRS940.Form.ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.Reimburse)

                .Add("COMPANY", pdf.IRS940.CompanyInformation.CompanyName)
                .Add("EID_", pdf.IRS940.CompanyInformation.EIN.ToEIN())

                .AddSplitMoney("FIRSTQLIAB",
                    pdf.IRS940.Form.TotalTaxAfterAdjustments <= new decimal(500) || pdf.IRS940.Form.TaxLiability == null
                        ? decimal.Zero
                        : pdf.IRS940.Form.TaxLiability.FirsQuarter)
                .AddSplitMoney("SECONDQLIAB",
                    pdf.IRS940.Form.TotalTaxAfterAdjustments <= new decimal(500) || pdf.IRS940.Form.TaxLiability == null
                        ? decimal.Zero
                        : pdf.IRS940.Form.TaxLiability.SecondQuarter)
                .AddSplitMoney("THIRDQLIAB",
                    pdf.IRS940.Form.TotalTaxAfterAdjustments <= new decimal(500) || pdf.IRS940.Form.TaxLiability == null
                        ? decimal.Zero
                        : pdf.IRS940.Form.TaxLiability.ThirdQuarter)
                .AddSplitMoney("FOURTHQLIAB",
                    pdf.IRS940.Form.TotalTaxAfterAdjustments <= new decimal(500) || pdf.IRS940.Form.TaxLiability == null
                        ? decimal.Zero
                        : pdf.IRS940.Form.TaxLiability.FourthQuarter)
                .AddSplitMoney("TOTALLIAB",
                    pdf.IRS940.Form.TotalTaxAfterAdjustments <= new decimal(500) || pdf.IRS940.Form.TaxLiability == null
                        ? decimal.Zero
                        : pdf.IRS940.Form.TaxLiability.Total)
                .AddCheckbox("DISCUSS_Y", pdf.IRS940.CompanyInformation.PermitThirdParty)
                .AddCheckbox("DISCUSS_N", !pdf.IRS940.CompanyInformation.PermitThirdParty)
                .Add("DIS_NAME", pdf.IRS940.CompanyInformation.ThirdPartyInformation != null && pdf.IRS940.CompanyInformation.PermitThirdParty ? pdf.IRS940.CompanyInformation.ThirdPartyInformation.Name : string.Empty)
                .Add("DIS_PHONE", pdf.IRS940.CompanyInformation.ThirdPartyInformation != null && pdf.IRS940.CompanyInformation.PermitThirdParty ? pdf.IRS940.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat() : string.Empty)
                .Add("DIS_PIN", pdf.IRS940.CompanyInformation.ThirdPartyInformation != null && pdf.IRS940.CompanyInformation.PermitThirdParty ? pdf.IRS940.CompanyInformation.ThirdPartyInformation.PIN : string.Empty)
                .Add("PREPARER", pdf.Preparer != null ? pdf.Preparer.CompleteName : string.Empty)
                .AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer != null && pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
                .Add("PREPARERCOMPANY", pdf.Preparer != null ? pdf.Preparer.PreparerType == default(PreparerType) ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName : string.Empty)
                .Add("PREP_ADDRESS", pdf.Preparer != null && pdf.Preparer.PINS != null ? pdf.Preparer.PINS.PhysicalAddress.Street : string.Empty)
                .Add("PREP_CITY", pdf.Preparer != null && pdf.Preparer.PINS != null ? pdf.Preparer.PINS.PhysicalAddress.City : string.Empty)
                .Add("PREP_STATE", pdf.Preparer != null && pdf.Preparer.PINS != null ? pdf.Preparer.PINS.PhysicalAddress.State : string.Empty)
                .Add("PREP_ZIP", pdf.Preparer != null && pdf.Preparer.PINS != null ? pdf.Preparer.PINS.PhysicalAddress.Zip.ToZipCode() : string.Empty)
                .Add("TELEPHONE", pdf.Preparer != null ? pdf.Preparer.Phone.PhoneFormat() : string.Empty)
                .Add("EMPLOYERID", pdf.Preparer != null ? pdf.Preparer.SSN.ToEIN() : string.Empty)
                .Add("PREP_DATE", pdf.IRS940.CompanyInformation.PrintDateOnForms == true ? DateTime.Now.ToString("MM       dd      yyyy") : string.Empty)
                .Add("PREPARERSS", pdf.Preparer != null && pdf.Preparer.PINS != null && pdf.Preparer.PINS.PTIN != null ? (pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : $"P{pdf.Preparer.PINS.PTIN}") : string.Empty)
                .Add("DATE", pdf.IRS940.CompanyInformation.PrintDateOnForms == true ? DateTime.Now.ToString(" MM      dd    yyyy") : string.Empty)
                .Add("SIGN_NAME", pdf.IRS940.CompanyInformation.Contact != null ? pdf.IRS940.CompanyInformation.Contact.CompleteName : string.Empty)
                .Add("SIGN_TITLE", pdf.IRS940.CompanyInformation.Contact != null ? pdf.IRS940.CompanyInformation.Contact.Title : string.Empty)
                .Add("SIGN_PHONE", pdf.IRS940.CompanyInformation.Contact != null ? pdf.IRS940.CompanyInformation.Contact.MainPhone.PhoneFormat() : string.Empty)
                .AddSplitMoney("FUTABALANCEDUEC", pdf.IRS940.Form.BalanceDue)
                .Add("COMPANYC", pdf.IRS940.CompanyInformation != null ? (string.IsNullOrEmpty(pdf.IRS940.CompanyInformation.CommercialName) ? pdf.IRS940.CompanyInformation.CompanyName : pdf.IRS940.CompanyInformation.CommercialName) : string.Empty)
                .Add("ADDRESSC", pdf.IRS940.CompanyInformation != null ? pdf.IRS940.CompanyInformation.PostalAddress.Street : string.Empty)
                .Add("CSZC", pdf.IRS940.CompanyInformation != null ? $"{pdf.IRS940.CompanyInformation.PostalAddress.City} {pdf.IRS940.CompanyInformation.PostalAddress.State} {pdf.IRS940.CompanyInformation.PostalAddress.Zip.ToZipCode()}" : string.Empty);
            return maps;
        }
    }
}
