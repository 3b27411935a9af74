namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Every income type is one TypeOfIncomeModel, and none of them is created here, so each may be
    /// null.
    /// </summary>
    public class I480_6B1Part1Model
    {
        /// <summary>
        /// When set, credit from the previous year is applied to this filing.
        /// </summary>
        public bool ApplyCreditFromPreviousYear { get; set; }

        //(1) Compensations for services rendered by individuals
        public TypeOfIncomeModel ServicesRenderedByIndividuals { get; set; }

        //(2) Compensations for services rendered by corporations and partnership
        public TypeOfIncomeModel ServicesRenderedByCorporationsAndPartnership { get; set; }

        //(3) Payments made as judicial or extrajudicial indemnification
        public TypeOfIncomeModel JudicialOrExtrajudicialIndemnification { get; set; }

        // DIVIDENDS ///
        public TypeOfIncomeModel Dividends { get; set; }
        /// <summary>
        /// Unlike the other lines, these two carry no form line number.
        /// </summary>
        public TypeOfIncomeModel DividendsPreferentialRateSpecialAct { get; set; }
        public TypeOfIncomeModel DividendsWithhold15 { get; set; }

        //(6) Compensation from sporting event
        public TypeOfIncomeModel CompensationPaidSport { get; set; }

        //(7) Interests paid Under Section 1023.04 WTHLD
        public TypeOfIncomeModel InterestUnderSection1023_04 { get; set; }
        //(8) Section 1023.05 B
        public TypeOfIncomeModel InterestUnderSection1023_05b { get; set; }

        //(9) Dividends of income of industrial development income
        public TypeOfIncomeModel DividendsFromIndustrialDevelopmentIncome { get; set; }

        //(14) Dividends of Act 14-2017
        public TypeOfIncomeModel DividendsAct142017 { get; set; }

        //(15) Other payments
        public TypeOfIncomeModel OtherPayments { get; set; }

        //Total
        public TypeOfIncomeModel Total { get; set; }
    }
}
