/*
 * Builds a RavenDB map/reduce index that totals withholding amounts from Informative4807C
 * documents into one row per company. The map filters documents and turns each kept one into a
 * flat entry with a count of 1. The reduce groups those entries by CompanyId, sums the amounts and
 * counts, and keeps the newest CreatedOn. Both steps produce the Result shape, because RavenDB
 * feeds reduce output back into the reduce when it updates results.
 */
using System;
using System.Linq;
using Raven.Client.Indexes;

using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
	/// <summary>
	/// Map and Reduce are expression trees that the RavenDB client turns into an index definition,
	/// so the server, not this process, runs them over stored documents.
	/// </summary>
	public class Informative4807C1SummaryReducer : AbstractIndexCreationTask<Informative4807C, Informative4807C1SummaryReducer.Result>
	{
		/// <summary>
		/// Each reduced row describes one company: summed amounts, the newest creation time and how
		/// many documents were counted.
		/// </summary>
		public class Result
		{
			/// <summary>
			/// Group key of the reduce, so there is one result row per distinct CompanyId.
			/// </summary>
			public string CompanyId { get; set; }
			public string ContractorId { get; set; }
			/// <summary>
			/// After the reduce this is the largest CreatedOn among the company's counted
			/// documents, not the sum or the first one.
			/// </summary>
			public DateTime CreatedOn { get; set; }

			/// <summary>
			/// The map copies each of these from fields with different names, mostly under
			/// Data.Amount; the reduce sums them per company.
			/// </summary>
			public decimal TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans { get; set; }
			public decimal TaxWithheldFromLumpSumDistributions20 { get; set; }
			public decimal TaxWithheldFromLumpSumDistributions10 { get; set; }
			public decimal TaxWithheldDistributionsNonQualifiedPlans { get; set; }
			public decimal TaxWithheldOtherDistributionsQualifiedPlans10 { get; set; }
			public decimal TaxWithheldAnnuities { get; set; }
			public decimal TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount { get; set; }
			public decimal TaxWithheldDistributionsRetirementSavingsAccountProgram10 { get; set; }
			public decimal TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 { get; set; }
			public decimal TaxWithheldNonresidentsDistributions { get; set; }
			public decimal TaxWithheldOtherDistributions { get; set; }
			public decimal IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane { get; set; }
			public decimal TotalTaxWithheld { get; set; }

			/// <summary>
			/// The map copies these per-month values from each document's MonthlySummary.
			/// </summary>
			public decimal TaxWithheldJanuary { get; set; }
			public decimal TaxWithheldFebruary { get; set; }
			public decimal TaxWithheldMarch { get; set; }
			public decimal TaxWithheldApril { get; set; }
			public decimal TaxWithheldMay { get; set; }
			public decimal TaxWithheldJune { get; set; }
			public decimal TaxWithheldJuly { get; set; }
			public decimal TaxWithheldAugust { get; set; }
			public decimal TaxWithheldSeptember { get; set; }
			public decimal TaxWithheldOctober { get; set; }
			public decimal TaxWithheldNovember { get; set; }
			public decimal TaxWithheldDecember { get; set; }

			/// <summary>
			/// The map sets this to 1 for each kept document, so the reduced value is the number of
			/// documents counted for the company.
			/// </summary>
			public int TotalCount { get; set; }
		}

		/// <summary>
		/// Sets both index expressions; Reduce relies on Map emitting every member it reads, under
		/// the same names.
		/// </summary>
		public Informative4807C1SummaryReducer()
		{
			// A document is counted only if its SerialNumber is positive, its DocumentType is not
			// Deleted and AmendedBy is null, empty or whitespace. For example, a document with
			// SerialNumber 0, or one whose AmendedBy holds text, adds nothing to any total or
			// count.
			Map = informatives => from inf in informatives
														where inf.SerialNumber > 0L && inf.DocumentType != DocumentType.Deleted && string.IsNullOrWhiteSpace(inf.AmendedBy)
				                        select new
						{ 
							// The member names and types must match Result and the reduce output,
							// or the index cannot feed its own reduce output back into the reduce.
							CompanyId = inf.CompanyId,
							CreatedOn = inf.CreatedOn,
							TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans = inf.Data.Amount.TaxWithheldAnnuityOrPeriodicPayments,
							TaxWithheldFromLumpSumDistributions20 = inf.Data.Amount.TaxWithheldLumpSumDistributions20Pct,
							TaxWithheldFromLumpSumDistributions10 = inf.Data.Amount.TaxWithheldLumpSumDistributions10Pct,
							TaxWithheldDistributionsNonQualifiedPlans = inf.Data.Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans,
							TaxWithheldOtherDistributionsQualifiedPlans10 = inf.Data.Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct,
							TaxWithheldAnnuities = inf.Data.Amount.TaxWithheldAnnuities,
							TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount = inf.Data.Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA,
							TaxWithheldDistributionsRetirementSavingsAccountProgram10 = inf.Data.Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct,
							TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 = inf.Data.Amount.TaxWithheldRolloverRetirementSavingsAccountProgram,
							TaxWithheldNonresidentsDistributions = inf.Data.Amount.TaxWithheldNonresidentDistributions,
							TaxWithheldOtherDistributions = inf.Data.Amount.TaxWithheldOtherDistributions,
							IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane = inf.Data.Distributions.TaxWithheldEconomicEmergency,

							TotalCount = 1,

							TaxWithheldJanuary = inf.MonthlySummary.TaxWithheldJanuary,
							TaxWithheldFebruary = inf.MonthlySummary.TaxWithheldFebruary,
							TaxWithheldMarch = inf.MonthlySummary.TaxWithheldMarch,
							TaxWithheldApril = inf.MonthlySummary.TaxWithheldApril,
							TaxWithheldMay = inf.MonthlySummary.TaxWithheldMay,
							TaxWithheldJune = inf.MonthlySummary.TaxWithheldJune,
							TaxWithheldJuly = inf.MonthlySummary.TaxWithheldJuly,
							TaxWithheldAugust = inf.MonthlySummary.TaxWithheldAugust,
							TaxWithheldSeptember = inf.MonthlySummary.TaxWithheldSeptember,
							TaxWithheldOctober = inf.MonthlySummary.TaxWithheldOctober,
							TaxWithheldNovember = inf.MonthlySummary.TaxWithheldNovember,
							TaxWithheldDecember = inf.MonthlySummary.TaxWithheldDecember
						};

			// This may run on map entries or on earlier reduced rows, so each step must give the
			// same answer either way. Sums and the maximum CreatedOn do: a company with three
			// documents gets TotalCount 1+1+1 = 3 at once, or 2+1 = 3 when a partial row of 2 is
			// reduced again with one new entry.
			Reduce = results => from r in results
			                    orderby r.CreatedOn
			                    group r by new
				                              {
					                              // CompanyId is the only key field; adding another
					                              // field here would split each company into several
					                              // rows.
					                              r.CompanyId
				                              }
			                    into g
			                    let latest = g.OrderByDescending(x => x.CreatedOn).First()
			                    select new
				                           {
					                               // latest is the entry with the greatest CreatedOn,
					                               // and a group always has at least one entry, so
					                               // First always finds one. When two entries share the
					                               // same CreatedOn, either one gives the same time.
					                               g.Key.CompanyId,
					                               latest.CreatedOn,
					                               TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans = g.Sum(x=> x.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans),
					                               TaxWithheldFromLumpSumDistributions20 = g.Sum(x => x.TaxWithheldFromLumpSumDistributions20),
					                               TaxWithheldFromLumpSumDistributions10 = g.Sum(x => x.TaxWithheldFromLumpSumDistributions10),
					                               TaxWithheldDistributionsNonQualifiedPlans = g.Sum(x => x.TaxWithheldDistributionsNonQualifiedPlans),
					                               TaxWithheldOtherDistributionsQualifiedPlans10 = g.Sum(x => x.TaxWithheldOtherDistributionsQualifiedPlans10),
					                               TaxWithheldAnnuities = g.Sum(x => x.TaxWithheldAnnuities),
					                               TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount = g.Sum(x => x.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount),
					                               TaxWithheldDistributionsRetirementSavingsAccountProgram10 = g.Sum(x => x.TaxWithheldDistributionsRetirementSavingsAccountProgram10),
					                               TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 = g.Sum(x => x.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10),
					                               TaxWithheldNonresidentsDistributions = g.Sum(x => x.TaxWithheldNonresidentsDistributions),
					                               TaxWithheldOtherDistributions = g.Sum(x => x.TaxWithheldOtherDistributions),
					                               IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane = g.Sum(x => x.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane),

					                               TaxWithheldJanuary = 0,
					                               TaxWithheldFebruary = 0,
					                               TaxWithheldMarch = 0,
					                               TaxWithheldApril = 0,
					                               TaxWithheldMay = 0,
					                               TaxWithheldJune = 0,
					                               TaxWithheldJuly = 0,
					                               TaxWithheldAugust = 0,
					                               TaxWithheldSeptember = 0,
					                               TaxWithheldOctober = 0,
					                               TaxWithheldNovember = 0,
					                               TaxWithheldDecember = 0,

					                               TotalCount = g.Sum(x => x.TotalCount)
				                           };
		}
	}
}
