/*
 * Defines a RavenDB index over Informative4806B documents whose map emits only CompanyId and which
 * has no reduce step. The index therefore holds one entry per document and can be filtered only by
 * company. The nested Result class is the typed query shape: per-line amounts with their "Wh"
 * counterparts, per-line totals, overall totals, twelve monthly amount-paid and tax-withheld
 * pairs, and a count. None of the Result values besides CompanyId are computed by this index.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using Raven.Client.Indexes;
namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    public partial class Informative4806B1SummaryReducer : AbstractIndexCreationTask<Informative4806B, Informative4806B1SummaryReducer.Result>
    {
        /// <summary>
        /// No Reduce is assigned, so RavenDB treats this as a map-only index. Adding a reduce later
        /// would require the map to emit every Result property that the reduce outputs, so the two
        /// shapes match.
        /// </summary>
        public Informative4806B1SummaryReducer()
        {
            // No built query reads this index (the summary query adds the returns up itself); the
            // company is what the 2017 summary query filtered it on.
            Map = informatives => from i in informatives
                                  select new
                                  {
                                      // Only this field is indexed; a query on this index that
                                      // filters or sorts on any other Result property has no
                                      // indexed field behind it.
                                      i.CompanyId
                                  };
        }

        /// <summary>
        /// Serves as the index's typed result shape, which lets LINQ queries against the index name
        /// these properties, though the map above fills only CompanyId.
        /// </summary>
        public class Result
        {
            public string CompanyId { get; set;}
            public string ContractorId { get; set; }
            public DocumentType DocumentType { get; set; }
            public DateTime CreatedOn { get; set; }
            public decimal IndividualExpenses { get; set;}
            public decimal CorporationExpenses { get; set;}

            public decimal PaymentsIndividual { get; set;}
            public decimal PaymentsIndividualWh { get; set;}
            public decimal PaymentsCorporation { get; set;}
            public decimal PaymentsCorporationWh { get; set;}
            public decimal PaymentsJudicial { get; set;}
            public decimal PaymentsJudicialWh { get; set;}
            public decimal Dividends5 { get; set;}
            public decimal Dividends5Wh { get; set;}
            /// <summary>
            /// The Obsolete attribute makes the compiler warn wherever this property is referenced;
            /// the property still compiles and can be read or set.
            /// </summary>
            [Obsolete("This property is obsolete for this version.")]
            public decimal PartnershipDist { get; set;}
            [Obsolete("This property is obsolete for this version.")]
            public decimal PartnershipDistWh { get; set;}
            /// <summary>
            /// From PaymentsIndividual through OtherPayments, each amount property is followed
            /// directly by its matching "Wh" property.
            /// </summary>
            public decimal Interest102304 { get; set;}
            public decimal Interest102304Wh { get; set;}
            public decimal Dividends15 { get; set;}
            public decimal Dividends15Wh { get; set;}
            public decimal DividendsIndustrial { get; set;}
            public decimal DividendsIndustrialWh { get; set;}
            public decimal Interest102305 { get; set;}
            public decimal Interest102305Wh { get; set;}
            public decimal CompensationSports { get; set;}
            public decimal CompensationSportsWh { get; set;}
            public decimal DividendsAct142017 { get; set;}
            public decimal DividendsAct142017Wh { get; set;}
            public decimal OtherPayments { get; set;}
            public decimal OtherPaymentsWh { get; set;}
            public decimal ReimbursedExpenses { get; set;}
            public decimal ResponsibilityPaymentHealthProviders { get; set;}
            public decimal SpecialContributionProfessionalAdvisoryAct482013 { get; set;}
            // The per-line totals of the 480.6B lines that Informative4806B1SummaryQueryHandler adds up.
            public decimal DividendsWithhold15 { get; set; }
            public decimal DividendsSubjectPreferentialRateSpecialAct { get; set; }
            public decimal CompensationPaidSport { get; set; }
            public decimal InterestSection04 { get; set; }
            public decimal InterestSection05B { get; set; }
            public decimal WithheldPaymentsJudicial { get; set; }
            public decimal WithheldDividendsWithhold15 { get; set; }
            public decimal WithheldDividendsSubjectPreferentialRateSpecialAct { get; set; }
            public decimal WithheldCompensationPaidSport { get; set; }
            public decimal WithheldInterestSection04 { get; set; }
            public decimal WithheldInterestSection05B { get; set; }
            public decimal WithheldDividendsIndustrial { get; set; }
            public decimal WithheldDividendsAct142017 { get; set; }
            public decimal WithheldOtherPayments { get; set; }

            /// <summary>
            /// Total and TotalWh follow the same amount-then-"Wh" pairing as the per-line
            /// properties above.
            /// </summary>
            public decimal Total { get; set;}
            public decimal TotalWh { get; set; }

            /// <summary>
            /// Twelve amount-paid and tax-withheld pairs, one per calendar month, in order from
            /// January to December.
            /// </summary>
            public decimal AmountPaidJanuary { get; set; }
            public decimal TaxWithheldJanuary { get; set; }
            public decimal AmountPaidFebruary { get; set; }
            public decimal TaxWithheldFebruary { get; set; }
            public decimal AmountPaidMarch { get; set; }
            public decimal TaxWithheldMarch { get; set; }
            public decimal AmountPaidApril { get; set; }
            public decimal TaxWithheldApril { get; set; }
            public decimal AmountPaidMay { get; set; }
            public decimal TaxWithheldMay { get; set; }
            public decimal AmountPaidJune { get; set; }
            public decimal TaxWithheldJune { get; set; }
            public decimal AmountPaidJuly { get; set; }
            public decimal TaxWithheldJuly { get; set; }
            public decimal AmountPaidAugust { get; set; }
            public decimal TaxWithheldAugust { get; set; }
            public decimal AmountPaidSeptember { get; set; }
            public decimal TaxWithheldSeptember { get; set; }
            public decimal AmountPaidOctober { get; set; }
            public decimal TaxWithheldOctober { get; set; }
            public decimal AmountPaidNovember { get; set; }
            public decimal TaxWithheldNovember { get; set; }
            public decimal AmountPaidDecember { get; set; }
            public decimal TaxWithheldDecember { get; set; }

            /// <summary>
            /// This is the only integer member; every other numeric value in Result is decimal.
            /// </summary>
            public int TotalCount { get; set;}
        }
    }
}
