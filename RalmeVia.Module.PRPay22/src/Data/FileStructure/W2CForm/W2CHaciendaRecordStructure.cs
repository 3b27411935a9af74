/*
 * Three FileHelpers fixed-length layouts describe the E0, E1 and E2 lines of a fixed-width file.
 * FileHelpers reads or writes each public field in declaration order, using exactly the width
 * named by its FieldFixedLength attribute, so the order of the fields is the column order of the
 * line. Each of the three records adds up to 550 characters and ends with a two-character
 * RecordIdentifier whose initializer sets the code on every new instance. E0 carries identity
 * fields in incorrect/correct pairs plus address, reason and control numbers, while E1 and E2
 * carry amounts written through DecimalFixedLengthConverter.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm
{
	/// <summary>
	/// E0 totals 550 characters: 79 for the incorrect SSN and name block, 79 for the correct block
	/// and 111 for address through ZIP extension, reaching 269. Filler, reason, the two control
	/// numbers, the flag and the birth date follow, and the 204-wide ZBlanks3 brings the total to
	/// 548 before the identifier. Inserting or resizing any field shifts every later column.
	/// </summary>
	[FixedLengthRecord]
	public class HaciendaE0RecordStructure
	{
		/// <summary>
		/// The incorrect and correct blocks use the same widths (9, 15, 15, 20, 20), so each
		/// correct field starts exactly 79 characters after its incorrect counterpart.
		/// </summary>
		[FieldFixedLength(9)]
		public string SocialSecurityNumberIncorrect;
		[FieldFixedLength(15)]
		public string FirstNameIncorrect;
		/// <summary>
		/// Only the two middle-name fields set alignment explicitly; the other string fields use
		/// the FileHelpers default.
		/// </summary>
		[FieldFixedLength(15)]
		[FieldAlign(AlignMode.Left)]
		public string MiddleNameIncorrect;
		[FieldFixedLength(20)]
		public string LastNameIncorrect;
		[FieldFixedLength(20)]
		public string ZNASecondLastNameIncorrect;
		[FieldFixedLength(9)]
		public string SocialSecurityNumberCorrect;
		[FieldFixedLength(15)]
		public string FirstNameCorrect;
		[FieldFixedLength(15)]
		[FieldAlign(AlignMode.Left)]
		public string MiddleNameCorrect;
		[FieldFixedLength(20)]
		public string LastNameCorrect;
		[FieldFixedLength(20)]
		public string ZNASecondLastNameCorrect;
		[FieldFixedLength(40)]
		public string AddressLine1;
		[FieldFixedLength(40)]
		public string AddressLine2;
		[FieldFixedLength(20)]
		public string City;
		[FieldFixedLength(2)]
		public string State;
		[FieldFixedLength(5)]
		public string ZipCode;
		[FieldFixedLength(4)]
		public string ZipCodeExt;
		[FieldFixedLength(8)]
		public string ZBlanks1;
		[FieldFixedLength(40)]
		public string ReasonForChange;
		/// <summary>
		/// The 9 after the converter type is passed to IntegerFixedLengthConverter's constructor
		/// and equals the field width, so keep the two in step when changing either one.
		/// </summary>
		[FieldFixedLength(9)]
		[FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
		public long ControlNumber;
		[FieldFixedLength(9)]
		[FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
		public long ControlNumberOfOriginalW2;
		[FieldFixedLength(1)]
		public string FlagRecordRemoval;
		/// <summary>
		/// DateOfBirth is held as an 8-character string, so no date conversion happens here and the
		/// caller supplies text already in its final form.
		/// </summary>
		[FieldFixedLength(8)]
		public string DateOfBirth;
		/// <summary>
		/// ZBlanks3 runs from column 345 to 548, leaving exactly two columns for the identifier.
		/// </summary>
		[FieldFixedLength(204)]
		public string ZBlanks3;
		/// <summary>
		/// Because it is declared last, the identifier occupies columns 549–550, counting from 1.
		/// </summary>
		[FieldFixedLength(2)]
		public string RecordIdentifier = "E0";
	}

	/// <summary>
	/// E1 holds twenty-two 11-character amounts (242 characters), then an exemption code, a
	/// one-character filler, a second exempt amount with its code, and the 290-character ZBlanks2.
	/// That reaches 548 before the identifier, for 550 in total.
	/// </summary>
	[FixedLengthRecord]
	public class HaciendaE1RecordStructure
	{
		/// <summary>
		/// Every amount field passes 11, its own width, to DecimalFixedLengthConverter; that
		/// converter decides how the decimal is turned into text and back.
		/// </summary>
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal Zeroes1;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal WagesSubjectToPRTax;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal CommissionsSubjectToPRTax;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal AllowancesSubjectToPRTax;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal TipsSubjectToPRTax;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal TotalSubjectToPRTax;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ReimbursementSubjectToPRTax;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal PRTaxWithheld;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal RetirementFundContributions;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal CodaPlans;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ExemptSalaries;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SocialSecurityWages;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SSTaxWithheld;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal MedicareWages;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal MCTaxWithheld;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SocialSecurityTips;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal UncollectedSSTaxOnTips;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal UncollectedMCTaxOnTips;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal Zeroes2;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal HealthPlan;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal CharitableContributions;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SavingProgram;
		/// <summary>
		/// ExemptSalaryCode sits at columns 243–244, directly after the twenty-two amounts.
		/// </summary>
		[FieldFixedLength(2)]
		public string ExemptSalaryCode;
		[FieldFixedLength(1)]
		public string ZBlanks1;
		/// <summary>
		/// ExemptSalariesA occupies columns 246–256, after the one-character ZBlanks1 at 245.
		/// </summary>
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ExemptSalariesA;
		[FieldFixedLength(2)]
		public string ExemptSalaryCodeA;
		[FieldFixedLength(290)]
		public string ZBlanks2;
		/// <summary>
		/// The identifier is the last field here too, at columns 549–550, and new instances start
		/// with "E1".
		/// </summary>
		[FieldFixedLength(2)]
		public string RecordIdentifier = "E1";
	}

	/// <summary>
	/// E2 has the same fields, widths and order as HaciendaE1RecordStructure, so it is also 550
	/// characters long. The two classes share no code, so a layout change made in one is not picked
	/// up by the other.
	/// </summary>
	[FixedLengthRecord]
	public class HaciendaE2RecordStructure
	{
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal Zeroes1;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal WagesSubjectToPRTax;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal CommissionsSubjectToPRTax;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal AllowancesSubjectToPRTax;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal TipsSubjectToPRTax;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal TotalSubjectToPRTax;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ReimbursementSubjectToPRTax;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal PRTaxWithheld;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal RetirementFundContributions;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal CodaPlans;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ExemptSalaries;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SocialSecurityWages;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SSTaxWithheld;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal MedicareWages;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal MCTaxWithheld;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SocialSecurityTips;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal UncollectedSSTaxOnTips;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal UncollectedMCTaxOnTips;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal Zeroes2;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal HealthPlan;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal CharitableContributions;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SavingProgram;
		[FieldFixedLength(2)]
		public string ExemptSalaryCode;
		[FieldFixedLength(1)]
		public string ZBlanks1;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ExemptSalariesA;
		[FieldFixedLength(2)]
		public string ExemptSalaryCodeA;
		[FieldFixedLength(290)]
		public string ZBlanks2;
		/// <summary>
		/// This initializer is the only default that separates an E2 line from an E1 line.
		/// </summary>
		[FieldFixedLength(2)]
		public string RecordIdentifier = "E2";
	}
}
