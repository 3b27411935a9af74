/*
 * Turns a Hacienda499R1BPdf model into the named field values for a quarterly 499R-1B PDF,
 * returned as one MapDefinitions. It fills, in order, the quarter boxes, company identity and
 * addresses, company type and depositor boxes, contact, the preparer block and the Part 1/2
 * totals. It then fills one of two monthly sections. IsSemiWeeklyDepositor drives both the
 * SEMIWEEKLY_Y box and that section choice, so the box shown always matches the fields filled. The
 * three private predicates read only the model, so they can be called again with the same result.
 */
using PdfEngine;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using System;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    internal static class Hacienda499R1BPdfMapping
    {
        public static MapDefinitions GetMaps(Hacienda499R1BPdf pdf)
        {
            var maps = new MapDefinitions();

            // At most one of Q1 to Q4 is checked; a Quarter outside 1 to 4 leaves all four
            // unchecked.
            maps
                .AddCheckbox("Q1", pdf.Form499R1B.Quarter == 1)
                .AddCheckbox("Q2", pdf.Form499R1B.Quarter == 2)
                .AddCheckbox("Q3", pdf.Form499R1B.Quarter == 3)
                .AddCheckbox("Q4", pdf.Form499R1B.Quarter == 4)
                .AddSplitString("EID", pdf.Company.EIN, 1)
                .Add("COMPANY", pdf.Company.Name);


            // Without a physical address, PHYSADDRESS and PHYSADDRESS2 are never added. A null Zip
            // becomes an empty string in the interpolation, leaving a trailing space after the
            // state.
            if (pdf.Company.PhysicalAddress != null)
                maps.Add("PHYSADDRESS", $"{pdf.Company.PhysicalAddress.Street} {pdf.Company.PhysicalAddress.Urbanization}")
                    .Add("PHYSADDRESS2", $"{pdf.Company.PhysicalAddress.City}, {pdf.Company.PhysicalAddress.State} {pdf.Company.PhysicalAddress.Zip?.ToZipCode()}");

            // When AddressChange is set, every postal field (ADDRESS to ZIP) comes from the form's
            // CompanyInformation.PostalAddress instead of the company record, so the two sources
            // are never mixed. Company types 1 to 8 each check one box. A missing quarterly-info
            // record makes every lifted comparison false, so no type box is checked. At most one
            // of SEMIWEEKLY_Y, MONTHLY_Y and WITHHELD500_Y is true, because both depositor
            // predicates return false whenever IsLessOrEqual500 holds. SIGN_DATE is the local
            // current date, or blank when PrintDateOnForms is off.
            maps.Add("ADDRESS", (pdf.Form499R1B.CompanyInformation.AddressChange) ? pdf.Form499R1B.CompanyInformation.PostalAddress.Street : pdf.Company.PostalAddress.Street)
                .Add("ADDRESS2", (pdf.Form499R1B.CompanyInformation.AddressChange) ? pdf.Form499R1B.CompanyInformation.PostalAddress.Urbanization : pdf.Company.PostalAddress.Urbanization)
                .Add("ADDRESS3", (pdf.Form499R1B.CompanyInformation.AddressChange) ? $"{pdf.Form499R1B.CompanyInformation.PostalAddress.City}, {pdf.Form499R1B.CompanyInformation.PostalAddress.State}" : $"{pdf.Company.PostalAddress.City}, {pdf.Company.PostalAddress.State}")
                .Add("STATE", (pdf.Form499R1B.CompanyInformation.AddressChange) ? pdf.Form499R1B.CompanyInformation.PostalAddress.State : pdf.Company.PostalAddress.State)
                .Add("ZIP", (pdf.Form499R1B.CompanyInformation.AddressChange) ? pdf.Form499R1B.CompanyInformation.PostalAddress.Zip.ToZipCode() : pdf.Company.PostalAddress.Zip.ToZipCode())
                .Add("INDCODE1", pdf.Form499R1B.CompanyInformation.IndustrialCode)
                .AddCheckbox("INDIVID_Y", pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId == 1)
                .AddCheckbox("PARTNER_Y", pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId == 2)
                .AddCheckbox("PRIVATE_Y", pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId == 3)
                .AddCheckbox("PUBLIC_Y", pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId == 4)
                .AddCheckbox("FEDERAL_Y", pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId == 5)
                .AddCheckbox("STATE_Y", pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId == 6)
                .AddCheckbox("MUNICIPAL_Y", pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId == 7)
                .AddCheckbox("OTHER_Y", pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId == 8)
                .AddCheckbox("SEMIWEEKLY_Y", IsSemiWeeklyDepositor(pdf))
                .AddCheckbox("MONTHLY_Y", IsMonthlyDepositor(pdf))
                .AddCheckbox("WITHHELD500_Y", IsLessOrEqual500(pdf))
                .Add("PHONE1", pdf.Form499R1B.CompanyInformation.Contact?.MainPhone)
                .Add("CONTACT_NAME", pdf.Form499R1B.CompanyInformation.Contact?.CompleteName)
                .Add("SIGN_TITLE", pdf.Form499R1B.CompanyInformation.Contact?.Title)
                .Add("SIGN_DATE", (pdf.Form499R1B.CompanyInformation.PrintDateOnForms) ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);

            // PREP_DATE needs a non-empty preparer first name as well as PrintDateOnForms. A
            // Company preparer has its SSN value formatted as an EIN; any other type is formatted
            // as an SSN. PAID_PREP*_Y needs a trimmed CompleteName longer than one character.
            // PREP_REGNO1 is zero-padded to five characters, so "123" becomes "00123", while
            // longer values pass unchanged. PREP_ADDRESS is blank unless the trimmed City is
            // non-empty.
            if (pdf.Preparer != null)
            {
                maps.Add("PREPARERSS", pdf.Preparer.PINS?.PTIN)
                    .Add("PREP_DATE", (!string.IsNullOrEmpty(pdf.Preparer.FirstName) && pdf.Preparer.FirstName.Length > 0 && pdf.Form499R1B.CompanyInformation.PrintDateOnForms) ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                    .Add("PREPARERCOMPANY", (pdf.Preparer.PreparerType == PreparerType.Person) ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                    .Add("EMPLOYERID", (pdf.Preparer.PreparerType == PreparerType.Company) ? pdf.Preparer.SSN?.ToEIN() : pdf.Preparer.SSN?.ToSSN())
                    .Add("PREPARER", pdf.Preparer.CompleteName)
                    .AddCheckbox("PAID_PREP1_Y", !string.IsNullOrEmpty(pdf.Preparer.CompleteName) && pdf.Preparer.CompleteName.Trim().Length > 1)
                    .AddCheckbox("PAID_PREP1_N", !string.IsNullOrEmpty(pdf.Preparer.CompleteName) && pdf.Preparer.CompleteName.Trim().Length == 0)
                    .AddCheckbox("PAID_PREP2_Y", !string.IsNullOrEmpty(pdf.Preparer.CompleteName) && pdf.Preparer.CompleteName.Trim().Length > 1)
                    .AddCheckbox("PAID_PREP2_N", !string.IsNullOrEmpty(pdf.Preparer.CompleteName) && pdf.Preparer.CompleteName.Trim().Length == 0)
                    .Add("PREP_REGNO1", pdf.Preparer.PINS?.RegistrationNo?.PadLeft(5, '0'))
                    .AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
                    .Add("PREP_COMPANY", pdf.Preparer.CompanyName)
                    .Add("PREP_ADDRESS", (!string.IsNullOrEmpty(pdf.Preparer.Address.City?.Trim())) ? $"{pdf.Preparer.Address.Street} {pdf.Preparer.Address.Urbanization} {pdf.Preparer.Address.City}, {pdf.Preparer.Address.State}" : string.Empty)
                    .Add("PREP_ZIP", pdf.Preparer.Address.Zip?.ToZipCode());
            } else
            {
                // With no preparer, the form still answers both paid-preparer questions, with
                // "no".
                maps.AddCheckbox("PAID_PREP1_N", true)
                    .AddCheckbox("PAID_PREP2_N", true);
            }
            // DAYSP splits the Spanish month-day pattern on its first space, so it relies on that
            // pattern putting the day first. MONTHSP is the Spanish month name.
            maps.AddCheckbox("ENGLISH", pdf.Form499R1B.Part1and2.Language == Language.English)
                .AddCheckbox("SPANISH", pdf.Form499R1B.Part1and2.Language == Language.Spanish)
                .AddCheckbox("AMENDED_Y", pdf.Form499R1B.Part1and2.Amended)
                .Add("YEAR", (pdf.Form499R1B.Year == 0)  ? string.Empty : pdf.Form499R1B.Year.ToString())
                .Add("DAYSP", pdf.Form499R1B.QuarterEnd.ToString("m", Config.SpanishCulture).Split(' ')[0])
                .Add("MONTHSP", pdf.Form499R1B.QuarterEnd.ToString("MMMM", Config.SpanishCulture))
                .Add("MONTHEN" , pdf.Form499R1B.QuarterEnd.ToString("m", Config.EnglishCulture))
                .Add("499MAXEMPLOYEES", pdf.Form499R1B.Part1and2.NumberOfEmployeesInThePaidPeriod.ToString())
                .AddSplitMoney("499TOTWAGES", pdf.Form499R1B.Part1and2.TotalWagesAndCompensationSubjectToWithholding)
                .AddSplitMoney("499WITHHELD", pdf.Form499R1B.Part1and2.TotalIncomeTaxWithheldFromWagesTipsPensionsAnnuitiesEtc)
                .AddSplitMoney("499BALANCEDUE", pdf.Form499R1B.Part1and2.BalanceDue)
                .AddSplitMoney("499OVERPAYMENT", pdf.Form499R1B.Part1and2.Overpayment)
                .AddSplitMoney("499TOTTIPS", pdf.Form499R1B.Part1and2.TotalTipsSubjectToWithholding)
                .AddSplitMoney("499CREDITS", pdf.Form499R1B.Part1and2.CreditForExcessIncomeTaxWithheldInPreviousQuarters)
                .AddSplitMoney("499ADJWITHHELD", pdf.Form499R1B.Part1and2.AdjustedTotalIncomeTaxWithheld)
                .AddSplitMoney("499DEPOSITS", pdf.Form499R1B.Part1and2.TotalDepositForTheQuarter);

            // This is the same predicate as SEMIWEEKLY_Y, so only semi-weekly depositors with more
            // than 500 withheld get the Part 3 daily grid. Everyone else, including returns at or
            // under 500, gets the liability, difference and paid rows instead.
            if (IsSemiWeeklyDepositor(pdf))
            {
                maps.AddSplitMoney("M1PAID", (decimal?)pdf.Form499R1B.Part1and2.FirstMonthTaxPaid)
                    .AddSplitMoney("M2PAID", (decimal?)pdf.Form499R1B.Part1and2.SecondMonthTaxPaid)
                    .AddSplitMoney("M3PAID", (decimal?)pdf.Form499R1B.Part1and2.ThirdMonthTaxPaid)
                    .AddSplitMoney("QPAID", (decimal?)pdf.Form499R1B.Part1and2.TotalTaxPaid);

                // The field name combines the month position and a two-digit day. For example,
                // i=0, j=4 gives "M105" and i=2, j=30 gives "M331". The Amounts length sets how
                // many day fields each month fills.
                for (int i = 0; i < pdf.Form499R1B.Part3.Months.Length; i++)
                {
                    // A null month is skipped entirely, leaving its day fields and its M{n}TOTAL
                    // unset.
                    if (pdf.Form499R1B.Part3.Months[i] != null)
                    {
                        for (int j = 0; j < pdf.Form499R1B.Part3.Months[i].Amounts.Length; j++)
                        {
                            maps.AddSplitMoney($"M{i + 1}{(j + 1):00}", (pdf.Form499R1B.Part3.Months[i].Amounts[j]));
                        }
                        maps.AddSplitMoney($"M{i + 1}TOTAL", (decimal?)pdf.Form499R1B.Part3.Months[i].Total);
                    }
                }

                // QTOTAL is added even if some months were null, because it reads Part3.MonthTotal
                // and does not sum the fields above.
                maps.AddSplitMoney("QTOTAL", (decimal?)pdf.Form499R1B.Part3.MonthTotal);
            } else
            {
                // Liability, difference and paid rows are filled for each of the three months plus
                // a total. The paid values are the same Part1and2 amounts that the semi-weekly
                // branch writes to M1PAID to QPAID.
                maps.AddSplitMoney("499LIABMONTH1", (decimal?)pdf.Form499R1B.Part1and2.FirstMonthLiability)                        
                    .AddSplitMoney("499LIABMONTH2", (decimal?)pdf.Form499R1B.Part1and2.SecondMonthLiability)
                    .AddSplitMoney("499LIABMONTH3", (decimal?)pdf.Form499R1B.Part1and2.ThirdMonthLiability)
                    .AddSplitMoney("499LIABTOTAL", (decimal?)pdf.Form499R1B.Part1and2.TotalLiability)
                    .AddSplitMoney("499DIFF1", (decimal?)pdf.Form499R1B.Part1and2.FirstMonthDifference)
                    .AddSplitMoney("499DIFF2", (decimal?)pdf.Form499R1B.Part1and2.SecondMonthDifference)
                    .AddSplitMoney("499DIFF3", (decimal?)pdf.Form499R1B.Part1and2.ThirdMonthDifference)
                    .AddSplitMoney("499DIFFTOTAL", (decimal?)pdf.Form499R1B.Part1and2.TotalDifference)
                    .AddSplitMoney("499PAIDMONTH1", (decimal?)pdf.Form499R1B.Part1and2.FirstMonthTaxPaid)
                    .AddSplitMoney("499PAIDMONTH2", (decimal?)pdf.Form499R1B.Part1and2.SecondMonthTaxPaid)
                    .AddSplitMoney("499PAIDMONTH3", (decimal?)pdf.Form499R1B.Part1and2.ThirdMonthTaxPaid)
                    .AddSplitMoney("499PAIDTOTAL", (decimal?)pdf.Form499R1B.Part1and2.TotalTaxPaid);
            }

            return maps;    
        }

        /// <summary>
        /// Returns false when withheld tax is at most 500. Otherwise it returns true only for
        /// TypeOfDepositorId 2. GetValueOrDefault maps null to 0, so once the comparison holds,
        /// HasValue is necessarily true.
        /// </summary>
        private static bool IsMonthlyDepositor(Hacienda499R1BPdf pdfModel)
        {
            if (IsLessOrEqual500(pdfModel)) return false;

            if (pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo != null)
            {
                if(pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo.TypeOfDepositorId.GetValueOrDefault() == 2)
                    return pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo.TypeOfDepositorId.HasValue;
            }

            return false;
        }

        /// <summary>
        /// This mirrors IsMonthlyDepositor with TypeOfDepositorId 1. A null or unrecognised id, or
        /// missing quarterly info, yields false.
        /// </summary>
        private static bool IsSemiWeeklyDepositor(Hacienda499R1BPdf pdfModel)
        {
            if (IsLessOrEqual500(pdfModel)) return false;

            if (pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo != null)
            {
                if(pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo.TypeOfDepositorId.GetValueOrDefault() == 1)
                    return pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo.TypeOfDepositorId.HasValue;
            }

            return false;
        }

        /// <summary>
        /// The threshold is inclusive: 500.00 withheld counts as at most 500, while 500.01 does
        /// not. This one value suppresses both depositor boxes and forces the non-semi-weekly
        /// monthly section.
        /// </summary>
        private static bool IsLessOrEqual500(Hacienda499R1BPdf pdfModel)
        {
            return pdfModel.Form499R1B.Part1and2.TotalIncomeTaxWithheldFromWagesTipsPensionsAnnuitiesEtc <= 500;
        }

    }
}
