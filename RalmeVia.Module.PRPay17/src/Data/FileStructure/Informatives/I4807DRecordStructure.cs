/*
 * Maps a second 2500-character fixed-width record for FileHelpers, laid out like the C record by
 * declaration order and sharing its widths through character 173, but with the payee's name and
 * address first at 30–162 and the payer's after it. The body is ten repeated groups of an account
 * number and two 12-character amounts, followed by split payee name parts and a long blank span.
 * Record markers default to Z and 1 at characters 2444 and 2445, and the correction fields at
 * 2446–2500 sit where the C record has them.
 */
using System;
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

#pragma warning disable 649
namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives
{
	/// <summary>
	/// FileHelpers expects each line to be exactly 2500 characters, the sum of the widths below.
	/// </summary>
	[FixedLengthRecord()]
	public class I4807DRecordStructure
	{
		#region Scalars

		/// <summary>
		/// Characters 1–29 use the same widths as in the C record, with ControlNumber at 2–10,
		/// TypeIdPayee at 11 and TaxYear at 16–19.
		/// </summary>
		[FieldFixedLength(1)] public string ZBlanks1;                                       // Blanks (Formerly State delinquent)

		[FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
		public long ControlNumber;

		[FieldFixedLength(1)] public int TypeIdPayee;                                       // 1=Payee SSN, 2=EIN of Government Agency, 3=EIN of Financial Institution

		[FieldFixedLength(1)] public string ZBlanks2;                                       // Blanks (Formerly '#' = 'TM') Data Element 2.10

		[FieldFixedLength(1)] public string DocumentType;                                   // O=Original G=Gov Held Orig

		[FieldFixedLength(2)] public string ZBlanks3;                                       // Blanks (Formerly Text Version)

		[FieldFixedLength(4)] public string TaxYear;

		[FieldFixedLength(8)] public string ZBlanks4;                                       // Blanks (Formerly Filing Date)

		[FieldFixedLength(2)] public string ZBlanks5;                                       // Blanks

		/// <summary>
		/// Payee identifier at 30–38 and name and address through 162 occupy the positions the C
		/// record gives its payer.
		/// </summary>
		[FieldFixedLength(9)] public string PayeeEin;                                       // Maintained as Public Information

		[FieldFixedLength(30)] public string PayeeName;                                     // Maintained as Public Information

		[FieldFixedLength(35)] public string PayeePostalAddressLine1;

		[FieldFixedLength(35)] public string PayeePostalAddressLine2;

		[FieldFixedLength(13)] public string PayeePostalCity;

		[FieldFixedLength(2)] public string PayeePostalState;                               // USPS

		[FieldFixedLength(5)] public string PayeePostalZip;

		[FieldFixedLength(4)] public string PayeePostalZipExt;

		[FieldFixedLength(2)] public string ZBlanks6;                                       // Blanks --- Previously Filer Address Line 4

		/// <summary>
		/// Characters 165–173; PayerType at 174 puts the payer block that follows one character
		/// later than the matching C fields, so ZBlanks7 lands at 319.
		/// </summary>
		[FieldFixedLength(9)] public string PayerSSN;                                       // Maintained as Strict Confidential Information

		[FieldFixedLength(1)] public string PayerType;                                      // 1=Individual 2=Corporation 3=Government 4=Estate 5=Nonprofit Org  6=Skip 7=Trust Blank=Not Disclosed

		[FieldFixedLength(20)] public string PayerCustomerNo;

		[FieldFixedLength(30)] public string PayerName;

		[FieldFixedLength(35)] public string PayerPostalAddressLine1;

		[FieldFixedLength(35)] public string PayerPostalAddressLine2;

		[FieldFixedLength(13)] public string PayerPostalCity;

		[FieldFixedLength(2)] public string PayerPostalState;                               // USPS code

		[FieldFixedLength(5)] public string PayerPostalZip;

		[FieldFixedLength(4)] public string PayerPostalZipExt;

		[FieldFixedLength(1)] public string ZBlanks7;                                       // Blanks (Formerly DO NOT Mail Flag) Data Element 2.08

		/// <summary>
		/// Account groups start at 320, and each is 20 characters of account number plus two
		/// 12-character amounts, 44 in all, so group n starts at 320 + 44 × (n − 1); for example
		/// group 10 starts at 716 and ends at 759.
		/// </summary>
		[FieldFixedLength(20)] public string AccountNumber1;

		/// <summary>
		/// Both amounts of each group go through DecimalFixedLengthConverter with the same width 12
		/// as the field.
		/// </summary>
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TotalPaymentReceived1;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal AmountConstituteInterest1;

		[FieldFixedLength(20)] public string AccountNumber2;

		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TotalPaymentReceived2;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal AmountConstituteInterest2;

		[FieldFixedLength(20)] public string AccountNumber3;

		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TotalPaymentReceived3;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal AmountConstituteInterest3;

		[FieldFixedLength(20)] public string AccountNumber4;

		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TotalPaymentReceived4;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal AmountConstituteInterest4;

		[FieldFixedLength(20)] public string AccountNumber5;

		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TotalPaymentReceived5;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal AmountConstituteInterest5;

		[FieldFixedLength(20)] public string AccountNumber6;

		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TotalPaymentReceived6;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal AmountConstituteInterest6;

		[FieldFixedLength(20)] public string AccountNumber7;

		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TotalPaymentReceived7;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal AmountConstituteInterest7;

		[FieldFixedLength(20)] public string AccountNumber8;

		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TotalPaymentReceived8;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal AmountConstituteInterest8;

		[FieldFixedLength(20)] public string AccountNumber9;

		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TotalPaymentReceived9;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal AmountConstituteInterest9;

		/// <summary>
		/// Last group; an eleventh would need its 44 characters taken from ZBlanks10 to keep the
		/// total at 2500.
		/// </summary>
		[FieldFixedLength(20)] public string AccountNumber10;

		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TotalPaymentReceived10;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal AmountConstituteInterest10;

		/// <summary>
		/// Name parts fill 760–829, the same positions as in the C record.
		/// </summary>
		[FieldFixedLength(15)] public string PayeeFirstName;

		[FieldFixedLength(15)] public string PayeeMiddleName;

		[FieldFixedLength(20)] public string PayeeLastName;

		[FieldFixedLength(20)] public string PayeeSecondLastName;

		/// <summary>
		/// Characters 830–2443; this width places FormType at 2444, 32 characters later than in the
		/// C record, which puts two amounts and the pension date after its markers instead.
		/// </summary>
		[FieldFixedLength(1614)] public string ZBlanks10;

		/// <summary>
		/// The initializer sets Z for records built in code; reading a file replaces it with the
		/// file's character.
		/// </summary>
		[FieldFixedLength(1)] public string FormType = "Z";                                 // Do NOT change

		[FieldFixedLength(1)] public string RecordType = "1";                               // Do NOT change

		/// <summary>
		/// Characters 2446–2454, converted to long with width 9 like ControlNumber.
		/// </summary>
		[FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
		public long ControlNumberOfOriginal480s;

		[FieldFixedLength(40)] public string ReasonForChange;

		/// <summary>
		/// Characters 2495–2500 end the record at exactly 2500.
		/// </summary>
		[FieldFixedLength(6), FieldConverter(typeof(DecimalFixedLengthConverter), 6)]
		public decimal ZerosFiller1;
		#endregion
	}
}
#pragma warning restore 649
