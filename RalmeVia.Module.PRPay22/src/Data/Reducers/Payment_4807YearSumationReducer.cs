/*
 * Builds a RavenDB map-reduce index that totals the tax withheld on 480.7 informative payments.
 * The map step keeps only payments whose informative type is I480_7, reads six withheld amounts
 * from each payment's informative record, and adds them into a per-payment total. The reduce step
 * merges those rows per company, contractor and pay date, summing every amount. Queries read the
 * merged rows as the Result class.
 */
using System;
using System.Linq;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    public class Payment_4807YearSumationReducer : AbstractIndexCreationTask<Entities.Payment, Payment_4807YearSumationReducer.Result>
    {
        /// <summary>
        /// One merged row of the index. Its property names must match the map and reduce anonymous
        /// objects, because RavenDB binds the fields by name.
        /// </summary>
        public class Result
        {
            public string CompanyId { get; set; }

            public string ContractorId { get; set; }

            public DateTime PayDate { get; set; }

            public InformativeType InformativeTypeId { get; set; }

            public decimal Interests17Prc { get; set; }

            public decimal IncomeFromSourcesWithingPr17Prc { get; set; }

            public decimal IncomeFromGovermentPensioners { get; set; }

            public decimal IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency { get; set; }

            public decimal Nonresidents { get; set; }

            public decimal PenaltyWithheld { get; set; }

            public decimal Total { get; set; }
        }

        public Payment_4807YearSumationReducer()
        {
            // Every payment that passes the filter has its Informative read as an I480_7. Total is
            // the sum of the six withheld amounts, so 10 interest plus 3 penalty with the rest
            // zero gives 13.
            Map = payrolls => payrolls.Where(p =>
                p.InformativeTypeId == InformativeType.I480_7).Select(p => new
                {
                    p.CompanyId,
                    p.ContractorId,
                    p.PayDate,
                    p.InformativeTypeId,
                    Interests17Prc = ((I480_7)p.Informative).Amount.TaxWithheldFromInterest,
                    IncomeFromSourcesWithingPr17Prc = ((I480_7)p.Informative).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico,
                    IncomeFromGovermentPensioners = ((I480_7)p.Informative).Amount.TaxWithheldIncomeFromGovernmentPensioners,
                    IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency = ((I480_7)p.Informative).Amount.TaxWithheldEconomicEmergency,
                    Nonresidents = ((I480_7)p.Informative).Amount.TaxWithheldSourceNonResidents,
                    PenaltyWithheld = ((I480_7)p.Informative).Amount.PenaltyWithheld,
                    Total = ((I480_7)p.Informative).Amount.TaxWithheldFromInterest
                        + ((I480_7)p.Informative).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico
                        + ((I480_7)p.Informative).Amount.TaxWithheldIncomeFromGovernmentPensioners
                        + ((I480_7)p.Informative).Amount.TaxWithheldEconomicEmergency
                        + ((I480_7)p.Informative).Amount.TaxWithheldSourceNonResidents
                        + ((I480_7)p.Informative).Amount.PenaltyWithheld,
                });

            
            // Groups by company, contractor and exact PayDate, so payments on different days stay
            // in separate rows. RavenDB may run the reduce again on its own output, so each field
            // is either taken from the group or summed.
            Reduce = results =>
                from r in results
                group r by new { r.CompanyId, r.ContractorId, r.PayDate }
                into g
                select new
                {
                    g.Key.CompanyId,
                    g.Key.ContractorId,
                    PayDate= g.Select(m=>m.PayDate).Last(),
                    InformativeTypeId=g.Select(m=>m.InformativeTypeId).Last(),
                    Interests17Prc = g.Sum(a => a.Interests17Prc),
                    IncomeFromSourcesWithingPr17Prc = g.Sum(a => a.IncomeFromSourcesWithingPr17Prc),
                    IncomeFromGovermentPensioners = g.Sum(a => a.IncomeFromGovermentPensioners),
                    IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency = g.Sum(a => a.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency),
                    Nonresidents = g.Sum(a => a.Nonresidents),
                    PenaltyWithheld = g.Sum(a => a.PenaltyWithheld),
                    Total = g.Sum(a => a.Total),
               };
            
        }
    }
}
