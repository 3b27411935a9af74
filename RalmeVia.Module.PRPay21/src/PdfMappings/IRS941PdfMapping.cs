/*
 * Builds the field map for a quarterly tax return PDF from an IRS941Part1Pdf. Each Add,
 * AddCheckbox, AddSplitString or AddSplitMoney call pairs a form field name with a value taken
 * from the tax report, the company information or the preparer. One MapDefinitions instance is
 * created, filled through chained calls and returned to the caller. Part 3 amounts, preparer
 * fields and third-party designee fields are added only when conditions on the input hold. All
 * other fields are added for every report.
 */
using PdfEngine;
using RalmeVia.Module.PRPay21.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using System;
using RalmeVia.Module.PRPay21.Data.Enums;

namespace RalmeVia.Module.PRPay21.PdfMappings
{
    /// <summary>
    /// Stateless holder for the single mapping method. It keeps no fields, so calls made with
    /// different reports do not affect each other.
    /// </summary>
    internal static class IRS941PdfMapping
    {
        /// <summary>
        /// pdf and its TaxReport, CompanyInformation, PostalAddress, Part1 and QuarterIRSDepartment
        /// are dereferenced without checks, so a null in any of them throws NullReferenceException.
        /// Only Contact, Part3, Preparer and PINS are tested for null. DATE and PREP_DATE read
        /// DateTime.Now when this runs and print month, day and year unpadded, separated by runs of
        /// spaces. Both are empty when PrintDateOnForms is false. COMPANYC prefers CommercialName
        /// and falls back to CompanyName when that is null or empty.
        /// </summary>
        public static MapDefinitions GetMaps(IRS941Part1Pdf pdf)
        {
            // Every entry accumulates on this one instance. The chains below discard their return
            // values, so definitions is what carries the fields to the return.
            var definitions = new MapDefinitions();
            // Each quarter box tests Quarter for equality, so at most one is checked and a Quarter
            // outside 1 to 4 checks none; QUARTER_1 to QUARTER_4 further down repeat the same
            // test. When HasWatermark is set, the repeated SAMPLE text fills _SAMPLE in place of
            // eFileMessage. A null Contact makes SIGN_NAME, SIGN_TITLE and PHONE null, because ?.
            // short-circuits the whole PhoneFormat chain. ADDRESS joins Street and Urbanization
            // with one space, and COUNTRY is filled only for a foreign address. FinalDepositDate
            // prints as MM/dd/yyyy, or as null when unset.
            definitions
                .Add("EFILECONFIRMATION", pdf.TaxReport.ConfirmationNumber)
                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
                .AddCheckbox("QUARTER1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER4", pdf.TaxReport.Quarter == 4)
                .AddSplitString("EID", pdf.TaxReport.CompanyInformation.EIN, 1)
                .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
                .Add("SIGN_NAME", pdf.TaxReport.CompanyInformation.Contact?.CompleteName)
                .Add("SIGN_TITLE", pdf.TaxReport.CompanyInformation.Contact?.Title)
                .Add("PHONE", pdf.TaxReport.CompanyInformation.Contact?.MainPhone.PhoneFormat())
                .Add("COMMERCIALNAME", pdf.TaxReport.CompanyInformation.CommercialName)
                .Add("ADDRESS", $"{ pdf.TaxReport.CompanyInformation.PostalAddress.Street } { pdf.TaxReport.CompanyInformation.PostalAddress.Urbanization }")
                .Add("CITY", pdf.TaxReport.CompanyInformation.PostalAddress.City)
                .Add("COUNTRY", pdf.TaxReport.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReport.CompanyInformation.PostalAddress.Country : string.Empty)
                .Add("STATE", pdf.TaxReport.CompanyInformation.PostalAddress.State)
                .Add("ZIP", pdf.TaxReport.CompanyInformation.PostalAddress.Zip)
                .Add("941NOEMPS", pdf.TaxReport.Part1.NumberOfEmployeesInThePaidPeriod.ToString())
                .AddCheckbox("941WAGESNOTTAXABLE_Y", pdf.TaxReport.Part1.NoWagesTipsOrOtherPayments)

                .AddCheckbox("FinalReturn_Y", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.IsFinalReturn)
                .Add("FinalDepositDate", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.FinalDepositDate?.ToString("MM/dd/yyyy"))
                .AddCheckbox("SeasonalEmployer_Y", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.IsSeasonal);
                

            // When Part3 is null, none of these field names are added at all; they are not added
            // as zero.
            if (pdf.TaxReport.Part3 != null)
            {
                definitions
                    .AddSplitMoney("QualifiedHealthPlanSickLeave", pdf.TaxReport.Part3.QualifiedHealthPlanSickLeave)
                    .AddSplitMoney("QualifiedHealthPlanFamilyLeave", pdf.TaxReport.Part3.QualifiedHealthPlanFamilyLeave)
                    .AddSplitMoney("QualifiedWagesEmployeeRetentionCredit",pdf.TaxReport.Part3.QualifiedWagesEmployeeRetentionCredit)
                    .AddSplitMoney("QualifiedHealthPlanOnLine21", pdf.TaxReport.Part3.QualifiedHealthPlanOnLine21)
                    .AddSplitMoney("CreditForm5884C", pdf.TaxReport.Part3.CreditForm5884C)
                    .AddSplitMoney("QualifiedWagesPaidMarch13", pdf.TaxReport.Part3.QualifiedWagesPaidMarch13)
                    .AddSplitMoney("WagesReportedLine24", pdf.TaxReport.Part3.WagesReportedLine24)
                    .AddSplitMoney("Line26", pdf.TaxReport.Part3.Line26)
                    .AddSplitMoney("Line27", pdf.TaxReport.Part3.Line27)
                    .AddSplitMoney("Line28", pdf.TaxReport.Part3.Line28)
                    .AddCheckbox("Line18B_Y", pdf.TaxReport.Part3.Line18B)
                    ;
            }

            // Line11F goes in as plain text, and the COBRA head count is cast to decimal so it can
            // pass through AddSplitMoney. BalanceDue feeds both 941BALANCEDUE and 941BALANCEDUEC.
            // Overpayment is clamped at zero, so -50 prints as 0. The apply and refund boxes
            // compare ApplyToNextReturnOrReimburse exactly and case-sensitively, so any other
            // string checks neither. IsQuarterlyDepositor or TypeOfDepositorId 3 checks
            // ADJLESS2500_Y, and IsQuarterlyDepositor also blocks both SEMIWEEKLY boxes. Otherwise
            // id 2 checks SEMIWEEKLY_N and id 1 checks SEMIWEEKLY_Y. The month columns and the
            // quarter total test only for id 2, not IsQuarterlyDepositor, and are 0 in every other
            // case.
            definitions
                .AddSplitMoney("QualifiedSickLeaveWages", pdf.TaxReport.Part1.QualifiedSickLeaveWages)
                .AddSplitMoney("QualifiedSickLeaveWagesTotal", pdf.TaxReport.Part1.QualifiedSickLeaveWagesTotal)
                .AddSplitMoney("NonrefundablePortionCreditQualifiedSickFamily",pdf.TaxReport.Part1.NonrefundablePortionCreditQualifiedSickFamily)
                .AddSplitMoney("NonrefundablePortionEmployeeRetentionCredit",pdf.TaxReport.Part1.NonrefundablePortionEmployeeRetentionCredit)
                .AddSplitMoney("Line11D", pdf.TaxReport.Part1.Line11D)
                .AddSplitMoney("Line11E", pdf.TaxReport.Part1.Line11E)
                .Add("Line11F", pdf.TaxReport.Part1.Line11F.ToString())
                .AddSplitMoney("TotalNonrefundableCredits", pdf.TaxReport.Part1.TotalNonrefundableCredits)
                .AddSplitMoney("QualifiedFamilyLeaveWages",pdf.TaxReport.Part1.QualifiedFamilyLeaveWages)
                .AddSplitMoney("QualifiedFamilyLeaveWagesTotal", pdf.TaxReport.Part1.QualifiedFamilyLeaveWagesTotal)
                .AddSplitMoney("RefundablePortionCreditQualifiedSickFamily",pdf.TaxReport.Part1.RefundablePortionCreditQualifiedSickFamily)
                .AddSplitMoney("RefundablePortionEmployeeRetentionCredit", pdf.TaxReport.Part1.RefundablePortionEmployeeRetentionCredit)
                .AddSplitMoney("Line13E", pdf.TaxReport.Part1.Line13E)
                .AddSplitMoney("Line13F", pdf.TaxReport.Part1.Line13F)
                .AddSplitMoney("TotalDepositsDeferralsRefundableCreditsLessAdvances",pdf.TaxReport.Part1.TotalDepositsDeferralsRefundableCreditsLessAdvances)
                .AddSplitMoney("TotalAdvancesReceivedForm7200Quarter", pdf.TaxReport.Part1.TotalAdvancesReceivedForm7200Quarter)
                .AddSplitMoney("TotalDepositsDeferralsAndRefundableCreditsLessAdvances", pdf.TaxReport.Part1.TotalDepositsDeferralsAndRefundableCreditsLessAdvances)
                .AddSplitMoney("941SSWAGES", pdf.TaxReport.Part1.TaxableSocialSecurityWages)
                .AddSplitMoney("941SSWAGESTAX", pdf.TaxReport.Part1.TaxableSocialSecurityWagesTotal)
                .AddSplitMoney("941SSTIPS", pdf.TaxReport.Part1.TaxableSocialSecurityTips)
                .AddSplitMoney("941SSTIPSTAX", pdf.TaxReport.Part1.TaxableSocialSecurityTipsTotal)

                .AddSplitMoney("941MEDICARE", pdf.TaxReport.Part1.TaxableMedicareWagesTips)
                .AddSplitMoney("941MEDICARETAX", pdf.TaxReport.Part1.TaxableMedicareWagesTipsTotal)

                .AddSplitMoney("941ADDEDMEDWAGESTIPS", pdf.TaxReport.Part1.TaxableAdditionalMedicareWagesTips)
                .AddSplitMoney("941ADDEDMEDWAGESTIPSTAX", pdf.TaxReport.Part1.TaxableAdditionalMedicareWagesTipsTotal)
                .AddSplitMoney("941TOTALSSMEDICARE", pdf.TaxReport.Part1.TotalSocialSecurityAndMedicare)

                .AddSplitMoney("941UNREPORTEDTIPS", pdf.TaxReport.Part1.TaxDueOnUnreportedTips)

                .AddSplitMoney("941TOTALTAXADJ", pdf.TaxReport.Part1.TotalTaxesBeforeAdjustments)
                .AddSplitMoney("941ADJCENTS", pdf.TaxReport.Part1.AdjusmentForFractionsOfCents)
                .AddSplitMoney("941ADJSICK", pdf.TaxReport.Part1.AdjusmentForSickPay)
                .AddSplitMoney("941ADJTIPS", pdf.TaxReport.Part1.AdjusmentForTipsAndGroupTermLifeInsurance)
                .AddSplitMoney("941ADJUSTEDTOTAL", pdf.TaxReport.Part1.TotalTaxesAfterAdjustments)

                .AddSplitMoney("941QUALIFIEDSMALLBUS", pdf.TaxReport.Part1.QualifiedSmallBusinessPayrollTaxCredit)
                .AddSplitMoney("941ADJUSTEDANDCREDITSTOTAL", pdf.TaxReport.Part1.TotalTaxesAfterAdjustmentsAndCredits)

                .AddSplitMoney("941DEPOSITS", pdf.TaxReport.Part1.TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter)

                .AddSplitMoney("941COBRA", pdf.TaxReport.Part1.COBRAPremiumAssistancePayments)
                .AddSplitMoney("941COBRANRO", (decimal)pdf.TaxReport.Part1.NumberOfIndividualsProvidedCOBRAPremiumAssistance)
                .AddSplitMoney("941COBRADEPOSITS", pdf.TaxReport.Part1.SumLines11And12a)

                .AddSplitMoney("941BALANCEDUE", pdf.TaxReport.Part1.BalanceDue)
                .AddSplitMoney("941BALANCEDUEC", pdf.TaxReport.Part1.BalanceDue)

                .AddSplitMoney("941EXCESSPAID", pdf.TaxReport.Part1.Overpayment > 0 ? pdf.TaxReport.Part1.Overpayment : 0)
                .AddCheckbox("941EXCESSAPPLY_Y", pdf.TaxReport.Part1.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
                .AddCheckbox("941EXCESSREFUND_Y", pdf.TaxReport.Part1.ApplyToNextReturnOrReimburse == "Reimburse")

                .Add("EID_", pdf.TaxReport.CompanyInformation.EIN)
                .AddCheckbox("ADJLESS2500_Y", pdf.IsQuarterlyDepositor || pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 3)
                .AddCheckbox("SEMIWEEKLY_N", !pdf.IsQuarterlyDepositor && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2)
                .AddCheckbox("SEMIWEEKLY_Y", !pdf.IsQuarterlyDepositor && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 1)

                .AddSplitMoney("941M1", (pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.FirstMonthLiability : 0))
                .AddSplitMoney("941M2", (pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.SecondMonthLiability : 0))
                .AddSplitMoney("941M3", (pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.ThirdMonthLiability : 0))
                .AddSplitMoney("941QUARTERTOTAL", (pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.TotalLiability : 0M))

                .Add("SELFEMPLOYED_Y", pdf.Preparer != null && pdf.Preparer.PreparerType == PreparerType.SelfPreparer ? "Yes" : string.Empty)
                .Add("COMPANYC", string.IsNullOrEmpty(pdf.TaxReport.CompanyInformation.CommercialName) ? pdf.TaxReport.CompanyInformation.CompanyName : pdf.TaxReport.CompanyInformation.CommercialName)
                .Add("ADDRESSC", pdf.TaxReport.CompanyInformation.PostalAddress.Street)
                .Add("CSZC", $"{pdf.TaxReport.CompanyInformation.PostalAddress.City} {pdf.TaxReport.CompanyInformation.PostalAddress.State} {pdf.TaxReport.CompanyInformation.PostalAddress.Zip.ToZipCode()}")
                .AddCheckbox("QUARTER_1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER_2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER_3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER_4", pdf.TaxReport.Quarter == 4)
                .Add("DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? $"{DateTime.Now.Month}        {DateTime.Now.Day}     {DateTime.Now.Year}" : string.Empty)
                ;

            // Preparer fields are added only when a preparer is attached. Without one they stay
            // out of the map, and SELFEMPLOYED_Y above is already empty.
            if (pdf.Preparer != null)
            {
                // PREPARERSS puts a P in front of the PTIN unless the PTIN already contains a P
                // anywhere, so 12345678 becomes P12345678. A null PINS or PTIN gives an empty
                // string. For a SelfPreparer, the preparer's own name fills PREPARERCOMPANY.
                // EMPLOYERID formats the stored SSN as an EIN for a Company preparer and as an SSN
                // otherwise, and is empty when the SSN is null. Address and Phone are dereferenced
                // without checks.
                definitions.Add("PREPARER", pdf.Preparer.CompleteName)
                           .Add("PREPARERSS", pdf.Preparer.PINS?.PTIN != null ? pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : $"P{pdf.Preparer.PINS.PTIN}" : string.Empty)
                           .Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == PreparerType.SelfPreparer ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                           .Add("PREP_DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? $"{DateTime.Now.Month}         {DateTime.Now.Day}        {DateTime.Now.Year}" : string.Empty)
                           .Add("EMPLOYERID", pdf.Preparer.SSN == null ? string.Empty : pdf.Preparer.PreparerType == PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
                           .Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
                           .Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
                           .Add("PREP_CITY", pdf.Preparer.Address.City)
                           .Add("PREP_STATE", pdf.Preparer.Address.State)
                           .Add("PREP_ZIP", pdf.Preparer.Address.Zip);
            }
                
            // Exactly one of DISCUSS_Y and DISCUSS_N is checked. The designee name, phone and PIN
            // are added only when PermitThirdParty is true, and ThirdPartyInformation must then be
            // non-null.
            if (pdf.TaxReport.CompanyInformation.PermitThirdParty)
                definitions
                    .AddCheckbox("DISCUSS_Y", true)
                    .Add("DIS_NAME", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Name)
                    .Add("DIS_PHONE", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat())
                    .AddSplitString("DIS_PIN", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN, 1);
            else
                definitions.AddCheckbox("DISCUSS_N", true);
            // The returned instance holds every entry added above, including whichever conditional
            // groups applied.
            return definitions;
        }
    }
}
