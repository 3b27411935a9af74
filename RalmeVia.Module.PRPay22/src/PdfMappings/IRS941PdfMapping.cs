/*
 * Builds the set of named entries for a Form 941 PDF from an IRS941Part1Pdf, drawing values from
 * its tax report, company information, preparer and third-party designee. GetMaps fills one new
 * MapDefinitions in a fixed sequence. The chained calls work because each add method returns the
 * map it was called on. Three sections are conditional: Part3 amounts are added only when Part3
 * exists, preparer entries only when a preparer is set, and the designee block is chosen by
 * PermitThirdParty. Nothing is shared between calls.
 */
using System;
using System.Linq;
using PdfEngine;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class IRS941PdfMapping
    {
        /// <summary>
        /// Create the maps.
        /// </summary>
        /// <param name="pdf">The pdf.</param>
        /// <returns>MapDefinitions</returns>
        public static MapDefinitions GetMaps(IRS941Part1Pdf pdf)
        {
            // A fresh map is built on every call, so entries from one report never carry over into
            // another.
            MapDefinitions maps = new MapDefinitions();
           
            maps.Add("EFILECONFIRMATION", pdf.TaxReport.ConfirmationNumber);

            // When HasWatermark is set, the repeated SAMPLE text replaces the e-file message.
            // Otherwise eFileMessage is passed as it stands, whatever its value.
            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage);

            // At most one of these four checkboxes is true. A Quarter outside 1 to 4 leaves all
            // four unchecked, and the same rule applies to the QUARTER_1 to QUARTER_4 set further
            // down.
            maps.AddCheckbox("QUARTER1", pdf.TaxReport.Quarter == 1);
            maps.AddCheckbox("QUARTER2", pdf.TaxReport.Quarter == 2);
            maps.AddCheckbox("QUARTER3", pdf.TaxReport.Quarter == 3);
            maps.AddCheckbox("QUARTER4", pdf.TaxReport.Quarter == 4);

            // The EIN is mapped twice: here through AddSplitString, and later as plain text under
            // EID_.
            maps.AddSplitString("EID", pdf.TaxReport.CompanyInformation.EIN, 1);
            maps.Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName);

            // When Contact is null, the null-conditional yields null for the name and the title.
            // On the phone line it short-circuits the whole chain, so PhoneFormat is never called.
            maps.Add("SIGN_NAME", pdf.TaxReport.CompanyInformation.Contact?.CompleteName);
            maps.Add("SIGN_TITLE", pdf.TaxReport.CompanyInformation.Contact?.Title);
            maps.Add("PHONE", pdf.TaxReport.CompanyInformation.Contact?.MainPhone.PhoneFormat());
            // COMMERCIALNAME is passed as it stands. COMPANYC further down instead falls back to
            // CompanyName when CommercialName is null or empty.
            maps.Add("COMMERCIALNAME", pdf.TaxReport.CompanyInformation.CommercialName);

            // Street and Urbanization are joined with one space. A null Urbanization interpolates
            // as empty text after that space.
            maps.Add("ADDRESS", $"{pdf.TaxReport.CompanyInformation.PostalAddress.Street} {pdf.TaxReport.CompanyInformation.PostalAddress.Urbanization}");
            maps.Add("CITY", pdf.TaxReport.CompanyInformation.PostalAddress.City);
            // Country is filled only for foreign addresses. Domestic addresses get an empty
            // string, not null.
            maps.Add("COUNTRY",
                pdf.TaxReport.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReport.CompanyInformation.PostalAddress.Country : string.Empty);
            maps.Add("STATE", pdf.TaxReport.CompanyInformation.PostalAddress.State);
            maps.Add("ZIP", pdf.TaxReport.CompanyInformation.PostalAddress.Zip);
            
            // The employee count becomes text through ToString, so it is formatted with the
            // current culture.
            maps.Add("941NOEMPS", pdf.TaxReport.Part1.NumberOfEmployeesInThePaidPeriod.ToString());
            maps.AddCheckbox("941WAGESNOTTAXABLE_Y", pdf.TaxReport.Part1.NoWagesTipsOrOtherPayments);

            maps.AddCheckbox("FinalReturn_Y", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.IsFinalReturn);
            // When FinalDepositDate is null, the null-conditional passes null. Otherwise the date
            // gets a two-digit month and day and a four-digit year, and "/" is the current
            // culture's date separator.
            maps.Add("FinalDepositDate", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.FinalDepositDate?.ToString("MM/dd/yyyy"));
            maps.AddCheckbox("SeasonalEmployer_Y", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.IsSeasonal);

            // When Part3 is null, none of its money entries or the Line18B_Y checkbox are added at
            // all, rather than being added as zero.
            if (pdf.TaxReport.Part3 != null)
            {
                maps.AddSplitMoney("QualifiedHealthPlanSickLeave", pdf.TaxReport.Part3.QualifiedHealthPlanSickLeave)
                .AddSplitMoney("QualifiedHealthPlanFamilyLeave", pdf.TaxReport.Part3.QualifiedHealthPlanFamilyLeave)
                .AddSplitMoney("Line23", pdf.TaxReport.Part3.CreditForm5884C)
                .AddSplitMoney("Line24", pdf.TaxReport.Part3.QualifiedWagesPaidMarch13)
                .AddSplitMoney("Line25", pdf.TaxReport.Part3.WagesReportedLine24)
                .AddSplitMoney("Line26", pdf.TaxReport.Part3.Line26)
                .AddSplitMoney("Line27", pdf.TaxReport.Part3.Line27)
                .AddSplitMoney("Line28", pdf.TaxReport.Part3.Line28)
                .AddCheckbox("Line18B_Y", pdf.TaxReport.Part3.Line18B);
            }


            // Every Part1 amount goes through AddSplitMoney except Line11F, which is added as
            // ToString text. BalanceDue fills two entries. Overpayment is floored at zero, so -50
            // maps to 0 and 120 stays 120. The apply and refund checkboxes use exact,
            // case-sensitive string matches, so any other value leaves both unchecked. Quarterly
            // depositors, or a TypeOfDepositorId of 3, check ADJLESS2500_Y. Quarterly depositors
            // never check either SEMIWEEKLY box. The three monthly liabilities and their total are
            // zero unless TypeOfDepositorId is Monthly. DATE stays blank unless PrintDateOnForms
            // is set.
            maps.AddSplitMoney("QualifiedSickLeaveWages", pdf.TaxReport.Part1.QualifiedSickLeaveWages)
                .AddSplitMoney("QualifiedSickLeaveWagesTotal", pdf.TaxReport.Part1.QualifiedSickLeaveWagesTotal)

                .AddSplitMoney("Line11B", pdf.TaxReport.Part1.Line11B)
                .AddSplitMoney("Line11D", pdf.TaxReport.Part1.Line11D)
                .AddSplitMoney("Line11E", pdf.TaxReport.Part1.Line11E)
                .Add("Line11F", pdf.TaxReport.Part1.Line11F.ToString())
                .AddSplitMoney("Line11G", pdf.TaxReport.Part1.Line11G)

                .AddSplitMoney("QualifiedFamilyLeaveWages", pdf.TaxReport.Part1.QualifiedFamilyLeaveWages)
                .AddSplitMoney("QualifiedFamilyLeaveWagesTotal", pdf.TaxReport.Part1.QualifiedFamilyLeaveWagesTotal)
                .AddSplitMoney("Line13C", pdf.TaxReport.Part1.Line13C)
                .AddSplitMoney("Line13E", pdf.TaxReport.Part1.Line13E)
                .AddSplitMoney("Line13F", pdf.TaxReport.Part1.Line13F)
                .AddSplitMoney("Line13G", pdf.TaxReport.Part1.Line13G)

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

                .AddSplitMoney("Line10", pdf.TaxReport.Part1.Line10)
                .AddSplitMoney("Line11A", pdf.TaxReport.Part1.Line11A)
                .AddSplitMoney("Line12", pdf.TaxReport.Part1.Line12)
                .AddSplitMoney("Line13A", pdf.TaxReport.Part1.Line13A)

                .AddSplitMoney("941COBRA", pdf.TaxReport.Part1.COBRAPremiumAssistancePayments)
                .AddSplitMoney("941COBRANRO", pdf.TaxReport.Part1.NumberOfIndividualsProvidedCOBRAPremiumAssistance)
                .AddSplitMoney("941COBRADEPOSITS", pdf.TaxReport.Part1.SumLines11And12a)

                .AddSplitMoney("941BALANCEDUE", pdf.TaxReport.Part1.BalanceDue)
                .AddSplitMoney("941BALANCEDUEC", pdf.TaxReport.Part1.BalanceDue)

                .AddSplitMoney("941EXCESSPAID", pdf.TaxReport.Part1.Overpayment > 0 ? pdf.TaxReport.Part1.Overpayment : 0)
                .AddCheckbox("941EXCESSAPPLY_Y", pdf.TaxReport.Part1.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
                .AddCheckbox("941EXCESSREFUND_Y", pdf.TaxReport.Part1.ApplyToNextReturnOrReimburse == "Reimburse")

                .Add("EID_", pdf.TaxReport.CompanyInformation.EIN)


                .AddCheckbox("ADJLESS2500_Y", pdf.IsQuarterlyDepositor || pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 3)
                .AddCheckbox("SEMIWEEKLY_N", pdf.IsQuarterlyDepositor ? false : pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == (int) TypeOfDepositor.Monthly)
                .AddCheckbox("SEMIWEEKLY_Y", pdf.IsQuarterlyDepositor ? false : pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == (int) TypeOfDepositor.SemiWeekly)
                .AddSplitMoney("941M1", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == (int) TypeOfDepositor.Monthly ? pdf.TaxReport.Part1.FirstMonthLiability : 0)
                .AddSplitMoney("941M2", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == (int) TypeOfDepositor.Monthly ? pdf.TaxReport.Part1.SecondMonthLiability : 0)
                .AddSplitMoney("941M3", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == (int) TypeOfDepositor.Monthly ? pdf.TaxReport.Part1.ThirdMonthLiability : 0)
                .AddSplitMoney("941QUARTERTOTAL", pdf.TaxReport.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == (int) TypeOfDepositor.Monthly ? pdf.TaxReport.Part1.TotalLiability : 0)

                .Add("SELFEMPLOYED_Y", pdf.Preparer != null && pdf.Preparer.PreparerType == RalmeVia.Module.PRPay22.Data.Enums.PreparerType.SelfEmployed ? "Yes" : string.Empty)
                .Add("COMPANYC", string.IsNullOrEmpty(pdf.TaxReport.CompanyInformation.CommercialName) ? pdf.TaxReport.CompanyInformation.CompanyName : pdf.TaxReport.CompanyInformation.CommercialName)
                .Add("ADDRESSC", pdf.TaxReport.CompanyInformation.PostalAddress.Street)
                .Add("CSZC", string.Format("{0} {1} {2}", pdf.TaxReport.CompanyInformation.PostalAddress.City, pdf.TaxReport.CompanyInformation.PostalAddress.State, pdf.TaxReport.CompanyInformation.PostalAddress.Zip.ToZipCode()))
                .AddCheckbox("QUARTER_1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER_2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER_3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER_4", pdf.TaxReport.Quarter == 4)
                .Add("DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? $"{DateTime.Now.Month}        {DateTime.Now.Day}     {DateTime.Now.Year}" : string.Empty);

            // Without a preparer, none of these entries are added. SELFEMPLOYED_Y above already
            // guards against a null preparer on its own.
            if (pdf.Preparer != null)
            {
                // A null PINS or PTIN gives empty text. A PTIN that contains "P" anywhere is kept,
                // and any other value is prefixed, so "1234" becomes "P1234". Company preparers
                // have SSN formatted by ToEIN, and all others by ToSSN. Self-employed preparers
                // show their own name as the company. PREP_DATE reads DateTime.Now with unpadded
                // month, day and year separated by space runs that differ from DATE's.
                maps.Add("PREPARER", pdf.Preparer.CompleteName)
                .Add("PREPARERSS", pdf.Preparer.PINS?.PTIN == null ? string.Empty : pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : $"P{pdf.Preparer.PINS.PTIN}")
                .Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == RalmeVia.Module.PRPay22.Data.Enums.PreparerType.SelfEmployed ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                .Add("PREP_DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? $"{DateTime.Now.Month}         {DateTime.Now.Day}        {DateTime.Now.Year}" : string.Empty)
                .Add("EMPLOYERID", pdf.Preparer.SSN == null ? string.Empty : pdf.Preparer.PreparerType == RalmeVia.Module.PRPay22.Data.Enums.PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
                .Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
                .Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
                .Add("PREP_CITY", pdf.Preparer.Address.City)
                .Add("PREP_STATE", pdf.Preparer.Address.State)
                .Add("PREP_ZIP", pdf.Preparer.Address.Zip); 
            }
            
            // Exactly one of DISCUSS_Y and DISCUSS_N is checked. The designee's name, phone and
            // PIN are added only on the yes branch, which reads ThirdPartyInformation directly.
            if (pdf.TaxReport.CompanyInformation.PermitThirdParty)
            {
                maps.AddCheckbox("DISCUSS_Y", true)
                .Add("DIS_NAME", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Name)
                .Add("DIS_PHONE", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat())
                .AddSplitString("DIS_PIN", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN, 1);
            }
            else
            {
                maps.AddCheckbox("DISCUSS_N", true);
            }


            // Returns the populated map for the caller to apply to the form.
            return maps;
        }
    }
}
