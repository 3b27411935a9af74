/*
 * Builds the field-to-value map that fills a quarterly withholding return PDF from a
 * Hacienda499R1BPdf model. GetMaps adds header, address, business-type, depositor, signer,
 * closing-date and preparer fields to one MapDefinitions, then writes either the Part 3 semiweekly
 * grid or the monthly-liability lines. The depositor helpers share one threshold test on total
 * income tax withheld, so the depositor checkboxes and the chosen liability section agree. Several
 * sections depend on nulls or flags in the model, so some fields are not added at all rather than
 * left blank.
 */
using System;
using PdfEngine;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    /// <summary>
    /// Stateless: each call builds and returns a new map, so nothing needs resetting between forms.
    /// </summary>
    internal static class Hacienda499R1BPdfMapping
    {
        /// <summary>
        /// Form499R1B, its CompanyInformation and Part1and2, and Company.PostalAddress are
        /// dereferenced without null checks, so they must be set before calling.
        /// </summary>
        public static MapDefinitions GetMaps(Hacienda499R1BPdf pdf)
        {
            var maps = new MapDefinitions();

            // Quarter is compared with 1 through 4, so one quarter box is checked for a valid
            // quarter and none for any other value, such as 0.
            maps.AddCheckbox("Q1", pdf.Form499R1B.Quarter == 1)
                .AddCheckbox("Q2", pdf.Form499R1B.Quarter == 2)
                .AddCheckbox("Q3", pdf.Form499R1B.Quarter == 3)
                .AddCheckbox("Q4", pdf.Form499R1B.Quarter == 4)
                .AddSplitString("EID", pdf.Company.EIN, 1)
                .Add("COMPANY", pdf.Company.Name);

            // The physical-address lines are added only when a physical address exists. Line one
            // is street then urbanization, and line two is "City, State Zip", with the zip
            // formatted by ToZipCode and left empty when Zip is null.
            if (pdf.Company.PhysicalAddress != null)
            {
                maps.Add("PHYSADDRESS", string.Format("{0} {1}", pdf.Company.PhysicalAddress.Street,
                    pdf.Company.PhysicalAddress.Urbanization))
                    .Add("PHYSADDRESS2",
                        string.Format("{0}, {1} {2}", pdf.Company.PhysicalAddress.City,
                            pdf.Company.PhysicalAddress.State, pdf.Company.PhysicalAddress.Zip?.ToZipCode()));
            }

            // Each postal field takes the form's PostalAddress when AddressChange is set and the
            // company's PostalAddress otherwise, so an address change entered on the form replaces
            // the company record's address on this PDF. ADDRESS3 is "City, State", and STATE and
            // ZIP repeat those parts as separate fields. Each business-type box compares
            // CompanyTypeId with its own BusinessType value; when
            // PRTreasuryDepartmentQuarterlyInfo is null the lifted comparison is false and no box
            // is checked. SIGN_DATE is today's local date as MM/dd/yyyy only when PrintDateOnForms
            // is set.
            maps.Add("ADDRESS",
                    pdf.Form499R1B.CompanyInformation.AddressChange
                        ? pdf.Form499R1B.CompanyInformation.PostalAddress.Street
                        : pdf.Company.PostalAddress.Street)
                .Add("ADDRESS2",
                    pdf.Form499R1B.CompanyInformation.AddressChange
                        ? pdf.Form499R1B.CompanyInformation.PostalAddress.Urbanization
                        : pdf.Company.PostalAddress.Urbanization)
                .Add("ADDRESS3",
                    pdf.Form499R1B.CompanyInformation.AddressChange
                        ? $"{pdf.Form499R1B.CompanyInformation.PostalAddress.City}, {pdf.Form499R1B.CompanyInformation.PostalAddress.State}"
                        : $"{pdf.Company.PostalAddress.City}, {pdf.Company.PostalAddress.State}")
                .Add("STATE",
                    pdf.Form499R1B.CompanyInformation.AddressChange
                        ? pdf.Form499R1B.CompanyInformation.PostalAddress.State
                        : pdf.Company.PostalAddress.State)
                .Add("ZIP",
                    pdf.Form499R1B.CompanyInformation.AddressChange
                        ? pdf.Form499R1B.CompanyInformation.PostalAddress.Zip.ToZipCode()
                        : pdf.Company.PostalAddress.Zip.ToZipCode())
                .Add("NAICS_CODE", pdf.Form499R1B.CompanyInformation.NAICSCodeId)
                .AddCheckbox("FINAL_RETURN_Y", pdf.Form499R1B.CompanyInformation.FinalReturn)
                .AddCheckbox("TEMPORARILY_Y", pdf.Form499R1B.CompanyInformation.Temporarily)
                .AddCheckbox("INDIVID_Y",
                    pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ==
                    (int) BusinessType.Individual)
                .AddCheckbox("PARTNER_Y",
                    pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ==
                    (int) BusinessType.SharedBusiness)
                .AddCheckbox("PRIVATE_Y",
                    pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ==
                    (int) BusinessType.PrivateCorporation)
                .AddCheckbox("PUBLIC_Y",
                    pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ==
                    (int) BusinessType.PublicCorporation)
                .AddCheckbox("FEDERAL_Y",
                    pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ==
                    (int) BusinessType.GovernmentOfThePuertoRico)
                .AddCheckbox("STATE_Y",
                    pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ==
                    (int) BusinessType.GovernmentOfOtherState)
                .AddCheckbox("MUNICIPAL_Y",
                    pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ==
                    (int) BusinessType.GovernmentOfPRMunicipios)
                .AddCheckbox("OTHER_Y",
                    pdf.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo?.CompanyTypeId ==
                    (int) BusinessType.Others)
                .AddCheckbox("SEMIWEEKLY_Y", IsSemiWeeklyDepositor(pdf))
                .AddCheckbox("MONTHLY_Y", IsMonthlyDepositor(pdf))
                .AddCheckbox("WITHHELD500_Y", IsLessOrEqual2499_99(pdf))
                .Add("PHONE1", pdf.Form499R1B.CompanyInformation.Contact?.MainPhone)
                .Add("CONTACT_NAME", pdf.Form499R1B.CompanyInformation.Contact?.CompleteName)
                .Add("SIGN_TITLE", pdf.Form499R1B.CompanyInformation.Contact?.Title)
                .Add("SIGN_DATE", 
                pdf.Form499R1B.CompanyInformation.PrintDateOnForms
                    ? DateTime.Now.ToString("MM/dd/yyyy")
                    : string.Empty);

            // When FinalReturn is set, FinalReturnFinalDate must have a value, since .Value throws
            // InvalidOperationException on an empty nullable. Day, month and year go to separate
            // fields without zero padding, so the fifth of March gives "5" and "3".
            if (pdf.Form499R1B.CompanyInformation.FinalReturn)
            {
                maps.Add("FINAL_RETURN_DAY",
                    pdf.Form499R1B.CompanyInformation.FinalReturnFinalDate.Value.Day.ToString())
                    .Add("FINAL_RETURN_MONTH",
                        pdf.Form499R1B.CompanyInformation.FinalReturnFinalDate.Value.Month.ToString())
                    .Add("FINAL_RETURN_YEAR", pdf.Form499R1B.CompanyInformation.FinalReturnFinalDate.Value.Year.ToString());
            }

            // Same pattern for a temporary closure: TemporarilyFinalDate and
            // TemporarilyEstimatedDate must both have values when Temporarily is set, and each is
            // split into unpadded day, month and year fields for the stop and resume dates.
            if (pdf.Form499R1B.CompanyInformation.Temporarily)
            {
                maps.Add("TEMPORARILY_FINAL_DAY",
                    pdf.Form499R1B.CompanyInformation.TemporarilyFinalDate.Value.Day.ToString())
                    .Add("TEMPORARILY_FINAL_MONTH",
                        pdf.Form499R1B.CompanyInformation.TemporarilyFinalDate.Value.Month.ToString())
                    .Add("TEMPORARILY_FINAL_YEAR",
                        pdf.Form499R1B.CompanyInformation.TemporarilyFinalDate.Value.Year.ToString())
                    .Add("TEMPORARILY_RESUME_DAY",
                        pdf.Form499R1B.CompanyInformation.TemporarilyEstimatedDate.Value.Day.ToString())
                    .Add("TEMPORARILY_RESUME_MONTH",
                        pdf.Form499R1B.CompanyInformation.TemporarilyEstimatedDate.Value.Month.ToString())
                    .Add("TEMPORARILY_RESUME_YEAR",
                        pdf.Form499R1B.CompanyInformation.TemporarilyEstimatedDate.Value.Year.ToString());
            }

            // Without a preparer only the two paid-preparer "N" boxes are checked, and no other
            // preparer field is added.
            if (pdf.Preparer != null)
            {
                // PREP_DATE is today's date only when the preparer has a first name and
                // PrintDateOnForms is set. PREPARERCOMPANY uses the preparer's own name for Self
                // and the company name otherwise. EMPLOYERID formats SSN as an EIN only for
                // Company preparers. PREP_REGNO1 is left-padded with zeros to five characters, so
                // "42" becomes "00042". PREP_ADDRESS is filled only when City is not blank, and
                // Preparer.Address itself must not be null.
                maps.Add("PREPARERSS", pdf.Preparer.PINS?.PTIN)
                    .Add("PREP_DATE",
                        !string.IsNullOrEmpty(pdf.Preparer.FirstName) && pdf.Preparer.FirstName.Length > 0 &&
                        pdf.Form499R1B.CompanyInformation.PrintDateOnForms
                            ? DateTime.Now.ToString("MM/dd/yyyy")
                            : string.Empty)
                    .Add("PREPARERCOMPANY",
                        pdf.Preparer.PreparerType == PreparerType.Self
                            ? pdf.Preparer.CompleteName
                            : pdf.Preparer.CompanyName)
                    .Add("EMPLOYERID", pdf.Preparer.PreparerType != Data.Enums.PreparerType.Company ? pdf.Preparer.SSN?.ToSSN() : pdf.Preparer.SSN?.ToEIN())
                    .Add("PREPARER", pdf.Preparer.CompleteName)
                    .AddCheckbox("PAID_PREP1_Y",
                        !string.IsNullOrEmpty(pdf.Preparer.CompleteName) && pdf.Preparer.CompleteName.Trim().Length > 1)
                    .AddCheckbox("PAID_PREP1_N",
                        !string.IsNullOrEmpty(pdf.Preparer.CompleteName) && pdf.Preparer.CompleteName.Trim().Length == 0)
                    .AddCheckbox("PAID_PREP2_Y",
                        !string.IsNullOrEmpty(pdf.Preparer.CompleteName) && pdf.Preparer.CompleteName.Trim().Length > 1)
                    .AddCheckbox("PAID_PREP2_N",
                        !string.IsNullOrEmpty(pdf.Preparer.CompleteName) && pdf.Preparer.CompleteName.Trim().Length == 0)
                    .Add("PREP_REGNO1", pdf.Preparer.PINS?.RegistrationNo?.PadLeft(5, '0'))
                    .AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
                    .Add("PREP_COMPANY", pdf.Preparer.CompanyName)
                    .Add("PREP_ADDRESS",
                        !string.IsNullOrEmpty(pdf.Preparer.Address.City?.Trim())
                            ? $"{pdf.Preparer.Address.Street} {pdf.Preparer.Address.Urbanization} {pdf.Preparer.Address.City}, {pdf.Preparer.Address.State}"
                            : string.Empty)
                    .Add("PREP_ZIP", pdf.Preparer.Address.Zip?.ToZipCode());
            }
            else { maps.AddCheckbox("PAID_PREP1_N", true).AddCheckbox("PAID_PREP2_N", true); }
            

            // YEAR stays empty when Year is 0. DAYSP keeps the text before the first space of
            // QuarterEnd in Config.SpanishCulture's month-day pattern. MONTHSP comes from the
            // Spanish name table below, and MONTHEN is the whole month-day string in
            // Config.EnglishCulture.
            maps.AddCheckbox("AMENDED_Y", pdf.Form499R1B.Part1and2.Amended)
                .Add("YEAR", pdf.Form499R1B.Year == 0 ? string.Empty :pdf.Form499R1B.Year.ToString())
                .Add("DAYSP",
                    pdf.Form499R1B.QuarterEnd.ToString("m", Config.SpanishCulture)
                        .Split(new[] { ' ' })[0])
                .Add("MONTHSP", GetSpanishQuarterEndMonthName(pdf.Form499R1B.QuarterEnd))
                .Add("MONTHEN", pdf.Form499R1B.QuarterEnd.ToString("m", Config.EnglishCulture))
                .Add("499MAXEMPLOYEES", pdf.Form499R1B.Part1and2.NumberOfEmployeesInThePaidPeriod.ToString())
                .AddSplitMoney("499TOTEXEMPT", pdf.Form499R1B.Part1and2.TotalExemptWages)
                .AddSplitMoney("499TOTWAGES",
                    pdf.Form499R1B.Part1and2.TotalWagesAndCompensationSubjectToWithholding)
                .AddSplitMoney("499TOTTIPS", pdf.Form499R1B.Part1and2.TotalTipsSubjectToWithholding)
                .AddSplitMoney("499WITHHELD",
                    pdf.Form499R1B.Part1and2.TotalIncomeTaxWithheldFromWagesTipsPensionsAnnuitiesEtc);
            // The Part 3 grid is filled only for semiweekly depositors. All other filers get the
            // four monthly-liability totals in the else branch, including those whose withholding
            // is at most 2,499.99 and those with no depositor info.
            if (IsSemiWeeklyDepositor(pdf))
            {
                // Month and entry numbers are 1-based, and the entry number is zero-padded to two
                // digits, so Months[1].Amounts[4] fills "M205" and that month's total fills
                // "M2TOTAL". Null months are skipped, and their fields are not added.
                for (var i = 0; i < pdf.Form499R1B.Part3.Months.Length; i++)
                {
                    if (pdf.Form499R1B.Part3.Months[i] != null)
                    {
                        for (var x = 0; x < pdf.Form499R1B.Part3.Months[i].Amounts.Length; x++)
                        {
                            maps.AddSplitMoney($"M{i + 1}{x + 1:00}", pdf.Form499R1B.Part3.Months[i].Amounts[x]);
                        }

                        maps.AddSplitMoney($"M{i + 1}TOTAL", pdf.Form499R1B.Part3.Months[i].Total);
                    }
                }
                // QTOTAL is written even when every month is null.
                maps.AddSplitMoney("QTOTAL", pdf.Form499R1B.Part3.MonthTotal);
            }
            else
            {
                // Caso Monthly Depositor
                maps.AddSplitMoney("499LIABMONTH1", pdf.Form499R1B.Part1and2.FirstMonthLiability)
                   .AddSplitMoney("499LIABMONTH2", pdf.Form499R1B.Part1and2.SecondMonthLiability)
                   .AddSplitMoney("499LIABMONTH3", pdf.Form499R1B.Part1and2.ThirdMonthLiability)
                   .AddSplitMoney("499LIABTOTAL", pdf.Form499R1B.Part1and2.TotalLiability);
            }
            

            return maps;
        }

        /// <summary>
        /// When total withheld is at most 2,499.99, both depositor helpers return false whatever
        /// TypeOfDepositorId holds, and WITHHELD500_Y is checked instead. For example, 2,499.99
        /// withheld with a monthly type checks only WITHHELD500_Y, while 2,500.00 checks MONTHLY_Y.
        /// A null PRTreasuryDepartmentQuarterlyInfo also gives false.
        /// </summary>
        private static bool IsMonthlyDepositor(Hacienda499R1BPdf pdfModel)
        {
            return IsLessOrEqual2499_99(pdfModel) ? false :
                pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo != null &&
                pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo.TypeOfDepositorId ==
                (int) TypeOfDepositor.Monthly;
        }

        /// <summary>
        /// Uses the same gate as IsMonthlyDepositor but matches SemiWeekly. GetMaps calls it for
        /// both the checkbox and the Part 3 choice, so the two follow one answer.
        /// </summary>
        private static bool IsSemiWeeklyDepositor(Hacienda499R1BPdf pdfModel)
        {
            return IsLessOrEqual2499_99(pdfModel) ? false :
                pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo != null &&
                pdfModel.Form499R1B.CompanyInformation.PRTreasuryDepartmentQuarterlyInfo.TypeOfDepositorId ==
                (int) TypeOfDepositor.SemiWeekly;
        }

        /// <summary>
        /// The bound is inclusive on the decimal total, so 2499.99 returns true and 2499.991
        /// returns false.
        /// </summary>
        private static bool IsLessOrEqual2499_99(Hacienda499R1BPdf pdfModel)
        {
            return pdfModel.Form499R1B.Part1and2.TotalIncomeTaxWithheldFromWagesTipsPensionsAnnuitiesEtc <= 2499.99M;
        }

        /// <summary>
        /// Only quarter-end months have a name; any other month gives an empty MONTHSP rather than
        /// an error.
        /// </summary>
        private static string GetSpanishQuarterEndMonthName(DateTime date)
        {
            switch (date.Month)
            {
                case 3:
                    return "marzo";
                case 6:
                    return "junio";
                case 9:
                    return "septiembre";
                case 12:
                    return "diciembre";
            }

            return "";
        }
    }
}
