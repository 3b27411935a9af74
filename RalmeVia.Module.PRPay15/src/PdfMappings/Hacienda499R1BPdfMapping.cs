/*
 * Builds the list of PDF field assignments for a quarterly 499 R-1B return from a prepared
 * Hacienda499R1BPdf model, using chained MapDefinitions calls that each add one named field.
 * Header data comes from the company, the form's own company information and the optional
 * preparer. The depositor type, read through three small helpers, decides which monthly money
 * block is written. Semiweekly depositors get the Part 3 per-month amount grids, and every other
 * case, including missing quarterly info, gets the liability, difference and paid rows. The filled
 * MapDefinitions is returned to the caller, which applies it to the form.
 */
#region [ Using Region ]

using System;
using PdfEngine;
using RalmeVia.Module.PRPay15;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

#endregion

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class Hacienda499R1BPdfMapping
    {
        public static MapDefinitions GetMaps(Hacienda499R1BPdf pdf)
        {
            var maps = new MapDefinitions();

            // Each quarter box compares against its own number, so a Quarter of 1 to 4 checks
            // exactly one box and any other value checks none.
            maps.AddCheckbox("Q1", pdf.Form499R1B.Quarter == 1)
                .AddCheckbox("Q2", pdf.Form499R1B.Quarter == 2)
                .AddCheckbox("Q3", pdf.Form499R1B.Quarter == 3)
                .AddCheckbox("Q4", pdf.Form499R1B.Quarter == 4)
                .AddSplitString("EID", pdf.Company.EIN, 1)
                .Add("COMPANY", pdf.Company.Name)
                .Add("PHYSADDRESS", string.Format("{0} {1}", pdf.Company.PhysicalAddress.Street, pdf.Company.PhysicalAddress.Urbanization))
                .Add("PHYSADDRESS2", pdf.Company != null && pdf.Company.PhysicalAddress != null && pdf.Company.PhysicalAddress.City != null && pdf.Company.PhysicalAddress.State != null && pdf.Company.PhysicalAddress.Zip != null ? string.Format("{0}, {1} {2}", pdf.Company.PhysicalAddress.City, pdf.Company.PhysicalAddress.State, pdf.Company.PhysicalAddress.Zip.ToZipCode()) : "")
                .Add("ADDRESS", pdf.Form499R1B.CompanyInformation.AddressChange ? pdf.Form499R1B.CompanyInformation.PostalAddress.Street : pdf.Company.PostalAddress.Street)
                .Add("ADDRESS2", pdf.Form499R1B.CompanyInformation.AddressChange ? pdf.Form499R1B.CompanyInformation.PostalAddress.Urbanization : pdf.Company.PostalAddress.Urbanization)
                .Add("ADDRESS3", pdf.Form499R1B.CompanyInformation.AddressChange ? pdf.Form499R1B.CompanyInformation.PostalAddress.City + ", " + pdf.Form499R1B.CompanyInformation.PostalAddress.State : pdf.Company.PostalAddress.City + ", " + pdf.Company.PostalAddress.State)
                .Add("STATE", pdf.Form499R1B.CompanyInformation.AddressChange ? pdf.Form499R1B.CompanyInformation.PostalAddress.State : pdf.Company.PostalAddress.State)
	            .Add("ZIP", pdf.Form499R1B.CompanyInformation.AddressChange ? pdf.Form499R1B.CompanyInformation.PostalAddress.Zip.ToZipCode() : pdf.Company.PostalAddress.Zip.ToZipCode())
	            .Add("INDCODE1", pdf.Form499R1B.CompanyInformation != null && !string.IsNullOrEmpty(pdf.Form499R1B.CompanyInformation.IndustrialCode) ? pdf.Form499R1B.CompanyInformation.IndustrialCode : string.Empty)
                .AddCheckbox("INDIVID_Y", (pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ?? 0) == 1 ? 1 == 1 : 1 != 1)
                .AddCheckbox("PARTNER_Y", (pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ?? 0) == 2 ? 2 == 2 : 2 != 2)
                .AddCheckbox("PRIVATE_Y", (pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ?? 0) == 3 ? 3 == 3 : 3 != 3)
                .AddCheckbox("PUBLIC_Y", (pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ?? 0) == 4 ? 4 == 4 : 4 != 4)
                .AddCheckbox("FEDERAL_Y", (pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ?? 0) == 5 ? 5 == 5 : 5 != 5)
                .AddCheckbox("STATE_Y",(pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ?? 0) == 6 ? 6 == 6 : 6 != 6)
                .AddCheckbox("MUNICIPAL_Y",(pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ?? 0) == 7 ? 7 == 7 : 7 != 7)
                .AddCheckbox("OTHER_Y",(pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ?? 0) == 8 ? 8 == 8 : 8 != 8)
                .AddCheckbox("SEMIWEEKLY_Y", IsSemiWeeklyDepositor(pdf))
                .AddCheckbox("MONTHLY_Y", IsMonthlyDepositor(pdf))
                .AddCheckbox("WITHHELD500_Y", IsQuarterlyDepositor(pdf))
                .Add("PHONE1", pdf.Form499R1B.CompanyInformation.Contact != null ? pdf.Form499R1B.CompanyInformation.Contact.MainPhone : string.Empty)
                .Add("CONTACT_NAME", pdf.Form499R1B.CompanyInformation.Contact != null ? pdf.Form499R1B.CompanyInformation.Contact.CompleteName : "")
                .Add("SIGN_TITLE", pdf.Form499R1B.CompanyInformation.Contact != null ? pdf.Form499R1B.CompanyInformation.Contact.Title : "")
                .Add("SIGN_DATE", pdf.Company != null && pdf.Form499R1B.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : "")
                .Add("PREP_DATE", pdf.Preparer != null && !string.IsNullOrEmpty(pdf.Preparer.FirstName) && pdf.Preparer.FirstName.Length > 0 && pdf.Form499R1B.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                .Add("PREPARERSS", pdf.Preparer != null ? pdf.Preparer.PINS.PTIN : string.Empty)
                .Add("PREPARERCOMPANY", pdf.Preparer != null ? pdf.Preparer.PreparerType == PreparerType.Individual ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName : string.Empty)
                .Add("EMPLOYERID", pdf.Preparer == null || pdf.Preparer.SSN == null ? string.Empty : pdf.Preparer.PreparerType == PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
                .Add("PREPARER", pdf.Preparer != null ? pdf.Preparer.CompleteName : string.Empty)
                .AddCheckbox("PAID_PREP1_Y", pdf.Preparer != null && pdf.Preparer.CompleteName != null && !String.IsNullOrEmpty(pdf.Preparer.CompleteName) && pdf.Preparer.CompleteName.Trim().Length > 1)
                .AddCheckbox("PAID_PREP1_N", pdf.Preparer == null || (pdf.Preparer.CompleteName != null && !String.IsNullOrEmpty(pdf.Preparer.CompleteName) && pdf.Preparer.CompleteName.Trim().Length == 0))
                .AddCheckbox("PAID_PREP2_Y", pdf.Preparer != null && pdf.Preparer.CompleteName != null && !String.IsNullOrEmpty(pdf.Preparer.CompleteName) && pdf.Preparer.CompleteName.Trim().Length > 1)
                .AddCheckbox("PAID_PREP2_N", pdf.Preparer == null || (pdf.Preparer.CompleteName != null && !String.IsNullOrEmpty(pdf.Preparer.CompleteName) && pdf.Preparer.CompleteName.Trim().Length == 0))
                .Add("PREP_REGNO1", pdf.Preparer != null && pdf.Preparer.PINS != null && !string.IsNullOrEmpty(pdf.Preparer.PINS.RegistrationNo) ? pdf.Preparer.PINS.RegistrationNo.PadLeft(7, '0') : string.Empty)
                .AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer?.PreparerType == PreparerType.SelfEmployed)
                .Add("PREP_COMPANY", pdf.Preparer != null ? pdf.Preparer.CompanyName : string.Empty)
                .Add("PREP_ADDRESS", pdf.Preparer != null && pdf.Preparer.Address.City != null && !string.IsNullOrEmpty(pdf.Preparer.Address.City.Trim()) ? string.Format("{0} {1} {2}, {3}", pdf.Preparer.Address.Street, pdf.Preparer.Address.Urbanization, pdf.Preparer.Address.City, pdf.Preparer.Address.State) : string.Empty)
                .Add("PREP_CITY", pdf.Preparer != null ? pdf.Preparer.Address.City : string.Empty)
                .Add("PREP_STATE", pdf.Preparer != null ? pdf.Preparer.Address.State : string.Empty)
                .Add("PREP_ZIP", pdf.Preparer != null && pdf.Preparer.Address != null && pdf.Preparer.Address.Zip != null ? pdf.Preparer.Address.Zip.ToZipCode() : string.Empty)
                .AddCheckbox("ENGLISH", pdf.Form499R1B.Part1and2.Language == Language.English)
                .AddCheckbox("SPANISH", pdf.Form499R1B.Part1and2.Language == Language.Spanish)
                .AddCheckbox("AMENDED_Y", pdf.Form499R1B.Part1and2.Amended)
                .Add("YEAR", pdf.Form499R1B == null || pdf.Form499R1B.Year == 0 ? String.Empty : pdf.Form499R1B.Year.ToString())
                .Add("DAYSP", pdf.Form499R1B.QuarterEnd.ToString("m", Config.SpanishCulture).Split(' ')[0])
                .Add("MONTHSP", pdf.Form499R1B.QuarterEnd.ToString("MMMM", Config.SpanishCulture))
                .Add("MONTHEN", pdf.Form499R1B.QuarterEnd.ToString("m", Config.EnglishCulture))
                .Add("499MAXEMPLOYEES", pdf.Form499R1B.Part1and2.NumberOfEmployeesInThePaidPeriod.ToString())
                .Add("499TOTWAGES", pdf.Form499R1B.Part1and2.TotalWagesAndCompensationSubjectToWithholding.GetIntegerPart())
                .Add("499TOTWAGESDEC", pdf.Form499R1B.Part1and2.TotalWagesAndCompensationSubjectToWithholding.GetDecimalPart(2))
                .Add("499WITHHELD", pdf.Form499R1B.Part1and2.TotalIncomeTaxWithheldFromWagesTipsPensionsAnnuitiesEtc.GetIntegerPart())
                .Add("499WITHHELDDEC", pdf.Form499R1B.Part1and2.TotalIncomeTaxWithheldFromWagesTipsPensionsAnnuitiesEtc.GetDecimalPart(2))
                .Add("499BALANCEDUE", pdf.Form499R1B.Part1and2.BalanceDue.GetIntegerPart())
                .Add("499BALANCEDUEDEC", pdf.Form499R1B.Part1and2.BalanceDue.GetDecimalPart(2))
                .Add("499OVERPAYMENT", pdf.Form499R1B.Part1and2.Overpayment.GetIntegerPart())
                .Add("499OVERPAYMENTDEC", pdf.Form499R1B.Part1and2.Overpayment.GetDecimalPart(2))
                .Add("499TOTTIPS", pdf.Form499R1B.Part1and2.TotalTipsSubjectToWithholding.GetIntegerPart())
                .Add("499TOTTIPSDEC", pdf.Form499R1B.Part1and2.TotalTipsSubjectToWithholding.GetDecimalPart(2))
                .Add("499CREDITS", pdf.Form499R1B.Part1and2.CreditForExcessIncomeTaxWithheldInPreviousQuarters.GetIntegerPart())
                .Add("499CREDITSDEC", pdf.Form499R1B.Part1and2.CreditForExcessIncomeTaxWithheldInPreviousQuarters.GetDecimalPart(2))
                .Add("499ADJWITHHELD", pdf.Form499R1B.Part1and2.AdjustedTotalIncomeTaxWithheld.GetIntegerPart())
                .Add("499ADJWITHHELDDEC", pdf.Form499R1B.Part1and2.AdjustedTotalIncomeTaxWithheld.GetDecimalPart(2))
                .Add("499DEPOSITS", pdf.Form499R1B.Part1and2.TotalDepositForTheQuarter.GetIntegerPart())
                .Add("499DEPOSITSDEC", pdf.Form499R1B.Part1and2.TotalDepositForTheQuarter.GetDecimalPart(2));

            // The same helper that set SEMIWEEKLY_Y chooses the block. Exactly one of the two
            // blocks below is written, so the PDF gets either the M-prefixed grid fields or the
            // 499LIAB/499DIFF/499PAID fields, never both.
            if (IsSemiWeeklyDepositor(pdf))
            {
                // Here the monthly paid amounts go to M1PAID through QPAID rather than the
                // 499PAIDMONTH fields used in the other branch. The "DEC" suffix and 2 digits
                // match the paired fields above.
                maps.AddSplitMoney("M1PAID", pdf.Form499R1B.Part1and2.FirstMonthTaxPaid, "DEC", 2)
                    .AddSplitMoney("M2PAID", pdf.Form499R1B.Part1and2.SecondMonthTaxPaid, "DEC", 2)
                    .AddSplitMoney("M3PAID", pdf.Form499R1B.Part1and2.ThirdMonthTaxPaid, "DEC", 2)
                    .AddSplitMoney("QPAID", pdf.Form499R1B.Part1and2.TotalTaxPaid, "DEC", 2);

                // Field names are built from one-based month and entry positions. For example, i =
                // 0 and j = 4 gives "M105", and the month total for i = 1 is "M2TOTAL".
                for (int i = 0; i < pdf.Form499R1B.Part3.Months.Length; i++)
                {
                    // A null month writes neither its entry fields nor its total, so those fields
                    // stay unset on the PDF.
                    if (pdf.Form499R1B.Part3.Months[i] != null)
                    {
                        for (int j = 0; j < pdf.Form499R1B.Part3.Months[i].Amounts.Length; j++)
                        {
                            maps.AddSplitMoney(string.Format("M{0}{1:00}", i + 1, j + 1), pdf.Form499R1B.Part3.Months[i].Amounts[j], "DEC", 2);
                        }

                        maps.AddSplitMoney(string.Format("M{0}TOTAL", i + 1), pdf.Form499R1B.Part3.Months[i].Total, "DEC", 2);
                    }
                }

                // The quarter total is written once after the loop, whether or not any month was
                // present.
                maps.AddSplitMoney("QTOTAL", pdf.Form499R1B.Part3.MonthTotal, "DEC", 2);
            }
            else
            {
                // Monthly depositors, quarterly depositors and forms without quarterly info all
                // land here, with liability, difference and paid rows for each of the three months
                // plus totals.
                maps.AddSplitMoney("499LIABMONTH1", pdf.Form499R1B.Part1and2.FirstMonthLiability, "DEC", 2)
                    .AddSplitMoney("499LIABMONTH2", pdf.Form499R1B.Part1and2.SecondMonthLiability, "DEC", 2)
                    .AddSplitMoney("499LIABMONTH3", pdf.Form499R1B.Part1and2.ThirdMonthLiability, "DEC", 2)
                    .AddSplitMoney("499LIABTOTAL", pdf.Form499R1B.Part1and2.TotalLiability, "DEC", 2)
                    .AddSplitMoney("499DIFF1", pdf.Form499R1B.Part1and2.FirstMonthDifference, "DEC", 2)
                    .AddSplitMoney("499DIFF2", pdf.Form499R1B.Part1and2.SecondMonthDifference, "DEC", 2)
                    .AddSplitMoney("499DIFF3", pdf.Form499R1B.Part1and2.ThirdMonthDifference, "DEC", 2)
                    .AddSplitMoney("499DIFFTOTAL", pdf.Form499R1B.Part1and2.TotalDifference, "DEC", 2)
                    .AddSplitMoney("499PAIDMONTH1", pdf.Form499R1B.Part1and2.FirstMonthTaxPaid, "DEC", 2)
                    .AddSplitMoney("499PAIDMONTH2", pdf.Form499R1B.Part1and2.SecondMonthTaxPaid, "DEC", 2)
                    .AddSplitMoney("499PAIDMONTH3", pdf.Form499R1B.Part1and2.ThirdMonthTaxPaid, "DEC", 2)
                    .AddSplitMoney("499PAIDTOTAL", pdf.Form499R1B.Part1and2.TotalTaxPaid, "DEC", 2);
            }

            // Callers receive the accumulated map. The order of additions follows the chained
            // calls above.
            return maps;
        }

        /// <summary>
        /// Returns true only when the form's quarterly info exists and its TypeOfDepositorId is 2.
        /// This drives the MONTHLY_Y box.
        /// </summary>
        private static bool IsMonthlyDepositor(Hacienda499R1BPdf pdfModel)
        {
            // Missing quarterly info is treated as "not this depositor type" instead of being
            // dereferenced.
            if (pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo != null)
            {
                return pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo.TypeOfDepositorId == 2;
            }

            return false;
        }

        /// <summary>
        /// Returns true only when TypeOfDepositorId is 1. Besides the SEMIWEEKLY_Y box, this result
        /// decides which money block GetMaps writes.
        /// </summary>
        private static bool IsSemiWeeklyDepositor(Hacienda499R1BPdf pdfModel)
        {
            // A null quarterly info yields false, which sends GetMaps into the non-semiweekly
            // block.
            if (pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo != null)
            {
                return pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo.TypeOfDepositorId == 1;
            }

            return false;
        }

        /// <summary>
        /// Returns true only when TypeOfDepositorId is 3. GetMaps uses it solely for the
        /// WITHHELD500_Y box.
        /// </summary>
        private static bool IsQuarterlyDepositor(Hacienda499R1BPdf pdfModel)
        {
            // As in the other helpers, a null quarterly info returns false, so all three helpers
            // agree that such a form has no depositor type.
            if (pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo != null)
            {
                return pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo.TypeOfDepositorId == 3;
            }

            return false;
        }
    }
}
