using System;

namespace RalmeVia.Module.PRPay22.Models
{

    /// <summary>
    /// Model to view/save in server the information of I480.6 AB - 2015
    /// </summary>
    public class I480_6ABViewModel
    {
        /// <summary>
        /// Both amount groups are created up front so that every field can be bound.
        /// </summary>
        public I480_6ABViewModel()
        {
            AmountPaid = new I480_6ABAmountPaidViewModel();
            AmountWithheld = new I480_6ABAmountWithheldViewModel();
        }

        /// <summary>
        /// View model for Amount Paid field
        /// </summary>
        public I480_6ABAmountPaidViewModel AmountPaid { get; set; }

        /// <summary>
        /// View model for Amount Withheld field
        /// </summary>
        public I480_6ABAmountWithheldViewModel AmountWithheld { get; set; }

        /// <summary>
        /// The sub and year-to-date totals are stored as text; nothing in this model works them
        /// out.
        /// </summary>
        public string SubYTDServicesTotal { get; set; }

        public string SubYTDPaidTotal { get; set; }

        public string YTDServicesTotal { get; set; }

        public string YTDPaidTotal { get; set; }

        /// <summary>
        /// The percentage is kept as entered, as text.
        /// </summary>
        public string DividendsPercent { get; set; }
        public string IndividualExpenses { get; set; }
        public string CorporationExpenses { get; set; }
    }

    /// <summary>
    /// View model for 480.6A and B Amount Paid field
    /// </summary>
    public class I480_6ABAmountPaidViewModel
    {
        // (4) Payments to Individuals for services
        public string PaymentsIndividual { get; set; }

        //(5) Payments to corporations and partnership for services
        public string PaymentsCorporation { get; set; }

        //(6) Payments to individuals and corporations by Judicial indemnifications
        public string PaymentsJudicial { get; set; }

        public string Commissions { get; set; }

        public string Rents { get; set; }

        /// <summary>
        /// This paid field has no counterpart in the withheld model.
        /// </summary>
        public string DividendsNoWithholding { get; set; }

        /// <summary>
        /// The 10 and 15 refer to withholding rates, and each has a matching field in the withheld
        /// model.
        /// </summary>
        public string DividendsWithhold10 { get; set; }

        public string DividendsWithhold15 { get; set; }

        //(9) Dividends from industrial development income (Act 135)
        public string DividendsIndustrial { get; set; }

        public string CapitalGainDistributions { get; set; }

        /// <summary>
        /// Interest earned NO Withhol#14
        /// This property is obsolete for {version}
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public string InterestNoWithholding { get; set; }

        /// <summary>
        /// Interest under 1023.04 NO Wthld #17
        /// </summary>
        public string InterestSection04 { get; set; }

        /// <summary>
        /// Interest under 1023.05b NO Wthld #18
        /// </summary>
        public string InterestSection05B { get; set; }
        
        /// <summary>
        /// Compensation from sporting event #19
        /// </summary>
        public string CompensationPaidSport { get; set; }

        /// <summary>
        /// Paid only; there is no withheld counterpart.
        /// </summary>
        public string DebtDischarge { get; set; }

        /// <summary>
        /// Dividends from Act 14-2017 #22
        /// </summary>
        public string DividendsAct142017 { get; set; }

        public string OtherPayments { get; set; }

        /// <summary>
        /// Gross proceeds have no withheld counterpart and may sit outside Total; the model does
        /// not decide this.
        /// </summary>
        public string GrossProceeds { get; set; }

        /// <summary>
        /// Total
        /// </summary>
        public string Total { get; set; }
    }

    /// <summary>
    /// View model for 480.6A and B Amoun Withheld fields
    /// </summary>
    public class I480_6ABAmountWithheldViewModel
    {
        // (4) Payments to Individuals for services
        public string PaymentsIndividual { get; set; }

        //(5) Payments to corporations and partnership for services
        public string PaymentsCorporation { get; set; }

        //(6) Payments to individuals and corporations by Judicial indemnifications
        public string PaymentsJudicial { get; set; }

        public string DividendsWithhold10 { get; set; }

        public string DividendsWithhold15 { get; set; }

        //(9) Dividends from industrial development income (Act 135) w/ Withhold
        public string DividendsIndustrial { get; set; }

        /// <summary>
        /// Interest under 1023.04 Wthld #17
        /// </summary>
        public string InterestSection04 { get; set; }

        /// <summary>
        /// Interest under 1023.05b Wthld #18
        /// </summary>
        public string InterestSection05B { get; set; }

        /// <summary>
        /// Compensation from sporting event #19
        /// </summary>
        public string CompensationPaidSport { get; set; }

        /// <summary>
        /// Dividends from Act 14-2017 #22
        /// </summary>
        public string DividendsAct142017 { get; set; }

        public string OtherPayments { get; set; }

        /// <summary>
        /// Stored total; it is not derived from the fields above within this model.
        /// </summary>
        public string Total { get; set; }
    }
}
