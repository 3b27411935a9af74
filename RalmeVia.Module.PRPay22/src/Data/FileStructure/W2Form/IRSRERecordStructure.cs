/*
 * Lays out the 512-column line tagged "RE" for a FileHelpers engine, with columns assigned in
 * declaration order and every field kept as text. TaxJurisdictionCode starts as "P". All other
 * fields except the identifier, TaxYear included, are left for the caller to fill.
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
	[FixedLengthRecordAttribute]
	public class IRSRERecordStructure
	{
		[FieldFixedLength(2)]
		public string RecordIdentifier = "RE";

		/// <summary>
		/// Columns 3-6, stored as text with no converter.
		/// </summary>
		[FieldFixedLength(4)]
		public string TaxYear;		

		[FieldFixedLength(1)]
		public string AgentIndicatorCode;

		[FieldFixedLength(9)]
		public string EmployerEin;

		[FieldFixedLength(9)]
		public string AgentForEin;
		
		[FieldFixedLength(1)]
		public string TerminatingBusinessIndicator;

		[FieldFixedLength(4)]
		public string EstablishmentNumber;

		[FieldFixedLength(9)]
		public string OtherEinUsedThisYear;

		[FieldFixedLength(57)]
		public string EmployerName;

        /// <summary>
        /// As in RA, the Line2 field is declared, and so written, first: it takes 97-118 and
        /// EmployerAddressLine1 takes 119-140.
        /// </summary>
        [FieldFixedLength(22)]		
        public string EmployerAddressLine2;
				
        [FieldFixedLength(22)]
        public string EmployerAddressLine1;

        [FieldFixedLength(22)]
        public string EmployerCity;

        [FieldFixedLength(2)]
        public string EmployerState;

        [FieldFixedLength(5)]
        public string EmployerZip;

        [FieldFixedLength(4)]
        public string EmployerZipExt;

		[FieldFixedLength(1)]
		public string TaxJurisdictionCode = "P";
		
		[FieldFixedLength(1)]
		public string KindOfEmployer;

		[FieldFixedLength(4)]
		public string ZBlanks1;

		[FieldFixedLength(23)]
		public string EmployerForeignStateProvince;

		[FieldFixedLength(15)]
		public string EmployerForeignPostalCode;

		[FieldFixedLength(2)]
		public string EmployerCountry;

        [FieldFixedLength(1)]
		public string EmploymentCode;

        [FieldFixedLength(1)]
		public string ThirdPartySickPayIndicator;

		/// <summary>
		/// The contact fields run from 222 to 318. Unlike RA, the fax comes before the email here,
		/// with no gaps between contact fields.
		/// </summary>
		[FieldFixedLength(27)]
		public string EmployerContactName;

		[FieldFixedLength(15)]
		public string EmployerContactPhoneNumber;

		[FieldFixedLength(5)]
		public string EmployerContactPhoneExtension;

		[FieldFixedLength(10)]
		public string EmployerContactFaxNumber;

		[FieldFixedLength(40)]
		public string EmployerContactEmail;

        /// <summary>
        /// The blank tail covers columns 319-512.
        /// </summary>
        [FieldFixedLength(194)]
        public string ZBlanks2;
	}
}
