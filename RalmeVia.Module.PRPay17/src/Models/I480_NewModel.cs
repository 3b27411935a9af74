/*
 * Holds the editable data of an I480_30 form for one company. Part1 is a grid of income
 * categories, each a TypeOfIncomeModel, and Part2 is a grid of twelve monthly amounts plus a
 * total. Every constructor creates its child objects up front, so a freshly built edit model can
 * be bound or filled in without null checks down to the leaf models. I480_30NewModel also reuses
 * the same Part1 and Part2 types.
 */
using RalmeVia.Data.ToNano.SysFileSchemas;
using System;

namespace RalmeVia.Module.PRPay17.Models
{
	public class I480_30EditModel
	{
		/// <summary>
		/// Part1 and Part2 are created here, so callers can set nested values right after
		/// construction.
		/// </summary>
		public I480_30EditModel()
		{
			Part1 = new I480_30Part1Model();
			Part2 = new I480_30Part2Model();
		}

        public string CompanyId { get; set; }

		public I480_30Part1Model Part1 { get; set; }
		public I480_30Part2Model Part2 { get; set; }
    }

	public class I480_30Part1Model
	{
		/// <summary>
		/// Creates every income category except PartnershipsDistributions, which therefore stays
		/// null unless a caller assigns it.
		/// </summary>
		public I480_30Part1Model()
		{
			SalariesWagesCompensations = new TypeOfIncomeModel();
			ServicesRenderedIndependentContractors = new TypeOfIncomeModel();
			CompensationPaidByIntlAsscFedSportTeam = new TypeOfIncomeModel();
			SaleOfProperty = new TypeOfIncomeModel();
			Dividends = new TypeOfIncomeModel();
			Dividends10 = new TypeOfIncomeModel();
			Dividends15 = new TypeOfIncomeModel();
			Royalties = new TypeOfIncomeModel();
			RoyaltiesGreater10Pct = new TypeOfIncomeModel();
			Interest = new TypeOfIncomeModel();
			Rents = new TypeOfIncomeModel();
			PublicShows = new TypeOfIncomeModel();
			Others = new TypeOfIncomeModel();
			Total = new TypeOfIncomeModel();
		}

		public bool ApplyCreditFromPreviousYear { get; set; }
		public TypeOfIncomeModel SalariesWagesCompensations { get; set; }
		public TypeOfIncomeModel ServicesRenderedIndependentContractors { get; set; }
		public TypeOfIncomeModel CompensationPaidByIntlAsscFedSportTeam { get; set; }
		public TypeOfIncomeModel SaleOfProperty { get; set; }
		public TypeOfIncomeModel Dividends { get; set; }
		public TypeOfIncomeModel Dividends10 { get; set; }
		public TypeOfIncomeModel Dividends15 { get; set; }
		public TypeOfIncomeModel Royalties { get; set; }
		public TypeOfIncomeModel RoyaltiesGreater10Pct { get; set; }
		public TypeOfIncomeModel Interest { get; set; }
		public TypeOfIncomeModel Rents { get; set; }
		public TypeOfIncomeModel PublicShows { get; set; }

		/// <summary>
		/// Obsolete with error set to false, so any use gives a compiler warning rather than an
		/// error; the Part1 view model has no such property.
		/// </summary>
		[Obsolete("This property is obsolete for this version.", false)]
		public TypeOfIncomeModel PartnershipsDistributions { get; set; }

		public TypeOfIncomeModel Others { get; set; }
		/// <summary>
		/// Total is a separate TypeOfIncomeModel; nothing here sums the other categories into it,
		/// so whoever fills the form must set it.
		/// </summary>
		public TypeOfIncomeModel Total { get; set; }

	}

	public class I480_30Part2Model
	{
		/// <summary>
		/// Creates the twelve month entries and the total, so none of them is null on a new
		/// instance.
		/// </summary>
		public I480_30Part2Model()
		{
			January = new MonthAmountModel();
			February = new MonthAmountModel();
			March = new MonthAmountModel();
			April = new MonthAmountModel();
			May = new MonthAmountModel();
			June = new MonthAmountModel();
			July = new MonthAmountModel();
			August = new MonthAmountModel();
			September = new MonthAmountModel();
			October = new MonthAmountModel();
			November = new MonthAmountModel();
			December = new MonthAmountModel();
			Total = new MonthAmountModel();
		}

		public MonthAmountModel January { get; set; }
		public MonthAmountModel February { get; set; }
		public MonthAmountModel March { get; set; }
		public MonthAmountModel April { get; set; }
		public MonthAmountModel May { get; set; }
		public MonthAmountModel June { get; set; }
		public MonthAmountModel July { get; set; }
		public MonthAmountModel August { get; set; }
		public MonthAmountModel September { get; set; }
		public MonthAmountModel October { get; set; }
		public MonthAmountModel November { get; set; }
		public MonthAmountModel December { get; set; }
		public MonthAmountModel Total { get; set; }
	}
}
