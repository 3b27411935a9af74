/*
 * Turns an I480_6BPdf entity into the MapDefinitions key/value set for the 2017 annual withholding
 * return of payments made. A single static method reads the entity top to bottom and chains one
 * Add call per form key. The keys cover the watermark and year, the amendment data, and the
 * withholding agent and payee identity and address. They then cover expense flags and amounts,
 * eleven paid/withheld line pairs, a waiver number and the payee email. No state is shared, so
 * calls need no particular order and can be repeated.
 */
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using PdfEngine;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    /// <summary>
    /// <see href="https://labs.hacienda.pr.gov/RalmeVia/i-480_6b/">i-480_6B – 2017 Annual Withholding Return of Payments Made</see>
    /// </summary>
    internal static class I480_6BPdfMapping
    {
        #region Methods

        /// <summary>
        /// Reads only the passed entity; pdf, WithholdingAgentAddress and PayeeAddress are
        /// dereferenced directly, so all three must be non-null when this is called.
        /// </summary>
        public static MapDefinitions GetMaps(I480_6BPdf pdf)
        {
            // Amendment date parts appear only when Amended is true and AmendedDate has a value:
            // an amended date of 5 March 2017 gives Day "05", Month "03" and Year "17", otherwise
            // all three are empty. ORIG_SERIALNUMBER is filled for amended or deleted returns,
            // REASON_DESC for amended ones only. BEN1_Y is checked when PayeeSSN holds any
            // non-blank text. Each expense flag passes true only for an amount above zero, so 0
            // passes false and 120.50 passes true. COMPANYCSZ joins city, state and the converted
            // zip, with a trailing space after the zip.
            var result = new MapDefinitions()
                .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2017")
                .AddCheckbox("AMENDED1_Y", pdf.Amended)
                .Add("AmendedDay", !pdf.Amended || !pdf.AmendedDate.HasValue ? string.Empty : pdf.AmendedDate.Value.Day.ToString("00"))
                .Add("AmendedMonth", !pdf.Amended || !pdf.AmendedDate.HasValue ? string.Empty : pdf.AmendedDate.Value.Month.ToString("00"))
                .Add("AmendedYear", !pdf.Amended || !pdf.AmendedDate.HasValue ? string.Empty : pdf.AmendedDate.Value.ToString("yy"))
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted ? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)
                .Add("EID", pdf.WithholdingAgentEin)
                .Add("COMPANY", pdf.WithholdingAgentName)
                .Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
                .Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
                .Add("COMPANYCSZ", string.Format("{0}, {1} {2} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State, pdf.WithholdingAgentAddress.Zip?.ToZipCode()))
                .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
                .Add("NAME", pdf.PayeeName)
                .Add("SS", pdf.PayeeSSN)
                .Add("C_ADDRESS", pdf.PayeeAddress.Street)
                .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
                .Add("C_CSZ", string.Format("{0}, {1} {2} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State, pdf.PayeeAddress.Zip.ToZipCode()))
                .Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
                .AddBoolean("EXPENSES1_Y", pdf.IndividualExpenses > 0, true)
                .AddBoolean("EXPENSES2_Y", pdf.CorporationExpenses > 0, true)
                .AddMoney("EXP_PAID1", pdf.IndividualExpenses, null)
                .AddMoney("EXP_PAID2", pdf.CorporationExpenses, null)
                .Add("B_PAID1", pdf.PmtsSvrsRendByIndividuals)
                .Add("B_WITHHELD1", pdf.WithheldPmtsSvrsRendByIndividuals)
                .Add("B_PAID2", pdf.PmtsSvrsRendByCorporationsAndPartnerships)
                .Add("B_WITHHELD2", pdf.WithheldPmtsSvrsRendByCorporationsAndPartnerships)
                .Add("B_PAID3", pdf.PmtsJudicialOrExtraJudicialIndemn)
                .Add("B_WITHHELD3", pdf.WithheldPmtsJudicialOrExtraJudicialIndemn)
                .Add("B_PAID4", pdf.Dividends15)
                .Add("B_WITHHELD4", pdf.WithheldDividends15)
                .Add("B_PERCENT", pdf.DividendsPercent)
                .Add("B_PAID5", pdf.Dividends5)
                .Add("B_WITHHELD5", pdf.WithheldDividends5)
                .Add("B_PAID6", pdf.CompensationPaidByIntlAsscFedSportTeam)
                .Add("B_WITHHELD6", pdf.WithheldCompensationPaidByIntlAsscFedSportTeam)
                .Add("B_PAID7", pdf.InterestUnderSection1023_04)
                .Add("B_WITHHELD7", pdf.WithheldInterestUnderSection1023_04)
                .Add("B_PAID8", pdf.InterestUnderSection1023_05b)
                .Add("B_WITHHELD8", pdf.WithheldInterestUnderSection1023_05b)
                .Add("B_PAID9", pdf.DividendsIndustrialDevelopIncome)
                .Add("B_WITHHELD9", pdf.WithheldDividendsIndustrialDevelopIncome)
                .Add("B_PAID10", pdf.DividendsAct142017)
                .Add("B_WITHHELD10", pdf.WithheldDividendsAct142017)
                .Add("B_PAID11", pdf.OtherPayments)
                .Add("B_WITHHELD11", pdf.WithheldOtherPayments)
                .Add("WAIVER", pdf.WaiverNumber)
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);

            // Returns the filled map; nothing in this class renders the PDF, so the caller decides
            // where the map is applied.
            return result;
        }

        #endregion
    }
}
