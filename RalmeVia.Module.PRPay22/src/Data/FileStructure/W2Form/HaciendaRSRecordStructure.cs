/*
 * Describes one 512-column fixed-length line tagged "RS" that a FileHelpers engine can read or
 * write. The engine assigns columns in declaration order, so each field starts right after the one
 * above it, and the widths here add up to exactly 512. Numeric and date fields go through
 * converters that receive the same width as the field. Fields named Zeroes or ZBlanks are never
 * set in this class and only hold their columns open.
 */
using System;
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
	[FixedLengthRecordAttribute]
	public class HaciendaRSRecordStructure
	{
		/// <summary>
		/// Initialized so that a new instance is already tagged "RS" in columns 1-2.
		/// </summary>
		[FieldFixedLength(2)]
		public string RecordIdentifier = "RS";

		/// <summary>
		/// Zeroes1 and Zeroes2 keep the int default 0, and the converter writes them into columns
		/// 3-9 (2 + 5 wide).
		/// </summary>
		[FieldFixedLength(2)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 2)]
		public int Zeroes1;

		[FieldFixedLength(5)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 5)]
		public int Zeroes2;

		/// <summary>
		/// Starts at column 10 because 2 + 2 + 5 columns come before it, and ends at 18.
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
        /// AddressLine1 takes columns 73-94, AddressLine2 95-116 and City 117-138, followed by
        /// State at 139-140, ZipCode at 141-145 and ZipCodeExtension at 146-149.
        /// </summary>
        [FieldFixedLength(22)]
        public string AddressLine1;
                
        [FieldFixedLength(22)]
        public string AddressLine2;
                                
        [FieldFixedLength(22)]
		public string City;

		[FieldFixedLength(2)]
		public string State;

		[FieldFixedLength(5)]
		public string ZipCode;

		[FieldFixedLength(4)]
		public string ZipCodeExtension;

		[FieldFixedLength(45)]
		public string ZBlanks1;

		/// <summary>
		/// Every amount in this record is a decimal given width 11; this one takes columns 195-205
		/// and SavingsProgram takes 206-216.
		/// </summary>
		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal CharitableContributions;

		[FieldFixedLength(11)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SavingsProgram;

		/// <summary>
		/// Zeroes3 through ZBlanks8 form one run of fillers, 26 + 31 + 34 + 1 + 22 + 17 = 131
		/// columns, covering 217-347.
		/// </summary>
		[FieldFixedLength(26)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 26)]
		public int Zeroes3;

		[FieldFixedLength(31)]
		public string ZBlanks2;

		[FieldFixedLength(34)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 34)]
		public int Zeroes4;

		[FieldFixedLength(1)]
		public string ZBlanks3;

		[FieldFixedLength(22)]
		[FieldConverter(typeof(DecimalFixedLengthConverter), 22)]
		public int Zeroes5;

		[FieldFixedLength(17)]
		public string ZBlanks8;

		/// <summary>
		/// Nullable, so the date can be absent; when set, the built-in FileHelpers date converter
		/// writes month, day and four-digit year into exactly 8 columns (348-355).
		/// </summary>
		[FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "MMddyyyy")]		
		public DateTime? CeaseOperationsDate;

		/// <summary>
		/// Declared as Int64 but given only nine columns (356-364).
		/// </summary>
		[FieldFixedLength(9)]
		[FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public Int64 ControlNumber;

        [FieldFixedLength(11)]
        public string ZBlanks4;
        
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal CODAPlans;
        
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal Reimbursements;
        
        [FieldFixedLength(6)]
        public string ZBlanks5;
        
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal UncollectedSSTaxOnTips;
        
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal UncollectedMCTaxOnTips;
        
        [FieldFixedLength(5)]
        public string SpecialistRegisterNumber;
        
        /// <summary>
        /// ExemptSalaries and ExemptSalariesCode form an 11 + 2 amount-and-code pair at 431-443.
        /// ExemptSalariesA and ExemptSalariesCodeA repeat the same shape at 488-500.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ExemptSalaries;
        
        [FieldFixedLength(2)]
        public string ExemptSalariesCode;
        
        [FieldFixedLength(6)]
        public string ZBlanks6;
        
        [FieldFixedLength(38)]
        public string SupplementalData2;
        
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ExemptSalariesA;
        
        [FieldFixedLength(2)]
        public string ExemptSalariesCodeA;
        
        /// <summary>
        /// Unlike CeaseOperationsDate, this date goes through CustomDateConverter with no format
        /// argument, in columns 501-508.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(typeof(CustomDateConverter))]
        public DateTime? DateOfBirth;
        
        /// <summary>
        /// Closes the record at columns 509-512. Any width changed above must be offset here or in
        /// another filler to keep the total at 512.
        /// </summary>
        [FieldFixedLength(4)]
        public string ZBlanks7;
    }
}
