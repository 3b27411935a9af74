/*
 * Turns an IRS 941 tax report wrapper into a flat set of form field values. One static method
 * reads the report, company, contact, depositor settings, third-party designee and preparer, and
 * chains each value into a PdfEngine MapDefinitions under a field-name key. Money lines go through
 * AddSplitMoney, yes/no answers through AddCheckbox and text through Add. Most text fields whose
 * optional source object is absent get an empty string, and money fields that do not apply get 0.
 * The class keeps no state, so each call builds a new map from its single argument.
 */
using PdfEngine;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
   /// <summary>
   /// Header fields follow fixed rules. Quarter selects one of four checkboxes, written twice under
   /// QUARTER1–4 and QUARTER_1–4, and a quarter outside 1 to 4 leaves all eight unchecked. When
   /// HasWatermark is true, _SAMPLE carries repeated SAMPLE text instead of eFileMessage. ADDRESS
   /// joins Street and Urbanization with one space. COUNTRY is filled only for a foreign address.
   /// COMPANYC uses CommercialName, or CompanyName when CommercialName is null or empty.
   /// </summary>
   internal static class IRS941PdfMapping
    {
        /// <summary>
        /// Expects pdf, TaxReport, CompanyInformation and PostalAddress to be set, because several
        /// fields read them without null checks. Contact, QuarterIRSDepartment and Preparer may be
        /// null and then give empty text, unchecked boxes or zero. A PTIN gets a leading P unless
        /// it already contains a P anywhere, so 123 becomes P123 and P123 stays as is.
        /// PREPARERCOMPANY shows CompleteName when PreparerType is 0 and CompanyName otherwise.
        /// EMPLOYERID formats SSN with ToEIN for the Company type and with ToSSN for any other
        /// type. SELFEMPLOYED_Y is checked only for the SelfEmployed type.
        /// </summary>
        public static MapDefinitions GetMaps(IRS941Part1Pdf pdf)
        {
            // ADJLESS2500_Y is checked for a quarterly depositor or for TypeOfDepositorId 3.
            // Otherwise id 2 checks SEMIWEEKLY_N and id 1 checks SEMIWEEKLY_Y. The three monthly
            // liabilities and their total are filled only for id 2, whatever IsQuarterlyDepositor
            // says, and are 0 in every other case. Overpayment is clamped at zero, so -15.00 maps
            // as 0 and 42.10 as 42.10, while BalanceDue feeds two fields. The refund choice must
            // match ApplyToNextReturn or Reimburse exactly, and any other value leaves both boxes
            // unchecked. DIS_PIN1–5 each get one character only when PermitThirdParty is true and
            // the PIN is exactly five characters long.
            var mapDef = new MapDefinitions()
                .Add("EFILECONFIRMATION", pdf.TaxReport.ConfirmationNumber)
                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
                .AddCheckbox("QUARTER1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER4", pdf.TaxReport.Quarter == 4)
                .AddSplitString("EID", pdf.TaxReport.CompanyInformation.EIN, 1)
                .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
                .Add("SIGN_NAME", pdf.TaxReport.CompanyInformation.Contact != null && pdf.TaxReport.CompanyInformation.Contact.CompleteName != null ? pdf.TaxReport.CompanyInformation.Contact.CompleteName : string.Empty)
                .Add("SIGN_TITLE", pdf.TaxReport.CompanyInformation.Contact != null && pdf.TaxReport.CompanyInformation.Contact.Title != null ? pdf.TaxReport.CompanyInformation.Contact.Title : string.Empty)
                .Add("PHONE", pdf.TaxReport.CompanyInformation.Contact != null && pdf.TaxReport.CompanyInformation.Contact.MainPhone != null ? pdf.TaxReport.CompanyInformation.Contact.MainPhone.PhoneFormat() : string.Empty)
                .Add("COMMERCIALNAME", pdf.TaxReport.CompanyInformation.CommercialName)
                .Add("ADDRESS", string.Format("{0} {1}", pdf.TaxReport.CompanyInformation.PostalAddress.Street, pdf.TaxReport.CompanyInformation.PostalAddress.Urbanization))
                .Add("CITY", pdf.TaxReport.CompanyInformation.PostalAddress.City)
                .Add("COUNTRY", pdf.TaxReport.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReport.CompanyInformation.PostalAddress.Country : string.Empty)
                .Add("STATE", pdf.TaxReport.CompanyInformation.PostalAddress.State)
                .Add("ZIP", pdf.TaxReport.CompanyInformation.PostalAddress.Zip)
                .Add("941NOEMPS", pdf.TaxReport.Part1.NumberOfEmployeesInThePaidPeriod.ToString())
                .AddCheckbox("WAGESNOTTAXABLE_Y", pdf.TaxReport.Part1.NoWagesTipsOrOtherPayments)
                .AddSplitMoney("941SSWAGES", pdf.TaxReport.Part1.TaxableSocialSecurityWages, "DEC", 2)
                .AddSplitMoney("941SSWAGESTAX", pdf.TaxReport.Part1.TaxableSocialSecurityWagesTotal, "DEC", 2)
                .AddSplitMoney("941SSTIPS", pdf.TaxReport.Part1.TaxableSocialSecurityTips, "DEC", 2)
                .AddSplitMoney("941SSTIPSTAX", pdf.TaxReport.Part1.TaxableSocialSecurityTipsTotal, "DEC", 2)
                .AddSplitMoney("941MEDICARE", pdf.TaxReport.Part1.TaxableMedicareWagesTips, "DEC", 2)
                .AddSplitMoney("941MEDICARETAX", pdf.TaxReport.Part1.TaxableMedicareWagesTipsTotal, "DEC", 2)
                .AddSplitMoney("941ADDEDMEDWAGESTIPS", pdf.TaxReport.Part1.TaxableAdditionalMedicareWagesTips, "DEC", 2)
                .AddSplitMoney("941ADDEDMEDWAGESTIPSTAX", pdf.TaxReport.Part1.TaxableAdditionalMedicareWagesTipsTotal, "DEC", 2)
                .AddSplitMoney("941TOTALSSMEDICARE", pdf.TaxReport.Part1.TotalSocialSecurityAndMedicare, "DEC", 2)
                .AddSplitMoney("941UNREPORTEDTIPS", pdf.TaxReport.Part1.TaxDueOnUnreportedTips, "DEC", 2)
                .AddSplitMoney("941TOTALTAXADJ", pdf.TaxReport.Part1.TotalTaxesBeforeAdjustments, "DEC", 2)
                .AddSplitMoney("941ADJCENTS", pdf.TaxReport.Part1.AdjusmentForFractionsOfCents, "DEC", 2)
                .AddSplitMoney("941ADJSICK", pdf.TaxReport.Part1.AdjusmentForSickPay, "DEC", 2)
                .AddSplitMoney("941ADJTIPS", pdf.TaxReport.Part1.AdjusmentForTipsAndGroupTermLifeInsurance, "DEC", 2)
                .AddSplitMoney("941ADJUSTEDTOTAL", pdf.TaxReport.Part1.TotalTaxesAfterAdjustments, "DEC", 2)
                .AddSplitMoney("941DEPOSITS", pdf.TaxReport.Part1.TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter, "DEC", 2)
                .AddSplitMoney("941COBRA", pdf.TaxReport.Part1.COBRAPremiumAssistancePayments, "DEC", 2)
                .AddSplitMoney("941COBRANRO", pdf.TaxReport.Part1.NumberOfIndividualsProvidedCOBRAPremiumAssistance, "DEC", 2)
                .AddSplitMoney("941COBRADEPOSITS", pdf.TaxReport.Part1.SumLines11And12a, "DEC", 2)
                .AddSplitMoney("941BALANCEDUE", pdf.TaxReport.Part1.BalanceDue, "DEC", 2)
                .AddSplitMoney("941BALANCEDUEC", pdf.TaxReport.Part1.BalanceDue, "DEC", 2)
                .AddSplitMoney("941EXCESSPAID", pdf.TaxReport.Part1.Overpayment > 0 ? pdf.TaxReport.Part1.Overpayment : 0, "DEC", 2)
                .AddCheckbox("941EXCESSAPPLY_Y", pdf.TaxReport.Part1.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
                .AddCheckbox("941EXCESSREFUND_Y", pdf.TaxReport.Part1.ApplyToNextReturnOrReimburse == "Reimburse")
                .Add("EID_", pdf.TaxReport.CompanyInformation.EIN)
                .AddCheckbox("ADJLESS2500_Y", pdf.IsQuarterlyDepositor || pdf.TaxReport.CompanyInformation?.QuarterIRSDepartment?.TypeOfDepositorId == 3)
                .AddCheckbox("SEMIWEEKLY_N", !pdf.IsQuarterlyDepositor && pdf.TaxReport.CompanyInformation?.QuarterIRSDepartment?.TypeOfDepositorId == 2)
                .AddCheckbox("SEMIWEEKLY_Y", !pdf.IsQuarterlyDepositor && pdf.TaxReport.CompanyInformation?.QuarterIRSDepartment?.TypeOfDepositorId == 1)
                .AddSplitMoney("941M1", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment != null && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.FirstMonthLiability : 0, "DEC", 2)
                .AddSplitMoney("941M2", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment != null && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.SecondMonthLiability : 0, "DEC", 2)
                .AddSplitMoney("941M3", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment != null && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.ThirdMonthLiability : 0, "DEC", 2)
                .AddSplitMoney("941QUARTERTOTAL", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment != null && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.TotalLiability : 0, "DEC", 2)
                .AddCheckbox("FINAL941PR_Y", pdf.TaxReport.CompanyInformation?.QuarterIRSDepartment?.IsFinalReturn ?? false)
                .Add("FINALDEPOSITDATE", pdf.TaxReport.CompanyInformation != null && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment != null && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.FinalDepositDate.HasValue ? pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.FinalDepositDate.Value.ToString("MM-dd-yyyy") : string.Empty)
                .AddCheckbox("SEASONAL_Y", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment?.IsSeasonal ?? false)

                .AddCheckbox("DISCUSS_Y", pdf.TaxReport.CompanyInformation.PermitThirdParty)
                .Add("DIS_NAME", pdf.TaxReport.CompanyInformation.PermitThirdParty ? pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Name : string.Empty)
                .Add("DIS_PHONE", pdf.TaxReport.CompanyInformation.PermitThirdParty ? pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat() : string.Empty)
                .Add("DIS_PIN1", pdf.TaxReport.CompanyInformation.PermitThirdParty && pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN[0].ToString() : string.Empty)
                .Add("DIS_PIN2", pdf.TaxReport.CompanyInformation.PermitThirdParty && pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN[1].ToString() : string.Empty)
                .Add("DIS_PIN3", pdf.TaxReport.CompanyInformation.PermitThirdParty && pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN[2].ToString() : string.Empty)
                .Add("DIS_PIN4", pdf.TaxReport.CompanyInformation.PermitThirdParty && pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN[3].ToString() : string.Empty)
                .Add("DIS_PIN5", pdf.TaxReport.CompanyInformation.PermitThirdParty && pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN != null && pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN[4].ToString() : string.Empty)
                .AddCheckbox("DISCUSS_N", !pdf.TaxReport.CompanyInformation.PermitThirdParty)
                .AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer?.PreparerType == RalmeVia.Module.PRPay15.Data.Enums.PreparerType.SelfEmployed)
                .Add("PREPARER", pdf.Preparer != null ? pdf.Preparer.CompleteName : string.Empty)
                .Add("PREPARERSS", pdf.Preparer != null && pdf.Preparer.PINS != null && pdf.Preparer.PINS.PTIN != null ? (pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : $"P{pdf.Preparer.PINS.PTIN}") : string.Empty)
                .Add("PREPARERCOMPANY", pdf.Preparer != null ? (pdf.Preparer.PreparerType == 0 ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName) : string.Empty)
                .Add("DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? $"{DateTime.Now.Month}        {DateTime.Now.Day}     {DateTime.Now.Year}" : string.Empty)
                .Add("PREP_DATE", pdf.Preparer != null && pdf.TaxReport.CompanyInformation.PrintDateOnForms && pdf.Preparer.CompleteName.Length > 0 ? $"{DateTime.Now.Month}         {DateTime.Now.Day}        {DateTime.Now.Year}" : string.Empty)
                .Add("EMPLOYERID", pdf.Preparer == null || pdf.Preparer.SSN == null ? string.Empty : pdf.Preparer.PreparerType == RalmeVia.Module.PRPay15.Data.Enums.PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
                .Add("PREP_ADDRESS", pdf.Preparer != null ? pdf.Preparer.Address.Street : string.Empty)
                .Add("TELEPHONE", pdf.Preparer != null ? pdf.Preparer.Phone.PhoneFormat() : string.Empty)
                .Add("PREP_CITY", pdf.Preparer != null ? pdf.Preparer.Address.City : string.Empty)
                .Add("PREP_STATE", pdf.Preparer != null ? pdf.Preparer.Address.State : string.Empty)
                .Add("PREP_ZIP", pdf.Preparer != null ? pdf.Preparer.Address.Zip : string.Empty)
                .Add("COMPANYC", pdf.TaxReport.CompanyInformation != null ? (string.IsNullOrEmpty(pdf.TaxReport.CompanyInformation.CommercialName) ? pdf.TaxReport.CompanyInformation.CompanyName : pdf.TaxReport.CompanyInformation.CommercialName) : string.Empty)
                .Add("ADDRESSC", pdf.TaxReport.CompanyInformation != null ? pdf.TaxReport.CompanyInformation.PostalAddress.Street : string.Empty)
                .Add("CSZC", pdf.TaxReport.CompanyInformation != null ? $"{pdf.TaxReport.CompanyInformation.PostalAddress.City} {pdf.TaxReport.CompanyInformation.PostalAddress.State} {pdf.TaxReport.CompanyInformation.PostalAddress.Zip.ToZipCode()}" : string.Empty)
                .AddCheckbox("QUARTER_1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER_2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER_3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER_4", pdf.TaxReport.Quarter == 4);

            // The returned map reflects the clock at the moment of the call. DATE and PREP_DATE
            // are built from DateTime.Now as month, day and year separated by runs of spaces. They
            // are filled only when PrintDateOnForms is set, and PREP_DATE also needs a preparer
            // with a non-empty CompleteName. FINALDEPOSITDATE is formatted MM-dd-yyyy and left
            // empty when there is no department or no date. When PermitThirdParty is true,
            // ThirdPartyInformation must be non-null because its name and phone are read directly.
            return mapDef;
        }
    }
}
