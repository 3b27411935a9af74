/*
 * Holds the values of an annual federal unemployment (FUTA) return as plain settable properties,
 * grouped into regions by form section. Nested types cover the per-state schedule, the credit
 * worksheet, its additional-credit rows and the quarterly liability. No member computes anything:
 * Subtotal, TotalTaxableFUTAWages, BalanceDue and every Total are stored as given, so whatever
 * fills the form must keep them consistent with their parts. ScheduleA, AdditionalCredit and every
 * Items list start null and must be assigned before use.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class IRS940Form
    {
        /// <summary>
        /// Only Worksheet and TaxLiability are created here. The new Worksheet still has a null
        /// AdditionalCredit, and ScheduleA stays null.
        /// </summary>
        public IRS940Form()
        {
            Worksheet = new Worksheet();
            TaxLiability = new FutaTaxLiability();
        }

        #region Section D

        public WhereYouRequiredToPay WhereYouRequiredToPay { get; set; }

        #endregion

        #region Section 1

        /// <summary>
        /// Null until assigned. TotalScheduleA below is a separate stored value and is never read
        /// from ScheduleA.Total.
        /// </summary>
        public IRS940ScheduleA ScheduleA { get; set; }

        /// <summary>
        /// These flags are independent booleans. None is derived from PaymentsExemptFromFUTA or
        /// checked against it.
        /// </summary>
        public bool HasDependentCare { get; set; }

        public bool HasFringeBenefits { get; set; }

        public bool HasGroupTermLifeInsurance { get; set; }

        public bool HasOther { get; set; }

        public bool HasRetirement { get; set; }

        #endregion

        #region Section 2

        public decimal FUTATaxBeforeAdjustments { get; set; }

        public decimal PaymentsExemptFromFUTA { get; set; }

        public decimal PaymentsInExcessOf7000 { get; set; }

        public decimal Subtotal { get; set; }

        public decimal TotalPayments { get; set; }

        public decimal TotalTaxableFUTAWages { get; set; }

        #endregion

        #region Section 3

        public WagesExcludedFromStateUnempTax WagesExcludedFromStateUnempTax { get; set; }

        public decimal AllWagesExcludedFromStateUnempTax { get; set; } // Line 8a

        public decimal SomeWagesExcludedFromStateUnempTax { get; set; } // Line 8b

        public decimal TotalScheduleA { get; set; } // Line 9

        #endregion

        #region Section 4

        public Worksheet Worksheet { get; set; } // Shedule A-1

        #endregion

        #region Section 5

        public decimal TotalTaxAfterAdjustments { get; set; }

        public decimal TaxDepositedForTheYear { get; set; }

        public decimal BalanceDue { get; set; }

        public decimal Overpayment { get; set; }

        public ApplyToNextReturnOrReimburse ApplyToNextReturnOrReimburse { get; set; }
        #endregion

        #region PART 7

        public FutaTaxLiability TaxLiability { get; set; }

        #endregion


    }

    /// <summary>
    /// Total is not summed from Items, so code that changes the rows must update it as well.
    /// </summary>
    public class IRS940ScheduleA
    {
        /// <summary>
        /// Null until assigned. Each row carries its wages, rate and reduction as decimals.
        /// </summary>
        public List<IRS940ScheduleA<decimal>> Items { get; set; }  // Line 7 of Form 940

        public decimal Total { get; set; }// Line 9 of Form 940
    }

    /// <summary>
    /// The struct constraint limits T to value types, so an unset Wages, Rate or Reduction reads as
    /// default(T), which is 0 for decimal, never null.
    /// </summary>
    public class IRS940ScheduleA<T> where T : struct
    {
        public string State { get; set; }

        public T Wages { get; set; }

        public T Rate { get; set; }

        public T Reduction { get; set; }
    }

    /// <summary>
    /// Each step is a stored value. For example, FUTACredit is not worked out from the lines above
    /// it, so the filler must supply every line in order.
    /// </summary>
    public class Worksheet
    {
        public decimal MaximumAllowableCredit { get; set; } // Line 1
        public decimal CreditForTimelyState { get; set; } // Line 2

        /// <summary>
        /// Setting this to true does not create AdditionalCredit; the caller still has to assign
        /// it.
        /// </summary>
        public bool HasAdditionalCredit { get; set; } // Line 3
        public AdditionalCredit AdditionalCredit { get; set; } // Line 4

        public decimal Subtotal { get; set; }

        public decimal RemainingAllowableCredit { get; set; } // line 6
        public decimal StateUnemploymentTaxPayLate { get; set; } // line 7
        public decimal StateUnemploymentTaxSmallerNumber { get; set; } // line 8
        public decimal AllowableCreditPayingLate { get; set; } // line 9
        public decimal FUTACredit { get; set; } // line 10
        public decimal Adjustment { get; set; } // line 11
    }

    public class AdditionalCredit
    {
        public List<AdditionalCreditItems<decimal>> Items { get; set; } // 4 state, 4 taxable, 4 amount

        public decimal Total { get; set; } // line 5
    }

    /// <summary>
    /// Follows the same value-type rule as IRS940ScheduleA&lt;T&gt;, so unset numbers read as 0
    /// when T is decimal.
    /// </summary>
    public class AdditionalCreditItems<T> where T : struct
    {
        public string Id { get; set; }

        public string State { get; set; }

        public T Rate { get; set; }

        public T Taxable { get; set; }

        public T Amount { get; set; }
    }

    /// <summary>
    /// The quarters and Total are independent. Quarters of 100, 200, 300 and 400 give a Total of
    /// 1000 only if the caller stores it.
    /// </summary>
    public class FutaTaxLiability
    {
        public decimal FirsQuarter { get; set; }

        public decimal SecondQuarter { get; set; }

        public decimal ThirdQuarter { get; set; }

        public decimal FourthQuarter { get; set; }

        public decimal Total { get; set; }
    }
}
