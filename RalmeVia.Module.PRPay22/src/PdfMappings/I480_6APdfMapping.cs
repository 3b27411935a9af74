/*
 * Builds the entries for an I480_6A PDF for one payee and returns them. The withholding agent's
 * header comes first, then the payee, then the thirteen paid amounts. The amended and deleted
 * flags decide which control-number and reason entries receive values.
 */
using PdfEngine;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
  internal static class I480_6APdfMapping
  {
    public static MapDefinitions GetMaps(Entities.I480_6APdf pdf)
    {
      // Unlike the I480_5 mapping, no DefaultMoneyFormat is set here, and the amounts are added
      // with Add rather than AddMoney.
      var maps = new MapDefinitions();

      // ORIG_SERIALNUMBER is filled for both amended and deleted forms, while REASON_DESC is
      // filled only for amended ones. BEN1_Y is checked whenever PayeeSSN has any non-whitespace
      // character. A_PAID1 through A_PAID13 map, in order, from rents to gross proceeds. The
      // payee's Zip goes through ?. before ToZipCode, but the agent's Zip does not.
      return maps
        .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
        .Add("CYEAR", "2022")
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
        .Add("COMPANYCSZ", string.Format("{0}, {1} {2} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State, pdf.WithholdingAgentAddress.Zip.ToZipCode()))
        .Add("CompanyPhone", pdf.CompanyPhone)
        .Add("CompanyEmail", pdf.CompanyEmail)
        .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
        .Add("NAME", pdf.PayeeName)
        .Add("SS", pdf.PayeeSSN)
        .Add("C_ADDRESS", pdf.PayeeAddress.Street)
        .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
        .Add("C_CSZ", string.Format("{0}, {1} {2} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State, pdf.PayeeAddress.Zip?.ToZipCode()))
        .Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
        .Add("A_PAID1", pdf.Rents)
        .Add("A_PAID2", pdf.InterestSection04)
        .Add("A_PAID3", pdf.InterestSection05B)
        .Add("A_PAID4", pdf.OtherInterests)
        .Add("A_PAID5", pdf.Dividends)
        .Add("A_PAID6", pdf.CapitalGainDistributions)
        .Add("A_PAID7", pdf.DebtDischarge)
        .Add("A_PAID8", pdf.Royalties)
        .Add("A_PAID9", pdf.PaymentsVirtualTechnologyToolsOtherSubscriptions)
        .Add("A_PAID10", pdf.ProfessionalAssociationsFees)
        .Add("A_PAID11", pdf.HomeownersAssociationsFeesPaid)
        .Add("A_PAID12", pdf.OtherPayments)
        .Add("A_PAID13", pdf.GrossProceeds)
        .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);
    }
  }
}
