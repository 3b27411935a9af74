/*
 * Builds the PDF field map for one I480_7EPdf as a single fluent chain of Add and AddCheckbox
 * calls, each returning the map for the next. The agent, payee and six payment lines are copied
 * through, and amendment and deletion fields are filled with string.Empty unless their flags are
 * set.
 */
namespace RalmeVia.Module.PRPay21.PdfMappings
{
    using Data.Enums;
    using Entities;
    using PdfEngine;
    using RalmeVia.Utils.Extensions;

    internal static class I480_7EPdfMapping
    {
        /// <summary>
        /// Both address objects are dereferenced without checks, so WithholdingAgentAddress and
        /// PayeeAddress must be non-null; only their Zip values are null-guarded.
        /// </summary>
        public static MapDefinitions GetMaps(I480_7EPdf pdf)
        {
            return new MapDefinitions()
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
                .Add("BankAccountNo", pdf.BankAccountNo)
                .Add("PropertyContingencyPublicLiabilityInsuranceBonds", pdf.Line1)
                .Add("ContributionsHealthAccidentPlans", pdf.Line2)
                .Add("TelecommunicationServices", pdf.Line3)
                .Add("Advertising", pdf.Line4)
                .Add("InternetCableSatelliteTelevision", pdf.Line5)
                .Add("OtherPayments", pdf.Line6)
                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended? pdf.AmendedReason : string.Empty)
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);
        }
    }
}
