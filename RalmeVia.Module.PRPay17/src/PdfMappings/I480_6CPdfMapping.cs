/*
 * Builds the MapDefinitions key/value set for the 2017 annual withholding return of payments made
 * to nonresidents, from an I480_6CPdf entity. Its one static method follows the same header
 * pattern as the other return mappings here. It then maps thirteen C_PAID/C_WITHHELD line pairs,
 * the dividend and royalty percentages and the payee email. Unlike the 6B mapping, each zip code
 * goes to its own key instead of being folded into the city/state text. Nothing is stored between
 * calls.
 */
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using PdfEngine;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    /// <summary>
    /// <see href="http://www.hacienda.pr.gov/sites/default/files/pdf/i-480_6c.pdf">i-480_6C  2017 Annual Withholding Return Of Payments Made to Nonresidents</see>
    /// </summary>
    internal static class I480_6CPdfMapping
    {
        #region Methods

        /// <summary>
        /// pdf, WithholdingAgentAddress and PayeeAddress are dereferenced without checks, so each
        /// must be set; the result depends on the entity alone.
        /// </summary>
        public static MapDefinitions GetMaps(I480_6CPdf pdf)
        {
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
                .Add("COMPANYCSZ", string.Format("{0}, {1} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State))
                .Add("ZIP", pdf.WithholdingAgentAddress.Zip?.ToZipCode())
                .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
                .Add("NAME", pdf.PayeeName)
                .Add("SS", pdf.PayeeSSN)
                .Add("C_ADDRESS", pdf.PayeeAddress.Street)
                .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
                .Add("C_CSZ", string.Format("{0}, {1} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State))
                .Add("C_ZIP", pdf.PayeeAddress.Zip.ToZipCode())
                .Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
                .Add("C_PAID1", pdf.SalariesWagesCompensations)
                .Add("C_WITHHELD1", pdf.WithheldSalariesWagesCompensations)
                .Add("C_PAID2", pdf.ServicesRenderedIndependentContractors)
                .Add("C_WITHHELD2", pdf.WithheldServicesRenderedIndependentContractors)
                .Add("C_PAID3", pdf.CompensationPaidByIntlAsscFedSportTeam)
                .Add("C_WITHHELD3", pdf.WithheldCompensationPaidByIntlAsscFedSportTeam)
                .Add("C_PAID4", pdf.SaleOfProperty)
                .Add("C_WITHHELD4", pdf.WithheldSaleOfProperty)
                .Add("C_PAID5", pdf.Dividends10)
                .Add("C_WITHHELD5", pdf.WithheldDividends10)
                .Add("C_PAID6", pdf.Dividends15)
                .Add("C_WITHHELD6", pdf.WithheldDividends15)
                .Add("DIVIDENDS_PERC", pdf.DividendsPercent)
                .Add("C_PAID7", pdf.Dividends)
                .Add("C_WITHHELD7", pdf.WithheldDividends)
                .Add("C_PAID8", pdf.Royalties)
                .Add("C_WITHHELD8", pdf.WithheldRoyalties)
                .Add("ROYALTIES_PERC", pdf.RoyaltiesPercent)
                .Add("C_PAID9", pdf.RoyaltiesGreater10Pct)
                .Add("C_WITHHELD9", pdf.WithheldRoyaltiesGreater10Pct)
                .Add("C_PAID10", pdf.Interest)
                .Add("C_WITHHELD10", pdf.WithheldInterest)
                .Add("C_PAID11", pdf.Rents)
                .Add("C_WITHHELD11", pdf.WithheldRents)
                .Add("C_PAID12", pdf.PublicShows)
                .Add("C_WITHHELD12", pdf.WithheldPublicShows)
                .Add("C_PAID13", pdf.Others)
                .Add("C_WITHHELD13", pdf.WithheldOthers)
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);
            // Returns the map as built; rendering, and any formatting that Add applies, happen
            // outside this method.
            return result;
        }

        #endregion
    }
}
