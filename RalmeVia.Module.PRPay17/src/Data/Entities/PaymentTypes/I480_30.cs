/*
 * Stores a per-company record with dividend and royalty percentages, a Part1 of income categories
 * each held as a TypeOfIncome, and a Part2 of twelve monthly amounts plus a total. Constructors at
 * each level pre-create the nested objects so the tree can be filled in place. The totals are
 * stored slots: nothing here adds up the categories or the months, so whatever writes the parts
 * must also write the totals.
 */
using System;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes
{
    public class I480_30 : RavenEntity
    {
        /// <summary>
        /// Both parts exist on a new instance, so callers can reach Part1.Rents or Part2.March
        /// directly.
        /// </summary>
        public I480_30()
        {
            Part1 = new I480_30Part1();
            Part2 = new I480_30Part2();
        }

        public string CompanyId { get; set; }
        /// <summary>
        /// These percentages sit beside the parts and no member here reads them.
        /// </summary>
        public decimal DividendsPercent { get; set; }
        public decimal RoyaltiesPercent { get; set; }
        public I480_30Part1 Part1 { get; set; }
        public I480_30Part2 Part2 { get; set; }
    }
    public class I480_30Part1
    {
        /// <summary>
        /// Every TypeOfIncome member is created here except PartnershipsDistributions, which stays
        /// null; code that still reads it must check for null first.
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
        /// The false flag means any use of this property raises only a compiler warning, not an
        /// error.
        /// </summary>
        [Obsolete("This property is obsolete for this version.", false)]
        public TypeOfIncome PartnershipsDistributions { get; set; }
        public TypeOfIncome Others { get; set; }
        public TypeOfIncome Total { get; set; }
    }

    public class I480_30Part2
    {
        /// <summary>
        /// All twelve months and Total are created, so no slot is null on a new instance.
        /// </summary>
        public I480_30Part2()
        {
            January = new MonthAmount();
            February = new MonthAmount();
            March = new MonthAmount();
            April = new MonthAmount();
            May = new MonthAmount();
            June = new MonthAmount();
            July = new MonthAmount();
            August = new MonthAmount();
            September = new MonthAmount();
            October = new MonthAmount();
            November = new MonthAmount();
            December = new MonthAmount();
            Total = new MonthAmount();
        }

        public MonthAmount January { get; set; }
        public MonthAmount February { get; set; }
        public MonthAmount March { get; set; }
        public MonthAmount April { get; set; }
        public MonthAmount May { get; set; }
        public MonthAmount June { get; set; }
        public MonthAmount July { get; set; }
        public MonthAmount August { get; set; }
        public MonthAmount September { get; set; }
        public MonthAmount October { get; set; }
        public MonthAmount November { get; set; }
        public MonthAmount December { get; set; }
        public MonthAmount Total { get; set; }
    }
}
