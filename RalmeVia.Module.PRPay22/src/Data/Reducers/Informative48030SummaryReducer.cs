/*
 * Defines a RavenDB index over stored 480.6C informatives that flattens each return into one
 * entry: company, document type, paid and withheld amounts by income type, and paid and withheld
 * amounts by month. The constructor sets only Map, so the index holds one entry per document.
 * Result describes that entry's shape and is what a query projects into. Map member names and
 * Result property names are the only link between the two, so they must match one for one.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using Raven.Client.Indexes;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    /// <summary>
    /// One row per 480.6C return of a company for the 480.30 annual summary: the amounts paid and
    /// withheld by income type and by month. The summary query adds the rows up, counts the
    /// returns not deleted and works out Total and TotalWh.
    /// </summary>
    public class Informative48030SummaryReducer : AbstractIndexCreationTask<Informative4806C, Informative48030SummaryReducer.Result>
    {
        /// <summary>
        /// The constructor only assigns the Map expression; RavenDB turns it into an index
        /// definition and runs it on the server for every stored Informative4806C, not on the
        /// client.
        /// </summary>
        public Informative48030SummaryReducer()
        {
            // Each income type yields two fields: the amount paid under its own name and the
            // amount withheld under the same name with Wh added, both read from the return's Data.
            Map = informatives => from i in informatives
                              select new
                              {
                                  // CompanyId lets a query pick out one company's returns, and
                                  // DocumentType travels with each entry so returns of different
                                  // document types, such as deleted ones, can be told apart.
                                  i.CompanyId,
                                  i.DocumentType,
                                  SalariesWagesCompensations = i.Data.AmountPaid.SalariesWagesCompensations,
                                  SalariesWagesCompensationsWh = i.Data.AmountWithheld.SalariesWagesCompensations,
                                  ServicesRenderedIndependentContractors = i.Data.AmountPaid.ServicesRenderedIndependentContractors,
                                  ServicesRenderedIndependentContractorsWh = i.Data.AmountWithheld.ServicesRenderedIndependentContractors,
                                  CompensationPaidByIntlAsscFedSportTeam = i.Data.AmountPaid.CompensationPaidByIntlAsscFedSportTeam,
                                  CompensationPaidByIntlAsscFedSportTeamWh = i.Data.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam,
                                  SaleOfProperty = i.Data.AmountPaid.SaleOfProperty,
                                  SaleOfPropertyWh = i.Data.AmountWithheld.SaleOfProperty,
                                  Dividends = i.Data.AmountPaid.Dividends,
                                  DividendsWh = i.Data.AmountWithheld.Dividends,
                                  Dividends10 = i.Data.AmountPaid.Dividends10,
                                  Dividends10Wh = i.Data.AmountWithheld.Dividends10,
                                  Dividends15 = i.Data.AmountPaid.Dividends15,
                                  Dividends15Wh = i.Data.AmountWithheld.Dividends15,
                                  Royalties = i.Data.AmountPaid.Royalties,
                                  RoyaltiesWh = i.Data.AmountWithheld.Royalties,
                                  RoyaltiesGreater10Pct = i.Data.AmountPaid.RoyaltiesGreater10Pct,
                                  RoyaltiesGreater10PctWh = i.Data.AmountWithheld.RoyaltiesGreater10Pct,
                                  Interest = i.Data.AmountPaid.Interest,
                                  InterestWh = i.Data.AmountWithheld.Interest,
                                  Rents = i.Data.AmountPaid.Rents,
                                  RentsWh = i.Data.AmountWithheld.Rents,
                                  PublicShows = i.Data.AmountPaid.PublicShows,
                                  PublicShowsWh = i.Data.AmountWithheld.PublicShows,
                                  Others = i.Data.AmountPaid.Others,
                                  OthersWh = i.Data.AmountWithheld.Others,
                                  PaymentsForServicesRenderedOutsideOfPuertoRico = i.Data.AmountPaid.PaymentsForServicesRenderedOutsideOfPuertoRico,
                                  OtherPaymentsNotSubjectWithholding = i.Data.AmountPaid.OtherPaymentsNotSubjectWithholding,
                                  ProfesionalAndAdvisorAct48 = i.Data.AmountWithheld.ProfesionalAndAdvisorAct48,
                                  AmountPaidJanuary = i.MonthlySummary == null ? 0 : i.MonthlySummary.AmountPaidJanuary,
                                  TaxWithheldJanuary = i.MonthlySummary == null ? 0 : i.MonthlySummary.TaxWithheldJanuary,
                                  AmountPaidFebruary = i.MonthlySummary == null ? 0 : i.MonthlySummary.AmountPaidFebruary,
                                  TaxWithheldFebruary = i.MonthlySummary == null ? 0 : i.MonthlySummary.TaxWithheldFebruary,
                                  AmountPaidMarch = i.MonthlySummary == null ? 0 : i.MonthlySummary.AmountPaidMarch,
                                  TaxWithheldMarch = i.MonthlySummary == null ? 0 : i.MonthlySummary.TaxWithheldMarch,
                                  AmountPaidApril = i.MonthlySummary == null ? 0 : i.MonthlySummary.AmountPaidApril,
                                  TaxWithheldApril = i.MonthlySummary == null ? 0 : i.MonthlySummary.TaxWithheldApril,
                                  AmountPaidMay = i.MonthlySummary == null ? 0 : i.MonthlySummary.AmountPaidMay,
                                  TaxWithheldMay = i.MonthlySummary == null ? 0 : i.MonthlySummary.TaxWithheldMay,
                                  AmountPaidJune = i.MonthlySummary == null ? 0 : i.MonthlySummary.AmountPaidJune,
                                  TaxWithheldJune = i.MonthlySummary == null ? 0 : i.MonthlySummary.TaxWithheldJune,
                                  AmountPaidJuly = i.MonthlySummary == null ? 0 : i.MonthlySummary.AmountPaidJuly,
                                  TaxWithheldJuly = i.MonthlySummary == null ? 0 : i.MonthlySummary.TaxWithheldJuly,
                                  AmountPaidAugust = i.MonthlySummary == null ? 0 : i.MonthlySummary.AmountPaidAugust,
                                  TaxWithheldAugust = i.MonthlySummary == null ? 0 : i.MonthlySummary.TaxWithheldAugust,
                                  AmountPaidSeptember = i.MonthlySummary == null ? 0 : i.MonthlySummary.AmountPaidSeptember,
                                  TaxWithheldSeptember = i.MonthlySummary == null ? 0 : i.MonthlySummary.TaxWithheldSeptember,
                                  AmountPaidOctober = i.MonthlySummary == null ? 0 : i.MonthlySummary.AmountPaidOctober,
                                  TaxWithheldOctober = i.MonthlySummary == null ? 0 : i.MonthlySummary.TaxWithheldOctober,
                                  AmountPaidNovember = i.MonthlySummary == null ? 0 : i.MonthlySummary.AmountPaidNovember,
                                  TaxWithheldNovember = i.MonthlySummary == null ? 0 : i.MonthlySummary.TaxWithheldNovember,
                                  AmountPaidDecember = i.MonthlySummary == null ? 0 : i.MonthlySummary.AmountPaidDecember,
                                  TaxWithheldDecember = i.MonthlySummary == null ? 0 : i.MonthlySummary.TaxWithheldDecember,
                                  i.Data.DividendsPercent,
                                  i.Data.RoyaltiesPercent
                              };
        }

        /// <summary>
        /// Shape of one index entry as a query reads it back. Every property except TotalCount,
        /// Total and TotalWh is filled by the Map member of the same name; a property renamed on
        /// only one side reads as its default, 0 for numbers.
        /// </summary>
        public class Result
        {
            /// <summary>
            /// Copied as written on the return, so a filter for one company must match this exact
            /// string.
            /// </summary>
            public string CompanyId { get; set; }
            public DocumentType DocumentType { get; set; }
            /// <summary>
            /// The Map never sets TotalCount, so every entry carries 0 here; the count of returns
            /// is worked out over the entries, not stored per return.
            /// </summary>
            public int TotalCount { get; set; }
            /// <summary>
            /// Salaries paid on this single return; a company figure is the sum over its entries,
            /// so two returns of 1,200 and 800 give 2,000.
            /// </summary>
            public decimal SalariesWagesCompensations { get; set; }
            public decimal SalariesWagesCompensationsWh { get; set; }
            public decimal ServicesRenderedIndependentContractors { get; set; }
            public decimal ServicesRenderedIndependentContractorsWh { get; set; }
            public decimal CompensationPaidByIntlAsscFedSportTeam { get; set; }
            public decimal CompensationPaidByIntlAsscFedSportTeamWh { get; set; }
            public decimal SaleOfProperty { get; set; }
            public decimal SaleOfPropertyWh { get; set; }
            /// <summary>
            /// A return with 500 paid in dividends and 50 withheld maps to Dividends 500 and
            /// DividendsWh 50. Dividends10 and Dividends15 keep separate pairs and are not folded
            /// into plain Dividends.
            /// </summary>
            public decimal Dividends { get; set; }
            public decimal DividendsWh { get; set; }
            public decimal Dividends10 { get; set; }
            public decimal Dividends10Wh { get; set; }
            public decimal Dividends15 { get; set; }
            public decimal Dividends15Wh { get; set; }
            public decimal Royalties { get; set; }
            public decimal RoyaltiesWh { get; set; }
            public decimal RoyaltiesGreater10Pct { get; set; }
            public decimal RoyaltiesGreater10PctWh { get; set; }
            public decimal Interest { get; set; }
            public decimal InterestWh { get; set; }
            public decimal Rents { get; set; }
            public decimal RentsWh { get; set; }
            public decimal PublicShows { get; set; }
            public decimal PublicShowsWh { get; set; }
            public decimal Others { get; set; }
            public decimal OthersWh { get; set; }
            /// <summary>
            /// This and OtherPaymentsNotSubjectWithholding come only from AmountPaid and have no Wh
            /// partner, so no withholding is mapped for them.
            /// </summary>
            public decimal PaymentsForServicesRenderedOutsideOfPuertoRico { get; set; }
            public decimal OtherPaymentsNotSubjectWithholding { get; set; }
            /// <summary>
            /// Read from AmountWithheld only, with no paid amount mapped alongside it.
            /// </summary>
            public decimal ProfesionalAndAdvisorAct48 { get; set; }
            /// <summary>
            /// The twenty-four monthly fields come from MonthlySummary. A return whose
            /// MonthlySummary is null maps 0 for every month, so it adds nothing to the monthly
            /// figures while its income-type amounts still count.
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
            /// DividendsPercent and RoyaltiesPercent are copied unchanged from the return's Data,
            /// one value per entry.
            /// </summary>
            public decimal DividendsPercent { get; set; }
            public decimal RoyaltiesPercent { get; set; }
            /// <summary>
            /// Total and TotalWh are never written by the Map, so every entry holds 0; any other
            /// value is set after the index is read.
            /// </summary>
            public decimal Total { get; set; }
            public decimal TotalWh { get; set; }
        }
    }
}
