/*
 * Maps one 2500-character fixed-width record for FileHelpers to read or write, with each public
 * field taking, in declaration order, the next run of characters of the width its attribute gives.
 * Text fields keep their raw characters, while amounts, control numbers and the pension start date
 * pass through converters into decimal, long or DateTime values. Blank-named fields hold the
 * layout's unused spans so that later fields stay at their positions, with payer data at
 * characters 30–162 and payee identity and address at 165–317. Two one-character record markers
 * sit near the end at 2412 and 2413, followed by amounts, the pension date and correction details.
 */
using System;
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

#pragma warning disable 649
namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives
{
	/// <summary>
	/// FileHelpers treats each line as one record and by default rejects a line whose length
	/// differs from the sum of the field widths, 2500 here.
	/// </summary>
	[FixedLengthRecord()]
	public class I4807CRecordStructure
	{
		#region Scalars

		/// <summary>
		/// Character 1. Positions come only from declaration order, so inserting, removing or
		/// reordering a field shifts every field after it.
		/// </summary>
		[FieldFixedLength(1)] public string ZBlanks1;                                       // Blanks (Formerly Delinquent)

		/// <summary>
		/// Characters 2–10, converted to long by IntegerFixedLengthConverter given the same width 9
		/// as the field; every converted field in the record passes its own width this way.
		/// </summary>
		[FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
		public long ControlNumber;

		/// <summary>
		/// Character 11, parsed as int by FileHelpers with no custom converter, so the field holds
		/// one digit.
		/// </summary>
		[FieldFixedLength(1)] public int TypeIdPayee;                                       // 1=Payee SSN, 2=EIN of Government Agency, 3=EIN of Financial Institution

		[FieldFixedLength(1)] public string ZBlanks2;                                       // Blanks (Trademark Symbol) Information Only

		[FieldFixedLength(1)] public string DocumentType;                                   // O=Original G=Government generated original

		[FieldFixedLength(2)] public string ZBlanks3;                                       // Blanks (Formerly Text Version)

		[FieldFixedLength(4)] public string TaxYear;

		[FieldFixedLength(8)] public string ZBlanks4;                                       // Blanks (Formerly Filing Date)

		[FieldFixedLength(2)] public string ZBlanks5;                                       // Blanks (Formerly Archive Flag)

		/// <summary>
		/// Characters 30–38; kept as text, so any leading zeros stay as they are.
		/// </summary>
		[FieldFixedLength(9)] public string PayerEin;                                       // Maintained as Public Information

		[FieldFixedLength(30)] public string PayerName;                                     // Maintained as Public Information

		[FieldFixedLength(35)] public string PayerPostalAddressLine1;

		[FieldFixedLength(35)] public string PayerPostalAddressLine2;

		[FieldFixedLength(13)] public string PayerPostalCity;

		[FieldFixedLength(2)] public string PayerPostalState;                               // USPS code

		[FieldFixedLength(5)] public string PayerPostalZip;

		[FieldFixedLength(4)] public string PayerPostalZipExt;

		[FieldFixedLength(2)] public string ZBlanks6;                                       // Blanks (Formerly Address Line 4)

		/// <summary>
		/// Characters 165–173, the same span the D record gives its payer SSN.
		/// </summary>
		[FieldFixedLength(9)] public string PayeeSSN;                                       // Maintained as Strict Confidential Information

		[FieldFixedLength(20)] public string AccountNo;

		[FieldFixedLength(30)] public string PayeeName;                                     // Maintained as Public Information

		[FieldFixedLength(35)] public string PayeePostalAddressLine1;

		[FieldFixedLength(35)] public string PayeePostalAddressLine2;

		[FieldFixedLength(13)] public string PayeePostalCity;

		[FieldFixedLength(2)] public string PayeePostalState;                               // USPS code

		[FieldFixedLength(5)] public string PayeePostalZip;

		[FieldFixedLength(4)] public string PayeePostalZipExt;

		[FieldFixedLength(1)] public string ZBlanks7;                                       // Blanks (Forthnerly DO NOT Mail Flag)

		/// <summary>
		/// Characters 319 and 320 hold one code character each.
		/// </summary>
		[FieldFixedLength(1)] public string FormOfDistribution;                             // 1=Single Sum, 2=Periodic Payment

		[FieldFixedLength(1)] public string PlanOrAnnuityType;                              // 1=Pension or Profit Sharing or Stock Bonus, 2=Traditional IRA/SEP/SIMPLE, 3=Roth IRA, 4=Annuity

		/// <summary>
		/// Characters 321–332, the first of eleven 12-character amounts that end with TaxableAmount
		/// at 441–452; each passes through DecimalFixedLengthConverter.
		/// </summary>
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal RolloverContributions;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal RolloverDistribution;

		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal CostOfPensionOrAnnuity;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TaxWithheldLumpSumDistributions20Pct;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TaxWithheldLumpSumDistributions10Pct;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TaxWithheldRolloverRetirementSavingsAccountProgram;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TaxWithheldNonresidentDistributions;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal AmountDistributed;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal AmountPrepaidSect108_01b9Or1012Db;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TaxableAmount;

		/// <summary>
		/// Characters 453–476; with ZBlanks9 and ZBlanks10 these spans keep AfterTaxContributions
		/// at 489–500 and DistributionCode at 525.
		/// </summary>
		[FieldFixedLength(24)] public string ZBlanks8;                                      // Blanks (Formerly 82/83/84 HSA Amts)

		[FieldFixedLength(12)] public string ZBlanks9;                                      // Reserved

		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal AfterTaxContributions;
		
		[FieldFixedLength(24)] public string ZBlanks10;                                     // Reserved

		[FieldFixedLength(1)] public string DistributionCode;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TaxWithheldOtherDistributions;

		[FieldFixedLength(12)] public string ZBlanks11;                                     // Reserved

		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TaxWithheldOtherDistributionsOfQualifiedPlans10Pct;
		
		/// <summary>
		/// Characters 574–597, a numeric filler written through IntegerFixedLengthConverter instead
		/// of being kept as text like the blank spans.
		/// </summary>
		[FieldFixedLength(24), FieldConverter(typeof(IntegerFixedLengthConverter), 24)] public long ZerosFiller0;

		[FieldFixedLength(1)] public string DistributionCodeOther;

		/// <summary>
		/// Characters 599–759 separate DistributionCodeOther from the payee name parts.
		/// </summary>
		[FieldFixedLength(161)] public string ZBlanks12;

		/// <summary>
		/// Name parts fill 760–829, the same span the D record uses for them.
		/// </summary>
		[FieldFixedLength(15)] public string PayeeFirstName;

		[FieldFixedLength(15)] public string PayeeMiddleName;

		[FieldFixedLength(20)] public string PayeeLastName;

		[FieldFixedLength(20)] public string PayeeSecondLastName;

		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TaxWithheldPeriodicPaymentsNonQualifiedPlans;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TaxWithheldAnnuities;
		
		/// <summary>
		/// Characters 854–862, then plan and sponsor names at 863–942.
		/// </summary>
		[FieldFixedLength(9)] public string PlanEin;

		[FieldFixedLength(40)] public string PlanName;

		[FieldFixedLength(40)] public string PlanSponsorsName;

		/// <summary>
		/// First of six amounts at 943–1014, ending with TaxWithheldEconomicEmergency.
		/// </summary>
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal EconomicEmergencyExempt;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal EconomicEmergencyTaxable;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal EconomicEmergencyPrepayment;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal EconomicEmergencyAfterTaxContributions;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal EconomicEmergencyTotal;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TaxWithheldEconomicEmergency;

		/// <summary>
		/// Characters 1015–2411; this width is what places FormType at 2412.
		/// </summary>
		[FieldFixedLength(1397)] public string ZBlanks13;

		/// <summary>
		/// Character 2412; the initializer gives records built in code the value Y, and reading a
		/// file replaces it with the file's character.
		/// </summary>
		[FieldFixedLength(1)] public string FormType = "Y";

		/// <summary>
		/// Character 2413, defaulted the same way.
		/// </summary>
		[FieldFixedLength(1)] public string RecordType = "1";

		/// <summary>
		/// Characters 2414–2437 hold two amounts after the markers.
		/// </summary>
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal GovernmentalRetirementFund;
		
		[FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
		public decimal TaxWithheldAnnuityOrPeriodicPayments;

		/// <summary>
		/// Characters 2438–2445 as two-digit month, two-digit day and four-digit year with no
		/// separators, parsed by the FileHelpers date converter; the nullable type lets a record
		/// carry no date.
		/// </summary>
		[FieldFixedLength(8), FieldConverter(ConverterKind.Date, "MMddyyyy")]
		public DateTime? DatePensionStarted;

		/// <summary>
		/// Characters 2446–2454; this field and the two after it sit at the same positions in the D
		/// record.
		/// </summary>
		[FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
		public long ControlNumberOfOriginal480s;

		[FieldFixedLength(40)] public string ReasonForChange;

		/// <summary>
		/// Characters 2495–2500 end the record at exactly 2500.
		/// </summary>
		[FieldFixedLength(6), FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
		public decimal ZerosFiller1;
		#endregion
	}
}
#pragma warning restore 649
