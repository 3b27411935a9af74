/*
 * Builds the PdfEngine field map for the I480_7D form from an I480_7DPdf entity in one static
 * call. The roles are reversed compared with the other two mappings: the payee fills the company
 * block (EID, COMPANY, ADDRESS) and the payer fills the NAME and C_ block. The payer block adds a
 * tax id field, payer-type checkboxes and ten numbered detail rows. Date parts and the reason
 * appear only when the form is amended, and the original control number when it is amended or
 * deleted.
 */
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    /// <summary>
    /// Stateless holder for GetMaps.
    /// </summary>
    internal static class I480_7DPdfMapping
    {
        /// <summary>
        /// PayeeAddress and PayerAddress are read without null checks and must be set. Detail1 to
        /// Detail10 may each be null; ?. then passes null to Add or AddMoney for every field of
        /// that row.
        /// </summary>
        public static MapDefinitions GetMaps(I480_7DPdf pdf)
        {
            // The chain below drops its return value and this instance is returned, so the entries
            // must be recorded into it.
            var maps = new MapDefinitions();

                // Here the zip is folded into the city/state text instead of its own field: City,
                // State, the ToZipCode result, then a trailing space. The reason field on this
                // form is named Reason, not REASON_DESC. SS holds the payer's identifier,
                // formatted with ToEIN when PayerIsCompany is true and with ToSSN otherwise. Each
                // of the four payer-type boxes is set from its own flag, so nothing here keeps
                // them exclusive. Day and month are zero-padded and the year has two digits, so 9
                // January 2017 gives "09", "01", "17".
                maps
                    .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                    .Add("CYEAR", "2017")
                    .AddCheckbox("AMENDED1_Y", pdf.Amended)
                    .Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                    .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                    .Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                    .Add("EFILECONF", pdf.ConfirmationNumber)
                    .Add("SERIALNUMBER", pdf.ControlNumber)
                    .Add("ORIG_SERIALNUMBER", (pdf.Amended || pdf.Deleted) ? pdf.ControlNumberOriginal : string.Empty)
                    .Add("Reason", pdf.Amended ? pdf.AmendedReason : string.Empty)
                    .Add("EID", pdf.PayeeEin)
                    .Add("COMPANY", pdf.PayeeName)
                    .Add("ADDRESS", pdf.PayeeAddress.Street)
                    .Add("ADDRESS2", pdf.PayeeAddress.Urbanization)
                    .Add("COMPANYCSZ", string.Format("{0}, {1} {2} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State, pdf.PayeeAddress.Zip.ToZipCode()))
                    .Add("SS", pdf.PayerIsCompany ? pdf.PayerEinOrSsn.ToEIN() : pdf.PayerEinOrSsn.ToSSN())
                    .AddCheckbox("D_PAYERTYPEI", pdf.PayerTypeIndividual)
                    .AddCheckbox("D_PAYERTYPEC", pdf.PayerTypeCorporation)
                    .AddCheckbox("D_PAYERTYPEP", pdf.PayerTypePartnership)
                    .AddCheckbox("D_PAYERTYPEO", pdf.PayerTypeOther)
                    .Add("NAME", pdf.PayerName)
                    .Add("CUSTOMERNO", pdf.CustomerNumber)
                    .Add("C_ADDRESS", pdf.PayerAddress.Street)
                    .Add("C_ADDRESS2", pdf.PayerAddress.Urbanization)
                    .Add("C_CSZ", string.Format("{0}, {1} {2} ", pdf.PayerAddress.City, pdf.PayerAddress.State, pdf.PayerAddress.Zip.ToZipCode()))
                    // Details
                    .Add("D_ACCTNO1", pdf.Detail1?.AccountNumber)
                    .AddMoney("D_PAID1", pdf.Detail1?.TotalPaymentReceived)
                    .AddMoney("D_INTEREST1", pdf.Detail1?.AmountConstituteInterest)
                    .Add("D_ACCTNO2", pdf.Detail2?.AccountNumber)
                    .AddMoney("D_PAID2", pdf.Detail2?.TotalPaymentReceived)
                    .AddMoney("D_INTEREST2", pdf.Detail2?.AmountConstituteInterest)
                    .Add("D_ACCTNO3", pdf.Detail3?.AccountNumber)
                    .AddMoney("D_PAID3", pdf.Detail3?.TotalPaymentReceived)
                    .AddMoney("D_INTEREST3", pdf.Detail3?.AmountConstituteInterest)
                    .Add("D_ACCTNO4", pdf.Detail4?.AccountNumber)
                    .AddMoney("D_PAID4", pdf.Detail4?.TotalPaymentReceived)
                    .AddMoney("D_INTEREST4", pdf.Detail4?.AmountConstituteInterest)
                    .Add("D_ACCTNO5", pdf.Detail5?.AccountNumber)
                    .AddMoney("D_PAID5", pdf.Detail5?.TotalPaymentReceived)
                    .AddMoney("D_INTEREST5", pdf.Detail5?.AmountConstituteInterest)
                    .Add("D_ACCTNO6", pdf.Detail6?.AccountNumber)
                    .AddMoney("D_PAID6", pdf.Detail6?.TotalPaymentReceived)
                    .AddMoney("D_INTEREST6", pdf.Detail6?.AmountConstituteInterest)
                    .Add("D_ACCTNO7", pdf.Detail7?.AccountNumber)
                    .AddMoney("D_PAID7", pdf.Detail7?.TotalPaymentReceived)
                    .AddMoney("D_INTEREST7", pdf.Detail7?.AmountConstituteInterest)
                    .Add("D_ACCTNO8", pdf.Detail8?.AccountNumber)
                    .AddMoney("D_PAID8", pdf.Detail8?.TotalPaymentReceived)
                    .AddMoney("D_INTEREST8", pdf.Detail8?.AmountConstituteInterest)
                    .Add("D_ACCTNO9", pdf.Detail9?.AccountNumber)
                    .AddMoney("D_PAID9", pdf.Detail9?.TotalPaymentReceived)
                    .AddMoney("D_INTEREST9", pdf.Detail9?.AmountConstituteInterest)
                    .Add("D_ACCTNO10", pdf.Detail10?.AccountNumber)
                    .AddMoney("D_PAID10", pdf.Detail10?.TotalPaymentReceived)
                    .AddMoney("D_INTEREST10", pdf.Detail10?.AmountConstituteInterest)
                    // End Details
                    .Add("CONTRACTOR_EMAIL", pdf.PayerEmail);

            // Detail amounts go through AddMoney while account numbers go through Add. Conditional
            // fields get string.Empty rather than being left out.
            return maps;
        }
    }
}
