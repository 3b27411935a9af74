/*
 * Builds the PDF field map for an I480_7GPdf. The shared withholding agent, payee and amendment
 * fields come first, then a second chain on the same result adds the answers. Line1 is a yes/no
 * pair, Line2 is a single letter choice, and the remaining lines are copied as values.
 */
namespace RalmeVia.Module.PRPay21.PdfMappings
{
    using Data.Enums;
    using Entities;
    using PdfEngine;
    using RalmeVia.Utils.Extensions;

    internal static class I480_7GPdfMapping
    {
        public static MapDefinitions GetMaps(I480_7GPdf pdf)
        {
            // A null BankAccountNo becomes an empty string; a null Zip is passed on as null.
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
            // Line1 and Line1No are driven by one bool, so exactly one is always checked. Line2 is
            // compared case-sensitively with "A" to "D", so "a" or any other value checks none of
            // them. Line2Other is filled only when "D" is chosen.
            result.AddCheckbox("Line1", pdf.Line1)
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
                .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended? pdf.AmendedReason : string.Empty)
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);
            return result;
        }
    }
}
