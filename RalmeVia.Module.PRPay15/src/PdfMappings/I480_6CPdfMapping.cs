/*
 * Turns an I480_6CPdf entity into the field map that PdfEngine uses to fill the PDF. A new
 * MapDefinitions is built on each GetMaps call by a single chain of Add and AddCheckbox calls,
 * with no state kept between calls. Unlike the 6A and 6B mappings, the ZIP codes go into their own
 * ZIP and C_ZIP fields instead of the city-state line. The body holds thirteen paid and withheld
 * pairs.
 */
using PdfEngine;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class I480_6CPdfMapping
    {
        public static MapDefinitions GetMaps(I480_6CPdf pdf)
        { 
			// COMPANYCSZ and C_CSZ hold only "City, State " with a trailing space, so city San
			// Juan and state PR give "San Juan, PR ". Both address objects are dereferenced
			// directly, so a null WithholdingAgentAddress or PayeeAddress throws before any map is
			// returned. C_PAIDn pairs with C_WITHHELDn for n from 1 to 13, each pair reading the
			// matching property and its Withheld counterpart.
			var m = new MapDefinitions()
				.Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
				.Add("CYEAR", "2015")
				.AddCheckbox("AMENDED1_Y", pdf.Amended)
				.Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
				.Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
				.Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
				.Add("EFILECONF", pdf.ConfirmationNumber)
				.Add("SERIALNUMBER", pdf.ControlNumber)
				.Add("ORIG_SERIALNUMBER", pdf.Amended ? pdf.ControlNumberOriginal : string.Empty)
				.Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)
				.Add("EID", pdf.WithholdingAgentEin)
				.Add("COMPANY", pdf.WithholdingAgentName)
				.Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
				.Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
				.Add("COMPANYCSZ", string.Format("{0}, {1} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State))
				.Add("ZIP", pdf.WithholdingAgentAddress.Zip.ToZipCode())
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
				.Add("C_PAID2", pdf.CompensationPaidByIntlAsscFedSportTeam)
				.Add("C_WITHHELD2", pdf.WithheldCompensationPaidByIntlAsscFedSportTeam)
				.Add("C_PAID3", pdf.SaleOfProperty)
				.Add("C_WITHHELD3", pdf.WithheldSaleOfProperty)
				.Add("C_PAID4", pdf.Dividends)
				.Add("C_WITHHELD4", pdf.WithheldDividends)
				.Add("C_PAID5", pdf.Dividends10)
				.Add("C_WITHHELD5", pdf.WithheldDividends10)
				.Add("C_PAID6", pdf.Dividends15)
				.Add("C_WITHHELD6", pdf.WithheldDividends15)
				.Add("C_PAID7", pdf.Royalties)
				.Add("C_WITHHELD7", pdf.WithheldRoyalties)
				.Add("C_PAID8", pdf.RoyaltiesGreater10Pct)
				.Add("C_WITHHELD8", pdf.WithheldRoyaltiesGreater10Pct)
				.Add("C_PAID9", pdf.Interest)
				.Add("C_WITHHELD9", pdf.WithheldInterest)
				.Add("C_PAID10", pdf.Rents)
				.Add("C_WITHHELD10", pdf.WithheldRents)
				.Add("C_PAID11", pdf.PublicShows)
				.Add("C_WITHHELD11", pdf.WithheldPublicShows)
				.Add("C_PAID12", pdf.PartnershipsDistributions)
				.Add("C_WITHHELD12", pdf.WithheldPartnershipsDistributions)
				.Add("C_PAID13", pdf.Others)
				.Add("C_WITHHELD13", pdf.WithheldOthers);

            return m;
        }
    }
}
