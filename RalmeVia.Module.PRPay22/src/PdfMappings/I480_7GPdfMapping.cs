/*
 * Turns an I480_7GPdf into a MapDefinitions with one chained series of calls. The shared header
 * fields come first: watermark, tax year, amendment, agent and payee. The form's question lines
 * follow as checkboxes or amounts, then the control numbers and the payee email. Nothing is
 * stored; all values come from pdf or constants.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class I480_7GPdfMapping
    {
        public static MapDefinitions GetMaps(I480_7GPdf pdf)
        {
            var mapping = new MapDefinitions();
            // Line1 drives a yes/no pair, so exactly one of Line1 and Line1No is ticked. Line2 is
            // matched case-sensitively against "A" to "D": a match ticks one box and anything
            // else, such as "b", ticks none. Line2Other is written only for "D". The amended date
            // parts need both Amended and AmendedDate. ORIG_SERIALNUMBER appears for amended or
            // deleted forms and REASON_DESC only for amended ones.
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
                .Add("BankAccountNo", pdf.BankAccountNo ?? string.Empty)
                .AddCheckbox("Line1", pdf.Line1)
                .AddCheckbox("Line1No", !pdf.Line1)
                .AddCheckbox("Line2A", pdf.Line2 == "A")
                .AddCheckbox("Line2B", pdf.Line2 == "B")
                .AddCheckbox("Line2C", pdf.Line2 == "C")
                .AddCheckbox("Line2D", pdf.Line2 == "D")
                .Add("Line2Other", pdf.Line2 == "D" ? pdf.Line2Other : "")
                .AddCheckbox("Line3", pdf.Line3)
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
