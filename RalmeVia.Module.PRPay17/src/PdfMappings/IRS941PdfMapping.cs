/*
 * Turns a prepared 941 Part 1 report object into a MapDefinitions of field keys and values for
 * PdfEngine. GetMaps first chains the fields that are always present: the header, company identity
 * and address, the Part 1 money lines, the depositor schedule, the final-return flags and the
 * signature area. It adds the preparer block only when a preparer is set. It then adds one of two
 * third-party designee variants, chosen by the company's permission flag. Each call builds and
 * returns a new map, and no state is shared between calls.
 */
using System;
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    static class IRS941PdfMapping
    {
        /// <summary>
        /// The code reads pdf.TaxReport, CompanyInformation, PostalAddress, QuarterIRSDepartment
        /// and Part1 without null checks, so dereferencing any missing one throws. Only Contact,
        /// Preparer, PINS, PTIN, SSN and FinalDepositDate are tested for null, and COMPANYC also
        /// tests CommercialName.
        /// </summary>
        public static MapDefinitions GetMaps(IRS941Part1Pdf pdf )
        {
            // The quarter checkboxes and their QUARTER_n copies each test one value, so a Quarter
            // of 1 to 4 checks one box per set and any other value checks none. COUNTRY is filled
            // only for foreign addresses. When Contact is null, the signer name, title and phone
            // all get null. 941EXCESSPAID clamps a negative overpayment to 0, so an Overpayment of
            // -150 maps as 0. BalanceDue feeds two fields. When PrintDateOnForms is set, DATE is
            // the current local month, day and year, unpadded; otherwise it is empty.
            var maps = new MapDefinitions();

            // Because && binds tighter than ||, ADJLESS2500_Y is checked whenever
            // IsQuarterlyDepositor is true or TypeOfDepositorId is 3. The SEMIWEEKLY boxes need
            // IsQuarterlyDepositor false, with id 1 checking _Y and id 2 checking _N. The monthly
            // amounts and 941QUARTERTOTAL depend on id 2 alone and are 0 otherwise.
            // FINALDEPOSITDATE is null without a date; otherwise it holds an unpadded month, a
            // two-digit day and a four-digit year, separated by literal spaces. SELFEMPLOYED_Y
            // gets "Yes" only when a preparer exists and its PreparerType casts to 0. COMPANYC
            // falls back to CompanyName when CommercialName is null or empty.
            maps.Add("EFILECONFIRMATION", pdf.TaxReport.ConfirmationNumber)
                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
                .AddCheckbox("QUARTER1", (pdf.TaxReport.Quarter == 1))
                .AddCheckbox("QUARTER2", (pdf.TaxReport.Quarter == 2))
                .AddCheckbox("QUARTER3", (pdf.TaxReport.Quarter == 3))
                .AddCheckbox("QUARTER4", (pdf.TaxReport.Quarter == 4))
                .AddSplitString("EID", pdf.TaxReport.CompanyInformation.EIN, 1)
                .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
                .Add("SIGN_NAME", pdf.TaxReport.CompanyInformation.Contact?.CompleteName)
                .Add("SIGN_TITLE", pdf.TaxReport.CompanyInformation.Contact?.Title)
                .Add("PHONE", pdf.TaxReport.CompanyInformation.Contact?.MainPhone.PhoneFormat()) 
                .Add("COMMERCIALNAME", pdf.TaxReport.CompanyInformation.CommercialName)
                .Add("ADDRESS",
                    $"{pdf.TaxReport.CompanyInformation.PostalAddress.Street} {pdf.TaxReport.CompanyInformation.PostalAddress.Urbanization}")
                .Add("CITY", pdf.TaxReport.CompanyInformation.PostalAddress.City)
                .Add("COUNTRY",
                    pdf.TaxReport.CompanyInformation.PostalAddress.IsForeign
                        ? pdf.TaxReport.CompanyInformation.PostalAddress.Country
                        : string.Empty)
                .Add("STATE", pdf.TaxReport.CompanyInformation.PostalAddress.State)
                .Add("ZIP", pdf.TaxReport.CompanyInformation.PostalAddress.Zip)
                .Add("941NOEMPS", pdf.TaxReport.Part1.NumberOfEmployeesInThePaidPeriod.ToString())
                .AddCheckbox("941WAGESNOTTAXABLE_Y", pdf.TaxReport.Part1.NoWagesTipsOrOtherPayments)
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
                .AddSplitMoney("941DEPOSITS",
                    pdf.TaxReport.Part1.TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter)
                .AddSplitMoney("941COBRA", pdf.TaxReport.Part1.COBRAPremiumAssistancePayments)
                .AddSplitMoney("941COBRANRO", pdf.TaxReport.Part1.NumberOfIndividualsProvidedCOBRAPremiumAssistance)
                .AddSplitMoney("941COBRADEPOSITS", pdf.TaxReport.Part1.SumLines11And12a)
                .AddSplitMoney("941BALANCEDUE", pdf.TaxReport.Part1.BalanceDue)
                .AddSplitMoney("941BALANCEDUEC", pdf.TaxReport.Part1.BalanceDue)
                .AddSplitMoney("941EXCESSPAID",
                    pdf.TaxReport.Part1.Overpayment > 0 ? pdf.TaxReport.Part1.Overpayment : 0)
                .AddCheckbox("941EXCESSAPPLY_Y",
                    pdf.TaxReport.Part1.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
                .AddCheckbox("941EXCESSREFUND_Y", pdf.TaxReport.Part1.ApplyToNextReturnOrReimburse == "Reimburse")
                .Add("EID_", pdf.TaxReport.CompanyInformation.EIN)
                .AddCheckbox("ADJLESS2500_Y", !pdf.IsQuarterlyDepositor && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 3 || pdf.IsQuarterlyDepositor)
                .AddCheckbox("SEMIWEEKLY_N", !pdf.IsQuarterlyDepositor && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2)
                .AddCheckbox("SEMIWEEKLY_Y", !pdf.IsQuarterlyDepositor && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 1)
                .AddSplitMoney("941M1",
                    (pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2)
                        ? pdf.TaxReport.Part1.FirstMonthLiability : 0)
                .AddSplitMoney("941M2",
                    (pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2)
                        ? pdf.TaxReport.Part1.SecondMonthLiability : 0)
                .AddSplitMoney("941M3",
                    (pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2)
                        ? pdf.TaxReport.Part1.ThirdMonthLiability : 0)
                .AddSplitMoney("941QUARTERTOTAL",
                    (pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2)
                        ? pdf.TaxReport.Part1.TotalLiability : 0)
                .AddCheckbox("FINAL941PR_Y", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.IsFinalReturn)
                .Add("FINALDEPOSITDATE", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.FinalDepositDate?.ToString("M    dd     yyyy"))
                .AddCheckbox("SEASONAL_Y", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.IsSeasonal)
                .Add("SELFEMPLOYED_Y", pdf.Preparer != null &&  (int)pdf.Preparer.PreparerType == 0 ? "Yes" : string.Empty) //Self Preparer, No Preparer Name
                .Add("COMPANYC", string.IsNullOrEmpty(pdf.TaxReport.CompanyInformation.CommercialName)
                        ? pdf.TaxReport.CompanyInformation.CompanyName
                        : pdf.TaxReport.CompanyInformation.CommercialName)
                .Add("ADDRESSC", pdf.TaxReport.CompanyInformation.PostalAddress.Street)
                .Add("CSZC",
                    $"{pdf.TaxReport.CompanyInformation.PostalAddress.City} {pdf.TaxReport.CompanyInformation.PostalAddress.State} {pdf.TaxReport.CompanyInformation.PostalAddress.Zip.ToZipCode()}")
                .AddCheckbox("QUARTER_1", (pdf.TaxReport.Quarter == 1))
                .AddCheckbox("QUARTER_2", (pdf.TaxReport.Quarter == 2))
                .AddCheckbox("QUARTER_3", (pdf.TaxReport.Quarter == 3))
                .AddCheckbox("QUARTER_4", (pdf.TaxReport.Quarter == 4))
                .Add("DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms
                        ? $"{DateTime.Now.Month}        {DateTime.Now.Day}     {DateTime.Now.Year}"
                        : string.Empty);

            // Without a preparer, none of the preparer fields enter the map, and SELFEMPLOYED_Y
            // above stays empty.
            if (pdf.Preparer != null)
            {
                // PREPARERSS keeps a PTIN that already contains "P" anywhere and otherwise
                // prefixes one, so "1234567" becomes "P1234567". A missing PINS or PTIN gives an
                // empty string. PREPARERCOMPANY uses the person's CompleteName when the type casts
                // to 0. EMPLOYERID formats SSN with ToEIN for Company preparers and with ToSSN for
                // other types, and is empty when SSN is null. PREP_DATE follows the
                // PrintDateOnForms rule used by DATE, but with wider spacing.
                maps.Add("PREPARER", pdf.Preparer.CompleteName)
                    .Add("PREPARERSS", pdf.Preparer.PINS?.PTIN != null
                        ? (pdf.Preparer.PINS.PTIN.Contains("P")
                            ? pdf.Preparer.PINS.PTIN
                            : $"P{pdf.Preparer.PINS.PTIN}")
                        : string.Empty)
                    .Add("PREPARERCOMPANY",
                        (int)pdf.Preparer.PreparerType == 0 ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                    .Add("PREP_DATE",
                        pdf.TaxReport.CompanyInformation.PrintDateOnForms
                            ? $"{DateTime.Now.Month}         {DateTime.Now.Day}        {DateTime.Now.Year}"
                            : string.Empty)
                    .Add("EMPLOYERID",
                        pdf.Preparer.SSN == null
                            ? string.Empty
                            : (pdf.Preparer.PreparerType == RalmeVia.Module.PRPay17.Data.Enums.PreparerType.Company
                                ? pdf.Preparer.SSN.ToEIN()
                                : pdf.Preparer.SSN.ToSSN()))
                    .Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
                    .Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
                    .Add("PREP_CITY", pdf.Preparer.Address.City)
                    .Add("PREP_STATE", pdf.Preparer.Address.State)
                    .Add("PREP_ZIP", pdf.Preparer.Address.Zip);
            }

            // Exactly one of DISCUSS_Y and DISCUSS_N is checked. Permission adds the Y box
            // together with the designee's name, formatted phone and PIN, the PIN passed through
            // AddSplitString. Without permission, only the N box is added.
            if (pdf.TaxReport.CompanyInformation.PermitThirdParty)
            {
                maps.AddCheckbox("DISCUSS_Y", true)
                    .Add("DIS_NAME",
                        pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Name)
                    .Add("DIS_PHONE",
                        pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat())
                    .AddSplitString("DIS_PIN", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN, 1);

            }
            else
                maps.AddCheckbox("DISCUSS_N", true);

            return maps;
        }
    }
}
