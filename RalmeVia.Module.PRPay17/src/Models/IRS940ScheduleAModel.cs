/*
 * Shapes data for a schedule of state unemployment wages and a related credit worksheet for the
 * 940 return. IRS940ScheduleAModel holds one item per state and derives a yes/no flag for each of
 * eight state codes from those items, while the generic item type holds state, wages, rate and
 * reduction as text. WorksheetModel, AdditionalCreditModel and FutaTaxLiabilityModel hold further
 * figures as strings, plus flags set by whoever fills them.
 */
using RalmeVia.Ext;
using System.Collections.Generic;
using RalmeVia.CommonObjects;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Data.ToNano.SysFileSchemas;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS940ScheduleAModel
    {
        /// <summary>
        /// The constructor leaves Items null, so Items must be assigned before any state flag is
        /// read, or the getter throws NullReferenceException.
        /// </summary>
        public IRS940ScheduleAModel()
        {
        }

        public List<IRS940ScheduleAModel<decimal>> Items { get; set; }
        /// <summary>
        /// Each state flag is recomputed on every read and is true when at least one item has
        /// exactly this code. The match is case-sensitive, so an item with State "ca" does not set
        /// CA. The empty setter gives serializers a writable property, but any value written is
        /// discarded.
        /// </summary>
        public bool CA
        {
            get
            {
                return Items.Exists(x => x.State == "CA");
            }
            set { } //just for serializer:(
        }
        public bool CT
        {
            get
            {
                return Items.Exists(x => x.State == "CT");
            }
            set { } //just for serializer:(
        }
        public bool IN
        {
            get
            {
                return Items.Exists(x => x.State == "IN");
            }
            set { } //just for serializer:(
        }
        public bool KY
        {
            get
            {
                return Items.Exists(x => x.State == "KY");
            }
            set { } //just for serializer:(
        }
        public bool NC
        {
            get
            {
                return Items.Exists(x => x.State == "NC");
            }
            set { } //just for serializer:(
        }
        public bool NY
        {
            get
            {
                return Items.Exists(x => x.State == "NY");
            }
            set { } //just for serializer:(
        }
        public bool OH
        {
            get
            {
                return Items.Exists(x => x.State == "OH");
            }
            set { } //just for serializer:(
        }
        public bool VI
        {
            get
            {
                return Items.Exists(x => x.State == "VI");
            }
            set { } //just for serializer:(
        }
        /// <summary>
        /// Total is stored text and is not derived from Items.
        /// </summary>
        public string Total { get; set; }
    }
    /// <summary>
    /// Item row for the schedule; the list above uses it with T as decimal, but its fields are
    /// strings, so numbers must be turned into text before they are set.
    /// </summary>
    public class IRS940ScheduleAModel<T>
        where T : struct
    {
        public IRS940ScheduleAModel()
        { }

        public string State { get; set; }
        public string Wages { get; set; }
        public string Rate { get; set; }
        public string Reduction { get; set; }
    }

    /// <summary>
    /// The worksheet figures are strings, and the three Is...Greater flags are plain settable
    /// values, not computed from those strings here.
    /// </summary>
    public class WorksheetModel
        {
        public string MaximumAllowableCredit { get; set; }
        public string CreditForTimelyState { get; set; }
        /// <summary>
        /// HasAdditionalCredit and AdditionalCredit are independent; the flag can be true while
        /// AdditionalCredit is null, so readers should check both.
        /// </summary>
        public bool HasAdditionalCredit { get; set; }
        public AdditionalCreditModel AdditionalCredit { get; set; }

        public string Subtotal { get; set; }
        public string RemainingAllowableCredit { get; set; }
        public string StateUnemploymentTaxPayLate { get; set; }
        public string StateUnemploymentTaxSmallerNumber { get; set; }
        public string AllowableCreditPayingLate { get; set; }
        public string FUTACredit { get; set; }
        public string Adjustment { get; set; }
        public bool IsCreditForTimelyStateGreater { get; set; }
        public bool IsWorksheetSubtotalGreater { get; set; }
        public bool IsFutaCreditGreater { get; set; }

    }

    public class AdditionalCreditModel
    {
        public List<AdditionalCreditItemsModel> Items { get; set; }
        public string Total { get; set; }
    }

    /// <summary>
    /// Checked marks whether a state row is selected; Amount is stored, not computed here from Rate
    /// and Taxable.
    /// </summary>
    public class AdditionalCreditItemsModel
    {
        public bool Checked { get; set; }
        public string Id { get; set; }
        public string State { get; set; }
        public string Rate { get; set; }
        public string Taxable { get; set; }
        public string Amount { get; set; }
    }

    /// <summary>
    /// Holds four quarterly figures and their total as strings; Total is not summed here.
    /// </summary>
    public class FutaTaxLiabilityModel
    {
        public string FirsQuarter { get; set; }
        public string SecondQuarter { get; set; }
        public string ThirdQuarter { get; set; }
        public string FourthQuarter { get; set; }
        public string Total { get; set; }
    }
}
