/*
 * Describes the first part of the quarterly return twice: IRS941Part1Model holds each line as a
 * number and IRS941Part1ResultModel holds the lines as strings. Neither class computes anything.
 * Totals such as TotalLiability are stored beside their parts, and both classes carry the two
 * ForceRecalc flags as bools. Moving data between them means converting each amount to text by
 * property name.
 */
using RalmeVia.Module.PRPay22.Models.Month;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS941
{
    /// <summary>
    /// Amounts are decimal and start at zero, while NumberOfEmployeesInThePaidPeriod,
    /// NumberOfIndividualsProvidedCOBRAPremiumAssistance and Line11F are integers.
    /// </summary>
    public class IRS941Part1Model
    {
        public int NumberOfEmployeesInThePaidPeriod { get; set; }
        public bool NoWagesTipsOrOtherPayments { get; set; }
        public decimal TaxableSocialSecurityWages { get; set; }
        /// <summary>
        /// Each taxable amount has a matching Total property, and both are stored separately, so
        /// nothing here keeps a Total in step with its base amount.
        /// </summary>
        public decimal TaxableSocialSecurityWagesTotal { get; set; }
        public decimal QualifiedSickLeaveWages {get;set;}
        public decimal QualifiedSickLeaveWagesTotal {get;set;}
        public decimal QualifiedFamilyLeaveWages {get;set;}
        public decimal QualifiedFamilyLeaveWagesTotal {get;set;}
        public decimal TaxableSocialSecurityTips { get; set; }
        public decimal TaxableSocialSecurityTipsTotal { get; set; }
        public decimal TaxableMedicareWagesTips { get; set; }
        public decimal TaxableMedicareWagesTipsTotal { get; set; }
        public decimal TaxableAdditionalMedicareWagesTips {get;set;}
        public decimal TaxableAdditionalMedicareWagesTipsTotal {get;set;}
        public decimal TotalSocialSecurityAndMedicare { get; set; }
        public decimal TaxDueOnUnreportedTips { get; set; }
        public decimal TotalTaxesBeforeAdjustments { get; set; }
        public decimal AdjusmentForFractionsOfCents { get; set; }
        public decimal AdjusmentForSickPay { get; set; }
        public decimal AdjusmentForTipsAndGroupTermLifeInsurance { get; set; }
        /// <summary>
        /// This field and TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter have
        /// no counterpart in IRS941Part1ResultModel, so the string form cannot hold them.
        /// </summary>
        public decimal TotalTaxesAfterAdjustments { get; set; }
        public decimal TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter { get; set; }
        public decimal FirstMonthLiability {get;set;}
        public decimal SecondMonthLiability {get;set;}
        public decimal ThirdMonthLiability {get;set;}
        /// <summary>
        /// Stored beside the three monthly values rather than derived from them; setting
        /// FirstMonthLiability to 100.00 leaves TotalLiability unchanged.
        /// </summary>
        public decimal TotalLiability {get;set;}
        public decimal COBRAPremiumAssistancePayments { get; set; }
        public int NumberOfIndividualsProvidedCOBRAPremiumAssistance { get; set; }
        public decimal SumLines11And12a { get; set; }
        public decimal BalanceDue { get; set; }
        public decimal Overpayment { get; set; }
        /// <summary>
        /// The only string in the input model; nothing restricts it to particular choices.
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }

        /// <summary>
        /// Two independent flags, both false by default; setting one does not set the other.
        /// </summary>
        public bool ForceRecalcPart1 { get; set; }
        public bool ForceRecalc { get; set; }

        /// <summary>
        /// Line11F is an int while its neighbours are decimal, and in the result model it becomes a
        /// string like the rest.
        /// </summary>
        public decimal Line10 {get;set;}
        public decimal Line11A {get;set;}
        public decimal Line11B {get;set;}
        public decimal Line11C {get;set;}
        public decimal Line11D {get;set;}
        public decimal Line11E {get;set;}
        public int Line11F {get;set;}
        public decimal Line11G {get;set;}
        public decimal Line12 {get;set;}
        public decimal Line13A {get;set;}
        public decimal Line13B {get;set;}
        public decimal Line13C {get;set;}
        public decimal Line13D {get;set;}
        public decimal Line13E {get;set;}
        public decimal Line13F {get;set;}
        public decimal Line13G {get;set;}
        public decimal Line13H {get;set;}
        public decimal Line13I {get;set;}
    }

    /// <summary>
    /// Text mirror of IRS941Part1Model. The counts and bools keep their types, but every amount and
    /// Line11F is a string, so an unset amount here is null rather than zero.
    /// </summary>
    public class IRS941Part1ResultModel
    {
        public int NumberOfEmployeesInThePaidPeriod { get; set; }
        public bool NoWagesTipsOrOtherPayments { get; set; }
        /// <summary>
        /// Property order differs from the input model, with the qualified leave wages moved near
        /// the end, so mapping must go by name, not by position.
        /// </summary>
        public string TaxableSocialSecurityWages { get; set; }
        public string TaxableSocialSecurityWagesTotal { get; set; }
        public string TaxableSocialSecurityTips { get; set; }
        public string TaxableSocialSecurityTipsTotal { get; set; }
        public string TaxableMedicareWagesTips { get; set; }
        public string TaxableMedicareWagesTipsTotal { get; set; }
        public string TaxableAdditionalMedicareWagesTips {get;set;}
        public string TaxableAdditionalMedicareWagesTipsTotal {get;set;}
        public string TotalSocialSecurityAndMedicare { get; set; }
        public string TaxDueOnUnreportedTips { get; set; }
        public string TotalTaxesBeforeAdjustments { get; set; }
        public string AdjusmentForFractionsOfCents { get; set; }
        public string AdjusmentForSickPay { get; set; }
        public string AdjusmentForTipsAndGroupTermLifeInsurance { get; set; }
        public string FirstMonthLiability { get; set; }
        public string SecondMonthLiability { get; set; }
        public string ThirdMonthLiability { get; set; }
        public string TotalLiability { get; set; }
        public string COBRAPremiumAssistancePayments { get; set; }
        /// <summary>
        /// Stays an int, as in the input model, so it needs no text conversion.
        /// </summary>
        public int NumberOfIndividualsProvidedCOBRAPremiumAssistance { get; set; }
        public string SumLines11And12a { get; set; }
        public string BalanceDue { get; set; }
        public string Overpayment { get; set; }
        public string ApplyToNextReturnOrReimburse { get; set; }
        public bool ForceRecalcPart1 { get; set; }
        public bool ForceRecalc { get; set; }
        public string QualifiedSickLeaveWages {get;set;}
        public string QualifiedSickLeaveWagesTotal {get;set;}
        public string QualifiedFamilyLeaveWages {get;set;}
        public string QualifiedFamilyLeaveWagesTotal {get;set;}

        public string Line10 {get;set;}
        public string Line11A {get;set;}
        public string Line11B {get;set;}
        public string Line11C {get;set;}
        public string Line11D {get;set;}
        public string Line11E {get;set;}
        public string Line11F {get;set;}
        public string Line11G {get;set;}
        public string Line12 {get;set;}
        public string Line13A {get;set;}
        public string Line13B {get;set;}
        public string Line13C {get;set;}
        public string Line13D {get;set;}
        public string Line13E {get;set;}
        public string Line13F {get;set;}
        public string Line13G {get;set;}
        public string Line13H {get;set;}
        public string Line13I {get;set;}
    }
}
