// Taken from 016's W2CHaciendaRecordStructure.cs, whose E1 and E2 records are built from 017's fuller files.
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm
{
	public class HaciendaE0RecordStructure
	{
		/// <summary>
		/// The "Incorrect" identity group, 79 characters, comes first and is followed by the
		/// "Correct" group with the same widths. Both groups must keep the same widths for the two
		/// sets to line up.
		/// </summary>
		[FieldFixedLength(9)]
		public string SocialSecurityNumberIncorrect;
		[FieldFixedLength(15)]
		public string FirstNameIncorrect;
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
		/// <summary>
		/// Address lines here are 40 characters wide, unlike the 22-character lines in the federal
		/// RW record.
		/// </summary>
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
		/// Control numbers use IntegerFixedLengthConverter at width 9, which must match
		/// FieldFixedLength(9).
		/// </summary>
		[FieldFixedLength(9)]
		[FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
		public long ControlNumber;
		[FieldFixedLength(9)]
		[FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
		public long ControlNumberOfOriginalW2;
		/// <summary>
		/// This one-character flag is written exactly as assigned, and no default is set here.
		/// </summary>
		[FieldFixedLength(1)]
		public string FlagRecordRemoval;
		/// <summary>
		/// Holds 8 characters of text. No date conversion is applied, so the caller must format it.
		/// </summary>
		[FieldFixedLength(8)]
		public string DateOfBirth;
		/// <summary>
		/// This 204-character filler brings the record to 548 characters before the 2-character
		/// identifier, for 550 in total.
		/// </summary>
		[FieldFixedLength(204)]
		public string ZBlanks3;
		/// <summary>
		/// The record type code comes last in the line and is preset by the initializer.
		/// </summary>
		[FieldFixedLength(2)]
		public string RecordIdentifier = "E0";
	}
}
