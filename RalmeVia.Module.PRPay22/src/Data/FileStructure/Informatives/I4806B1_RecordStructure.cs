/*
 * Describes, for the FileHelpers engine, the layout of one fixed-width text line. Each public
 * field is read or written in declaration order and takes exactly the number of characters in its
 * FieldFixedLength attribute, so the widths add up to a 2500-character record. Text fields carry
 * their characters as they are. Numeric fields pass through IntegerFixedLengthConverter or
 * DecimalFixedLengthConverter, and each converter is built with the field's width. The last two
 * fields have initial values, so a record built in code carries them without further setup.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;
namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
	/// <summary>
	/// With no arguments the attribute keeps the library's default fixed-length mode, in which the
	/// fields' widths define each line's length. Reordering, adding, removing or resizing any field
	/// shifts the position of every field after it.
	/// </summary>
	[FixedLengthRecord()]
	public class I4806B1_RecordStructure
	{
		/// <summary>
		/// Occupies position 1, so the next field starts at position 2.
		/// </summary>
		[FieldFixedLength(1)]
		public string	ZBlanks1	;
		/// <summary>
		/// The 9 after the converter type is passed to the converter's constructor and matches the
		/// FieldFixedLength width. The same pairing holds for every converted field, so the two
		/// numbers must be changed together. This field spans positions 2–10.
		/// </summary>
		[FieldFixedLength(9), FieldConverter(typeof (IntegerFixedLengthConverter),9)]
		public long	ControlNumber	;
		[FieldFixedLength(2)]
		public string	ZBlanks2	;
		[FieldFixedLength(1)]
		public string	DocumentType	;
		[FieldFixedLength(1)]
		public string	ZBlanks3	;
		[FieldFixedLength(1)]
		public string	ZBlanks4	;
		/// <summary>
		/// Kept as text with no converter, so the four characters are read and written as they
		/// stand. The 1+9+2+1+1+1 characters before it place it at positions 16–19.
		/// </summary>
		[FieldFixedLength(4)]
		public string	TaxYear	;
		[FieldFixedLength(5)]
		public string	ZBlanks5	;
		[FieldFixedLength(1)]
		public string	PayerIdType	;
		/// <summary>
		/// The withholding-agent block starts at position 26, after 25 characters of leading
		/// fields, and runs to the end of WithholdingAgentEmail at position 365.
		/// </summary>
		[FieldFixedLength(20)]
		public string	WithholdingAgentBusinessType	;
		[FieldFixedLength(9)]
		public string	WithholdingAgentEin	;
		[FieldFixedLength(30)]
		public string	WithholdingAgentBusinessName	;
		[FieldFixedLength(30)]
		public string	WithholdingAgentName	;
		[FieldFixedLength(10)]
		public string	WithholdingAgentPhone	;
		/// <summary>
		/// The postal address uses widths 35, 35, 13, 2, 5 and 4, and the physical address below
		/// repeats them. The two blocks are separated by the two-character ZBlanks6.
		/// </summary>
		[FieldFixedLength(35)]
		public string	WithholdingAgentPostalAddressLine1	;
		[FieldFixedLength(35)]
		public string	WithholdingAgentPostalAddressLine2	;
		[FieldFixedLength(13)]
		public string	WithholdingAgentPostalCity	;
		[FieldFixedLength(2)]
		public string	WithholdingAgentPostalState	;
		[FieldFixedLength(5)]
		public string	WithholdingAgentPostalZip	;
		[FieldFixedLength(4)]
		public string	WithholdingAgentPostalZipExt	;
		/// <summary>
		/// Its two characters sit between the postal ZIP extension (ending at 220) and the physical
		/// address (starting at 223), and they keep the two address blocks aligned.
		/// </summary>
		[FieldFixedLength(2)]
		public string	ZBlanks6	;
		[FieldFixedLength(35)]
		public string	WithholdingAgentPhysicalAddressLine1	;
		[FieldFixedLength(35)]
		public string	WithholdingAgentPhysicalAddressLine2	;
		[FieldFixedLength(13)]
		public string	WithholdingAgentPhysicalCity	;
		[FieldFixedLength(2)]
		public string	WithholdingAgentPhysicalState	;
		[FieldFixedLength(5)]
		public string	WithholdingAgentPhysicalZip	;
		[FieldFixedLength(4)]
		public string	WithholdingAgentPhysicalZipExt	;
		/// <summary>
		/// A one-character field at position 315, directly before the 50-character email that ends
		/// at 365.
		/// </summary>
		[FieldFixedLength(1)]
		public string	WithholdingAgentChangeOfAddress	;
		[FieldFixedLength(50)]
		public string WithholdingAgentEmail	;
		/// <summary>
		/// Spans positions 366–533, and its 168-character width is what places PaymentsJudicial at
		/// 534.
		/// </summary>
		[FieldFixedLength(168), FieldConverter(typeof (IntegerFixedLengthConverter),168)]
		public long ZerosFiller32	;
		/// <summary>
		/// Payment amounts come in pairs of 12-character fields, an amount followed by the withheld
		/// tax, each through the decimal converter with width 12.
		/// </summary>
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal PaymentsJudicial	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	WithheldPaymentsJudicial	;
		/// <summary>
		/// Spans positions 558–785. After it, each payment category uses the same 84-character
		/// pattern of two 12-character amounts followed by a 60-character filler.
		/// </summary>
		[FieldFixedLength(228), FieldConverter(typeof (IntegerFixedLengthConverter),228)]
		public decimal	ZerosFiller1	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	InterestSection04	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	WithheldInterestSection04	;
		/// <summary>
		/// This 60-character filler and the others after each category pair keep every category 84
		/// characters wide. For example, InterestSection04 starts at 786 and DividendsWithhold15 at
		/// 870.
		/// </summary>
		[FieldFixedLength(60), FieldConverter(typeof (IntegerFixedLengthConverter),60)]
		public decimal ZerosFiller2	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DividendsWithhold15	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	WithheldDividendsWithhold15	;
		[FieldFixedLength(60), FieldConverter(typeof (IntegerFixedLengthConverter),60)]
		public decimal ZerosFiller3	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal DividendsIndustrial	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	WithheldDividendsIndustrial	;
		[FieldFixedLength(60), FieldConverter(typeof (IntegerFixedLengthConverter),60)]
		public decimal ZerosFiller5	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	InterestSection05B	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	WithheldInterestSection05B	;
		[FieldFixedLength(60), FieldConverter(typeof (IntegerFixedLengthConverter),60)]
		public decimal ZerosFiller6	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	CompensationPaidSport	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	WithheldCompensationPaidSport	;
		[FieldFixedLength(60), FieldConverter(typeof (IntegerFixedLengthConverter),60)]
		public decimal ZerosFiller7	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	OtherPayments	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	WithheldOtherPayments	;
		[FieldFixedLength(60), FieldConverter(typeof (IntegerFixedLengthConverter),60)]
		public decimal ZerosFiller8	;
		/// <summary>
		/// The totals pair spans positions 1290–1313 and is followed by the 12-character
		/// ZerosFiller11 ending at 1325.
		/// </summary>
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	TotalAmountPaid	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	TotalTaxWithheld	;
		[FieldFixedLength(12), FieldConverter(typeof (IntegerFixedLengthConverter),12)]
		public decimal ZerosFiller11	;
		/// <summary>
		/// The twelve monthly blocks each take 48 characters: a 12-character amount paid, a
		/// 12-character tax withheld and a 24-character filler. January's amount starts at 1326, so
		/// December's starts at 1326 + 11 × 48 = 1854, and the last monthly filler ends at 1901.
		/// </summary>
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldJanuaryAmountPaid	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldJanuaryTaxWithheld	;
		[FieldFixedLength(24), FieldConverter(typeof (IntegerFixedLengthConverter),24)]
		public decimal ZerosFiller12	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldFebruaryAmountPaid	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldFebruaryTaxWithheld	;
		[FieldFixedLength(24), FieldConverter(typeof (IntegerFixedLengthConverter),24)]
		public decimal ZerosFiller13	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldMarchAmountPaid	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldMarchTaxWithheld	;
		[FieldFixedLength(24), FieldConverter(typeof (IntegerFixedLengthConverter),24)]
		public decimal ZerosFiller14	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldAprilAmountPaid	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldAprilTaxWithheld	;
		[FieldFixedLength(24), FieldConverter(typeof (IntegerFixedLengthConverter),24)]
		public decimal ZerosFiller15	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldMayAmountPaid	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldMayTaxWithheld	;
		[FieldFixedLength(24), FieldConverter(typeof (IntegerFixedLengthConverter),24)]
		public decimal ZerosFiller16	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldJuneAmountPaid	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldJuneTaxWithheld	;
		[FieldFixedLength(24), FieldConverter(typeof (IntegerFixedLengthConverter),24)]
		public decimal ZerosFiller17	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldJulyAmountPaid	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldJulyTaxWithheld	;
		[FieldFixedLength(24), FieldConverter(typeof (IntegerFixedLengthConverter),24)]
		public decimal ZerosFiller18	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldAugustAmountPaid	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldAugustTaxWithheld	;
		[FieldFixedLength(24), FieldConverter(typeof (IntegerFixedLengthConverter),24)]
		public decimal ZerosFiller19	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldSeptemberAmountPaid	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldSeptemberTaxWithheld	;
		[FieldFixedLength(24), FieldConverter(typeof (IntegerFixedLengthConverter),24)]
		public decimal ZerosFiller20	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldOctoberAmountPaid	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldOctoberTaxWithheld	;
		[FieldFixedLength(24), FieldConverter(typeof (IntegerFixedLengthConverter),24)]
		public decimal ZerosFiller21	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldNovemberAmountPaid	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldNovemberTaxWithheld	;
		[FieldFixedLength(24), FieldConverter(typeof (IntegerFixedLengthConverter),24)]
		public decimal ZerosFiller22	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldDecemberAmountPaid	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DepositsAndTaxWithheldDecemberTaxWithheld	;
		[FieldFixedLength(24), FieldConverter(typeof (IntegerFixedLengthConverter),24)]
		public decimal ZerosFiller23	;
		/// <summary>
		/// Starts at 1902, immediately after December's 24-character filler.
		/// </summary>
		[FieldFixedLength(12), FieldConverter(typeof (IntegerFixedLengthConverter),12)]
		public decimal ZerosFiller24	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	TotalsTaxWithheld	;
		[FieldFixedLength(12), FieldConverter(typeof (IntegerFixedLengthConverter),12)]
		public decimal ZerosFiller25	;
		/// <summary>
		/// Unlike the zero fillers around it, this 12-character field is plain text with no
		/// converter. It covers positions 1938–1949.
		/// </summary>
		[FieldFixedLength(12)]
		public string ZBlanks8	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	TotalsTaxWithheldAfterTheCreditForTaxOnDeemedDividends	;
		[FieldFixedLength(12), FieldConverter(typeof (IntegerFixedLengthConverter),12)]
		public decimal ZerosFiller26	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DividendsCreditForTaxOrDeemedDividends	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DividendsSubjectPreferentialRateSpecialAct	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	WithheldDividendsSubjectPreferentialRateSpecialAct	;
		/// <summary>
		/// Spans positions 2010–2093. The 84-character fillers here and in ZerosFiller29 follow the
		/// two dividend pairs.
		/// </summary>
		[FieldFixedLength(84), FieldConverter(typeof (IntegerFixedLengthConverter),84)]
		public decimal ZerosFiller27	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	DividendsAct142017	;
		[FieldFixedLength(12), FieldConverter(typeof (DecimalFixedLengthConverter),12)]
		public decimal	WithheldDividendsAct142017	;
		[FieldFixedLength(84), FieldConverter(typeof (IntegerFixedLengthConverter),84)]
		public decimal ZerosFiller29	;
		/// <summary>
		/// A 10-character numeric field through the integer converter at positions 2202–2211.
		/// </summary>
		[FieldFixedLength(10), FieldConverter(typeof (IntegerFixedLengthConverter),10)]
		public decimal	TotalForms4806B	;
		/// <summary>
		/// This field and SpecialistSelfEmployed are single digits through the integer converter
		/// with width 1, at positions 2212 and 2213.
		/// </summary>
		[FieldFixedLength(1), FieldConverter(typeof (IntegerFixedLengthConverter),1)]
		public long	SpecialistPaidForPreparation	;
		[FieldFixedLength(1), FieldConverter(typeof (IntegerFixedLengthConverter),1)]
		public long	SpecialistSelfEmployed	;
		/// <summary>
		/// The preparer block starts here at position 2214 and ends with the ZIP extension at 2416.
		/// </summary>
		[FieldFixedLength(7)]
		public string RegistrationNo	;
		[FieldFixedLength(30)]
		public string	PreparerCompanyName	;
		[FieldFixedLength(20)]
		public string	PreparerFirstName	;
		[FieldFixedLength(1)]
		public string	PreparerMiddleName	;
		[FieldFixedLength(30)]
		public string PreparerLastName	;
		[FieldFixedLength(20)]
		public string	PreparerMotherMaidenLastName	;
		[FieldFixedLength(35)]
		public string	PreparerStreet1	;
		[FieldFixedLength(35)]
		public string	PreparerStreet2	;
		[FieldFixedLength(14)]
		public string	PreparerTown	;
		[FieldFixedLength(2)]
		public string	PreparerState	;
		/// <summary>
		/// Held as a long, so any leading zeros in the file are not part of the value. On output,
		/// how the number fills its five characters depends on IntegerFixedLengthConverter.
		/// </summary>
		[FieldFixedLength(5), FieldConverter(typeof (IntegerFixedLengthConverter),5)]
		public long	PreparerZipCode	;
		[FieldFixedLength(4), FieldConverter(typeof (IntegerFixedLengthConverter),4)]
		public long	PreparerZipCodeExtension;
		/// <summary>
		/// Spans positions 2417–2443, followed by the nine-character numeric ZerosFiller30 at
		/// 2444–2452.
		/// </summary>
		[FieldFixedLength(27)]
		public string ZBlanks10	;
		[FieldFixedLength(9), FieldConverter(typeof (IntegerFixedLengthConverter),9)]
		public long ZerosFiller30	;
		/// <summary>
		/// Free text at positions 2453–2492, then the six-character ZerosFiller31 ending at 2498.
		/// </summary>
		[FieldFixedLength(40)]
		public string	ReasonForChange	;
		[FieldFixedLength(6), FieldConverter(typeof (IntegerFixedLengthConverter),6)]
		public decimal ZerosFiller31	;
		/// <summary>
		/// The initializer supplies the value for records created in code. When the engine reads a
		/// line, the character at position 2499 replaces it.
		/// </summary>
		[FieldFixedLength(1)] // always 8 - Informative
		public string	FormType="8";
		/// <summary>
		/// The final character of the record, position 2500. Like FormType, its initial value
		/// applies only to instances built in code.
		/// </summary>
		[FieldFixedLength(1)]
		public string	RecordType="1";
	}
}
