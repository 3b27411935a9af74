/*
 * Builds the field map for a per-payee statement PDF from an I480_6CPdf. It uses the same
 * amendment, agent and payee header logic as the I480_6B mapping, but puts zip codes in their own
 * ZIP and C_ZIP fields and adds an ALIEN_Y checkbox. A longer list of income categories follows,
 * with paid and withheld amounts plus separate dividend and royalty percentage fields.
 */
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using PdfEngine;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    static class I480_6CPdfMapping
    {
        /// <summary>
        /// WithholdingAgentAddress and PayeeAddress must be non-null. The agent zip is read through
        /// ?., so a null agent zip yields null, while the payee zip has no such check.
        /// </summary>
        public static MapDefinitions GetMaps(I480_6CPdf pdf)
        {
            var maps = new MapDefinitions();

            // Amended day, month and two-digit year are filled only when Amended is set and
            // AmendedDate has a value; otherwise all three are empty. ORIG_SERIALNUMBER is filled
            // for amended or deleted statements, and BEN1_Y is checked when PayeeSSN is not blank.
            // COMPANYCSZ and C_CSZ hold only city and state followed by a trailing space.
            // C_PAID13, C_PAID14 and C_PAID15 each get a paid amount but only C_WITHHELD13 follows
            // them. C_WITHHELD16 takes WithheldProfesionalAndAdvisorAct48.
            maps.Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2022")
                .AddCheckbox("AMENDED1_Y", pdf.Amended)
                .Add("AmendedDay", (pdf.Amended && (pdf.AmendedDate != null)) ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                .Add("AmendedMonth", (pdf.Amended && (pdf.AmendedDate != null)) ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                .Add("AmendedYear", (pdf.Amended && (pdf.AmendedDate != null)) ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted ? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)
                .Add("EID", pdf.WithholdingAgentEin)
                .Add("COMPANY", pdf.WithholdingAgentName)
                .Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
                .Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
                .Add("COMPANYCSZ", string.Format("{0}, {1} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State))
                .Add("CompanyPhone", pdf.CompanyPhone)
                .Add("CompanyEmail", pdf.CompanyEmail)
                .Add("ZIP", pdf.WithholdingAgentAddress.Zip?.ToZipCode())
                .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
                .Add("NAME", pdf.PayeeName)
                .Add("SS", pdf.PayeeSSN)
                .Add("C_ADDRESS", pdf.PayeeAddress.Street)
                .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
                .Add("C_CSZ", string.Format("{0}, {1} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State))
                .Add("C_ZIP", pdf.PayeeAddress.Zip.ToZipCode())
                .Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
                .AddCheckbox("ALIEN_Y", pdf.IsAlien)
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
                .Add("C_PAID14", pdf.PaymentsForServicesRenderedOutsideOfPuertoRico)
                .Add("C_PAID15", pdf.OtherPaymentsNotSubjectWithholding)
                .Add("C_WITHHELD13", pdf.WithheldOthers)
                .Add("C_WITHHELD16", pdf.WithheldProfesionalAndAdvisorAct48)
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);

            return maps;
        }
    }
}
