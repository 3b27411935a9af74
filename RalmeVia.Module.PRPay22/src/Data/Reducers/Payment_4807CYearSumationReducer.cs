/*
 * Builds a RavenDB map/reduce index that totals Puerto Rico 480.7C withholding amounts from
 * payments. The map keeps only payments whose informative type is I480_7C and copies their
 * withholding figures into flat fields. The reduce groups those rows by company, contractor and
 * exact pay date and adds up each amount. Queries read the totals through the nested Result class.
 * Each map field name must match a Result property for the values to reach it.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    /// <summary>
    /// The index works over Payment documents and returns Result rows. It runs its logic only once
    /// the index is registered with a RavenDB document store.
    /// </summary>
    public class Payment_4807CYearSumationReducer : AbstractIndexCreationTask<Payment, Payment_4807CYearSumationReducer.Result>
    {
        public Payment_4807CYearSumationReducer()
        {
            // The where clause comes before every cast to I480_7C, so payments of other
            // informative types never reach those casts.
            Map = payrolls => from p in payrolls
                where p.InformativeTypeId == InformativeType.I480_7C
                select new
                {
                    // The three identity fields become the reduce key. Most amounts come from the
                    // informative's Amount part, but the last one is read from its Distributions
                    // part.
                    p.CompanyId,
                    p.ContractorId,
                    p.PayDate,
                    p.InformativeTypeId,
                    TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans = ((I480_7C)p.Informative).Amount.TaxWithheldAnnuityOrPeriodicPayments,    // 15. 1A
                    TaxWithheldFromLumpSumDistributions20 = ((I480_7C)p.Informative).Amount.TaxWithheldLumpSumDistributions20Pct,    // 16. 1B
                    TaxWithheldFromLumpSumDistributions10 = ((I480_7C)p.Informative).Amount.TaxWithheldLumpSumDistributions10Pct,    // 17. 1C
                    TaxWithheldDistributionsNonQualifiedPlans = ((I480_7C)p.Informative).Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans,    // 18. 1D
                    TaxWithheldOtherDistributionsQualifiedPlans10 = ((I480_7C)p.Informative).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct,    // 19. 1E
                    TaxWithheldAnnuities = ((I480_7C)p.Informative).Amount.TaxWithheldAnnuities,                            // 20. 1F
                    TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount = ((I480_7C)p.Informative).Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA,  // 21. 1G
                    TaxWithheldDistributionsRetirementSavingsAccountProgram10 = ((I480_7C)p.Informative).Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct,  // 22. 1H
                    TaxWithheldNonresidentsDistributions = ((I480_7C)p.Informative).Amount.TaxWithheldNonresidentDistributions,    // 23. 1J
                    TaxWithheldOtherDistributions = ((I480_7C)p.Informative).Amount.TaxWithheldOtherDistributions,   // 24. 1K
                    IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane = ((I480_7C)p.Informative).Distributions.TaxWithheldEconomicEmergency,   // 25. Income tax withheld from eligible distributions, Check box for extreme economic emergency
                };

            // RavenDB may feed reduce output back into this reduce, so its result must have the
            // same shape and field names as the map output. For example, two mapped rows with the
            // same company, contractor and pay date, holding 100 and 50 in the 1A field, reduce to
            // one row with 150.
            Reduce = results => from r in results
                group r by new
                {
                    // The grouping uses the full PayDate value, not only its year. Payments on
                    // different dates stay in separate rows.
                    r.CompanyId,
                    r.ContractorId,
                    r.PayDate,
                } into g
                select new
                {
                    // All rows in a group share the same PayDate, so taking the last one gives
                    // back the key value. InformativeTypeId is always I480_7C because of the map
                    // filter.
                    CompanyId = g.Key.CompanyId,
                    ContractorId = g.Key.ContractorId,
                    PayDate = g.Select(x => x.PayDate).Last(),
                    InformativeTypeId = g.Select(x => x.InformativeTypeId).Last(),
                    TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans = g.Sum(a => a.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans),
                    TaxWithheldFromLumpSumDistributions20 = g.Sum(a => a.TaxWithheldFromLumpSumDistributions20),
                    TaxWithheldFromLumpSumDistributions10 = g.Sum(a => a.TaxWithheldFromLumpSumDistributions10),
                    TaxWithheldDistributionsNonQualifiedPlans = g.Sum(a => a.TaxWithheldDistributionsNonQualifiedPlans),
                    TaxWithheldOtherDistributionsQualifiedPlans10 = g.Sum(a => a.TaxWithheldOtherDistributionsQualifiedPlans10),
                    TaxWithheldAnnuities = g.Sum(a => a.TaxWithheldAnnuities),
                    TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount = g.Sum(a => a.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount),
                    TaxWithheldDistributionsRetirementSavingsAccountProgram10 = g.Sum(a => a.TaxWithheldDistributionsRetirementSavingsAccountProgram10),
                    TaxWithheldNonresidentsDistributions = g.Sum(a => a.TaxWithheldNonresidentsDistributions),
                    TaxWithheldOtherDistributions = g.Sum(a => a.TaxWithheldOtherDistributions),
                    IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane = g.Sum(a => a.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane),
                };
        }


        /// <summary>
        /// Typed shape used to query this index. Properties are filled by name from the reduce
        /// output.
        /// </summary>
        public class Result
        {
            public string                       CompanyId { get; set; }
            public string                       ContractorId { get; set; }
            /// <summary>
            /// Holds the pay date the row was grouped on.
            /// </summary>
            public DateTime                     PayDate { get; set; }
            /// <summary>
            /// Always I480_7C, because the map filter lets no other type through.
            /// </summary>
            public InformativeType              InformativeTypeId { get; set; }
            public decimal                      TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans { get; set; }   // 1A    
            public decimal                      TaxWithheldFromLumpSumDistributions20 { get; set; }   // 1B  
            public decimal                      TaxWithheldFromLumpSumDistributions10 { get; set; }   // 1C  
            public decimal                      TaxWithheldDistributionsNonQualifiedPlans { get; set; }   // 1D  
            public decimal                      TaxWithheldOtherDistributionsQualifiedPlans10 { get; set; }   // 1E  
            public decimal                      TaxWithheldAnnuities { get; set; }   // 1F  
            public decimal                      TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount { get; set; }   // 1G
            public decimal                      TaxWithheldDistributionsRetirementSavingsAccountProgram10 { get; set; }   // 1H
            public decimal                      TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 { get; set; }   // 1I    
            public decimal                      TaxWithheldNonresidentsDistributions { get; set; }   // 1J  
            public decimal                      TaxWithheldOtherDistributions { get; set; }   // 1K  
            /// <summary>
            /// Filled from the informative's Distributions part, not its Amount part.
            /// </summary>
            public decimal                      IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane { get; set; }
            public decimal                      TotalTaxWithheld { get; set; }
        }
    }
}
