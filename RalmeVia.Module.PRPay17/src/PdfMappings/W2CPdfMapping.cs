/*
 * Turns a W2CPdf into named PDF field values for a correction form. The sample watermark is added
 * first when the form has not been e-filed or a watermark is forced. Identity fields prefer a
 * non-blank corrected value over the original, and the original is printed separately only when it
 * was replaced. Money rows come in triples of original, corrected and difference, and all of them
 * are added after the default money format is set.
 */
using System;
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    internal static class W2CPdfMapping
    {
        public static MapDefinitions GetMaps(W2CPdf pdf)
        {
            var m = new MapDefinitions();

            // Whitespace-only confirmation numbers count as missing, so they still get the
            // watermark.
            if (string.IsNullOrWhiteSpace(pdf.EFileConfirmationNumber) || pdf.ForceWatermark)
            {
                m.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            }

            // Set before any AddMoney call below. Under .NET custom numeric formatting, the part
            // after the semicolon is used for negatives: -1234.5 renders as (1,234.50), 1234567.8
            // as 1,234,567.80 and 0 as 0.00.
            m.DefaultMoneyFormat = "###,###,##0.00;(###,###,##0.00)";

            // The null-conditional date parts give null for all three fields when no cease date is
            // set; otherwise there is no zero padding, so March 5 gives "5" and "3". In
            // EMPLOYEENAME, first and last names are chosen independently: a corrected last name
            // with no corrected first name prints the original first name with the corrected last
            // name.
            m.Add("_NORRARA", "Vendor Software, Inc (www.vendor.example)")
            .Add("LASTDATE_D", pdf.OperationsCeaseDate?.Day.ToString())
            .Add("LASTDATE_M", pdf.OperationsCeaseDate?.Month.ToString())
            .Add("LASTDATE_Y", pdf.OperationsCeaseDate?.Year.ToString())
            .Add("EMPLOYEESSN", (string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeSocialSecurity) ? pdf.Data.OriginalEmployeeSocialSecurity : pdf.Data.CorrectEmployeeSocialSecurity).ToSSN())
            .Add("EMPLOYEREIN", pdf.EmployerEIN.ToEIN())
            .Add("EMPLOYEENAME", (string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeFirstName) ? pdf.Data.OriginalEmployeeFirstName : pdf.Data.CorrectEmployeeFirstName) + " " + (string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeLastName) ? pdf.Data.OriginalEmployeeLastName : pdf.Data.CorrectEmployeeLastName))
            .Add("EMPLOYEEADDRESS1", pdf.Data.EmployeeAddress.Street)
            .Add("EMPLOYEEADDRESS2", pdf.Data.EmployeeAddress.Urbanization)
            .Add("EMPLOYEECSZ", $"{pdf.Data.EmployeeAddress.City}, {pdf.Data.EmployeeAddress.State} {pdf.Data.EmployeeAddress.Zip.ToZipCode()}")
            .Add("COMPANYNAME", pdf.EmployerName)
            .Add("EMPLOYERADDRESS1", pdf.EmployerAddress1)
            .Add("EMPLOYERADDRESS2", pdf.EmployerAddress2)
            .Add("EMPLOYERCSZ", pdf.EmployerCityStateZip)
            .Add("EMPLOYERPHONE", pdf.EmployerPhone)
            .Add("REASON", pdf.ReasonForChange)
            .Add("SIGNATURE", pdf.AuthorizedContactName)
            .Add("TITLE", pdf.AuthorizedContactTitle)
            .Add("SIGN_DATE", pdf.PrintSignatureDate ? DateTime.Now.ToString("dd-MM-yyyy") : string.Empty)
            .Add("EFILECONFIRMATION", pdf.EFileConfirmationNumber)
            .Add("SERIALNUMBER", pdf.SerialNumber.ToString().PadLeft(9, '0'))
            .Add("ORIGINALSERIALNUMBER", pdf.OriginalSerialNumber.ToString().PadLeft(9, '0'))
            .Add("BIRTHDATE_D", pdf.Data.CorrectEmployeeBirthDate?.Day.ToString())
            .Add("BIRTHDATE_M", pdf.Data.CorrectEmployeeBirthDate?.Month.ToString())
            .Add("BIRTHDATE_Y", pdf.Data.CorrectEmployeeBirthDate?.Year.ToString())
            .Add("EMPLOYEE_EMAIL", pdf.Data.EmployeeEmail);

            // BAD_SS is added only when a corrected SSN exists, so the original appears beside the
            // corrected one shown in EMPLOYEESSN. Otherwise EMPLOYEESSN already holds the
            // original.
            if (!string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeSocialSecurity))
            {
                m.Add("BAD_SS", pdf.Data.OriginalEmployeeSocialSecurity.ToSSN());
            }
            // A correction to either name part prints the full original name, both original parts,
            // as BAD_NAME.
            if (!string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeLastName) || !string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeFirstName))
            {
                m.Add("BAD_NAME", pdf.Data.OriginalEmployeeFirstName + " " + pdf.Data.OriginalEmployeeLastName);
            }
            // Both the original and the corrected code are added only when a corrected code is
            // present. An original code with no correction is not printed.
            if (!string.IsNullOrWhiteSpace(pdf.Data.CorrectExemptSalaryCode))
            {
                m.Add("EXEMPTSALARYCODE_O", pdf.Data.OriginalExemptSalaryCode)
                 .Add("EXEMPTSALARYCODE_C", pdf.Data.CorrectExemptSalaryCode);
            }
            if (!string.IsNullOrWhiteSpace(pdf.Data.CorrectExemptSalaryCodeA))
            {
                m.Add("EXEMPTSALARYCODE_O_2", pdf.Data.OriginalExemptSalaryCodeA)
                 .Add("EXEMPTSALARYCODE_C_2", pdf.Data.CorrectExemptSalaryCodeA);
            }

            // Original amounts are passed as they are, while missing corrected and difference
            // amounts become 0, so those columns print as 0.00 rather than being left out.
            m.AddMoney("HEALTH_O", pdf.Data.HealthPlan.OriginalAmount)
            .AddMoney("HEALTH_C", pdf.Data.HealthPlan.CorrectAmount ?? 0)
            .AddMoney("HEALTH_D", pdf.Data.HealthPlan.Difference ?? 0)
            .AddMoney("CHARITY_O", pdf.Data.CharityContribution.OriginalAmount)
            .AddMoney("CHARITY_C", pdf.Data.CharityContribution.CorrectAmount ?? 0)
            .AddMoney("CHARITY_D", pdf.Data.CharityContribution.Difference ?? 0)
            .AddMoney("WAGES_O", pdf.Data.Wages.OriginalAmount)
            .AddMoney("WAGES_C", pdf.Data.Wages.CorrectAmount ?? 0)
            .AddMoney("WAGES_D", pdf.Data.Wages.Difference ?? 0)
            .AddMoney("COMMISSIONS_O", pdf.Data.Commissions.OriginalAmount)
            .AddMoney("COMMISSIONS_C", pdf.Data.Commissions.CorrectAmount ?? 0)
            .AddMoney("COMMISSIONS_D", pdf.Data.Commissions.Difference ?? 0)
            .AddMoney("ALLOWANCES_O", pdf.Data.Allowances.OriginalAmount)
            .AddMoney("ALLOWANCES_C", pdf.Data.Allowances.CorrectAmount ?? 0)
            .AddMoney("ALLOWANCES_D", pdf.Data.Allowances.Difference ?? 0)
            .AddMoney("TIPS_O", pdf.Data.Tips.OriginalAmount)
            .AddMoney("TIPS_C", pdf.Data.Tips.CorrectAmount ?? 0)
            .AddMoney("TIPS_D", pdf.Data.Tips.Difference ?? 0)
            .AddMoney("TOTAL_O", pdf.Data.Total.OriginalAmount)
            .AddMoney("TOTAL_C", pdf.Data.Total.CorrectAmount ?? 0)
            .AddMoney("TOTAL_D", pdf.Data.Total.Difference ?? 0)
            .AddMoney("REIMBURSEMENT_O", pdf.Data.Reimbursement.OriginalAmount)
            .AddMoney("REIMBURSEMENT_C", pdf.Data.Reimbursement.CorrectAmount ?? 0)
            .AddMoney("REIMBURSEMENT_D", pdf.Data.Reimbursement.Difference ?? 0)
            .AddMoney("WITHHOLDING_O", pdf.Data.Withholding.OriginalAmount)
            .AddMoney("WITHHOLDING_C", pdf.Data.Withholding.CorrectAmount ?? 0)
            .AddMoney("WITHHOLDING_D", pdf.Data.Withholding.Difference ?? 0)
            .AddMoney("RETIREMENT_O", pdf.Data.OtherRetirement.OriginalAmount)
            .AddMoney("RETIREMENT_C", pdf.Data.OtherRetirement.CorrectAmount ?? 0)
            .AddMoney("RETIREMENT_D", pdf.Data.OtherRetirement.Difference ?? 0)
            .AddMoney("CODA_O", pdf.Data.CODA401K.OriginalAmount)
            .AddMoney("CODA_C", pdf.Data.CODA401K.CorrectAmount ?? 0)
            .AddMoney("CODA_D", pdf.Data.CODA401K.Difference ?? 0)
            .AddMoney("EXEMPTSALARY_O", pdf.Data.Law324.OriginalAmount)
            .AddMoney("EXEMPTSALARY_C", pdf.Data.Law324.CorrectAmount ?? 0)
            .AddMoney("EXEMPTSALARY_D", pdf.Data.Law324.Difference ?? 0)
            .AddMoney("EXEMPTSALARY_O_2", pdf.Data.Law324A?.OriginalAmount)
            .AddMoney("EXEMPTSALARY_C_2", pdf.Data.Law324A?.CorrectAmount.GetValueOrDefault())
            .AddMoney("EXEMPTSALARY_D_2", pdf.Data.Law324A?.Difference.GetValueOrDefault())
            .AddMoney("SAVINGS_O", pdf.Data.SavingProgram.OriginalAmount)
            .AddMoney("SAVINGS_C", pdf.Data.SavingProgram.CorrectAmount ?? 0)
            .AddMoney("SAVINGS_D", pdf.Data.SavingProgram.Difference ?? 0)
            .AddMoney("SSWAGES_O", pdf.Data.SocialSecurityWages.OriginalAmount)
            .AddMoney("SSWAGES_C", pdf.Data.SocialSecurityWages.CorrectAmount ?? 0)
            .AddMoney("SSWAGES_D", pdf.Data.SocialSecurityWages.Difference ?? 0)
            .AddMoney("SSTAX_O", pdf.Data.SocialSecurity.OriginalAmount)
            .AddMoney("SSTAX_C", pdf.Data.SocialSecurity.CorrectAmount ?? 0)
            .AddMoney("SSTAX_D", pdf.Data.SocialSecurity.Difference ?? 0)
            .AddMoney("MCWAGES_O", pdf.Data.MedicareWages.OriginalAmount)
            .AddMoney("MCWAGES_C", pdf.Data.MedicareWages.CorrectAmount ?? 0)
            .AddMoney("MCWAGES_D", pdf.Data.MedicareWages.Difference ?? 0)
            .AddMoney("MCTAX_O", pdf.Data.Medicare.OriginalAmount)
            .AddMoney("MCTAX_C", pdf.Data.Medicare.CorrectAmount ?? 0)
            .AddMoney("MCTAX_D", pdf.Data.Medicare.Difference ?? 0)
            .AddMoney("SSTIPS_O", pdf.Data.SSTips.OriginalAmount)
            .AddMoney("SSTIPS_C", pdf.Data.SSTips.CorrectAmount ?? 0)
            .AddMoney("SSTIPS_D", pdf.Data.SSTips.Difference ?? 0)
            .AddMoney("UNCOLLECTEDSSTIPS_O", pdf.Data.UncollectedSSTaxTips.OriginalAmount)
            .AddMoney("UNCOLLECTEDSSTIPS_C", pdf.Data.UncollectedSSTaxTips.CorrectAmount ?? 0)
            .AddMoney("UNCOLLECTEDSSTIPS_D", pdf.Data.UncollectedSSTaxTips.Difference ?? 0)
            .AddMoney("UNCOLLECTEDMCTIPS_O", pdf.Data.UncollectedMCTaxTips.OriginalAmount)
            .AddMoney("UNCOLLECTEDMCTIPS_C", pdf.Data.UncollectedMCTaxTips.CorrectAmount ?? 0)
            .AddMoney("UNCOLLECTEDMCTIPS_D", pdf.Data.UncollectedMCTaxTips.Difference ?? 0);

            return m;
        }
    }
}
