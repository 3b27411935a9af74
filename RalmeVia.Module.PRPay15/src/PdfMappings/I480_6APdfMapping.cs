/*
 * Turns one I480_6APdf entity into the field-name-to-value map that PdfEngine uses to fill a PDF.
 * GetMaps builds a fresh MapDefinitions on each call through a single chain of Add and AddCheckbox
 * calls, so calls share no state and entries follow the chain's order. Header, amendment,
 * withholding agent and payee fields come first, then ten payment amounts with no withheld column.
 */
using PdfEngine;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class I480_6APdfMapping
    {
        public static MapDefinitions GetMaps(I480_6APdf pdf)
        { 
			// The amendment date parts are filled only when Amended is set and AmendedDate has a
			// value. Day and month are padded to two digits and the year is cut to two, so day 7,
			// month 3, year 2016 give 07, 03 and 16. COMPANYCSZ and C_CSZ join city, state and the
			// ToZipCode result as "City, State zip " with a trailing space. Both address objects
			// are read without null checks, so they must be set.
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
				.Add("COMPANYCSZ", string.Format("{0}, {1} {2} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State, pdf.WithholdingAgentAddress.Zip.ToZipCode()))
				.AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
				.Add("NAME", pdf.PayeeName)
				.Add("SS", pdf.PayeeSSN)
				.Add("C_ADDRESS", pdf.PayeeAddress.Street)
				.Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
				.Add("C_CSZ", string.Format("{0}, {1} {2} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State, pdf.PayeeAddress.Zip.ToZipCode()))
				.Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
				.Add("A_PAID1", pdf.PmtsSvrsRendByIndividuals)
				.Add("A_PAID2", pdf.PmtsSvrsRendByCorporationsAndPartnerships)
				.Add("A_PAID3", pdf.CommissionsAndFees)
				.Add("A_PAID4", pdf.Rents)
				.Add("A_PAID5", pdf.InterestExceptEducationAndIRA)
				.Add("A_PAID6", pdf.Dividends)
				.Add("A_PAID7", pdf.PartnershipsDistributions)
				.Add("A_PAID8", pdf.DebtDischarge)
				.Add("A_PAID9", pdf.OtherPayments)
				.Add("A_PAID10", pdf.GrossProceeds);

            return m;
        }
    }
}
