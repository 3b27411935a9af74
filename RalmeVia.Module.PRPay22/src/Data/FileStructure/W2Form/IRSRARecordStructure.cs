/*
 * Lays out the 512-column line tagged "RA" for a FileHelpers engine, with columns assigned in
 * declaration order. It holds the submitter EIN and user id, resubmission fields, and company and
 * submitter blocks of identical shape, followed by contact details. SoftwareVendorCode,
 * SoftwareCode and PreparerCode start with fixed defaults. No field here uses a converter, so
 * every value is text.
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
	[FixedLengthRecordAttribute]
	public class IRSRARecordStructure
	{
		[FieldFixedLength(2)]
		public string RecordIdentifier = "RA";

		[FieldFixedLength(9)]
		public string SubmitterEmployerEin;

        [FieldFixedLength(8)]
        public string UserId;

        [FieldFixedLength(4)]
		public string SoftwareVendorCode = "1470";

        [FieldFixedLength(5)]
        public string ZBlanks1;

		/// <summary>
		/// ResubIndicator is column 29 and ResubWageFileId is 30-35, after 2 + 9 + 8 + 4 + 5 = 28
		/// columns.
		/// </summary>
		[FieldFixedLength(1)]
		public string ResubIndicator;

		[FieldFixedLength(6)]
		public string ResubWageFileId;

		[FieldFixedLength(2)]
		public string SoftwareCode = "99";

		[FieldFixedLength(57)]
		public string CompanyName;

        /// <summary>
        /// Declared before CompanyAddressLine1, so it takes columns 95-116 and CompanyAddressLine1
        /// takes 117-138. Reordering the declarations moves the data.
        /// </summary>
        [FieldFixedLength(22)]		
        public string CompanyAddressLine2;
		
        [FieldFixedLength(22)]
        public string CompanyAddressLine1;

        [FieldFixedLength(22)]
        public string CompanyCity;

        [FieldFixedLength(2)]
        public string CompanyState;

        [FieldFixedLength(5)]
        public string CompanyZip;

        [FieldFixedLength(4)]
        public string CompanyZipExt;

        [FieldFixedLength(5)]
        public string ZBlanks2;

		[FieldFixedLength(23)]
		public string CompanyForeignStateProvince;

		[FieldFixedLength(15)]
		public string CompanyForeignPostalCode;
		
		[FieldFixedLength(2)]
		public string CompanyCountryCode;
		
		[FieldFixedLength(57)]
		public string SubmitterName;
		
        /// <summary>
        /// The submitter block keeps the same order: Line2 at 274-295, then Line1 at 296-317.
        /// </summary>
        [FieldFixedLength(22)]
        public string SubmitterAddressLine2;

        [FieldFixedLength(22)]
        public string SubmitterAddressLine1;

        [FieldFixedLength(22)]
        public string SubmitterCity;

        [FieldFixedLength(2)]
        public string SubmitterState;

        [FieldFixedLength(5)]
        public string SubmitterZipCode;

        [FieldFixedLength(4)]
        public string SubmitterZipCodeExt;

        [FieldFixedLength(5)]
        public string ZBlanks3;

		[FieldFixedLength(23)]
		public string SubmitterForeignStateProvince;

		[FieldFixedLength(15)]
		public string SubmitterForeignPostalCode;

		[FieldFixedLength(2)]
		public string SubmitterCountryCode;

		/// <summary>
		/// The contact fields, the preparer code and blank fillers run from column 396 to column
		/// 512.
		/// </summary>
		[FieldFixedLength(27)]
		public string ContactName;

		/// <summary>
		/// Follows ContactName (396-422) at 423-437. The extension and a 3-column gap take 438-445,
		/// and the email takes 446-485.
		/// </summary>
		[FieldFixedLength(15)]
		public string ContactPhoneNumber;

		[FieldFixedLength(5)]
		public string ContactPhoneExtension;

        [FieldFixedLength(3)]
        public string ZBlanks4;
        
        [FieldFixedLength(40)]
		public string ContactEmail;

        [FieldFixedLength(3)]
        public string ZBlanks5;

        /// <summary>
        /// The fax takes 489-498, after a 3-column gap that follows the email.
        /// </summary>
        [FieldFixedLength(10)]
		public string ContactFax;

		[FieldFixedLength(1)]
		public string ZBlanks7;

        /// <summary>
        /// Defaults to "O" at column 500. The 12-column tail then covers 501-512, and 27 + 15 + 5 +
        /// 3 + 40 + 3 + 10 + 1 + 1 + 12 = 117 columns from 396 reach exactly 512.
        /// </summary>
        [FieldFixedLength(1)]
		public string PreparerCode = "O";
		
		[FieldFixedLength(12)]
		public string ZBlanks8;
	}
}
