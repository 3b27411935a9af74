/*
 * Defines a 550-character fixed-length line in which most amounts have a separate one-character
 * sign column in front of them. A 12-character decimal opens the line. Then 17 sign-and-amount
 * pairs of 12 characters each run to character 216, and a second 12-character decimal follows.
 * Five more pairs fill characters 229 to 288, and a 260-character blank run leads to the
 * identifier: 12 + 204 + 12 + 60 + 260 + 2 = 550. FileHelpers writes each sign and its amount as
 * two independent fields, so code that fills the record sets both.
 */
using FileHelpers;

using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm {
  /// <summary>
  /// FileHelpers takes the columns in declaration order, so each sign field must stay directly in
  /// front of the amount it belongs to.
  /// </summary>
  [FixedLengthRecord()]
  public class HaciendaE3RecordStructure {
    /// <summary>
    /// Twelve characters (1 to 12), the width of one sign-and-amount pair. The converter is given
    /// 12 to match.
    /// </summary>
    [FieldFixedLength(12)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      12)]
    public decimal Zeroes1;

    /// <summary>
    /// Character 13. Pair k, counting from zero, puts its sign at 13 + 12k and its amount at 14 +
    /// 12k through 24 + 12k.
    /// </summary>
    [FieldFixedLength(1)]
    public string WagesSubjectToPRTaxSign;

    /// <summary>
    /// Characters 14 to 24. The converter width 11 matches FieldFixedLength, and the sign lives in
    /// the field above rather than in these 11 characters.
    /// </summary>
    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal WagesSubjectToPRTax;

    [FieldFixedLength(1)]
    public string CommissionsSubjectToPRTaxSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal CommissionsSubjectToPRTax;

    [FieldFixedLength(1)]
    public string AllowancesSubjectToPRTaxSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal AllowancesSubjectToPRTax;

    [FieldFixedLength(1)]
    public string TipsSubjectToPRTaxSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal TipsSubjectToPRTax;

    [FieldFixedLength(1)]
    public string TotalSubjectToPRTaxSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal TotalSubjectToPRTax;

    [FieldFixedLength(1)]
    public string ReimbursementSubjectToPRTaxSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal ReimbursementSubjectToPRTax;

    [FieldFixedLength(1)]
    public string PRTaxWithheldSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal PRTaxWithheld;

    [FieldFixedLength(1)]
    public string RetirementSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal RetirementFundContributions;

    [FieldFixedLength(1)]
    public string CodaPlansSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal CodaPlans;

    [FieldFixedLength(1)]
    public string ExemptSalariesSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal ExemptSalaries;

    [FieldFixedLength(1)]
    public string SocialSecurityWagesSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal SocialSecurityWages;

    [FieldFixedLength(1)]
    public string SSTaxWithheldSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal SSTaxWithheld;

    [FieldFixedLength(1)]
    public string MedicareWagesSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal MedicareWages;

    /// <summary>
    /// Pair 13, so this sign is character 169 and MCTaxWithheld below spans 170 to 180.
    /// </summary>
    [FieldFixedLength(1)]
    public string MXTaxWithheldSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal MCTaxWithheld;

    [FieldFixedLength(1)]
    public string SocialSecurityTipsSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal SocialSecurityTips;

    [FieldFixedLength(1)]
    public string UncollectedSSTaxOnTipsSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal UncollectedSSTaxOnTips;

    [FieldFixedLength(1)]
    public string UncollectedMCTaxOnTipsSign;

    /// <summary>
    /// The amount of the last pair in the first group, characters 206 to 216.
    /// </summary>
    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal UncollectedMCTaxOnTips;

    /// <summary>
    /// Characters 217 to 228, the same 12-character width as Zeroes1.
    /// </summary>
    [FieldFixedLength(12)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      12)]
    public decimal Zeroes2;

    /// <summary>
    /// Character 229, the start of the second group of five pairs, which runs through 288.
    /// </summary>
    [FieldFixedLength(1)]
    public string HealthPlanSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal HealthPlan;

    [FieldFixedLength(1)]
    public string CharitableContributionsSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal CharitableContributions;

    [FieldFixedLength(1)]
    public string SavingsProgramSign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal SavingProgram;

    [FieldFixedLength(1)]
    public string ExemptSalariesASign;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal ExemptSalariesA;

    [FieldFixedLength(1)]
    public string ExemptSalariesBSign;

    /// <summary>
    /// Characters 278 to 288, the end of the last pair.
    /// </summary>
    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal ExemptSalariesB;

    /// <summary>
    /// Covers characters 289 to 548.
    /// </summary>
    [FieldFixedLength(260)]
    public string ZBlanks1;
    
    /// <summary>
    /// Set on new instances so written lines end with it. It is read back from characters 549 to
    /// 550.
    /// </summary>
    [FieldFixedLength(2)]
    public string RecordIdentifier = "E3";
  }
}
