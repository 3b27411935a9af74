/*
 * One FileHelpers fixed-length layout describes the RW line, whose fields are laid out in
 * declaration order at their FieldFixedLength widths for a total of 512 characters. Unlike the E
 * records, the record code comes first. Amounts go through DecimalFixedLengthConverter at width
 * 11, and string filler fields hold later amounts and indicators at fixed columns.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
	[FixedLengthRecord()]
	public class IRSRWRecordStructure
	{
		/// <summary>
		/// The record type code opens the line. Field initializers supply it, and the default
		/// indicators below, for every new instance unless overwritten.
		/// </summary>
		[FieldFixedLength(2)]
		public string RecordIdentifier = "RW";
		/// <summary>
		/// The name block follows the 2-character code: SSN 9, first name 15, middle name 15, last
		/// name 20 and suffix 4, ending at column 65.
		/// </summary>
		[FieldFixedLength(9)]
		public string SocialSecurityNumber;
		[FieldFixedLength(15)]
		public string FirstName;
		[FieldFixedLength(15)]
		[FieldAlign(AlignMode.Left)]
		public string MiddleName;
		[FieldFixedLength(20)]
		public string LastName;
		[FieldFixedLength(4)]
		public string Suffix;
		/// <summary>
		/// AddressLine2 is declared before AddressLine1, so it takes columns 66–87 and AddressLine1
		/// takes 88–109; swapping the declarations would swap the columns.
		/// </summary>
		[FieldFixedLength(22)]
		public string AddressLine2;
		[FieldFixedLength(22)]
		public string AddressLine1;
		[FieldFixedLength(22)]
		public string City;
		[FieldFixedLength(2)]
		public string State;
		[FieldFixedLength(5)]
		public string ZipCode;
		[FieldFixedLength(4)]
		public string ZipCodeExt;
		/// <summary>
		/// ZBlanks1 covers columns 143–147, and the foreign state, postal code and country fields
		/// then run through column 187.
		/// </summary>
		[FieldFixedLength(5)]
		public string ZBlanks1;
		[FieldFixedLength(23)]
		public string ForeignStateProvince;
		[FieldFixedLength(15)]
		public string ForeignPostalCode;
		[FieldFixedLength(2)]
		public string Country;
		/// <summary>
		/// The amounts start at column 188 and each takes 11 characters, so the seventh one,
		/// SocialSecurityTips, ends at column 264.
		/// </summary>
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNAWagesTipsAndOtherCompensation;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNAFederalIncomeTaxWithheld;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SocialSecurityWages;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SocialSecurityTaxWithheld;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal MedicareWagesAndTips;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal MedicareTaxWithheld;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SocialSecurityTips;
		/// <summary>
		/// This 11-character filler covers columns 265–275 and keeps the following amount group at
		/// its fixed columns; ZBlanks3 and ZBlanks4 do the same further along.
		/// </summary>
		[FieldFixedLength(11)]
		public string ZBlanks2;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNADependentCareBenefits;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNADeferredCompensation401;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNADeferredCompensation403;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNADeferredCompensation408;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNADeferredCompensation457;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNADeferredCompensation501;
		[FieldFixedLength(11)]
		public string ZBlanks3;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNANonQualifiedPlanSection457;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNAEmployerContributionHealthSavings;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNANonQualifiedNotSection457;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNANonTaxableCombatPay;
		[FieldFixedLength(11)]
		public string ZBlanks4;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNACostPremiumsLifeInsurance;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNAIncomeStockNonstatutoryOptions;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNADeferralsUnderSection409;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNADesignatedRothContributions401;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal ZNADesignatedRothContributions403;
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal CostOfEmployerSponsoredHealthCoverage;
		/// <summary>
		/// Zeroes1 spans columns 474–484, directly after the last amount field.
		/// </summary>
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public int Zeroes1;
		[FieldFixedLength(1)]
		public string ZBlanks5;
		/// <summary>
		/// The three indicators land at columns 486, 488 and 489, separated by the one-character
		/// ZBlanks5 and ZBlanks6.
		/// </summary>
		[FieldFixedLength(1)]
		public string StatutoryEmployeeIndicator = "0";
		[FieldFixedLength(1)]
		public string ZBlanks6;
		[FieldFixedLength(1)]
		public string RetirementPlanIndicator = "0";
		[FieldFixedLength(1)]
		public string ThirdPartySickPayIndicator = "0";
		/// <summary>
		/// ZBlanks7 covers columns 490–512 and brings the record to its full 512 characters.
		/// </summary>
		[FieldFixedLength(23)]
		public string ZBlanks7;
	}
}
