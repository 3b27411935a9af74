/*
 * Defines the 943 form figures in two parallel shapes. IRS943FormModel and
 * MonthlyTaxLiabilityModel hold decimals, while IRS943FormResultModel and
 * MonthlyTaxLiabilityResultModel repeat the same names as strings, apart from the employee count
 * and ForceRecalc. Code converting from one shape to the other can therefore map by property name.
 * Each form constructor creates its monthly liability object, so MonthlyTaxLiability is not null
 * on a new instance, though a caller may later set it to null.
 */
using RalmeVia.Core;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS943FormModel
    {
        public IRS943FormModel()
        { 
            MonthlyTaxLiability = new MonthlyTaxLiabilityModel();
        }

        public int NumberOfEmployeesInThePaidPeriod { get; set; }
        /// <summary>
        /// Each wage field is paired with a ...Total field; nothing in this class links the two, so
        /// the code filling the model must set both.
        /// </summary>
        public decimal TaxableSocialSecurityWages { get; set; }
        public decimal TaxableSocialSecurityWagesTotal { get; set; }
        public decimal TaxableMedicareWages { get; set; }
        public decimal TaxableMedicareWagesTotal { get; set; }
        public decimal TaxableAdditionalMedicareWages { get; set; }
        public decimal TaxableAdditionalMedicareWagesTotal { get; set; }
        public decimal FederalIncomeTaxWithheld { get; set; }
        /// <summary>
        /// The figures before and after adjustments, the credits, deposits, balance due and
        /// overpayment are stored independently; no property here derives one from another.
        /// </summary>
        public decimal TotalTaxesBeforeAdjustments { get; set; }
        public decimal CurrentYearAdjustments { get; set; }
        public decimal TotalTaxesAfterAdjustments { get; set; }
        public decimal QualifiedSmallBusinessTaxCredit { get; set; }
        public decimal TotalTaxesAfterAdjustmentsAndCredits { get; set; }
        public decimal TotalDepositsForThisYear { get; set; }
        public decimal BalanceDue { get; set; }
        public decimal Overpayment { get; set; }
        /// <summary>
        /// This value is a string even in the decimal model, so the choice is carried as text in
        /// both shapes.
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }
        
        public MonthlyTaxLiabilityModel MonthlyTaxLiability { get; set; }
        /// <summary>
        /// ForceRecalc is a plain flag carried with the data; this class takes no action on it.
        /// </summary>
        public bool ForceRecalc { get; set; }
 
    }

    /// <summary>
    /// Twelve calendar months plus Total; Total is a stored value, not a sum computed from the
    /// months.
    /// </summary>
    public class MonthlyTaxLiabilityModel
    {
        public decimal January { get; set; }
        public decimal February { get; set; }
        public decimal March { get; set; }
        public decimal April { get; set; }
        public decimal May { get; set; }
        public decimal June { get; set; }
        public decimal July { get; set; }
        public decimal August { get; set; }
        public decimal September { get; set; }
        public decimal October { get; set; }
        public decimal November { get; set; }
        public decimal December { get; set; }
        public decimal Total { get; set; }
    }
    /// <summary>
    /// String counterpart of IRS943FormModel with the same property names, so converted values line
    /// up one for one.
    /// </summary>
    public class IRS943FormResultModel
    {
        public IRS943FormResultModel()
        { 
            MonthlyTaxLiability = new MonthlyTaxLiabilityResultModel();
        }

        public int NumberOfEmployeesInThePaidPeriod { get; set; }
        public string TaxableSocialSecurityWages { get; set; }
        public string TaxableSocialSecurityWagesTotal { get; set; }
        public string TaxableMedicareWages { get; set; }
        public string TaxableMedicareWagesTotal { get; set; }
        public string TaxableAdditionalMedicareWages { get; set; }
        public string TaxableAdditionalMedicareWagesTotal { get; set; }
        public string FederalIncomeTaxWithheld { get; set; }
        public string TotalTaxesBeforeAdjustments { get; set; }
        public string CurrentYearAdjustments { get; set; }
        public string TotalTaxesAfterAdjustments { get; set; }
        public string QualifiedSmallBusinessTaxCredit { get; set; }
        public string TotalTaxesAfterAdjustmentsAndCredits { get; set; }
        public string TotalDepositsForThisYear { get; set; }
        public string BalanceDue { get; set; }
        public string Overpayment { get; set; }
        public string ApplyToNextReturnOrReimburse { get; set; }
        
        public MonthlyTaxLiabilityResultModel MonthlyTaxLiability { get; set; }
        public bool ForceRecalc { get; set; }
    }

    /// <summary>
    /// String counterpart of MonthlyTaxLiabilityModel, month for month.
    /// </summary>
    public class MonthlyTaxLiabilityResultModel
    {
        public string January { get; set; }
        public string February { get; set; }
        public string March { get; set; }
        public string April { get; set; }
        public string May { get; set; }
        public string June { get; set; }
        public string July { get; set; }
        public string August { get; set; }
        public string September { get; set; }
        public string October { get; set; }
        public string November { get; set; }
        public string December { get; set; }
        public string Total { get; set; }
    }

}
