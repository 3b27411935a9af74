/*
 * Builds the field map for a W-2 PDF from a W2Pdf input. It queries the application settings
 * through the bus, may add the sample watermark, and adds the text and checkbox fields in one
 * fluent chain. It then works out the language-dependent OthersSelection text and adds it with the
 * employee email. The input is only read, and each call returns a new MapDefinitions. The
 * application query runs on every call, though its result is used only when OthersSelection is
 * "3".
 */
using simplyCQRS;

namespace RalmeVia.Module.PRPay24.PdfMappings
{
    using global::RalmeVia.Module.PRPay24.CQRS.Queries;
    using global::RalmeVia.Module.PRPay24.Data.Entities;
    using global::RalmeVia.Module.PRPay24.PdfMappings.Entities;

    using PdfEngine;

    using Utils.Extensions;

    internal static class W2PdfMapping
    {
        /// <summary>
        /// pdf must not be null, because its properties, including the nested RemunerationPayments
        /// members, are read directly.
        /// </summary>
        public static MapDefinitions GetMaps(W2Pdf pdf)
        {
            // Loaded before any field is added. Only SystemSetup.Preferences.LanguageId is read
            // from it, in the OthersSelection switch below.
            Application application = Bus.Query<Application>(new ApplicationQuery());

            MapDefinitions maps = new MapDefinitions();

            // The sample watermark is added when the form has no e-file confirmation number or
            // when it is forced. For example, a null or all-space number adds it even with
            // ForceWatermark false, while "A123" with ForceWatermark false leaves it off.
            if (string.IsNullOrWhiteSpace(pdf.EFileConfirmationNumber) || pdf.ForceWatermark)
            {
                maps.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            }
            ;
            // Add returns the same map, so the whole chain fills one MapDefinitions. AddCheckbox
            // handles the boolean remuneration flags and Add handles text. Birth and
            // cease-operation dates arrive already split into day, month and year parts, and the
            // credit line is a fixed literal. OtherType gets the raw code, or an empty string when
            // the code is null, blank or "0"; for example, "3" maps as "3" and "0" maps as "".
            maps
                .Add("ALLOWANCES", pdf.Allowances)
                .Add("LASTDATE_D", pdf.CeaseOperationsDay)
                .Add("LASTDATE_M", pdf.CeaseOperationsMonth)
                .Add("LASTDATE_Y", pdf.CeaseOperationsYear)
                .Add("CHARITABLECONT", pdf.CharityContributions)
                .Add("CODA", pdf.CODA)
                .Add("COMMISSIONS", pdf.Commissions)
                .Add("EFILECONFIRM", pdf.EFileConfirmationNumber)
                .Add("EMPLOYEEADDRESS1", pdf.EmployeeAddress1)
                .Add("EMPLOYEEADDRESS2", pdf.EmployeeAddress2)
                .Add("EMPLOYEECSZ", pdf.EmployeeCityStateZip)
                .Add("EMPLOYEEFIRSTNAME", pdf.EmployeeFirstName)
                .Add("EMPLOYEENAME", pdf.EmployeeFullName)
                .Add("EMPLOYEELASTNAME", pdf.EmployeeLastName)
                .Add("LOCATION", pdf.EmployeeLocation)
                .Add("SS", pdf.EmployeeSocialSecurity)
                .Add("ADDRESS", pdf.EmployerAddress1)
                .Add("ADDRESS2", pdf.EmployerAddress2)
                .Add("COMPANYCSZ", pdf.EmployerCityStateZip)
                .Add("EIN", pdf.EmployerEIN)
                .Add("COMPANY", pdf.EmployerName)
                .Add("PHONE", pdf.EmployerPhone)
                .Add("EMPLOYER_EMAIL", pdf.EmployerEmail)
                .Add("SALARIES", pdf.ExemptSalaries)
                .Add("EXEMPTSALARIESCODES", pdf.ExemptSalaryCode)
                .Add("HEALTHCOVERAGE", pdf.HealthCoverage)
                .Add("MCWHELD", pdf.MCWithheld)
                .Add("MCWAGES", pdf.MedicareWages)
                .Add("REIMBURSEMENT", pdf.Reimbursement)
                .Add("RETIREMENT", pdf.Retirement)
                .Add("MONEYPROGRAM", pdf.SavingsProgram)
                .Add("SERIALNUMBER", pdf.SerialNumber)
                .Add("SOCSECTIPS", pdf.SocialSecurityTips)
                .Add("SSWAGES", pdf.SocialSecurityWages)
                .Add("SOCSECWITHHELD", pdf.SSWithholding)
                .Add("TIPS", pdf.Tips)
                .Add("TOTAL", pdf.Total)
                .Add("UNCOLLECTEDMEDTIPS", pdf.UncollectedMCTips)
                .Add("UNCOLLECTEDSSTIPS", pdf.UncollectedSSTips)
                .Add("WAGES", pdf.Wages)
                .Add("WITHHOLDING", pdf.Withholding)
                .Add("_NORRARA", "NorraRa, Inc (www.norrara.com)")
                .Add("BIRTHDATE_D", pdf.BirthdateDay)
                .Add("BIRTHDATE_M", pdf.BirthdateMonth)
                .Add("BIRTHDATE_Y", pdf.BirthdateYear)
                .Add("SALARIES_2", pdf.ExemptSalariesA)
                .Add("SALARIES_3", pdf.ExemptSalariesB)
                .Add("EXEMPTSALARIESCODES_2", pdf.ExemptSalaryCodeA)
                .Add("EXEMPTSALARIESCODES_3", pdf.ExemptSalaryCodeB)
                .AddCheckbox("REMUNERATION_PHYSICIAN", pdf.RemunerationPayments.ServicesRenderedQualifiedPhysicianAct142017)
                .AddCheckbox("REMUNERATION_DOMESTIC_SERVICES", pdf.RemunerationPayments.DomesticServices)
                .AddCheckbox("SERVICES_AGRICULTURAL_LABOR", pdf.RemunerationPayments.ServicesRenderedInAgriculturalLabor)
                .AddCheckbox("SERVICES_MINISTER_CHURCH_OR_MEMBER", pdf.RemunerationPayments.ServicesRenderedByMinisterOrMemberOfReligiousOrder)
                .AddCheckbox("HealthProfessionalsUnderCC2001", pdf.RemunerationPayments.HealthProfessionalsUnderCC2001)
                .AddCheckbox("DirectEmployment", pdf.RemunerationPayments.DirectEmployment)
                .Add("DirectEmploymentEIN", pdf.RemunerationPayments.EIN)
                .Add("DirectEmploymentHours", pdf.RemunerationPayments.HoursWorked)
                .Add("OtherType", !string.IsNullOrWhiteSpace(pdf.RemunerationPayments.OthersSelection) && pdf.RemunerationPayments.OthersSelection != "0" ? pdf.RemunerationPayments.OthersSelection : "")
            ;
            // Holds the display text for the code that OtherType carries. It stays empty for any
            // code other than "5" or "3".
            var othersSelection = "";

            // Same guard as OtherType, so "0" and blank codes skip the switch entirely.
            if (!string.IsNullOrWhiteSpace(pdf.RemunerationPayments.OthersSelection) && pdf.RemunerationPayments.OthersSelection != "0")
            {
                switch (pdf.RemunerationPayments.OthersSelection)
                {
                    // Code "5" prints the user's own Others text as entered.
                    case "5":
                        othersSelection = pdf.RemunerationPayments.Others;
                        break;
                    // Code "3" prints a teleworker option label whose wording depends on the
                    // interface language.
                    case "3":
                        // LanguageId 1 selects the English labels. Every other id, not just one
                        // particular value, falls to the Spanish labels in the default branch.
                        switch (application.SystemSetup.Preferences.LanguageId)
                        {
                            case 1:
                                // Options outside "1" to "4", including null, match no case and
                                // leave the text empty.
                                switch (pdf.RemunerationPayments.CompensationByTeleworkerOption)
                                {
                                    case "1":
                                        othersSelection = "1-Ind. not Resident";
                                        break;

                                    case "2":
                                        othersSelection = "2-Trust not Resident";
                                        break;

                                    case "3":
                                        othersSelection = "3-Estate not Resident";
                                        break;

                                    case "4":
                                        othersSelection = "4-Foreign Entity";
                                        break;
                                }
                                break;
                            // Example: OthersSelection "3", LanguageId 2 and option "2" give
                            // "2-Fidei. no Residente".
                            default:
                                switch (pdf.RemunerationPayments.CompensationByTeleworkerOption)
                                {
                                    case "1":
                                        othersSelection = "1-Ind. no Residente";
                                        break;

                                    case "2":
                                        othersSelection = "2-Fidei. no Residente";
                                        break;

                                    case "3":
                                        othersSelection = "3-Suce. no Residente";
                                        break;

                                    case "4":
                                        othersSelection = "4-Entidad Extranjera";
                                        break;
                                }
                                break;
                        }
                        break;
                }
            }
            // Added after the switch so the computed text is ready. OthersSelection is added even
            // when it is an empty string.
            maps
                .Add("OthersSelection", othersSelection)
                .Add("EMPLOYEE_EMAIL", pdf.EmployeeEmail)
                ;
            ;

            return maps;
        }
    }
}
