/*
 * Holds one TypeOfIncome block per income category for I480_30Part1, plus a flag for applying a
 * credit from the previous year. The constructor fills every category except
 * PartnershipsDistributions with a new TypeOfIncome, so callers can write into nested members
 * without null checks. PartnershipsDistributions stays null until something assigns it. Total is
 * stored like the other categories, and nothing in this class sums them into it.
 */
using System;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_30Part1
    {
        /// <summary>
        /// Each object gets its own TypeOfIncome instances, so a write through one category never
        /// shows up in another.
        /// </summary>
        public I480_30Part1()
        {
            SalariesWagesCompensations = new TypeOfIncome();
            ServicesRenderedIndependentContractors = new TypeOfIncome();
            CompensationPaidByIntlAsscFedSportTeam = new TypeOfIncome();
            SaleOfProperty = new TypeOfIncome();
            Dividends = new TypeOfIncome();
            Dividends10 = new TypeOfIncome();
            Dividends15 = new TypeOfIncome();
            Royalties = new TypeOfIncome();
            RoyaltiesGreater10Pct = new TypeOfIncome();
            Interest = new TypeOfIncome();
            Rents = new TypeOfIncome();
            PublicShows = new TypeOfIncome();
            Others = new TypeOfIncome();
            PaymentsForServicesRenderedOutsideOfPuertoRico = new TypeOfIncome();
            OtherPaymentsNotSubjectWithholding = new TypeOfIncome();
            Total = new TypeOfIncome();
        }

        public bool ApplyCreditFromPreviousYear { get; set; }
        public TypeOfIncome SalariesWagesCompensations { get; set; }
        public TypeOfIncome ServicesRenderedIndependentContractors { get; set; }
        public TypeOfIncome CompensationPaidByIntlAsscFedSportTeam { get; set; }
        public TypeOfIncome SaleOfProperty { get; set; }
        public TypeOfIncome Dividends { get; set; }
        public TypeOfIncome Dividends10 { get; set; }
        public TypeOfIncome Dividends15 { get; set; }
        public TypeOfIncome Royalties { get; set; }
        public TypeOfIncome RoyaltiesGreater10Pct { get; set; }
        public TypeOfIncome Interest { get; set; }
        public TypeOfIncome Rents { get; set; }
        public TypeOfIncome PublicShows { get; set; }
        /// <summary>
        /// Marked obsolete with error set to false, so using it gives a compiler warning rather
        /// than an error. The constructor skips it, so it starts as null and readers must check it
        /// before use.
        /// </summary>
        [Obsolete("This property is obsolete for this version.", false)]
        public TypeOfIncome PartnershipsDistributions { get; set; }
        public TypeOfIncome Others { get; set; }
        public TypeOfIncome PaymentsForServicesRenderedOutsideOfPuertoRico { get; set; }
        public TypeOfIncome OtherPaymentsNotSubjectWithholding { get; set; }
        public TypeOfIncome Total { get; set; }
    }
}
