/*
 * Defines a 550-character fixed-length line whose columns match the E1 record one for one. The two
 * records differ only in the identifier at characters 549 to 550. FileHelpers maps the fields in
 * declaration order, so 22 eleven-character decimals take characters 1 to 242, and a few short
 * code and blank columns plus two more amounts lead to the trailing identifier. Any change here
 * should be mirrored in E1 if the two are to stay aligned.
 */
using FileHelpers;

using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm {
  /// <summary>
  /// Field order fixes every column's position, so reordering a field moves all the columns that
  /// follow it.
  /// </summary>
  [FixedLengthRecord()]
  public class HaciendaE2RecordStructure {
    /// <summary>
    /// The width given to DecimalFixedLengthConverter repeats the FieldFixedLength value of 11 and
    /// has to stay equal to it. This column is characters 1 to 11.
    /// </summary>
    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal Zeroes1;

    /// <summary>
    /// Characters 12 to 22. Each further decimal starts 11 characters after the previous one.
    /// </summary>
    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal WagesSubjectToPRTax;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal CommissionsSubjectToPRTax;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal AllowancesSubjectToPRTax;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal TipsSubjectToPRTax;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal TotalSubjectToPRTax;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal ReimbursementSubjectToPRTax;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal PRTaxWithheld;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal RetirementFundContributions;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal CodaPlans;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal ExemptSalaries;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal SocialSecurityWages;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal SSTaxWithheld;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal MedicareWages;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal MCTaxWithheld;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal SocialSecurityTips;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal UncollectedSSTaxOnTips;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal UncollectedMCTaxOnTips;

    /// <summary>
    /// Characters 199 to 209, the nineteenth of the 11-character decimals.
    /// </summary>
    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal Zeroes2;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal HealthPlan;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal CharitableContributions;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal SavingProgram;

    /// <summary>
    /// Character 243, directly after the last decimal, which ends at 242.
    /// </summary>
    [FieldFixedLength(1)]
    public string ExemptSalaryCode;

    [FieldFixedLength(2)]
    public string ZBlanks1;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal ExemptSalariesA;

    [FieldFixedLength(1)]
    public string ExemptSalaryCodeA;

    [FieldFixedLength(1)]
    public string ZBlanks2;

    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal ExemptSalariesB;

    /// <summary>
    /// Two characters (270 to 271), while ExemptSalaryCodeA above is one.
    /// </summary>
    [FieldFixedLength(2)]
    public string ExemptSalaryCodeB;

    /// <summary>
    /// Covers characters 272 to 548.
    /// </summary>
    [FieldFixedLength(277)]
    public string ZBlanks3;

    /// <summary>
    /// New instances carry this value, so written lines end in it. Reading a line replaces it with
    /// that line's last two characters.
    /// </summary>
    [FieldFixedLength(2)]
    public string RecordIdentifier = "E2";
  }
}
