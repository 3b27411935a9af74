/*
 * Lays out part 1 of the I480_6B1 view as thirteen TypeOfIncomeViewModel lines, twelve income
 * categories plus a Total, along with a flag for applying credit from the previous year.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.ValueObjects;

namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_6B1Part1ViewModel
    {
        /// <summary>
        /// Plain flag, false on a new instance; nothing here uses it to adjust any amount.
        /// </summary>
        public bool ApplyCreditFromPreviousYear { get; set; }
        public TypeOfIncomeViewModel ServicesRenderedByIndividuals { get; set; }
        public TypeOfIncomeViewModel ServicesRenderedByCorporationsAndPartnership { get; set; }
        public TypeOfIncomeViewModel JudicialOrExtrajudicialIndemnification { get; set; }
        public TypeOfIncomeViewModel Dividends { get; set; }
        public TypeOfIncomeViewModel DividendsPreferentialRateSpecialAct { get; set; }
        public TypeOfIncomeViewModel DividendsWithhold15 { get; set; }
        public TypeOfIncomeViewModel CompensationPaidSport { get; set; }
        public TypeOfIncomeViewModel InterestUnderSection1023_04 { get; set; }
        public TypeOfIncomeViewModel InterestUnderSection1023_05b { get; set; }
        public TypeOfIncomeViewModel DividendsFromIndustrialDevelopmentIncome { get; set; }
        public TypeOfIncomeViewModel DividendsAct142017 { get; set; }
        public TypeOfIncomeViewModel OtherPayments { get; set; }
        /// <summary>
        /// Total is stored like the other lines and is not computed from the twelve above, so it
        /// keeps its value when a category changes.
        /// </summary>
        public TypeOfIncomeViewModel Total { get; set; }
    }
}
