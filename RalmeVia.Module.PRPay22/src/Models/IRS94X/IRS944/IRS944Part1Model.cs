/*
 * Part one of the 944 return in two parallel forms with matching property names. IRS944Part1Model
 * holds the amounts as decimals for calculation. IRS944Part1ResultModel holds the same lines as
 * strings, so each decimal must be turned into text when values are carried across by name. Line8F
 * is the one type exception, an int on the input side. Lines named by form line code, such as
 * Line4Ai or Line10B, keep those codes as given.
 */
namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS944
{
    public class IRS944Part1Model
    {
        /// <summary>
        /// Wages, tips and other compensation
        /// </summary>
        public decimal WagesTipsAndOtherCompensation { get; set; }

        /// <summary>
        ///  Federal Income tax withheld from Wages, Tips and Other Compensation
        /// </summary>
        public decimal FederalIncomeTaxWithheldWagesTipsAndOtherCompensation { get; set; }

        /// <summary>
        /// Kept separate from the amounts; nothing in this class zeroes the amounts when this flag
        /// is true.
        /// </summary>
        public bool NoWagesTipsOrOtherPayments { get; set; }

        /// <summary>
        /// Each taxable line comes as a pair: a base amount and a companion ending in Total. This
        /// class computes neither one from the other.
        /// </summary>
        public decimal TaxableSocialSecurityWages { get; set; }
        public decimal TaxableSocialSecurityWagesTotal { get; set; }

        public decimal Line4Ai { get; set; }
        public decimal Line4AiTotal { get; set; }

        public decimal Line4Aii { get; set; }
        public decimal Line4AiiTotal { get; set; }

        public decimal TaxableSocialSecurityTips { get; set; }
        public decimal TaxableSocialSecurityTipsTotal { get; set; }

        public decimal TaxableMedicareWagesTips { get; set; }
        public decimal TaxableMedicareWagesTipsTotal { get; set; }

        public decimal TaxableAdditionalMedicareWagesTips { get; set; }
        public decimal TaxableAdditionalMedicareWagesTipsTotal { get; set; }

        /// <summary>
        /// These sums are stored values. No property here adds up the lines above, so they stay 0
        /// until set.
        /// </summary>
        public decimal TotalSocialSecurityAndMedicare { get; set; }
        public decimal TotalTaxesBeforeAdjustments { get; set; }

        public decimal CurrentYearsAdjustments { get; set; }
        public decimal TotalTaxesAfterAdjustments { get; set; }

        public decimal QualifiedSmallBusinessTaxCredit { get; set; }
        public decimal Line8B { get; set; }
        public decimal Line8C { get; set; }
        public decimal Line8D { get; set; }
        public decimal Line8E { get; set; }
        /// <summary>
        /// Line8F is an int, the only whole-number line in this model; its twin in the result model
        /// holds it as text.
        /// </summary>
        public int Line8F { get; set; }
        public decimal Line8G { get; set; }
        public decimal TotalTaxesAfterAdjustmentsAndCredits { get; set; }
        public decimal TotalDepositsForThisYear { get; set; }
        public decimal Line10B { get; set; }
        public decimal Line10C { get; set; }
        public decimal Line10D { get; set; }
        public decimal Line10E { get; set; }
        public decimal Line10F { get; set; }
        public decimal Line10G { get; set; }
        public decimal Line10H { get; set; }
        public decimal Line10I { get; set; }
        public decimal Line10J { get; set; }

        /// <summary>
        /// BalanceDue and Overpayment are separate stored amounts. Both default to 0, and neither
        /// is derived here.
        /// </summary>
        public decimal BalanceDue { get; set; }
        public decimal Overpayment { get; set; }

        /// <summary>
        /// Kept as free text even on the decimal model, so its allowed values are not checked here.
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }
    }

    public class IRS944Part1ResultModel
    {
        /// <summary>
        /// Wages, tips and other compensation
        /// </summary>
        public string WagesTipsAndOtherCompensation { get; set; }

        /// <summary>
        ///  Federal Income tax withheld from Wages, Tips and Other Compensation
        /// </summary>
        public string FederalIncomeTaxWithheldWagesTipsAndOtherCompensation { get; set; }
        /// <summary>
        /// The only bool in the result model; every other line here is a string.
        /// </summary>
        public bool NoWagesTipsOrOtherPayments { get; set; }
        public string TaxableSocialSecurityWages { get; set; }
        public string TaxableSocialSecurityWagesTotal { get; set; }
        public string Line4Ai { get; set; }
        public string Line4AiTotal { get; set; }
        public string Line4Aii { get; set; }
        public string Line4AiiTotal { get; set; }
        public string TaxableSocialSecurityTips { get; set; }
        public string TaxableSocialSecurityTipsTotal { get; set; }
        public string TaxableMedicareWagesTips { get; set; }
        public string TaxableMedicareWagesTipsTotal { get; set; }
        public string TaxableAdditionalMedicareWagesTips { get; set; }
        public string TaxableAdditionalMedicareWagesTipsTotal { get; set; }
        public string TotalSocialSecurityAndMedicare { get; set; }
        public string TotalTaxesBeforeAdjustments { get; set; }
        public string CurrentYearsAdjustments { get; set; }
        public string TotalTaxesAfterAdjustments { get; set; }
        
        public string QualifiedSmallBusinessTaxCredit { get; set; }
        public string Line8B { get; set; }
        public string Line8C { get; set; }
        public string Line8D { get; set; }
        public string Line8E { get; set; }
        /// <summary>
        /// Text form of the int Line8F from the input model.
        /// </summary>
        public string Line8F { get; set; }
        public string Line8G { get; set; }
        public string TotalTaxesAfterAdjustmentsAndCredits { get; set; }
        public string TotalDepositsForThisYear { get; set; }
        public string Line10B { get; set; }
        public string Line10C { get; set; }
        public string Line10D { get; set; }
        public string Line10E { get; set; }
        public string Line10F { get; set; }
        public string Line10G { get; set; }
        public string Line10H { get; set; }
        public string Line10I { get; set; }
        public string Line10J { get; set; }

        /// <summary>
        /// These are strings here, so they can be empty or null where the decimal model would hold
        /// 0.
        /// </summary>
        public string BalanceDue { get; set; }
        public string Overpayment { get; set; }
        public string ApplyToNextReturnOrReimburse { get; set; }
    }
}
