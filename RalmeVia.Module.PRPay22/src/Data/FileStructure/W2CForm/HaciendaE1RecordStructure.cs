/*
 * Lays out one 550-character fixed-length line for FileHelpers. FileHelpers reads and writes the
 * public fields in the order they are declared, and each field takes exactly the width its
 * FieldFixedLength gives. Twenty-two 11-character decimal columns fill characters 1 to 242. After
 * them come short text columns, two more decimals, a 277-character blank run and a 2-character
 * identifier: 242 + 1 + 2 + 11 + 1 + 1 + 11 + 2 + 277 + 2 = 550.
 */
using FileHelpers;

using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm {
  /// <summary>
  /// Moving, resizing or inserting a field shifts every column after it, so each position given
  /// below depends on the field order as written.
  /// </summary>
  [FixedLengthRecord()]
  public class HaciendaE1RecordStructure {
    /// <summary>
    /// Each decimal passes DecimalFixedLengthConverter the same width, 11, that it declares in
    /// FieldFixedLength, so both numbers must change together. This column holds characters 1 to
    /// 11.
    /// </summary>
    [FieldFixedLength(11)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      11)]
    public decimal Zeroes1;

    /// <summary>
    /// Characters 12 to 22. Decimal field n, counting from zero, starts at 1 + 11n, so
    /// SavingProgram (n = 21) ends at character 242.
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
    /// Character 243, the first column after the block of decimals.
    /// </summary>
    [FieldFixedLength(1)]
    public string ExemptSalaryCode;

    [FieldFixedLength(2)]
    public string ZBlanks1;

    /// <summary>
    /// Characters 246 to 256.
    /// </summary>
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
    /// Two characters wide (270 to 271), unlike the one-character code at 257.
    /// </summary>
    [FieldFixedLength(2)]
    public string ExemptSalaryCodeB;

    /// <summary>
    /// Covers characters 272 to 548, which puts the identifier on the last two of the 550.
    /// </summary>
    [FieldFixedLength(277)]
    public string ZBlanks3;

    /// <summary>
    /// The initializer sets this value on every new instance, so each written line ends in it. On
    /// reading, FileHelpers assigns characters 549 to 550 of the line here.
    /// </summary>
    [FieldFixedLength(2)]
    public string RecordIdentifier = "E1";
  }
}
