/*
 * Stores a per-company record with a Part1 of income categories as TypeOfIncome objects, a Part2
 * of twelve monthly amounts plus a total, and an array of contractor ids. Constructors pre-create
 * every nested part and every category, so the whole tree is non-null except ContractorsId, which
 * no constructor sets. Nothing here sums categories or months; totals are stored like any other
 * slot.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes
{
    public class I480_6B1 : RavenEntity
    {
        /// <summary>
        /// Creates both parts but leaves ContractorsId null, so code that enumerates it must check
        /// first.
        /// </summary>
        public I480_6B1()
        {
            Part1 = new I480_6B1Part1();
            Part2 = new I480_6B1Part2();
        }

        /// <summary>
        /// CompanyId ties the record to one company; nothing here checks that it is set.
        /// </summary>
        public string CompanyId { get; set; }
        public I480_6B1Part1 Part1 { get; set; }
        public I480_6B1Part2 Part2 { get; set; }
        /// <summary>
        /// A plain array of string ids; nothing here checks that the ids are distinct or that each
        /// one exists.
        /// </summary>
        public string[] ContractorsId { get; set; }
    }

    public class I480_6B1Part1
    {
        /// <summary>
        /// All twelve TypeOfIncome members, Total included, are created here, so unlike
        /// I480_30Part1 none starts null.
        /// </summary>
        public I480_6B1Part1()
        {
            ServicesRenderedByIndividuals = new TypeOfIncome();
            ServicesRenderedByCorporationsAndPartnership = new TypeOfIncome();
            JudicialOrExtrajudicialIndemnification = new TypeOfIncome();
            DividendsPreferentialRateSpecialAct = new TypeOfIncome();
            DividendsWithhold15 = new TypeOfIncome();
            CompensationPaidSport = new TypeOfIncome();
            InterestUnderSection1023_04 = new TypeOfIncome();
            InterestUnderSection1023_05b = new TypeOfIncome();
            DividendsFromIndustrialDevelopmentIncome = new TypeOfIncome();
            DividendsAct142017 = new TypeOfIncome();
            OtherPayments = new TypeOfIncome();
            Total = new TypeOfIncome();
        }

        public bool ApplyCreditFromPreviousYear { get; set; }
        public TypeOfIncome ServicesRenderedByIndividuals { get; set; }
        public TypeOfIncome ServicesRenderedByCorporationsAndPartnership { get; set; }
        public TypeOfIncome JudicialOrExtrajudicialIndemnification { get; set; }
        public TypeOfIncome DividendsPreferentialRateSpecialAct { get; set; }
        public TypeOfIncome DividendsWithhold15 { get; set; }
        public TypeOfIncome CompensationPaidSport { get; set; }
        public TypeOfIncome InterestUnderSection1023_04 { get; set; }
        public TypeOfIncome InterestUnderSection1023_05b { get; set; }
        public TypeOfIncome DividendsFromIndustrialDevelopmentIncome { get; set; }
        public TypeOfIncome DividendsAct142017 { get; set; }
        public TypeOfIncome OtherPayments { get; set; }
        public TypeOfIncome Total { get; set; }
    }

    public class I480_6B1Part2
    {
        /// <summary>
        /// Uses the same month layout as I480_30Part2 but is a separate class, so a change to one
        /// does not carry over to the other.
        /// </summary>
        public I480_6B1Part2()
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
