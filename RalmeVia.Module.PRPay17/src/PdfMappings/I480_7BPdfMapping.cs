/*
 * Builds the MapDefinitions key/value set for the 2017 annual IRA report from an I480_7BPdf
 * entity. One static method fills the common header keys, then a beneficiary block and a
 * contributor block. Each block has an SSN-driven checkbox, a name, an address and a zip. The
 * method ends with seven numbered BLINE amounts, lettered BLINE_A to BLINE_G amounts and the
 * beneficiary email. No state is shared between calls.
 */
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using PdfEngine;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    /// <summary>
    /// <see href="http://www.hacienda.pr.gov/sites/default/files/pdf/i-480_7b.pdf">I-480_7B 2017 Annual Report Of The Individual Retirement Account IRA</see>
    /// </summary>
    internal static class I480_7BPdfMapping
    {
        #region Methods

        /// <summary>
        /// pdf and WithholdingAgentAddress must be non-null; the beneficiary and contributor
        /// addresses are read through ?., so either may be null and then yields null street,
        /// urbanization and zip values.
        /// </summary>
        public static MapDefinitions GetMaps(I480_7BPdf pdf)
        {
            // Here the amendment date parts are filled whenever AmendedDate has a value, whatever
            // Amended says, while ORIG_SERIALNUMBER and the "Reason" key still follow Amended and
            // Deleted. BIRTHDAY joins month, day and year with slashes in that order, so month 4,
            // day 9 and year 1980 give "4/9/1980". C_CSZ and C_CSZ2 use a space instead of a
            // comma; with a null address string.Format treats the nulls as empty, giving " " and "
            // ". CONT1_Y is checked only for a non-blank ContributorSSN.
            var result = new MapDefinitions()
                .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2017")
                .AddCheckbox("AMENDED1_Y", pdf.Amended)
                .Add("AmendedDay", !pdf.AmendedDate.HasValue ? string.Empty : pdf.AmendedDate.Value.Day.ToString("00"))
                .Add("AmendedMonth", !pdf.AmendedDate.HasValue ? string.Empty : pdf.AmendedDate.Value.Month.ToString("00"))
                .Add("AmendedYear", pdf.AmendedDate?.ToString("yy") ?? string.Empty)
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted ? pdf.ControlNumberOriginal : string.Empty)
                .Add("Reason", pdf.Amended ? pdf.AmendedReason : string.Empty)
                .Add("EID", pdf.WithholdingAgentEin)
                .Add("COMPANY", pdf.WithholdingAgentName)
                .Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
                .Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
                .Add("COMPANYCSZ", string.Format("{0}, {1} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State))
                .Add("ZIP", pdf.WithholdingAgentAddress.Zip?.ToZipCode())
                .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.BeneficiarySSN))
                .Add("NAME", pdf.BeneficiaryName)
                .Add("SS", pdf.BeneficiarySSN)
                .Add("BIRTHDAY", $"{pdf.BeneficiaryBirthMonth}/{pdf.BeneficiaryBirthDay}/{pdf.BeneficiaryBirthYear}")
                .Add("C_ADDRESS", pdf.BeneficiaryAddress?.Street)
                .Add("C_ADDRESS2", pdf.BeneficiaryAddress?.Urbanization)
                .Add("C_CSZ", string.Format("{0} {1}", pdf.BeneficiaryAddress?.City, pdf.BeneficiaryAddress?.State))
                .Add("C_ZIP", pdf.BeneficiaryAddress?.Zip.ToZipCode())
                .Add("BANKACCOUNT", pdf.BeneficiaryBankAccountNo)
                .AddCheckbox("CONT1_Y", !string.IsNullOrWhiteSpace(pdf.ContributorSSN))
                .Add("SS2", pdf.ContributorSSN)
                .Add("RELATION", pdf.ContributorRelationship)
                .Add("NAME2", pdf.ContributorName)
                .Add("C_ADD2", pdf.ContributorAddress?.Street)
                .Add("C_ADD22", pdf.ContributorAddress?.Urbanization)
                .Add("C_CSZ2", string.Format("{0} {1} ", pdf.ContributorAddress?.City, pdf.ContributorAddress?.State))
                .Add("B_ZIP", pdf.ContributorAddress?.Zip.ToZipCode())
                .Add("BLINE_1", pdf.TotalBalanceOfAccount)
                .Add("BLINE_2", pdf.ContributionsDuringTaxableYear)
                .Add("BLINE_3", pdf.RolloverContributions)
                .Add("BLINE_4", pdf.RolloverWithdrawals)
                .Add("BLINE_5", pdf.RefundExcessContributions)
                .Add("BLINE_6", pdf.TaxWithheldInterest)
                .Add("BLINE_7", pdf.TaxWithheldDistributions)
                .Add("BLINE_A", pdf.Contributions)
                .Add("BLINE_B", pdf.TaxableInterest)
                .Add("BLINE_C", pdf.ExemptInterest)
                .Add("BLINE_D", pdf.IncomeSourcesInPR)
                .Add("BLINE_E", pdf.IncomeSourcesOutPR)
                .Add("BLINE_F", pdf.Prepaid)
                .Add("BLINE_G", pdf.Total)
                .Add("CONTRACTOR_EMAIL", pdf.BeneficiaryEmail);

            // Returns the map; rendering happens outside this class.
            return result;
        }

        #endregion
    }
}
