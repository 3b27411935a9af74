/*
 * Parts 1 and 2 of the Hacienda499R1B form: an amended flag, language, employee count, wage, tip
 * and withholding totals, and monthly liabilities. Amounts and Year are held as strings, so they
 * carry display text and any arithmetic on them has to parse them first.
 */
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models.Hacienda499R
{
	public class Hacienda499R1BPart1_2Model
	{
		public bool Amended { get; set; }

		public Language Language { get; set; }

		public string Year { get; set; }

		public int NumberOfEmployeesInThePaidPeriod { get; set; }

		public string TotalExemptWages { get; set; }

		public string TotalWagesAndCompensationSubjectToWithholding { get; set; }

		public string TotalTipsSubjectToWithholding { get; set; }

		public string TotalIncomeTaxWithheldFromWagesTipsPensionsAnnuitiesEtc { get; set; }

		public string LiabilityForMonth { get; set; }
		public string TaxPaid { get; set; }
		public string Difference { get; set; }
		public string FirstMonthLiability { get; set; }
		public string SecondMonthLiability { get; set; }
		public string ThirdMonthLiability { get; set; }
		public string TotalLiability { get; set; }
		public string ApplyToNextReturnOrReimburse { get; set; }
		public bool ForceRecalc { get; set; }
	}
}
