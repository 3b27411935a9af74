/*
 * Maps one I480_6APdf record onto named fields of a PDF form template. GetMaps reads the record's
 * properties and chains Add and AddCheckbox calls onto a new MapDefinitions, which it returns for
 * the caller to fill the form with; the class holds no state.
 */
using PdfEngine;
using RalmeVia.Module.PRPay16.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using System;

namespace RalmeVia.Module.PRPay16.PdfMappings
{
    internal static class I480_6APdfMapping
    {
        /// <summary>
        /// Fields tied to a flag get empty text when the flag is off, so each call still maps every
        /// field name.
        /// </summary>
        public static MapDefinitions GetMaps(I480_6APdf pdf)
        {
            var maps = new MapDefinitions();
            // The amended date splits into day, month and two-digit year: 5 March 2016 gives "05",
            // "03" and "16". It stays blank unless Amended is set and a date is present. BEN1_Y is
            // checked when PayeeSSN has non-whitespace text. Both city lines end in a trailing
            // space. A non-empty ExemptCode such as "a" prints as "Exemption Code: A".
            maps.Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2016")
                .AddCheckbox("AMENDED1_Y", pdf.Amended)
                .Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                .Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", (pdf.Amended || pdf.Deleted) ? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)
                .Add("EID", pdf.WithholdingAgentEin)
                .Add("COMPANY", pdf.WithholdingAgentName)
                .Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
                .Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
                .Add("COMPANYCSZ", String.Format("{0}, {1} {2} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State, pdf.WithholdingAgentAddress.Zip.ToZipCode()))
                .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
                .Add("NAME", pdf.PayeeName)
                .Add("SS", pdf.PayeeSSN)
                .Add("C_ADDRESS", pdf.PayeeAddress.Street)
                .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
                .Add("C_CSZ", String.Format("{0}, {1} {2} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State, pdf.PayeeAddress.Zip?.ToZipCode()))
                .Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
                .Add("A_PAID1", pdf.PmtsSvrsRendByIndividuals)
                .Add("A_PAID2", pdf.PmtsSvrsRendByCorporationsAndPartnerships)
                .Add("A_PAID3", pdf.CommissionsAndFees)
                .Add("A_PAID4", pdf.Rents)
                .Add("A_PAID5", pdf.InterestExceptEducationAndIRA)
                .Add("A_PAID6", pdf.Dividends)
                .Add("A_PAID7", pdf.CapitalGainDistributions)
                .Add("A_PAID8", pdf.DebtDischarge)
                .Add("A_PAID9", pdf.OtherPayments)
                .Add("A_PAID10", pdf.GrossProceeds)
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail)
                .Add("EXEMPTCODE_FT", string.IsNullOrEmpty(pdf.ExemptCode) ? string.Empty : $"Exemption Code: {pdf.ExemptCode?.ToUpper()}");

            return maps;
        }
    }
}
