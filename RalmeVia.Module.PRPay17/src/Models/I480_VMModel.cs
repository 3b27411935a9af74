/*
 * Defines the shapes used to create and display an I480_30 form. I480_30NewModel carries input: it
 * reuses the edit Part1 and Part2 types and adds an Id, a company id and the dividend and royalty
 * percentages. I480_30ViewModel carries the same top-level values for display, with parallel Part1
 * and Part2 view types built from TypeOfIncomeViewModel and MonthAmountViewModel. Each constructor
 * fills its nested objects, so a new instance has no null parts.
 */
using RalmeVia.Ext;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_30NewModel
    {
        /// <summary>
        /// Part1 and Part2 are created here, and the Part1 constructor in turn creates its income
        /// categories, so the input tree exists before binding.
        /// </summary>
        public I480_30NewModel()
        {
            Part1 = new I480_30Part1Model();
            Part2 = new I480_30Part2Model();
        }
        public string Id { get; set; }
        /// <summary>
        /// The percentages are plain decimals kept beside the parts; their scale is not fixed by
        /// this class, so the code filling them and the code reading them must agree on it.
        /// </summary>
        public decimal DividendsPercent { get; set; }
        public decimal RoyaltiesPercent { get; set; }
        public string CompanyId { get; set; }

        public I480_30Part1Model Part1 { get; set; }

        public I480_30Part2Model Part2 { get; set; }
        
    }

    public class I480_30ViewModel
    {
        public string Id { get; set; }

        /// <summary>
        /// Builds empty Part1 and Part2 view models only; Id, CompanyId and the percentages keep
        /// their defaults, null or zero, until set.
        /// </summary>
        public I480_30ViewModel()
        {
            Part1 = new I480_30Part1ViewModel();
            Part2 = new I480_30Part2ViewModel();
        }
        public string CompanyId { get; set; }
        public decimal DividendsPercent { get; set; }
        public decimal RoyaltiesPercent { get; set; }
        public I480_30Part1ViewModel Part1 { get; set; }

        public I480_30Part2ViewModel Part2 { get; set; }
    }

    /// <summary>
    /// Mirrors I480_30Part1Model field for field except that it has no PartnershipsDistributions,
    /// so mapping from the edit model needs no entry for it.
    /// </summary>
    public class I480_30Part1ViewModel
    {
        /// <summary>
        /// All fourteen categories, Total included, are created here, so none is null on a new
        /// instance.
        /// </summary>
        public I480_30Part1ViewModel()
        {
            SalariesWagesCompensations = new TypeOfIncomeViewModel();
            ServicesRenderedIndependentContractors = new TypeOfIncomeViewModel();
            CompensationPaidByIntlAsscFedSportTeam = new TypeOfIncomeViewModel();
            SaleOfProperty = new TypeOfIncomeViewModel();
            Dividends = new TypeOfIncomeViewModel();
            Dividends10 = new TypeOfIncomeViewModel();
            Dividends15 = new TypeOfIncomeViewModel();
            Royalties = new TypeOfIncomeViewModel();
            RoyaltiesGreater10Pct = new TypeOfIncomeViewModel();
            Interest = new TypeOfIncomeViewModel();
            Rents = new TypeOfIncomeViewModel();
            PublicShows = new TypeOfIncomeViewModel();
            Others = new TypeOfIncomeViewModel();
            Total = new TypeOfIncomeViewModel();
        }

        public bool ApplyCreditFromPreviousYear { get; set; }
        public TypeOfIncomeViewModel SalariesWagesCompensations { get; set; }
        public TypeOfIncomeViewModel ServicesRenderedIndependentContractors { get; set; }
        public TypeOfIncomeViewModel CompensationPaidByIntlAsscFedSportTeam { get; set; }
        public TypeOfIncomeViewModel SaleOfProperty { get; set; }
        public TypeOfIncomeViewModel Dividends { get; set; }
        public TypeOfIncomeViewModel Dividends10 { get; set; }
        public TypeOfIncomeViewModel Dividends15 { get; set; }
        public TypeOfIncomeViewModel Royalties { get; set; }
        public TypeOfIncomeViewModel RoyaltiesGreater10Pct { get; set; }
        public TypeOfIncomeViewModel Interest { get; set; }
        public TypeOfIncomeViewModel Rents { get; set; }
        public TypeOfIncomeViewModel PublicShows { get; set; }
        public TypeOfIncomeViewModel Others { get; set; }
        public TypeOfIncomeViewModel Total { get; set; }
    }

    /// <summary>
    /// Month view entries mirror I480_30Part2Model one for one, in calendar order, with Total last.
    /// </summary>
    public class I480_30Part2ViewModel
    {
        /// <summary>
        /// All thirteen entries are created here: twelve months and the total.
        /// </summary>
        public I480_30Part2ViewModel()
        {
            January = new MonthAmountViewModel();
            February = new MonthAmountViewModel();
            March = new MonthAmountViewModel();
            April = new MonthAmountViewModel();
            May = new MonthAmountViewModel();
            June = new MonthAmountViewModel();
            July = new MonthAmountViewModel();
            August = new MonthAmountViewModel();
            September = new MonthAmountViewModel();
            October = new MonthAmountViewModel();
            November = new MonthAmountViewModel();
            December = new MonthAmountViewModel();
            Total = new MonthAmountViewModel();
        }
        public MonthAmountViewModel January { get; set; }
        public MonthAmountViewModel February { get; set; }
        public MonthAmountViewModel March { get; set; }
        public MonthAmountViewModel April { get; set; }
        public MonthAmountViewModel May { get; set; }
        public MonthAmountViewModel June { get; set; }
        public MonthAmountViewModel July { get; set; }
        public MonthAmountViewModel August { get; set; }
        public MonthAmountViewModel September { get; set; }
        public MonthAmountViewModel October { get; set; }
        public MonthAmountViewModel November { get; set; }
        public MonthAmountViewModel December { get; set; }
        public MonthAmountViewModel Total { get; set; }
    }

}
