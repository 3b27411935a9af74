/*
 * Builds the field map for one payee's services statement from an I480_6SPPdf entity. It starts
 * with watermark, fixed year, amendment marks and control numbers, then the withholding agent and
 * the payee with SSN and bank account. After those come five service-type checkboxes, the
 * exemption codes and the paid and withheld amounts. Everything is added in one fluent chain
 * through Add and AddCheckbox on a fresh map, with no money format set.
 */
using PdfEngine;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class I480_6SPPdfMapping
    {
        /// <summary>
        /// An exemption code is printed beside a payment line only when that line's amount text is
        /// non-blank, is not exactly "0.00", and ExemptionCode is non-blank; the code is then
        /// upper-cased. The test compares text, so "0" or "0.0" still counts as an amount. The same
        /// ExemptionCode feeds both lines, so code "a" with amounts "150.00" and "0.00" gives "A"
        /// for individuals and empty for corporations.
        /// </summary>
        public static MapDefinitions GetMaps(I480_6SPPdf pdf)
        {
            var maps = new MapDefinitions();

            // Amendment date parts, ORIG_SERIALNUMBER and REASON_DESC follow the same conditions
            // as the other statement maps. BEN1_Y is checked whenever PayeeSSN holds non-blank
            // text. The agent's Zip is read without ?. while the payee's uses it, and both CSZ
            // strings end with a trailing space from their format string.
            maps.Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2022")
                .AddCheckbox("AMENDED1_Y", pdf.Amended)
                .Add("AmendedDay", pdf.Amended && pdf.AmendedDate != null ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate != null ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                .Add("AmendedYear", pdf.Amended && pdf.AmendedDate != null ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted ? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)

                .Add("EID", pdf.WithholdingAgentEin)
                .Add("COMPANY", pdf.WithholdingAgentName)
                .Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
                .Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
                .Add("COMPANYCSZ", string.Format("{0}, {1} {2} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State, pdf.WithholdingAgentAddress.Zip.ToZipCode()))
                .Add("CompanyPhone", pdf.CompanyPhone)
                .Add("CompanyEmail", pdf.CompanyEmail)

                .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
                .Add("NAME", pdf.PayeeName)
                .Add("SS", pdf.PayeeSSN)
                .Add("C_ADDRESS", pdf.PayeeAddress.Street)
                .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
                .Add("C_CSZ", string.Format("{0}, {1} {2} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State, pdf.PayeeAddress.Zip?.ToZipCode()))
                .Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
                .Add("WaiverNumber", pdf.WaiverNumber)

                .AddCheckbox("HealthServices", pdf.HealthServices)
                .AddCheckbox("PhysiciansAct142017", pdf.PhysiciansAct142017)
                .AddCheckbox("SwornStatementProvider", pdf.SwornStatementProvider)
                .AddCheckbox("OutsourcedServices", pdf.OutsourcedServices)
                .AddCheckbox("HealthProfessionalsLett201", pdf.HealthProfessionalsLett201)

                .Add("IndividualExemptionCode", !string.IsNullOrWhiteSpace(pdf.PaymentsServicesIndividualsAmountPaidNotWithholding) && pdf.PaymentsServicesIndividualsAmountPaidNotWithholding != "0.00" && !string.IsNullOrWhiteSpace(pdf.ExemptionCode) ? pdf.ExemptionCode.ToUpper() : string.Empty)
                .Add("CorporationExemptionCode", !string.IsNullOrWhiteSpace(pdf.PaymentsServicesCorporationsAmountPaidPartnerships) && pdf.PaymentsServicesCorporationsAmountPaidPartnerships != "0.00" && !string.IsNullOrWhiteSpace(pdf.ExemptionCode) ? pdf.ExemptionCode.ToUpper() : string.Empty)

                .Add("A_PAID1", pdf.PaymentsServicesIndividualsAmountPaidNotWithholding)
                .Add("A_PAID2", pdf.PaymentsServicesCorporationsAmountPaidPartnerships)
                .Add("A_PAID3", pdf.PaymentsServicesIndividualsAmountPaidWithholding)
                .Add("A_PAID4", pdf.PaymentsServicesCorporationsAmountPaidPartnershipsWithholding)
                .Add("A_PAID5", pdf.PaymentsServicesIndividualsWithholding)
                .Add("A_PAID6", pdf.PaymentsServicesCorporationsPartnershipsWithholding)
                .Add("REIMBURSED_EXPENSES", pdf.ReimbursedExpenses)
                .Add("RESPONSIBILITY_PAYMENT_HEALTH_PROVIDERS", pdf.ResponsibilityPaymentHealthProviders)
                .Add("SPECIAL_CONTRIBUTION_PROFESIONAL_ADVISORY", pdf.SpecialContributionProfessionalAdvisoryAct482013)

                // Do not change this
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);
                // End

            return maps;
        }
    }
}
