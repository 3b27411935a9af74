/*
 * Builds the field map for a quarterly 941 return PDF from one tax report. The map covers header
 * identity, the quarter checkboxes, the Part 1 amounts, the depositor schedule and signer contact.
 * Preparer, third-party designee and bank details are added conditionally. Every money field goes
 * through AddSplitMoney with the "DEC" format. A second set of keys (QUARTER_n, COMPANYC,
 * ADDRESSC, CSZC) repeats the quarter, name and address for another area of the form. All values
 * are read from the passed report and nothing is kept between calls.
 */
using System;
using System.Linq;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Report;
using RalmeVia.Module.PRPay26.Data.Enums;
using PdfEngine;
using RalmeVia.Module.PRPay26.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay26.PdfMappings
{
    internal static class IRS941PdfMapping
    {
        /// <summary>
        /// TaxReport, CompanyInformation, PostalAddress, Part1 and QuarterIRSDepartment are
        /// dereferenced with no null checks, so all must be present. Contact and Preparer may be
        /// null. The COBRA individual count is cast to decimal so it can reuse the split-money
        /// path.
        /// </summary>
        public static MapDefinitions GetMaps(IRS941Part1Pdf pdf)
        {
            // No DefaultMoneyFormat is set, so each money field names its format explicitly.
            MapDefinitions md = new MapDefinitions();

            // A null Contact makes the whole ?. chain yield null, including the phone format call.
            // COUNTRY is filled only for foreign addresses. Overpayment is clamped, so -12.50
            // prints 0. The refund checkboxes need exact matches on "ApplyToNextReturn" or
            // "Reimburse". For the depositor checkboxes, a quarterly depositor or
            // TypeOfDepositorId 3 checks ADJLESS2500_Y. Otherwise 2 checks SEMIWEEKLY_N and 1
            // checks SEMIWEEKLY_Y. Monthly liabilities M1–M3 and their total print only for id 2
            // and are zero otherwise. COMPANYC falls back to CompanyName when CommercialName is
            // null or empty. DATE uses the current local date, padded with spaces to fit the
            // form's boxes.
            md.Add("EFILECONFIRMATION", pdf.TaxReport.ConfirmationNumber)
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
                .Add("ADDRESS", $"{pdf.TaxReport.CompanyInformation.PostalAddress.Street} {pdf.TaxReport.CompanyInformation.PostalAddress.Urbanization}")
                .Add("CITY", pdf.TaxReport.CompanyInformation.PostalAddress.City)
                .Add("COUNTRY", pdf.TaxReport.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReport.CompanyInformation.PostalAddress.Country : string.Empty)
                .Add("STATE", pdf.TaxReport.CompanyInformation.PostalAddress.State)
                .Add("ZIP", pdf.TaxReport.CompanyInformation.PostalAddress.Zip)
                .Add("941NOEMPS", pdf.TaxReport.Part1.NumberOfEmployeesInThePaidPeriod.ToString())
                .AddCheckbox("941WAGESNOTTAXABLE_Y", pdf.TaxReport.Part1.NoWagesTipsOrOtherPayments)
                .AddSplitMoney("941SSWAGES", pdf.TaxReport.Part1.TaxableSocialSecurityWages, moneyFormat: "DEC")
                .AddSplitMoney("941SSWAGESTAX", pdf.TaxReport.Part1.TaxableSocialSecurityWagesTotal, moneyFormat: "DEC")
                .AddSplitMoney("941SSTIPS", pdf.TaxReport.Part1.TaxableSocialSecurityTips, moneyFormat: "DEC")
                .AddSplitMoney("941SSTIPSTAX", pdf.TaxReport.Part1.TaxableSocialSecurityTipsTotal, moneyFormat: "DEC")
                .AddSplitMoney("941MEDICARE", pdf.TaxReport.Part1.TaxableMedicareWagesTips, moneyFormat: "DEC")
                .AddSplitMoney("941MEDICARETAX", pdf.TaxReport.Part1.TaxableMedicareWagesTipsTotal, moneyFormat: "DEC")
                .AddSplitMoney("941ADDEDMEDWAGESTIPS", pdf.TaxReport.Part1.TaxableAdditionalMedicareWagesTips, moneyFormat: "DEC")
                .AddSplitMoney("941ADDEDMEDWAGESTIPSTAX", pdf.TaxReport.Part1.TaxableAdditionalMedicareWagesTipsTotal, moneyFormat: "DEC")
                .AddSplitMoney("941TOTALSSMEDICARE", pdf.TaxReport.Part1.Line5e, moneyFormat: "DEC")
                .AddSplitMoney("941UNREPORTEDTIPS", pdf.TaxReport.Part1.TaxDueOnUnreportedTips, moneyFormat: "DEC")
                .AddSplitMoney("941TOTALTAXADJ", pdf.TaxReport.Part1.Line6, moneyFormat: "DEC")
                .AddSplitMoney("941ADJCENTS", pdf.TaxReport.Part1.Line7, moneyFormat: "DEC")
                .AddSplitMoney("941ADJSICK", pdf.TaxReport.Part1.Line8, moneyFormat: "DEC")
                .AddSplitMoney("941ADJTIPS", pdf.TaxReport.Part1.Line9, moneyFormat: "DEC")
                .AddSplitMoney("Line10", pdf.TaxReport.Part1.Line10, moneyFormat: "DEC")
                .AddSplitMoney("Line11", pdf.TaxReport.Part1.Line11, moneyFormat: "DEC")
                .AddSplitMoney("Line12", pdf.TaxReport.Part1.Line12, moneyFormat: "DEC")
                .AddSplitMoney("Line13", pdf.TaxReport.Part1.Line13, moneyFormat: "DEC")
                .AddSplitMoney("Line2", pdf.TaxReport.Part1.Line2, moneyFormat: "DEC")
                .AddSplitMoney("Line3", pdf.TaxReport.Part1.Line3, moneyFormat: "DEC")
                .AddSplitMoney("941COBRA", pdf.TaxReport.Part1.COBRAPremiumAssistancePayments, moneyFormat: "DEC")
                .AddSplitMoney("941COBRANRO", (decimal)pdf.TaxReport.Part1.NumberOfIndividualsProvidedCOBRAPremiumAssistance, moneyFormat: "DEC")
                .AddSplitMoney("941COBRADEPOSITS", pdf.TaxReport.Part1.SumLines11And12a, moneyFormat: "DEC")
                .AddSplitMoney("941BALANCEDUE", pdf.TaxReport.Part1.BalanceDue, moneyFormat: "DEC")
                .AddSplitMoney("941BALANCEDUEC", pdf.TaxReport.Part1.BalanceDue, moneyFormat: "DEC")
                .AddSplitMoney("941EXCESSPAID", pdf.TaxReport.Part1.Overpayment > decimal.Zero ? pdf.TaxReport.Part1.Overpayment : decimal.Zero, moneyFormat: "DEC")
                .AddCheckbox("941EXCESSAPPLY_Y", pdf.TaxReport.Part1.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
                .AddCheckbox("941EXCESSREFUND_Y", pdf.TaxReport.Part1.ApplyToNextReturnOrReimburse == "Reimburse")
                .Add("EID_", pdf.TaxReport.CompanyInformation.EIN)
                .AddCheckbox("ADJLESS2500_Y", pdf.IsQuarterlyDepositor || pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 3)
                .AddCheckbox("SEMIWEEKLY_N", !pdf.IsQuarterlyDepositor && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2)
                .AddCheckbox("SEMIWEEKLY_Y", !pdf.IsQuarterlyDepositor && pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 1)
                //MONTHLY SEMI-WEEKLY
                .AddSplitMoney("941M1", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.FirstMonthLiability : decimal.Zero, moneyFormat: "DEC")
                .AddSplitMoney("941M2", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.SecondMonthLiability : decimal.Zero, moneyFormat: "DEC")
                .AddSplitMoney("941M3", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.ThirdMonthLiability : decimal.Zero, moneyFormat: "DEC")
                .AddSplitMoney("941QUARTERTOTAL", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 ? pdf.TaxReport.Part1.TotalLiability : decimal.Zero, moneyFormat: "DEC")
                .AddCheckbox("FinalReturn_Y", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.IsFinalReturn)
                .Add("FinalDepositDate",
                     pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.FinalDepositDate.HasValue
                     ? pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.FinalDepositDate.Value.ToString("MM-dd-yyyy")
                     : string.Empty)
                .AddCheckbox("SeasonalEmployer_Y", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.IsSeasonal)
                .Add("SELFEMPLOYED_Y", pdf.Preparer != null && pdf.Preparer.PreparerType == Data.Enums.PreparerType.Self ? "Yes" : string.Empty)
                .Add("COMPANYC", string.IsNullOrEmpty(pdf.TaxReport.CompanyInformation.CommercialName) ? pdf.TaxReport.CompanyInformation.CompanyName : pdf.TaxReport.CompanyInformation.CommercialName)
                .Add("ADDRESSC", pdf.TaxReport.CompanyInformation.PostalAddress.Street)
                .Add("CSZC", $"{pdf.TaxReport.CompanyInformation.PostalAddress.City} {pdf.TaxReport.CompanyInformation.PostalAddress.State} {pdf.TaxReport.CompanyInformation.PostalAddress.Zip.ToZipCode()}")
                .AddCheckbox("QUARTER_1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER_2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER_3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER_4", pdf.TaxReport.Quarter == 4)
                .Add("DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? $"{DateTime.Now.Month}        {DateTime.Now.Day}     {DateTime.Now.Year}" : string.Empty);

            // Preparer fields are skipped entirely without a preparer; SELFEMPLOYED_Y above does
            // its own null check for the same reason.
            if (pdf.Preparer != null)
            {
                // The PTIN gets a "P" prefix unless it already contains one, so 12345678 becomes
                // P12345678 and a null PINS or PTIN gives an empty field. Self-type preparers show
                // their own name as company. The SSN value is formatted as an EIN for company
                // preparers and as an SSN otherwise. Address and Phone are dereferenced unchecked,
                // so they must be non-null.
                md.Add("PREPARER", pdf.Preparer.CompleteName)
                  .Add("PREPARERSS", pdf.Preparer.PINS?.PTIN != null
                       ? (pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : $"P{pdf.Preparer.PINS.PTIN}")
                       : string.Empty)
                  .Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == Data.Enums.PreparerType.Self ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                  .Add("PREP_DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? $"{DateTime.Now.Month}         {DateTime.Now.Day}        {DateTime.Now.Year}" : string.Empty)
                  .Add("EMPLOYERID", pdf.Preparer.SSN == null
                       ? string.Empty
                       : pdf.Preparer.PreparerType == Data.Enums.PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
                  .Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
                  .Add("PREP_ADDRESS_2", pdf.Preparer.Address.Urbanization)
                  .Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
                  .Add("PREP_CITY", pdf.Preparer.Address.City)
                  .Add("PREP_STATE", pdf.Preparer.Address.State)
                  .Add("PREP_ZIP", pdf.Preparer.Address.Zip);
            }

            // Exactly one of DISCUSS_Y and DISCUSS_N gets checked. When permission is set,
            // ThirdPartyInformation must be non-null.
            if (pdf.TaxReport.CompanyInformation.PermitThirdParty)
            {
                // The PIN goes through AddSplitString with the same argument pattern as the EIN.
                md.AddCheckbox("DISCUSS_Y", true)
                  .Add("DIS_NAME", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Name)
                  .Add("DIS_PHONE", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat())
                  .AddSplitString("DIS_PIN", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN, 1);
            }
            else
            {
                // The designee name, phone and PIN fields stay unset in this branch.
                md.AddCheckbox("DISCUSS_N", true);
            }

            // The three agent flags are independent, so any combination, including none, can be
            // checked.
            md.AddCheckbox("SECTION3504AGENT_Y", pdf.TaxReport.CompanyInformation.IsSection3504Agent)
              .AddCheckbox("CPEO_Y", pdf.TaxReport.CompanyInformation.IsCPEO)
              .AddCheckbox("OTHERTHIRDPARTY_Y", pdf.TaxReport.CompanyInformation.IsOtherThirdParty);

            // Bank fields are omitted when no processing information exists.
            if (pdf.TaxReport.CompanyInformation.ProcessingInformation != null)
            {
                // Any AccountType other than Checking or Savings leaves both checkboxes unchecked.
                md.Add("ROUTING_NUMBER", pdf.TaxReport.CompanyInformation.ProcessingInformation.BankRoutingNumber)
                  .Add("ACCOUNT_NUMBER", pdf.TaxReport.CompanyInformation.ProcessingInformation.BankAccountNumber)
                  .AddCheckbox("CHECKING", pdf.TaxReport.CompanyInformation.ProcessingInformation.AccountType == AccountType.Checking)
                  .AddCheckbox("SAVINGS", pdf.TaxReport.CompanyInformation.ProcessingInformation.AccountType == AccountType.Savings);
            }

            // The map is returned for the PDF engine to apply to the form fields.
            return md;
        }
    }
}
