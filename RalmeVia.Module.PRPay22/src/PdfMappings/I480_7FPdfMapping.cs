/*
 * Turns an I480_7FPdf into a MapDefinitions of named fields and values in three steps: the shared
 * header fields for agent and payee, an optional intermediary block, and then checkboxes, seven
 * amount lines and control numbers. The intermediary fields are added only when Intermediary is
 * true, so for other forms they are missing from the map rather than empty. The method keeps no
 * state and reads everything from pdf.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class I480_7FPdfMapping
    {
        public static MapDefinitions GetMaps(I480_7FPdf pdf)
        {
            var mapping = new MapDefinitions();
            // A Zip goes through ToZipCode only when present, and a null Zip maps a null value.
            // The amended date parts need both Amended and AmendedDate; 7 March 2022 gives "07",
            // "03" and "22". A null BankAccountNo becomes an empty string.
            mapping
                .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2022")
                .AddCheckbox("Amended", pdf.Amended)
                .Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                .Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("EID", pdf.WithholdingAgentEin)
                .Add("COMPANY", pdf.WithholdingAgentName)
                .Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
                .Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
                .Add("COMPANYCSZ", $"{pdf.WithholdingAgentAddress.City}, {pdf.WithholdingAgentAddress.State}")
                .Add("CompanyPhone", pdf.CompanyPhone)
                .Add("CompanyEmail", pdf.CompanyEmail)
                .Add("CompanyZipCode", pdf.WithholdingAgentAddress.Zip?.ToZipCode())
                .Add("SS", pdf.PayeeSSN)
                .Add("NAME", pdf.PayeeName)
                .Add("C_ADDRESS", pdf.PayeeAddress.Street)
                .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
                .Add("C_CSZ", $"{pdf.PayeeAddress.City}, {pdf.PayeeAddress.State}")
                .Add("PayeeZipCode", pdf.PayeeAddress.Zip?.ToZipCode())
                .Add("BankAccountNo", pdf.BankAccountNo ?? string.Empty);

            if (pdf.Intermediary)
            {
                // For a Company contractor the name is CompanyName. Otherwise the first, middle,
                // last and second last names are joined in that order with single spaces. A null
                // SSN becomes an empty string.
                mapping
                    .Add("IntermediaryFullName", pdf.ContractorTypeId == ContractorType.Company ? pdf.CompanyName : $"{pdf.FirstName} {pdf.MiddleName} {pdf.LastName} {pdf.SecondLastName}")
                    .Add("IntermediarySSN", pdf.SSN ?? string.Empty);
            }

            // Business and Residential are both compared against TypeOfClient, so at most one is
            // ticked, and neither is ticked when it holds another value. ORIG_SERIALNUMBER is
            // filled for amended or deleted forms and REASON_DESC only for amended ones.
            mapping
                .AddCheckbox("Line1GroupPolicy", pdf.Line1GroupPolicy)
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
                .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted ? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);

            return mapping;
        }
    }
}
