/*
 * Builds the PDF field map for an I480_7FPdf in three steps: shared agent and payee fields,
 * intermediary fields added only for intermediary payments, then the checkboxes, the seven amount
 * lines and the control-number fields. Every call mutates and returns the same MapDefinitions, so
 * result already holds the first group when the later groups are appended. Amendment fields follow
 * the same rules as the other forms.
 */
namespace RalmeVia.Module.PRPay21.PdfMappings
{
    using Data.Enums;
    using Entities;
    using PdfEngine;
    using RalmeVia.Utils.Extensions;

    internal static class I480_7FPdfMapping
    {
        public static MapDefinitions GetMaps(I480_7FPdf pdf)
        {
            // A null BankAccountNo is turned into an empty string here, and a null Zip is passed
            // to Add as null.
            var result = new MapDefinitions()
                .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2021")
                .AddCheckbox("Amended", pdf.Amended)
                .Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                .Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("EID", pdf.WithholdingAgentEin)
                .Add("COMPANY", pdf.WithholdingAgentName)
                .Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
                .Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
                .Add("COMPANYCSZ", string.Format("{0}, {1}", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State))
                .Add("CompanyPhone", pdf.CompanyPhone)
                .Add("CompanyEmail", pdf.CompanyEmail)
                .Add("CompanyZipCode", pdf.WithholdingAgentAddress.Zip?.ToZipCode())
                .Add("SS", pdf.PayeeSSN)
                .Add("NAME", pdf.PayeeName)
                .Add("C_ADDRESS", pdf.PayeeAddress.Street)
                .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
                .Add("C_CSZ", string.Format("{0}, {1}", pdf.PayeeAddress.City, pdf.PayeeAddress.State))
                .Add("PayeeZipCode", pdf.PayeeAddress.Zip?.ToZipCode())
                .Add("BankAccountNo", pdf.BankAccountNo ?? string.Empty);

            // For a non-intermediary payment the two intermediary keys are never added to the map,
            // rather than being added empty.
            if (pdf.Intermediary)
            {
                // A company contractor shows CompanyName; anyone else gets the four name parts
                // joined by single spaces. A null or empty MiddleName therefore leaves two spaces,
                // as in "First  Last Second".
                result.Add("IntermediaryFullName", pdf.ContractorTypeId == ContractorType.Company ? pdf.CompanyName : $"{pdf.FirstName} {pdf.MiddleName} {pdf.LastName} {pdf.SecondLastName}")
                    .Add("IntermediarySSN", pdf.SSN ?? string.Empty);
            }

            // Business and Residential compare one TypeOfClient value, so at most one is checked.
            // Any other value leaves both unchecked.
            result.AddCheckbox("Line1GroupPolicy", pdf.Line1GroupPolicy)
                    .AddCheckbox("Line2GroupPolicy", pdf.Line2GroupPolicy)
                    .AddCheckbox("FinancedPayment", pdf.FinancedPayment)
                    .AddCheckbox("Intermediary", pdf.Intermediary)
                    .AddCheckbox("Business", pdf.TypeOfClient == TypeOfClient.Business)
                    .AddCheckbox("Residential", pdf.TypeOfClient == TypeOfClient.Residential)
                    .Add("Line1", pdf.Line1)
                    .Add("Line2", pdf.Line2)
                    .Add("Line3", pdf.Line3)
                    .Add("Line4", pdf.Line4)
                    .Add("Line5", pdf.Line5)
                    .Add("Line6", pdf.Line6)
                    .Add("Line7", pdf.Line7)
                    .Add("SERIALNUMBER", pdf.ControlNumber)
                    .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted? pdf.ControlNumberOriginal : string.Empty)
                    .Add("REASON_DESC", pdf.Amended? pdf.AmendedReason : string.Empty)
                    .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);
            return result;
        }
    }
}
