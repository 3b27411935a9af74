/*
 * Builds the field map used to fill a PDF form from an I480_6B1Pdf model. It first adds header
 * keys for company, contact and address data, then adds money keys for the Part 1 rows and the
 * Part 2 monthly rows when each part is present. GetMaps is the only entry point: it starts one
 * MapDefinitions chain, extends that same instance in two independent null-guarded blocks, and
 * returns it. Formatting is left to extension helpers such as ToEIN, PhoneFormat and ToZipCode and
 * to AddMoney and AddBoolean, so the only logic here is the two expenses checks.
 */
#region

using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

#endregion

namespace RalmeVia.Module.PRPay17.PdfMappings {
	/// <summary>
	/// Holds no fields, so calls share no state; each call builds its map only from the model
	/// passed in.
	/// </summary>
	internal static class I480_6B1PdfMapping {
		/// <summary>
		/// Preconditions: pdf, pdf.Form and pdf.PostalAddress are dereferenced without null checks,
		/// so a null in any of them throws NullReferenceException. Phone, PhysicalAddress and
		/// FormDate are the only header sources read through ?., so when absent they give null or
		/// partial text instead of throwing. Keys are plain strings matched against the form, so a
		/// misspelled key is not caught by the compiler.
		/// </summary>
		public static MapDefinitions GetMaps(I480_6B1Pdf pdf) {
			// The header entries are always added, whatever the parts hold. _SAMPLE gets repeated
			// watermark text only when HasWatermark is true, otherwise an empty string. COMPANYCS
			// joins city and state, so "Springfield" and "PR" give "Springfield, PR". PHYSCSZ is
			// built even when PhysicalAddress is null: each ?. then yields null, which
			// interpolates as nothing, leaving a comma followed by two spaces, and the ?. before
			// Zip skips the ToZipCode call. In the MM/dd/yyyy format the slash is the current
			// culture's date separator.
			var maps = new MapDefinitions()
				.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty)
				.Add("EID", pdf.EIN.ToEIN())
				.Add("CYEAR", pdf.Year)
				.Add("COMPANY", pdf.Name)
				.Add("PHONE", pdf.Phone?.PhoneFormat())
				.Add("IND_CODE", pdf.IndustrialCodeId)
				.Add("NAICS", pdf.NAICSCodeId)
				.Add("MUNI_CODE", pdf.MunicipalCodeId)
				.Add("CONTACTNAME", pdf.ContactName)
				.Add("TITLE", pdf.Title)
				.Add("ADDRESS", pdf.PostalAddress.Street)
				.Add("ADDRESS2", pdf.PostalAddress.Urbanization)
				.Add("COMPANYCS", $"{pdf.PostalAddress.City}, {pdf.PostalAddress.State}")
				.Add("COMPANYZIP", pdf.PostalAddress.Zip.ToZipCode())
				.Add("PHYSADDRESS", pdf.PhysicalAddress?.Street)
				.Add("PHYSADDRESS2", pdf.PhysicalAddress?.Urbanization)
				.Add("PHYSCSZ", $"{pdf.PhysicalAddress?.City}, {pdf.PhysicalAddress?.State} {pdf.PhysicalAddress?.Zip.ToZipCode()}")
				.Add("EMAIL", pdf.Email)
				.Add("DATE", pdf.FormDate?.ToString("MM/dd/yyyy"));

			// Part 1 is optional as a whole, but once it is present each row object and Total are
			// read without null checks. Key names number the rows 1 to 11 (PAIDn, WITHn,
			// PREVCREDn, ADJn, DEPOSITn, EXCESSn, DUEn), and Total uses a TOT prefix. Total values
			// are read from the model, not summed here.
			if (pdf.Form.Part1 is not null) {
				// These calls are not reassigned to maps, so they extend the instance built by the
				// header chain. Only rows 1 and 2 carry EXPn and the EXPn_Y checkbox, and only row
				// 4 carries CREDDIV4. The checkbox is true only when Expenses is strictly greater
				// than zero: 125.00 gives true, while 0 or a negative amount gives false.
				maps
					.AddMoney("PAID1", pdf.Form.Part1.ServicesRenderedByIndividuals.AmountPaid)
					.AddMoney("WITH1", pdf.Form.Part1.ServicesRenderedByIndividuals.TaxWithheld)
					.AddMoney("PREVCRED1", pdf.Form.Part1.ServicesRenderedByIndividuals.CreditFromPreviousYear)
					.AddMoney("ADJ1", pdf.Form.Part1.ServicesRenderedByIndividuals.AdjustedTotalTaxWithheld)
					.AddMoney("DEPOSIT1", pdf.Form.Part1.ServicesRenderedByIndividuals.TaxDeposited)
					.AddMoney("EXCESS1", pdf.Form.Part1.ServicesRenderedByIndividuals.TaxDepositedInExcess)
					.AddMoney("DUE1", pdf.Form.Part1.ServicesRenderedByIndividuals.BalanceDue)
					.AddMoney("EXP1", pdf.Form.Part1.ServicesRenderedByIndividuals.Expenses)
					.AddBoolean("EXP1_Y", pdf.Form.Part1.ServicesRenderedByIndividuals.Expenses > 0M)
					.AddMoney("PAID2", pdf.Form.Part1.ServicesRenderedByCorporationsAndPartnership.AmountPaid)
					.AddMoney("WITH2", pdf.Form.Part1.ServicesRenderedByCorporationsAndPartnership.TaxWithheld)
					.AddMoney("PREVCRED2", pdf.Form.Part1.ServicesRenderedByCorporationsAndPartnership.CreditFromPreviousYear)
					.AddMoney("ADJ2", pdf.Form.Part1.ServicesRenderedByCorporationsAndPartnership.AdjustedTotalTaxWithheld)
					.AddMoney("DEPOSIT2", pdf.Form.Part1.ServicesRenderedByCorporationsAndPartnership.TaxDeposited)
					.AddMoney("EXCESS2", pdf.Form.Part1.ServicesRenderedByCorporationsAndPartnership.TaxDepositedInExcess)
					.AddMoney("DUE2", pdf.Form.Part1.ServicesRenderedByCorporationsAndPartnership.BalanceDue)
					.AddMoney("EXP2", pdf.Form.Part1.ServicesRenderedByCorporationsAndPartnership.Expenses)
					.AddBoolean("EXP2_Y", pdf.Form.Part1.ServicesRenderedByCorporationsAndPartnership.Expenses > 0M)
					.AddMoney("PAID3", pdf.Form.Part1.JudicialOrExtrajudicialIndemnification.AmountPaid)
					.AddMoney("WITH3", pdf.Form.Part1.JudicialOrExtrajudicialIndemnification.TaxWithheld)
					.AddMoney("PREVCRED3", pdf.Form.Part1.JudicialOrExtrajudicialIndemnification.CreditFromPreviousYear)
					.AddMoney("ADJ3", pdf.Form.Part1.JudicialOrExtrajudicialIndemnification.AdjustedTotalTaxWithheld)
					.AddMoney("DEPOSIT3", pdf.Form.Part1.JudicialOrExtrajudicialIndemnification.TaxDeposited)
					.AddMoney("EXCESS3", pdf.Form.Part1.JudicialOrExtrajudicialIndemnification.TaxDepositedInExcess)
					.AddMoney("DUE3", pdf.Form.Part1.JudicialOrExtrajudicialIndemnification.BalanceDue)
					.AddMoney("PAID4", pdf.Form.Part1.DividendsWithhold15.AmountPaid)
					.AddMoney("WITH4", pdf.Form.Part1.DividendsWithhold15.TaxWithheld)
					.AddMoney("CREDDIV4", pdf.Form.Part1.DividendsWithhold15.CreditFromDeemedDividends)
					.AddMoney("PREVCRED4", pdf.Form.Part1.DividendsWithhold15.CreditFromPreviousYear)
					.AddMoney("ADJ4", pdf.Form.Part1.DividendsWithhold15.AdjustedTotalTaxWithheld)
					.AddMoney("DEPOSIT4", pdf.Form.Part1.DividendsWithhold15.TaxDeposited)
					.AddMoney("EXCESS4", pdf.Form.Part1.DividendsWithhold15.TaxDepositedInExcess)
					.AddMoney("DUE4", pdf.Form.Part1.DividendsWithhold15.BalanceDue)
					.AddMoney("PAID5", pdf.Form.Part1.DividendsPreferentialRateSpecialAct.AmountPaid)
					.AddMoney("WITH5", pdf.Form.Part1.DividendsPreferentialRateSpecialAct.TaxWithheld)
					.AddMoney("PREVCRED5", pdf.Form.Part1.DividendsPreferentialRateSpecialAct.CreditFromPreviousYear)
					.AddMoney("ADJ5", pdf.Form.Part1.DividendsPreferentialRateSpecialAct.AdjustedTotalTaxWithheld)
					.AddMoney("DEPOSIT5", pdf.Form.Part1.DividendsPreferentialRateSpecialAct.TaxDeposited)
					.AddMoney("EXCESS5", pdf.Form.Part1.DividendsPreferentialRateSpecialAct.TaxDepositedInExcess)
					.AddMoney("DUE5", pdf.Form.Part1.DividendsPreferentialRateSpecialAct.BalanceDue)
					.AddMoney("PAID6", pdf.Form.Part1.CompensationPaidSport.AmountPaid)
					.AddMoney("WITH6", pdf.Form.Part1.CompensationPaidSport.TaxWithheld)
					.AddMoney("PREVCRED6", pdf.Form.Part1.CompensationPaidSport.CreditFromPreviousYear)
					.AddMoney("ADJ6", pdf.Form.Part1.CompensationPaidSport.AdjustedTotalTaxWithheld)
					.AddMoney("DEPOSIT6", pdf.Form.Part1.CompensationPaidSport.TaxDeposited)
					.AddMoney("EXCESS6", pdf.Form.Part1.CompensationPaidSport.TaxDepositedInExcess)
					.AddMoney("DUE6", pdf.Form.Part1.CompensationPaidSport.BalanceDue)
					.AddMoney("PAID7", pdf.Form.Part1.InterestUnderSection1023_04.AmountPaid)
					.AddMoney("WITH7", pdf.Form.Part1.InterestUnderSection1023_04.TaxWithheld)
					.AddMoney("PREVCRED7", pdf.Form.Part1.InterestUnderSection1023_04.CreditFromPreviousYear)
					.AddMoney("ADJ7", pdf.Form.Part1.InterestUnderSection1023_04.AdjustedTotalTaxWithheld)
					.AddMoney("DEPOSIT7", pdf.Form.Part1.InterestUnderSection1023_04.TaxDeposited)
					.AddMoney("EXCESS7", pdf.Form.Part1.InterestUnderSection1023_04.TaxDepositedInExcess)
					.AddMoney("DUE7", pdf.Form.Part1.InterestUnderSection1023_04.BalanceDue)
					.AddMoney("PAID8", pdf.Form.Part1.InterestUnderSection1023_05b.AmountPaid)
					.AddMoney("WITH8", pdf.Form.Part1.InterestUnderSection1023_05b.TaxWithheld)
					.AddMoney("PREVCRED8", pdf.Form.Part1.InterestUnderSection1023_05b.CreditFromPreviousYear)
					.AddMoney("ADJ8", pdf.Form.Part1.InterestUnderSection1023_05b.AdjustedTotalTaxWithheld)
					.AddMoney("DEPOSIT8", pdf.Form.Part1.InterestUnderSection1023_05b.TaxDeposited)
					.AddMoney("EXCESS8", pdf.Form.Part1.InterestUnderSection1023_05b.TaxDepositedInExcess)
					.AddMoney("DUE8", pdf.Form.Part1.InterestUnderSection1023_05b.BalanceDue)
					.AddMoney("PAID9", pdf.Form.Part1.DividendsFromIndustrialDevelopmentIncome.AmountPaid)
					.AddMoney("WITH9", pdf.Form.Part1.DividendsFromIndustrialDevelopmentIncome.TaxWithheld)
					.AddMoney("PREVCRED9", pdf.Form.Part1.DividendsFromIndustrialDevelopmentIncome.CreditFromPreviousYear)
					.AddMoney("ADJ9", pdf.Form.Part1.DividendsFromIndustrialDevelopmentIncome.AdjustedTotalTaxWithheld)
					.AddMoney("DEPOSIT9", pdf.Form.Part1.DividendsFromIndustrialDevelopmentIncome.TaxDeposited)
					.AddMoney("EXCESS9", pdf.Form.Part1.DividendsFromIndustrialDevelopmentIncome.TaxDepositedInExcess)
					.AddMoney("DUE9", pdf.Form.Part1.DividendsFromIndustrialDevelopmentIncome.BalanceDue)
					.AddMoney("PAID10", pdf.Form.Part1.DividendsAct142017.AmountPaid)
					.AddMoney("WITH10", pdf.Form.Part1.DividendsAct142017.TaxWithheld)
					.AddMoney("PREVCRED10", pdf.Form.Part1.DividendsAct142017.CreditFromPreviousYear)
					.AddMoney("ADJ10", pdf.Form.Part1.DividendsAct142017.AdjustedTotalTaxWithheld)
					.AddMoney("DEPOSIT10", pdf.Form.Part1.DividendsAct142017.TaxDeposited)
					.AddMoney("EXCESS10", pdf.Form.Part1.DividendsAct142017.TaxDepositedInExcess)
					.AddMoney("DUE10", pdf.Form.Part1.DividendsAct142017.BalanceDue)
					.AddMoney("PAID11", pdf.Form.Part1.OtherPayments.AmountPaid)
					.AddMoney("WITH11", pdf.Form.Part1.OtherPayments.TaxWithheld)
					.AddMoney("PREVCRED11", pdf.Form.Part1.OtherPayments.CreditFromPreviousYear)
					.AddMoney("ADJ11", pdf.Form.Part1.OtherPayments.AdjustedTotalTaxWithheld)
					.AddMoney("DEPOSIT11", pdf.Form.Part1.OtherPayments.TaxDeposited)
					.AddMoney("EXCESS11", pdf.Form.Part1.OtherPayments.TaxDepositedInExcess)
					.AddMoney("DUE11", pdf.Form.Part1.OtherPayments.BalanceDue)
					.AddMoney("TOTPAID", pdf.Form.Part1.Total.AmountPaid)
					.AddMoney("TOTWITH", pdf.Form.Part1.Total.TaxWithheld)
					.AddMoney("TOTPREVCRED", pdf.Form.Part1.Total.CreditFromPreviousYear)
					.AddMoney("TOTADJ", pdf.Form.Part1.Total.AdjustedTotalTaxWithheld)
					.AddMoney("TOTDEPOSIT", pdf.Form.Part1.Total.TaxDeposited)
					.AddMoney("TOTEXCESS", pdf.Form.Part1.Total.TaxDepositedInExcess)
					.AddMoney("TOTDUE", pdf.Form.Part1.Total.BalanceDue);
			}

			// When Part 2 is null, the monthly rows, their totals and the _NORRARA text are all
			// omitted together. The footer text therefore depends on Part 2 being present, not on
			// Part 1.
			if (pdf.Form.Part2 is not null) {
				// Each month maps four amounts (PD, WI, DEP, DIFF) read as-is from the model;
				// Difference is not recomputed here, and every month object plus Total must be
				// non-null. The Part 2 total keys (TOTPD, TOTWI, TOTDEP, TOTDIFF, TOTEXCESSP2,
				// TOTTOAPPLY) differ from Part 1's (TOTPAID, TOTWITH, TOTDEPOSIT, TOTEXCESS and
				// the rest) because both parts write into the same map, so new keys must stay
				// distinct across parts. TOTEXCESSP2 takes ToBePaid and TOTTOAPPLY takes
				// ToBeCredited. _NORRARA is fixed text, not read from the model.
				maps
					.AddMoney("JANPD", pdf.Form.Part2.January.AmountPaid)
					.AddMoney("JANWI", pdf.Form.Part2.January.TaxWithheld)
					.AddMoney("JANDEP", pdf.Form.Part2.January.TaxDeposited)
					.AddMoney("JANDIFF", pdf.Form.Part2.January.Difference)
					.AddMoney("FEBPD", pdf.Form.Part2.February.AmountPaid)
					.AddMoney("FEBWI", pdf.Form.Part2.February.TaxWithheld)
					.AddMoney("FEBDEP", pdf.Form.Part2.February.TaxDeposited)
					.AddMoney("FEBDIFF", pdf.Form.Part2.February.Difference)
					.AddMoney("MARPD", pdf.Form.Part2.March.AmountPaid)
					.AddMoney("MARWI", pdf.Form.Part2.March.TaxWithheld)
					.AddMoney("MARDEP", pdf.Form.Part2.March.TaxDeposited)
					.AddMoney("MARDIFF", pdf.Form.Part2.March.Difference)
					.AddMoney("APRPD", pdf.Form.Part2.April.AmountPaid)
					.AddMoney("APRWI", pdf.Form.Part2.April.TaxWithheld)
					.AddMoney("APRDEP", pdf.Form.Part2.April.TaxDeposited)
					.AddMoney("APRDIFF", pdf.Form.Part2.April.Difference)
					.AddMoney("MAYPD", pdf.Form.Part2.May.AmountPaid)
					.AddMoney("MAYWI", pdf.Form.Part2.May.TaxWithheld)
					.AddMoney("MAYDEP", pdf.Form.Part2.May.TaxDeposited)
					.AddMoney("MAYDIFF", pdf.Form.Part2.May.Difference)
					.AddMoney("JUNPD", pdf.Form.Part2.June.AmountPaid)
					.AddMoney("JUNWI", pdf.Form.Part2.June.TaxWithheld)
					.AddMoney("JUNDEP", pdf.Form.Part2.June.TaxDeposited)
					.AddMoney("JUNDIFF", pdf.Form.Part2.June.Difference)
					.AddMoney("JULPD", pdf.Form.Part2.July.AmountPaid)
					.AddMoney("JULWI", pdf.Form.Part2.July.TaxWithheld)
					.AddMoney("JULDEP", pdf.Form.Part2.July.TaxDeposited)
					.AddMoney("JULDIFF", pdf.Form.Part2.July.Difference)
					.AddMoney("AUGPD", pdf.Form.Part2.August.AmountPaid)
					.AddMoney("AUGWI", pdf.Form.Part2.August.TaxWithheld)
					.AddMoney("AUGDEP", pdf.Form.Part2.August.TaxDeposited)
					.AddMoney("AUGDIFF", pdf.Form.Part2.August.Difference)
					.AddMoney("SEPPD", pdf.Form.Part2.September.AmountPaid)
					.AddMoney("SEPWI", pdf.Form.Part2.September.TaxWithheld)
					.AddMoney("SEPDEP", pdf.Form.Part2.September.TaxDeposited)
					.AddMoney("SEPDIFF", pdf.Form.Part2.September.Difference)
					.AddMoney("OCTPD", pdf.Form.Part2.October.AmountPaid)
					.AddMoney("OCTWI", pdf.Form.Part2.October.TaxWithheld)
					.AddMoney("OCTDEP", pdf.Form.Part2.October.TaxDeposited)
					.AddMoney("OCTDIFF", pdf.Form.Part2.October.Difference)
					.AddMoney("NOVPD", pdf.Form.Part2.November.AmountPaid)
					.AddMoney("NOVWI", pdf.Form.Part2.November.TaxWithheld)
					.AddMoney("NOVDEP", pdf.Form.Part2.November.TaxDeposited)
					.AddMoney("NOVDIFF", pdf.Form.Part2.November.Difference)
					.AddMoney("DECPD", pdf.Form.Part2.December.AmountPaid)
					.AddMoney("DECWI", pdf.Form.Part2.December.TaxWithheld)
					.AddMoney("DECDEP", pdf.Form.Part2.December.TaxDeposited)
					.AddMoney("DECDIFF", pdf.Form.Part2.December.Difference)
					.AddMoney("TOTPD", pdf.Form.Part2.Total.AmountPaid)
					.AddMoney("TOTWI", pdf.Form.Part2.Total.TaxWithheld)
					.AddMoney("TOTDEP", pdf.Form.Part2.Total.TaxDeposited)
					.AddMoney("TOTDIFF", pdf.Form.Part2.Total.Difference)
					.AddMoney("TOTEXCESSP2", pdf.Form.Part2.Total.ToBePaid)
					.AddMoney("TOTTOAPPLY", pdf.Form.Part2.Total.ToBeCredited)
					.Add("_NORRARA", "Sample Vendor, Inc. • (555) 010-0100 • www.vendor.example");
			}

			// When both Part1 and Part2 are null, the returned map holds only the header entries
			// from the first chain.
			return maps;
		}
	}
}
