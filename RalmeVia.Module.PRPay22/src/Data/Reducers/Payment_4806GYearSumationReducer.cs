/*
 * Builds a RavenDB map/reduce index that adds up monthly amounts from payments whose informative
 * is of type I480_6G. The map step keeps only those payments and flattens two twelve-month
 * breakdowns, each with its own total, into one decimal field per month. The reduce step groups
 * those rows by company, contractor and pay date and sums every amount field, returning Result
 * records. RavenDB may feed reduce output back into the reduce step, so the map projection, the
 * reduce projection and Result must keep the same field names.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Client.Indexes;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    /// <summary>
    /// Index definition whose map input is Payment documents and whose query and reduce output is
    /// the nested Result type; the index name RavenDB uses is derived from this class name.
    /// </summary>
    public class Payment_4806GYearSumationReducer : AbstractIndexCreationTask<Payment, Payment_4806GYearSumationReducer.Result>
    {
        /// <summary>
        /// Map and Reduce are set here as expression trees, so RavenDB translates them into the
        /// server-side index definition instead of running them in this process.
        /// </summary>
        public Payment_4806GYearSumationReducer()
        {
            // Filters on InformativeTypeId before the cast to I480_6G, so only payments tagged
            // with that informative type reach the flattening below.
            Map = payments => from p in payments
                                where p.InformativeTypeId == InformativeType.I480_6G
                                let S4806G = p.Informative as I480_6G
                                select new
                                {
                                    // Each property name here must match a Result property
                                    // exactly, because the reduce step reads these rows through
                                    // the Result shape; renaming one side alone breaks the sum for
                                    // that field.
                                    CompanyId = p.CompanyId,
                                    ContractorId = p.ContractorId,
                                    PayDate = p.PayDate,
                                    InformativeTypeId = p.InformativeTypeId,

                                    CreditOrDebitCardsJanuary = S4806G.CreditOrDebitCards.January,
                                    CreditOrDebitCardsFebruary = S4806G.CreditOrDebitCards.February,
                                    CreditOrDebitCardsMarch = S4806G.CreditOrDebitCards.March,
                                    CreditOrDebitCardsApril = S4806G.CreditOrDebitCards.April,
                                    CreditOrDebitCardsMay = S4806G.CreditOrDebitCards.May,
                                    CreditOrDebitCardsJune = S4806G.CreditOrDebitCards.June,
                                    CreditOrDebitCardsJuly = S4806G.CreditOrDebitCards.July,
                                    CreditOrDebitCardsAugust = S4806G.CreditOrDebitCards.August,
                                    CreditOrDebitCardsSeptember = S4806G.CreditOrDebitCards.September,
                                    CreditOrDebitCardsOctober = S4806G.CreditOrDebitCards.October,
                                    CreditOrDebitCardsNovember = S4806G.CreditOrDebitCards.November,
                                    CreditOrDebitCardsDecember = S4806G.CreditOrDebitCards.December,
                                    CreditOrDebitCardsTotal = S4806G.CreditOrDebitCards.Total,

                                    OtherTransactionsJanuary = S4806G.OtherTransactions.January,
                                    OtherTransactionsFebruary = S4806G.OtherTransactions.February,
                                    OtherTransactionsMarch = S4806G.OtherTransactions.March,
                                    OtherTransactionsApril = S4806G.OtherTransactions.April,
                                    OtherTransactionsMay = S4806G.OtherTransactions.May,
                                    OtherTransactionsJune = S4806G.OtherTransactions.June,
                                    OtherTransactionsJuly = S4806G.OtherTransactions.July,
                                    OtherTransactionsAugust = S4806G.OtherTransactions.August,
                                    OtherTransactionsSeptember = S4806G.OtherTransactions.September,
                                    OtherTransactionsOctober = S4806G.OtherTransactions.October,
                                    OtherTransactionsNovember = S4806G.OtherTransactions.November,
                                    OtherTransactionsDecember = S4806G.OtherTransactions.December,
                                    OtherTransactionsTotal = S4806G.OtherTransactions.Total,



                                };

            // Collapses mapped rows, and earlier reduce outputs, into one Result per group by
            // summing each amount independently; for example two rows with
            // CreditOrDebitCardsJanuary of 100 and 50 in the same group produce 150.
            Reduce = results => from r in results
                                group r by new
                                {
                                    // PayDate is part of the key, so payments for the same company
                                    // and contractor that have different pay dates stay in
                                    // separate results.
                                    r.CompanyId,
                                    r.ContractorId,
                                    r.PayDate
                                }
                                    into g
                                    select new Result
                                    {
                                        // PayDate and InformativeTypeId are not summed; Last picks
                                        // one value from the group, and because PayDate is a key
                                        // field and the map keeps one informative type, every row
                                        // in a group carries the same values for both.
                                        CompanyId = g.Key.CompanyId,
                                        ContractorId = g.Key.ContractorId,
                                        PayDate = g.Select(x => x.PayDate).Last(),
                                        InformativeTypeId = g.Select(x => x.InformativeTypeId).Last(),

                                        CreditOrDebitCardsJanuary = g.Sum(a => a.CreditOrDebitCardsJanuary),
                                        CreditOrDebitCardsFebruary = g.Sum(a => a.CreditOrDebitCardsFebruary),
                                        CreditOrDebitCardsMarch = g.Sum(a => a.CreditOrDebitCardsMarch),
                                        CreditOrDebitCardsApril = g.Sum(a => a.CreditOrDebitCardsApril),
                                        CreditOrDebitCardsMay = g.Sum(a => a.CreditOrDebitCardsMay),
                                        CreditOrDebitCardsJune = g.Sum(a => a.CreditOrDebitCardsJune),
                                        CreditOrDebitCardsJuly = g.Sum(a => a.CreditOrDebitCardsJuly),
                                        CreditOrDebitCardsAugust = g.Sum(a => a.CreditOrDebitCardsAugust),
                                        CreditOrDebitCardsSeptember = g.Sum(a => a.CreditOrDebitCardsSeptember),
                                        CreditOrDebitCardsOctober = g.Sum(a => a.CreditOrDebitCardsOctober),
                                        CreditOrDebitCardsNovember = g.Sum(a => a.CreditOrDebitCardsNovember),
                                        CreditOrDebitCardsDecember = g.Sum(a => a.CreditOrDebitCardsDecember),
                                        CreditOrDebitCardsTotal = g.Sum(a => a.CreditOrDebitCardsTotal),

                                        OtherTransactionsJanuary = g.Sum(a => a.OtherTransactionsJanuary),
                                        OtherTransactionsFebruary = g.Sum(a => a.OtherTransactionsFebruary),
                                        OtherTransactionsMarch = g.Sum(a => a.OtherTransactionsMarch),
                                        OtherTransactionsApril = g.Sum(a => a.OtherTransactionsApril),
                                        OtherTransactionsMay = g.Sum(a => a.OtherTransactionsMay),
                                        OtherTransactionsJune = g.Sum(a => a.OtherTransactionsJune),
                                        OtherTransactionsJuly = g.Sum(a => a.OtherTransactionsJuly),
                                        OtherTransactionsAugust = g.Sum(a => a.OtherTransactionsAugust),
                                        OtherTransactionsSeptember = g.Sum(a => a.OtherTransactionsSeptember),
                                        OtherTransactionsOctober = g.Sum(a => a.OtherTransactionsOctober),
                                        OtherTransactionsNovember = g.Sum(a => a.OtherTransactionsNovember),
                                        OtherTransactionsDecember = g.Sum(a => a.OtherTransactionsDecember),
                                        OtherTransactionsTotal = g.Sum(a => a.OtherTransactionsTotal),
                                  
                                    };
        }



        /// <summary>
        /// Row shape shared by the reduce output and by queries against this index, with
        /// identifying fields first and then one summed decimal per month for each category.
        /// </summary>
        public class Result
        {
            /// <summary>
            /// Group key field, copied unchanged from the Payment being mapped.
            /// </summary>
            public string CompanyId { get; set; }
            public string ContractorId { get; set; }

            /// <summary>
            /// Group key field as well, so each result covers payments that share one exact pay
            /// date.
            /// </summary>
            public DateTime PayDate { get; set; }
            /// <summary>
            /// Holds the informative type the map filtered on; it is carried through reduce but is
            /// not part of the grouping key.
            /// </summary>
            public InformativeType InformativeTypeId { get; set; }

            /// <summary>
            /// Monthly card amounts from the CreditOrDebitCards breakdown, one property per
            /// calendar month, each summed across the group.
            /// </summary>
            public decimal CreditOrDebitCardsJanuary { get; set; }
            public decimal CreditOrDebitCardsFebruary { get; set; }
            public decimal CreditOrDebitCardsMarch { get; set; }
            public decimal CreditOrDebitCardsApril { get; set; }
            public decimal CreditOrDebitCardsMay { get; set; }
            public decimal CreditOrDebitCardsJune { get; set; }
            public decimal CreditOrDebitCardsJuly { get; set; }
            public decimal CreditOrDebitCardsAugust { get; set; }
            public decimal CreditOrDebitCardsSeptember { get; set; }
            public decimal CreditOrDebitCardsOctober { get; set; }
            public decimal CreditOrDebitCardsNovember { get; set; }
            public decimal CreditOrDebitCardsDecember { get; set; }
            /// <summary>
            /// Summed from each payment's own stored Total rather than recalculated from the twelve
            /// monthly fields above, so it matches their sum only if every source Total did.
            /// </summary>
            public decimal CreditOrDebitCardsTotal { get; set; }

            /// <summary>
            /// Monthly amounts from the OtherTransactions breakdown, summed per group the same way
            /// as the card months.
            /// </summary>
            public decimal OtherTransactionsJanuary { get; set; }
            public decimal OtherTransactionsFebruary { get; set; }
            public decimal OtherTransactionsMarch { get; set; }
            public decimal OtherTransactionsApril { get; set; }
            public decimal OtherTransactionsMay { get; set; }
            public decimal OtherTransactionsJune { get; set; }
            public decimal OtherTransactionsJuly { get; set; }
            public decimal OtherTransactionsAugust { get; set; }
            public decimal OtherTransactionsSeptember { get; set; }
            public decimal OtherTransactionsOctober { get; set; }
            public decimal OtherTransactionsNovember { get; set; }
            public decimal OtherTransactionsDecember { get; set; }
            /// <summary>
            /// Sum of the source OtherTransactions Total values, handled like
            /// CreditOrDebitCardsTotal and not derived from the monthly fields.
            /// </summary>
            public decimal OtherTransactionsTotal { get; set; }
        }
    }
}
