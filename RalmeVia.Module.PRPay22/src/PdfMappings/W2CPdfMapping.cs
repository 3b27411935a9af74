/*
 * Turns a W2CPdf correction record into a MapDefinitions of named text, checkbox and money entries
 * for a form that shows original and corrected values. Most text fields take the corrected value
 * when it is non-blank and fall back to the original. Some entries, such as BAD_SS, BAD_NAME and
 * the exempt code pairs, are added only when a correction exists. Money rows come in original,
 * corrected and difference triples that all follow the DefaultMoneyFormat set before them. The
 * method is one pass with no shared state, and the caller gets the populated definitions back.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings {
    internal static class W2CPdfMapping {
        /// <summary>
        /// pdf, pdf.Data and the nested objects read below (EmployeeAddress, RemunerationPayments
        /// and every amount group such as HealthPlan or Wages) are dereferenced without null
        /// checks; only Law324A and Law324B are read through the ?. operator.
        /// </summary>
        public static MapDefinitions GetMaps(W2CPdf pdf) {
            var definitions = new MapDefinitions();

            // _SAMPLE is added when the e-file confirmation number is null, empty or whitespace,
            // or when ForceWatermark is set; otherwise the key is not added at all.
            if (string.IsNullOrWhiteSpace(pdf.EFileConfirmationNumber) || pdf.ForceWatermark) {
                definitions.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            }

            // Set before the AddMoney calls so the money rows below share it. Read as a .NET
            // custom numeric format, the section after the semicolon applies to negative values:
            // 1234.5 gives 1,234.50 and -1234.5 gives (1,234.50).
            definitions.DefaultMoneyFormat = "###,###,##0.00;(###,###,##0.00)";

            // EMPLOYEENAME is first + optional space + middle + space + last, each part preferring
            // the corrected value when non-blank. When the corrected first name is blank but a
            // corrected middle is given, the original first name is cut at its first space:
            // original first 'X Y', corrected middle 'Z' and last 'L' give 'X Z L'. Date parts are
            // unpadded numbers, or null without a date; serial numbers are left-padded with zeros
            // to nine characters (123 becomes 000000123); SIGN_DATE is the local current date as
            // dd-MM-yyyy or empty; the others checkbox is true only for a non-blank
            // OthersSelection other than "0".
            definitions.Add("_NORRARA", "Example Payroll Software, Inc (www.payroll.example)")
                .Add("LASTDATE_D", pdf.OperationsCeaseDate?.Day.ToString())
                .Add("LASTDATE_M", pdf.OperationsCeaseDate?.Month.ToString())
                .Add("LASTDATE_Y", pdf.OperationsCeaseDate?.Year.ToString())
                .Add("EMPLOYEESSN", (!string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeSocialSecurity) ?
                        pdf.Data.CorrectEmployeeSocialSecurity : pdf.Data.OriginalEmployeeSocialSecurity).ToSSN())
                .Add("EMPLOYEREIN", pdf.EmployerEIN.ToEIN())
                .Add("EMPLOYEENAME", (!string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeFirstName) ? pdf.Data.CorrectEmployeeFirstName :
                        !string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeMiddleName) && pdf.Data.OriginalEmployeeFirstName.IndexOf(" ") >= 0 ?
                        pdf.Data.OriginalEmployeeFirstName.Substring(0, pdf.Data.OriginalEmployeeFirstName.IndexOf(" ")) :
                        pdf.Data.OriginalEmployeeFirstName) +
                    ((!string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeMiddleName) || !string.IsNullOrWhiteSpace(pdf.Data.OriginalEmployeeMiddleName)) ? " " : "") +
                    (!string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeMiddleName) ? pdf.Data.CorrectEmployeeMiddleName : pdf.Data.OriginalEmployeeMiddleName) +
                    " " +
                    (!string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeLastName) ? pdf.Data.CorrectEmployeeLastName : pdf.Data.OriginalEmployeeLastName))
                .Add("EMPLOYER_EMAIL", pdf.EmployerEmail)
                .Add("EMPLOYEEADDRESS1", pdf.Data.EmployeeAddress.Street)
                .Add("EMPLOYEEADDRESS2", pdf.Data.EmployeeAddress.Urbanization)
                .Add("EMPLOYEECSZ", string.Format("{0}, {1} {2}",
                    pdf.Data.EmployeeAddress.City,
                    pdf.Data.EmployeeAddress.State,
                    pdf.Data.EmployeeAddress.Zip.ToZipCode()))
                .Add("COMPANYNAME", pdf.EmployerName)
                .Add("EMPLOYERADDRESS1", pdf.EmployerAddress1)
                .Add("EMPLOYERADDRESS2", pdf.EmployerAddress2)
                .Add("EMPLOYERCSZ", pdf.EmployerCityStateZip)
                .Add("EMPLOYERPHONE", pdf.EmployerPhone)
                .Add("REASON", pdf.ReasonForChange)
                .Add("SIGNATURE", pdf.AuthorizedContactName)
                .Add("TITLE", pdf.AuthorizedContactTitle)
                .Add("SIGN_DATE", pdf.PrintSignatureDate ? System.DateTime.Now.ToString("dd-MM-yyyy") : string.Empty)
                .Add("EFILECONFIRMATION", pdf.EFileConfirmationNumber)
                .Add("SERIALNUMBER", pdf.SerialNumber.ToString().PadLeft(9, '0'))
                .Add("ORIGINALSERIALNUMBER", pdf.OriginalSerialNumber.ToString().PadLeft(9, '0'))
                .Add("BIRTHDATE_D", pdf.Data.CorrectEmployeeBirthDate?.Day.ToString())
                .Add("BIRTHDATE_M", pdf.Data.CorrectEmployeeBirthDate?.Month.ToString())
                .Add("BIRTHDATE_Y", pdf.Data.CorrectEmployeeBirthDate?.Year.ToString())
                .Add("EMPLOYEE_EMAIL", pdf.Data.EmployeeEmail)

                .AddCheckbox("REMUNERATION_PHYSICIAN", pdf.Data.RemunerationPayments.ServicesRenderedQualifiedPhysicianAct142017)
                .AddCheckbox("REMUNERATION_DOMESTIC_SERVICES", pdf.Data.RemunerationPayments.DomesticServices)
                .AddCheckbox("SERVICES_AGRICULTURAL_LABOR", pdf.Data.RemunerationPayments.ServicesRenderedInAgriculturalLabor)
                .AddCheckbox("SERVICES_MINISTER_CHURCH_OR_MEMBER", pdf.Data.RemunerationPayments.ServicesRenderedByMinisterOrMemberOfReligiousOrder)
                .AddCheckbox("HealthProfessionalsUnderCC2001", pdf.Data.RemunerationPayments.HealthProfessionalsUnderCC2001)
                .AddCheckbox("DirectEmployment", pdf.Data.RemunerationPayments.DirectEmployment)
                .Add("DirectEmploymentEIN", pdf.Data.RemunerationPayments.EIN)
                .Add("DirectEmploymentHours", pdf.Data.RemunerationPayments.HoursWorked)
                .AddCheckbox("REMUNERATION_OTHERS_CHECKBOX", !string.IsNullOrWhiteSpace(pdf.Data.RemunerationPayments.OthersSelection) && pdf.Data.RemunerationPayments.OthersSelection != "0")
                .Add("OthersSelection", pdf.Data.RemunerationPayments.Others);

            // BAD_SS holds the original SSN, through the same ToSSN call as EMPLOYEESSN, and is
            // added only when a corrected SSN is present; in that case EMPLOYEESSN above holds the
            // corrected number, so the two entries carry old and new values side by side.
            if (!string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeSocialSecurity)) {
                definitions.Add("BAD_SS", pdf.Data.OriginalEmployeeSocialSecurity.ToSSN());
            }
            // BAD_NAME is added when any of the three corrected name parts is non-blank, and it
            // joins only the original first and last names with one space; the original middle
            // name is left out.
            if (!string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeLastName) || !string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeMiddleName) || !string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeFirstName)) {
                definitions.Add("BAD_NAME", pdf.Data.OriginalEmployeeFirstName + " " + pdf.Data.OriginalEmployeeLastName);
            }
            // Each exempt salary code pair is added only when its corrected code is non-blank. The
            // three pairs map the base, A and B codes to keys with no suffix, _2 and _3, the same
            // suffixes used by the EXEMPTSALARY money rows below.
            if (!string.IsNullOrWhiteSpace(pdf.Data.CorrectExemptSalaryCode)) {
                definitions.Add("EXEMPTSALARYCODE_O", pdf.Data.OriginalExemptSalaryCode)
                    .Add("EXEMPTSALARYCODE_C", pdf.Data.CorrectExemptSalaryCode);
            }
            if (!string.IsNullOrWhiteSpace(pdf.Data.CorrectExemptSalaryCodeA)) {
                definitions.Add("EXEMPTSALARYCODE_O_2", pdf.Data.OriginalExemptSalaryCodeA)
                    .Add("EXEMPTSALARYCODE_C_2", pdf.Data.CorrectExemptSalaryCodeA);
            }
            if (!string.IsNullOrWhiteSpace(pdf.Data.CorrectExemptSalaryCodeB)) {
                definitions.Add("EXEMPTSALARYCODE_O_3", pdf.Data.OriginalExemptSalaryCodeB)
                    .Add("EXEMPTSALARYCODE_C_3", pdf.Data.CorrectExemptSalaryCodeB);
            }

            // Each amount group becomes an original, corrected and difference row. Original
            // amounts are passed as they are, while a null corrected or difference amount is
            // replaced by 0, so an uncorrected line still gets a zero rather than no value.
            // Law324A and Law324B differ: when the whole group is null, all three of its values
            // are null because of the ?. operator, and missing amounts become 0 through
            // GetValueOrDefault only when the group exists.
            definitions.AddMoney("HEALTH_O", pdf.Data.HealthPlan.OriginalAmount)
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

                .AddMoney("EXEMPTSALARY_O_3", pdf.Data.Law324B?.OriginalAmount)
                .AddMoney("EXEMPTSALARY_C_3", pdf.Data.Law324B?.CorrectAmount.GetValueOrDefault())
                .AddMoney("EXEMPTSALARY_D_3", pdf.Data.Law324B?.Difference.GetValueOrDefault())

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

            // The caller receives the definitions that every Add, AddCheckbox and AddMoney call
            // above was made on.
            return definitions;
        }
    }
}
