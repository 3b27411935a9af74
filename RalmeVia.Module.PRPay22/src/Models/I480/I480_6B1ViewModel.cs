/*
 * Gives the display and transport shape of the 480.6B.1 return, in the same layout as
 * I480_6B1NewModel. Each part is a view-model class, and income rows use TypeOfIncomeViewModel and
 * MonthAmountViewModel in place of the model types. Part 1 exists only in this view form here: a
 * credit flag plus one income row per category and a total. The itemized rows carry their amounts
 * as strings, while the matching model row holds decimals. Moving data between the two therefore
 * needs a parse step in one direction and a format step in the other.
 */
using RalmeVia.Module.PRPay22.Models.Month;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6B1ViewModel
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public string TotalCount { get; set; }
        public I480_6B1Part1ViewModel Part1 { get; set; }
        public I480_6B1Part2ViewModel Part2 { get; set; }
        public I480_6B1Part3ViewModel Part3 { get; set; }
        public string[] ContractorsId { get; set; }
    }

    /// <summary>
    /// A yes/no choice on applying the previous year's credit, then one income row per payment
    /// category ending in Total. None of these rows is created by default, so each is null until
    /// assigned.
    /// </summary>
    public class I480_6B1Part1ViewModel
    {

        /// <summary>
        /// A plain bool, so an absent value reads as false.
        /// </summary>
        public bool ApplyCreditFromPreviousYear { get; set; }

        public TypeOfIncomeViewModel PaymentsJudicial { get; set; }

        public TypeOfIncomeViewModel DividendsWithhold15 { get; set; }

        public TypeOfIncomeViewModel DividendsSubjectPreferentialRateSpecialAct { get; set; }

        public TypeOfIncomeViewModel CompensationPaidSport { get; set; }

        public TypeOfIncomeViewModel InterestSection04 { get; set; }

        public TypeOfIncomeViewModel InterestSection05B { get; set; }

        public TypeOfIncomeViewModel DividendsIndustrial { get; set; }

        public TypeOfIncomeViewModel DividendsAct142017 { get; set; }

        public TypeOfIncomeViewModel OtherPayments { get; set; }

        /// <summary>
        /// Not computed from the category rows above; it holds whatever the caller supplies.
        /// </summary>
        public TypeOfIncomeViewModel Total { get; set; }
    }

    /// <summary>
    /// Unlike I480_6B1Part2Model, this class has no constructor. Every month, the Total and both
    /// dividend rows start as null and must be assigned before their members are read.
    /// </summary>
    public class I480_6B1Part2ViewModel
    {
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

        public TypeOfIncomeViewModel Dividends106213 { get; set; }

        public TypeOfIncomeViewModel DividendsTotals { get; set; }
    }

    public class I480_6B1Part3ViewModel
    {
        /// <summary>
        /// Creates the total row and an empty list, in the same way as the model-side part 3, so an
        /// empty list means no itemized rows.
        /// </summary>
        public I480_6B1Part3ViewModel()
        {
            Total = new TypeOfIncomeViewModel();
            ItemizedTaxWithheld = new List<I4806B1Part3ItemizedTaxWithheldViewModel>();
        }
        public string BrokerDealerName { get; set; }
        public string Ein { get; set; }
        public List<I4806B1Part3ItemizedTaxWithheldViewModel> ItemizedTaxWithheld { get; set; }
        public TypeOfIncomeViewModel Total { get; set; }
    }

    /// <summary>
    /// Mirrors I4806B1Part3ItemizedTaxWithheld field for field. The two amounts are strings here
    /// but decimals on the model row, so converting a value such as "1,250.00" depends on how the
    /// caller parses it.
    /// </summary>
    public class I4806B1Part3ItemizedTaxWithheldViewModel
    {
        public string FinancialIntermediaryInformationName { get; set; }
        public string FinancialIntermediaryInformationEin { get; set; }
        public string IssuerOrEntityInformationName { get; set; }
        public string IssuerOrEntityInformationEin { get; set; }
        public string IssuerOrEntityInformationCusip { get; set; }
        public string TaxReportedByBrokerDealerAmountPaidSubjectWithholding { get; set; }
        public string TaxReportedByBrokerDealerTaxWithheld { get; set; }
        public string TaxReportedByBrokerDealerType { get; set; }
    }
}
