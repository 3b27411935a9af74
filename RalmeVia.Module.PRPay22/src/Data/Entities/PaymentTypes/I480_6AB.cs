/*
 * Holds paid and withheld amounts for I480_6AB in two parallel classes, along with year-to-date
 * totals, expense figures and four yes/no flags. I480_6ABAmountPaid has more categories than
 * I480_6ABAmountWithheld. Commissions, Rents and Royalties, for example, have a paid amount but no
 * withheld one. SpecialContributionProfessionalAdvisoryAct482013 appears only on the withheld
 * side. The constructor creates both amount objects, decimals start at zero and flags start at
 * false.
 */
using RalmeVia.Data;
using System;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_6AB
    {
        public I480_6AB()
        {
            AmountPaid = new I480_6ABAmountPaid();
            AmountWithheld = new I480_6ABAmountWithheld();
        }

        public I480_6ABAmountPaid AmountPaid { get; set; }
        public I480_6ABAmountWithheld AmountWithheld { get; set; }
        /// <summary>
        /// The SubYTD and YTD totals are separate stored fields with no link in code to
        /// AmountPaid.Total or AmountWithheld.Total.
        /// </summary>
        public decimal SubYTDServicesTotal { get; set; }
        public decimal SubYTDPaidTotal { get; set; }
        public decimal YTDServicesTotal { get; set; }
        public decimal YTDWithheldTotal { get; set; }
        public decimal YTDPaidTotal { get; set; }
        /// <summary>
        /// A plain decimal with no range check. Nothing here fixes whether it holds a fraction such
        /// as 0.10 or a whole percent such as 10, so the code that writes it and the code that
        /// reads it must agree.
        /// </summary>
        public decimal DividendsPercent { get; set; }
        public decimal IndividualExpenses { get; set; }
        public decimal CorporationExpenses { get; set; }
        /// <summary>
        /// The four flags are independent booleans, and nothing in this class stops more than one
        /// of them from being true at once.
        /// </summary>
        public bool HealthServicesIndividuals { get; set; }
        public bool PhysiciansIndividualsAct142017 { get; set; }
        public bool HealthServicesCorporations { get; set; }
        public bool PhysiciansCorporationsAct142017 { get; set; }

    }

    public class I480_6ABAmountPaid
    {
        public decimal PaymentsIndividual { get; set; }
        public decimal PaymentsCorporation { get; set; }
        public decimal PaymentsJudicial { get; set; }
        public decimal Commissions { get; set; }
        public decimal Rents { get; set; }
        public decimal DividendsNoWithholding { get; set; }
        public decimal DividendsWithhold10 { get; set; }
        public decimal DividendsWithhold15 { get; set; }
        public decimal DividendsIndustrial { get; set; }
        public decimal CapitalGainDistributions { get; set; }
        /// <summary>
        /// Obsolete with error set to false, so existing uses compile with only a warning. As a
        /// decimal it still defaults to zero, so readers get 0 unless something sets it.
        /// </summary>
        [Obsolete("This property is obsolete for this version.", false)]
        public decimal InterestNoWithholding { get; set; }
        public decimal InterestSection04 { get; set; }
        public decimal InterestSection05B { get; set; }
        public decimal CompensationPaidSport { get; set; }
        public decimal DebtDischarge { get; set; }
        public decimal DividendsAct142017 { get; set; }
        public decimal InsurancePremiumsPaid { get; set; }
        public decimal TelecommunicationServicesPaid { get; set; }
        public decimal AdvertisingPaid { get; set; }
        public decimal PaymentsInternetCableSatelliteTelevision { get; set; }
        public decimal Royalties { get; set; }
        public decimal ReimbursedExpenses { get; set; }
        public decimal ResponsibilityPaymentHealthProviders { get; set; }
        public decimal OtherPayments { get; set; }
        public decimal GrossProceeds { get; set; }
        /// <summary>
        /// Total is stored, not summed from the fields above. If a category amount changes, the
        /// caller must update Total as well.
        /// </summary>
        public decimal Total { get; set; }
    }

    public class I480_6ABAmountWithheld
    {
        public decimal PaymentsIndividual { get; set; }
        public decimal PaymentsCorporation { get; set; }
        public decimal PaymentsJudicial { get; set; }
        public decimal DividendsWithhold10 { get; set; }
        public decimal DividendsWithhold15 { get; set; }
        public decimal DividendsIndustrial { get; set; }
        public decimal InterestSection04 { get; set; }
        public decimal InterestSection05B { get; set; }
        public decimal CompensationPaidSport { get; set; }
        public decimal DividendsAct142017 { get; set; }
        public decimal SpecialContributionProfessionalAdvisoryAct482013 { get; set; }
        public decimal OtherPayments { get; set; }
        public decimal Total { get; set; }
    }
}
