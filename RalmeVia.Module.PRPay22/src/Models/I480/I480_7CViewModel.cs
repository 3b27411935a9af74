/*
 * Holds the 480.7C pension and annuity return: an amounts block of rollovers and withholding by
 * distribution type, a distributions block, account and plan details, and three enums serialized
 * by name. The class has no constructor, so Amount and Distributions are null until assigned. The
 * pension start date is stored as a nullable DateTime and exposed as "yyyy-MM-dd" text. Several
 * breakdown fields and the single DistributionCode are marked obsolete; the two numbered
 * distribution codes sit beside them.
 */
using RalmeVia.Module.PRPay22.Data.Enums;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_7CViewModel
    {
        /// <summary>
        /// Backing store for DatePensionStarted. A null value means no date.
        /// </summary>
        private DateTime? _datePensionStarted;
        public I480_7CAmountViewModel Amount { get; set; }
        public I480_7CDistributionsViewModel Distributions { get; set; }
        public string AccountNumber { get; set; }

        public string DatePensionStarted
        {
            // Returns the date only. For example, a value set as "2015-03-01T08:00" reads back as
            // "2015-03-01".
            get
            {
                if (!_datePensionStarted.HasValue)
                {
                    return null;
                }
                return _datePensionStarted.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                // Null or empty clears the date, and other text is parsed with Convert.ToDateTime
                // under the current culture, throwing on text it cannot read. Unlike Birthday on
                // I480_7BViewModel, there is no DateTime.MinValue check here, so "0001-01-01" is
                // kept and read back as "0001-01-01".
                _datePensionStarted = string.IsNullOrEmpty(value) ? (DateTime?) null : Convert.ToDateTime(value);
            }
        }

        /// <summary>
        /// These three enums serialize as member names through StringEnumConverter, and unknown
        /// names fail on read.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public FormOfDistribution FormOfDistributionId { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndicatePurpose IndicatePurpose { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public PlanOrAnnuityType PlanOrAnnuityTypeId { get; set; }
        public string PlanEid { get; set; }
        public string PlanName { get; set; }
        public string PlanSponsorName { get; set; }
        /// <summary>
        /// Defaults to false when not supplied.
        /// </summary>
        public bool KeoghPlan { get; set; }
    }

    /// <summary>
    /// All withholding lines are independent strings, and no total is kept or derived here.
    /// </summary>
    public class I480_7CAmountViewModel
    {
        public string RolloverContributions { get; set; }
        public string RolloverDistribution { get; set; }
        public string CostOfPensionOrAnnuity { get; set; }
        public string GovernmentalRetirementFund { get; set; }
        public string TaxWithheldAnnuityOrPeriodicPayments { get; set; }
        public string TaxWithheldLumpSumDistributions20Pct { get; set; }
        public string TaxWithheldLumpSumDistributions10Pct { get; set; }
        public string TaxWithheldOtherDistributionsOfQualifiedPlans10Pct { get; set; }
        public string TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA { get; set; }
        public string TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct { get; set; }
        public string TaxWithheldRolloverRetirementSavingsAccountProgram { get; set; }
        public string TaxWithheldNonresidentDistributions { get; set; }
        public string TaxWithheldOtherDistributions { get; set; }
        public string TaxWithheldPeriodicPaymentsNonQualifiedPlans { get; set; }
        public string TaxWithheldAnnuities { get; set; }
    }

    public class I480_7CDistributionsViewModel
    {
        public string AmountDistributed { get; set; }
        public string TaxableAmount { get; set; }
        public string AmountPrepaidSect108_01b9Or1012Db { get; set; }
        /// <summary>
        /// These breakdown properties only raise a compiler warning where code uses them; they
        /// still serialize.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public string BreakdownDeferredContributions { get; set; }
        [Obsolete("Obsolete for this version")]
        public string BreakdownAfterTaxContributions { get; set; }
        [Obsolete("Obsolete for this version")]
        public string BreakdownIncomeAccretion { get; set; }
        [Obsolete("Obsolete for this version")]
        public string BreakdownOthers { get; set; }
        [Obsolete("Obsolete for this version")]
        public string BreakdownTotal { get; set; }
        public string AfterTaxContributions { get; set; }
        public string ExemptIncome { get; set; }
        /// <summary>
        /// Not created by default, so it is null unless assigned. Its Subtotal is not computed from
        /// its other parts.
        /// </summary>
        public I480_7CEconomicEmergencyModel EconomicEmergency { get; set; }
        public string TaxWithheldEconomicEmergency { get; set; }
        /// <summary>
        /// Also obsolete; DistributionCode1 and DistributionCode2 below hold two separate codes.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public string DistributionCode { get; set; }
        public string DistributionCode1 { get; set; }
        public string DistributionCode2 { get; set; }
    }

    public class I480_7CEconomicEmergencyModel
    {
        public string Exempt { get; set; }
        public string Taxable { get; set; }
        public string Prepayment { get; set; }
        public string AfterTaxContributions { get; set; }
        public string Subtotal { get; set; }
    }
}
