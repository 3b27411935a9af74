/*
 * Turns one quarterly 941 report into a MapDefinitions of PDF field names and values. A single
 * fluent chain adds the fields that are always present: the watermark or e-file text, quarter
 * boxes, employer identity and address, the Part 1 money lines, depositor boxes and monthly
 * liabilities, and the signature date. Preparer fields are then added only when a preparer is set.
 * The third-party step adds either the yes box with the designee's details or only the no box.
 * Every value is read from the IRS941Part1Pdf argument, and nothing is kept between calls.
 */
using System.Linq;
using PdfEngine;
using RalmeVia.Module.PRPay24.Data.Enums;
using RalmeVia.Module.PRPay24.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay24.PdfMappings
{
    /// <summary>
    /// Stateless: GetMaps builds a fresh map on each call, so calls share no map state.
    /// </summary>
    internal static class IRS941PdfMapping
    {
        /// <summary>
        /// Expects pdf and its TaxReport, CompanyInformation, PostalAddress, Part1 and
        /// QuarterIRSDepartment to be non-null, since each is dereferenced without a check; Contact
        /// and Preparer are the only parts tested for null.
        /// </summary>
        public static MapDefinitions GetMaps(IRS941Part1Pdf pdf)
        {
            // The later conditional blocks append to this same instance, so fields from all three
            // steps end up in the one returned map.
            MapDefinitions maps = new MapDefinitions();

            // Quarter boxes compare TaxReport.Quarter to 1 through 4 and are written under two
            // sets of names, so Quarter 3 checks QUARTER3 and QUARTER_3 while a value outside 1 to
            // 4 checks none. Overpayment is clamped, so -50 prints as 0. TypeOfDepositorId 3 or a
            // quarterly depositor checks ADJLESS2500_Y, 2 checks SEMIWEEKLY_N and 1 checks
            // SEMIWEEKLY_Y. The monthly and quarter-total liabilities carry amounts only for id 2,
            // regardless of IsQuarterlyDepositor, and are 0 otherwise. Any
            // ApplyToNextReturnOrReimburse other than the two exact strings leaves both refund
            // boxes unchecked.
            maps.Add("EFILECONFIRMATION", pdf.TaxReport.ConfirmationNumber)
                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
                .AddCheckbox("QUARTER1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER4", pdf.TaxReport.Quarter == 4)

                .AddSplitString("EID", pdf.TaxReport.CompanyInformation.EIN)
                .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
                .Add("SIGN_NAME", pdf.TaxReport.CompanyInformation.Contact?.CompleteName)
                .Add("SIGN_TITLE", pdf.TaxReport.CompanyInformation.Contact?.Title)
                .Add("PHONE", pdf.TaxReport.CompanyInformation.Contact?.MainPhone.PhoneFormat())
                .Add("COMMERCIALNAME", pdf.TaxReport.CompanyInformation.CommercialName)
                .Add("ADDRESS", string.Format("{0} {1}", pdf.TaxReport.CompanyInformation.PostalAddress.Street, pdf.TaxReport.CompanyInformation.PostalAddress.Urbanization))
                .Add("CITY", pdf.TaxReport.CompanyInformation.PostalAddress.City)
                .Add("COUNTRY", pdf.TaxReport.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReport.CompanyInformation.PostalAddress.Country : string.Empty)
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
                .AddSplitMoney("941TOTALSSMEDICARE", pdf.TaxReport.Part1.Line5e)
                .AddSplitMoney("941UNREPORTEDTIPS", pdf.TaxReport.Part1.TaxDueOnUnreportedTips)
                .AddSplitMoney("941TOTALTAXADJ", pdf.TaxReport.Part1.Line6)
                .AddSplitMoney("941ADJCENTS", pdf.TaxReport.Part1.Line7)
                .AddSplitMoney("941ADJSICK", pdf.TaxReport.Part1.Line8)
                .AddSplitMoney("941ADJTIPS", pdf.TaxReport.Part1.Line9)
                .AddSplitMoney("Line10", pdf.TaxReport.Part1.Line10)
                .AddSplitMoney("Line11", pdf.TaxReport.Part1.Line11)
                .AddSplitMoney("Line12", pdf.TaxReport.Part1.Line12)
                .AddSplitMoney("Line13", pdf.TaxReport.Part1.Line13)
                .AddSplitMoney("941COBRA", pdf.TaxReport.Part1.COBRAPremiumAssistancePayments)
                .AddSplitMoney("941COBRANRO", pdf.TaxReport.Part1.NumberOfIndividualsProvidedCOBRAPremiumAssistance)
                .AddSplitMoney("941COBRADEPOSITS", pdf.TaxReport.Part1.SumLines11And12a)
                .AddSplitMoney("941BALANCEDUE", pdf.TaxReport.Part1.BalanceDue)
                .AddSplitMoney("941BALANCEDUEC", pdf.TaxReport.Part1.BalanceDue)
                .AddSplitMoney("941EXCESSPAID", (pdf.TaxReport.Part1.Overpayment > 0) ? pdf.TaxReport.Part1.Overpayment : 0)
                .AddCheckbox("941EXCESSAPPLY_Y", pdf.TaxReport.Part1.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
                .AddCheckbox("941EXCESSREFUND_Y", pdf.TaxReport.Part1.ApplyToNextReturnOrReimburse == "Reimburse")
                .Add("EID_", pdf.TaxReport.CompanyInformation.EIN)
                .AddCheckbox("ADJLESS2500_Y", pdf.IsQuarterlyDepositor || pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 3)
                .AddCheckbox("SEMIWEEKLY_N", !pdf.IsQuarterlyDepositor && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2)
                .AddCheckbox("SEMIWEEKLY_Y", !pdf.IsQuarterlyDepositor && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 1)
                .AddSplitMoney("941M1", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.FirstMonthLiability : 0)
                .AddSplitMoney("941M2", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.SecondMonthLiability : 0)
                .AddSplitMoney("941M3", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.ThirdMonthLiability : 0)
                .AddSplitMoney("941QUARTERTOTAL", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.TotalLiability : 0)
                .AddCheckbox("FinalReturn_Y", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.IsFinalReturn)
                .Add("FinalDepositDate", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.FinalDepositDate.HasValue ? pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.FinalDepositDate.Value.ToString("MM-dd-yyyy") : string.Empty)
                .AddCheckbox("SeasonalEmployer_Y", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.IsSeasonal)
                .Add("SELFEMPLOYED_Y", pdf.Preparer != null && pdf.Preparer.PreparerType == PreparerType.Individual ? "Yes" : string.Empty)
                .Add("COMPANYC", string.IsNullOrEmpty(pdf.TaxReport.CompanyInformation.CommercialName) ? pdf.TaxReport.CompanyInformation.CompanyName : pdf.TaxReport.CompanyInformation.CommercialName)
                .Add("ADDRESSC", pdf.TaxReport.CompanyInformation.PostalAddress.Street)
                .Add("CSZC", string.Format("{0} {1} {2}", pdf.TaxReport.CompanyInformation.PostalAddress.City, pdf.TaxReport.CompanyInformation.PostalAddress.State, pdf.TaxReport.CompanyInformation.PostalAddress.Zip.ToZipCode()))
                .AddCheckbox("QUARTER_1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER_2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER_3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER_4", pdf.TaxReport.Quarter == 4)
                .Add("DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? $"{System.DateTime.Now.Month}        {System.DateTime.Now.Day}     {System.DateTime.Now.Year}" : string.Empty);

            // Preparer fields are added only when a preparer exists; without one they stay
            // unmapped, and SELFEMPLOYED_Y above has already been set to empty.
            if (pdf.Preparer != null)
            {
                // The PTIN gets a leading P unless it already contains a P anywhere, so 01234567
                // becomes P01234567 while P01234567 is kept as is; a null PINS or PTIN gives an
                // empty string. Individual preparers show their own name, and other types show the
                // company name. The number goes through ToEIN for the Company type and ToSSN
                // otherwise, and is empty when SSN is null. PREP_DATE, like DATE, is written only
                // when PrintDateOnForms is set. It uses today's unpadded month and day and the
                // year, separated by runs of spaces, such as 3, 7 and the year.
                maps.Add("PREPARER", pdf.Preparer.CompleteName)
                    .Add("PREPARERSS", pdf.Preparer.PINS?.PTIN != null ? (pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : string.Format("P{0}", pdf.Preparer.PINS.PTIN)) : string.Empty)
                    .Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == PreparerType.Individual ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                    .Add("PREP_DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? $"{System.DateTime.Now.Month}         {System.DateTime.Now.Day}        {System.DateTime.Now.Year}" : string.Empty)
                    .Add("EMPLOYERID", pdf.Preparer.SSN == null ? string.Empty : pdf.Preparer.PreparerType == PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
                    .Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
                    .Add("PREP_ADDRESS_2", pdf.Preparer.Address.Urbanization)
                    .Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
                    .Add("PREP_CITY", pdf.Preparer.Address.City)
                    .Add("PREP_STATE", pdf.Preparer.Address.State)
                    .Add("PREP_ZIP", pdf.Preparer.Address.Zip);
            }

            // Exactly one of DISCUSS_Y or DISCUSS_N is mapped; the other is never added rather
            // than set to false.
            if (pdf.TaxReport.CompanyInformation.PermitThirdParty)
            {
                // ThirdPartyInformation is read only on this branch, so it needs to be non-null
                // only when third-party discussion is permitted.
                maps.AddCheckbox("DISCUSS_Y", true)
                    .Add("DIS_NAME", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Name)
                    .Add("DIS_PHONE", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat())
                    .AddSplitString("DIS_PIN", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN);
            }
            else
            {
                maps.AddCheckbox("DISCUSS_N", true);
            }

            return maps;
        }
    }
}
