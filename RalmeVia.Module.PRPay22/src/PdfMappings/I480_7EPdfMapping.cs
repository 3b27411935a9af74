/*
 * Turns an I480_7EPdf into a MapDefinitions of named fields and their values, built by one chained
 * series of Add and AddCheckbox calls and returned to the caller. The header fields come first:
 * watermark, tax year, amendment state, and agent and payee identity. The six payment lines and
 * the control numbers follow. The method keeps no state, and every value comes from the pdf
 * argument or a constant.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class I480_7EPdfMapping
    {
        public static MapDefinitions GetMaps(I480_7EPdf pdf)
        {
            var mapping = new MapDefinitions();

            // The three amended date parts are filled only when Amended is set and AmendedDate has
            // a value, so an amended form without a date leaves them blank. For 7 March 2022 they
            // read "07", "03" and "22". A null Zip skips ToZipCode and maps a null value.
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
                .Add("BankAccountNo", pdf.BankAccountNo);

#pragma warning disable CS0618
            // CS0618, the warning for using an obsolete member, is silenced only around the Line1
            // mapping, and restoring it mid-chain keeps the rest of the chain checked.
            // ORIG_SERIALNUMBER is filled for amended or deleted forms and REASON_DESC only for
            // amended ones; otherwise both are empty strings.
            mapping
                .Add("PropertyContingencyPublicLiabilityInsuranceBonds", pdf.Line1)
#pragma warning restore CS0618
                .Add("ContributionsHealthAccidentPlans", pdf.Line2)
                .Add("TelecommunicationServices", pdf.Line3)
                .Add("Advertising", pdf.Line4)
                .Add("InternetCableSatelliteTelevision", pdf.Line5)
                .Add("OtherPayments", pdf.Line6)
                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted ? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);

            return mapping;
        }
    }
}
