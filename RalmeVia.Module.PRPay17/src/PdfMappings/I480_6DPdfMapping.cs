/*
 * Produces the MapDefinitions key/value set for the 2017 annual withholding return of specialized
 * payments, from an I480_6DPdf entity. The header keys match the other return mappings: watermark,
 * year, amendment data, agent and payee identity, and addresses with separate zip keys. The body
 * maps only paid amounts, across twenty D_PAID lines. Several of these lines are followed by a _2
 * key for the part tied to an alternative or alternate basic tax. Up to three debt discharge
 * reasons are spread over fixed keys, and the single static method keeps no state.
 */
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using PdfEngine;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    /// <summary>
    /// <see href="https://labs.hacienda.pr.gov/RalmeVia/i-480_6d/">  i-480_6D  2017 Annual Withholding Return Of Specialized Payments Made</see>
    /// </summary>
    internal static class I480_6DPdfMapping
    {
        #region Methods

        /// <summary>
        /// Reads pdf, both addresses and DebtDischargeReasons without null checks, so the entity
        /// must supply all of them; both zips go through ?., so a null Zip passes null instead of
        /// being converted.
        /// </summary>
        public static MapDefinitions GetMaps(I480_6DPdf pdf)
        {
            // Each D_PAID key takes the entity value unchanged; a key ending in _2 follows its
            // base line, such as D_PAID5_2 after D_PAID5, and takes the separate alternative-tax
            // property. The D_DEBTDIS keys take the first three DebtDischargeReasons entries by
            // position, with an empty string for each absent one. A list of two fills keys 1 and 2
            // and leaves 3 empty, and a fourth or later reason is not mapped. Amendment and
            // serial-number keys follow the same Amended and Deleted rules as the other return
            // mappings.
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
                .Add("C_ZIP", pdf.PayeeAddress.Zip?.ToZipCode())
                .Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
                .Add("D_PAID1", pdf.AccumulatedGain)
                .Add("D_PAID2", pdf.DistributionsAmountsSection1023_06j)
                .Add("D_PAID3", pdf.CompensationInjuriesSection1031_01b)
                .Add("D_PAID4", pdf.DistributionsNonDeductibleRetirementAccts)
                .Add("D_PAID5", pdf.CompensationLiquidationCloseBusinessAct80_May30_1976)
                .Add("D_PAID5_2", pdf.CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax)
                .Add("D_PAID6", pdf.RentResidentialProperty)
                .Add("D_PAID7", pdf.InterestObligationsUSA)
                .Add("D_PAID8", pdf.InterestObligationsPR)
                .Add("D_PAID9", pdf.InterestMortgage)
                .Add("D_PAID9_2", pdf.InterestMortgageSubjectAlternativeTax)
                .Add("D_PAID10", pdf.OtherInterest)
                .Add("D_PAID10_2", pdf.OtherInterestSubjectAlternativeTax)
                .Add("D_PAID11", pdf.OtherInterestNotSubjectAlternateBasicTax)
                .Add("D_PAID12", pdf.DividendsCooperative)
                .Add("D_PAID12_2", pdf.DividendsCooperativeAlternativeTax)
                .Add("D_PAID13", pdf.DividendsInternationalInsurer)
                .Add("D_PAID14", pdf.DividendsExemptBusinessesNotAlternateBasicTax)
                .Add("D_PAID15", pdf.DividendsAct142017)
                .Add("D_PAID16", pdf.OtherDividends)
                .Add("D_PAID16_2", pdf.OtherDividendsAlternateBasicTax)
                .Add("D_PAID17", pdf.OtherDividendsNotAlternateBasicTax)
                .Add("D_PAID18", pdf.DebtDischarge)
                .Add("D_PAID19", pdf.OtherPayments)
                .Add("D_PAID19_2", pdf.OtherPaymentsAlternativeTax)
                .Add("D_PAID20", pdf.OtherPaymentsNotAlternativeTax)
                .Add("D_DEBTDIS_1", pdf.DebtDischargeReasons.Count >= 1 ? pdf.DebtDischargeReasons[0] : "")
                .Add("D_DEBTDIS_2", pdf.DebtDischargeReasons.Count >= 2 ? pdf.DebtDischargeReasons[1] : "")
                .Add("D_DEBTDIS_3", pdf.DebtDischargeReasons.Count >= 3 ? pdf.DebtDischargeReasons[2] : "")
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);
            // Returns the map built above; the method does not render or validate it.
            return result;
        }

        #endregion
    }
}
