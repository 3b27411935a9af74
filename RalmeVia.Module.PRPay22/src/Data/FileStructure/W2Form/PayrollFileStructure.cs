using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
    /// <summary>
    /// This is the RA submitter record. Its widths add up to 512 characters.
    /// </summary>
    [FixedLengthRecord]
    public class HaciendaRARecordStructure
    {
        /// <summary>
        /// The record type and the software and preparer codes are fixed defaults.
        /// </summary>
        [FieldFixedLength(2)]
        public string RecordIdentifier = "RA";

        /// <summary>
        /// Employer EIN number assigned by the IRS without dashes
        /// </summary>
        [FieldFixedLength(9)]
        public string SubmitterEmployerEin;

        /// <summary>
        /// Employer assigned user id
        /// </summary>
        [FieldFixedLength(8)]
        public string UserId;

        [FieldFixedLength(4)]
        public string SoftwareVendorCode = "1470";

        /// <summary>
        /// Filler
        /// </summary>
        [FieldFixedLength(5)]
        public string ZBlanks1;

        /// <summary>
        /// Resubmit indicator
        /// </summary>
        [FieldFixedLength(1)]
        public string ResubIndicator;

        /// <summary>
        /// Resubmit wage file id
        /// This field contains the original wages control number in record (RA) OR the original wages
        /// file number in record (RF). Check with Hacienda to see which one applies. When submitting
        /// original wage reports or corrected reports that do not take the place of a previously submitted
        /// wage report, this field should be blank.
        /// </summary>
        [FieldFixedLength(6)]
        public string ResubWageFileId;

        [FieldFixedLength(2)]
        public string SoftwareCode = "99";

        /// <summary>
        /// Employer business name
        /// </summary>
        [FieldFixedLength(57)]
        public string CompanyName;

        /// <summary>
        /// Employer physical address line 1 (PO box)
        /// </summary>
        [FieldFixedLength(22)]
        public string CompanyAddressLine1;

        /// <summary>
        /// Employer physical address line 2
        /// </summary>
        [FieldFixedLength(22)]
        public string CompanyAddressLine2;

        /// <summary>
        /// Employer physical address city
        /// </summary>
        [FieldFixedLength(22)]
        public string CompanyCity;

        /// <summary>
        /// Employer physical address state
        /// </summary>
        [FieldFixedLength(2)]
        public string CompanyState;

        /// <summary>
        /// Employer physical address zip
        /// </summary>
        [FieldFixedLength(5)]
        public string CompanyZip;

        /// <summary>
        /// Employer physical address zip extension
        /// </summary>
        [FieldFixedLength(4)]
        public string CompanyZipExt;

        /// <summary>
        /// Filler
        /// </summary>
        [FieldFixedLength(5)]
        public string ZBlanks2;

        /// <summary>
        /// Employer physical address foreign state province
        /// </summary> 
        [FieldFixedLength(23)]
        public string CompanyForeignStateProvince;

        /// <summary>
        /// Employer physical address foreign postal code
        /// </summary>
        [FieldFixedLength(15)]
        public string CompanyForeignPostalCode;

        /// <summary>
        /// Without a comment of its own, the country code follows the foreign postal code within
        /// the employer address block.
        /// </summary>
        [FieldFixedLength(2)]
        public string CompanyCountryCode;

        [FieldFixedLength(57)]
        public string SubmitterName;

        /// <summary>
        /// Submitter physical address
        /// </summary>
        [FieldFixedLength(22)]
        public string SubmittedAddressLine1;

        /// <summary>
        /// Submitter physical address line 2
        /// </summary>
        [FieldFixedLength(22)]
        public string SubmitterAddressLine2;

        [FieldFixedLength(22)]
        public string SubmitterCity;

        [FieldFixedLength(2)]
        public string SubmitterState;

        [FieldFixedLength(5)]
        public string SubmitterZipCode;

        [FieldFixedLength(4)]
        public string SubmitterZipCodeExt;

        /// <summary>
        /// Filler
        /// </summary>
        [FieldFixedLength(5)]
        public string ZBlanks3;

        [FieldFixedLength(23)]
        public string SubmitterForeignStateProvince;

        [FieldFixedLength(15)]
        public string SubmitterForeignPostalCode;

        [FieldFixedLength(2)]
        public string SubmitterCountryCode;

        [FieldFixedLength(27)]
        public string ContactName;

        [FieldFixedLength(15)]
        public string ContactPhoneNumber;

        [FieldFixedLength(5)]
        public string ContactPhoneExtension;

        /// <summary>
        /// Filler
        /// </summary>
        [FieldFixedLength(3)]
        public string ZBlanks4;

        [FieldFixedLength(40)]
        public string ContactEmail;

        /// <summary>
        /// Filler
        /// </summary>
        [FieldFixedLength(3)]
        public string ZBlanks5;

        [FieldFixedLength(10)]
        public string ContactFax;

        [FieldFixedLength(1)]
        public string PreferredContactMethod;

        /// <summary>
        /// A one-character field. According to the existing comment, the value O marks the preparer
        /// as the client.
        /// </summary>
        [FieldFixedLength(1)]
        public string PreparerCode = "O";  // O - would be client

        /// <summary>
        /// Filler
        /// </summary>
        [FieldFixedLength(12)]
        public string ZBlanks7;
    }

    /// <summary>
    /// This is the RE employer record. Its widths add up to 512 characters, the same as RA, RF and
    /// RO. Any width change here must keep that total.
    /// </summary>
    [FixedLengthRecord]
    public class HaciendaRERecordStructure
    {
        [FieldFixedLength(2)]
        public string RecordIdentifier = "RE";

        [FieldFixedLength(4)]
        public string TaxYear;
        
        // Blank if One-Employer EIN or Controlled Group (previously known as blank-for-others)
        // S – Successor EIN
        // A - Agent EIN
        // C - Combined EIN
        // X - Transmitter reports more than one EIN
        [FieldFixedLength(1)]
        public string AgentIndicatorCode;

        /// <summary>
        /// EIN assigned by the IRS without dashes
        /// </summary>
        [FieldFixedLength(9)]
        public string EmployerEin;

        /// <summary>
        /// if RE = S, A or C, EIN filing on behalf of the EIN on the RE record
        /// if RE = X or blank, this field is zeroed
        /// </summary>
        [FieldFixedLength(9)]
        public string AgentForEin;

        /// <summary>
        /// Blank unless you have previously filed waves for this EIN as an EIN with additional establishements,
        /// in that case, use the same indicator that you used previously
        /// T - 1 Agent includes one or more businesses that is discontinued
        /// Y - More than one EIN is reporting Agent and/or One-Employer and/or Controlled Group
        /// /- blank - other EINs reporting
        /// </summary>
        [FieldFixedLength(1)]
        public string TerminatingBusinessIndicator;

        /// <summary>
        /// If you used a 4 Alpha numeric location code, use it here.
        /// </summary>
        [FieldFixedLength(4)]
        public string EstablishmentNumber;

        /// <summary>
        /// Filler
        /// </summary>
        [FieldFixedLength(9)]
        public string ZBlanks1;
        
        // Employer name, if using DBA format use like this DBA ***
        [FieldFixedLength(57)]
        public string EmployerName;

        /// <summary>
        /// Employer physical address line 1 (PO box)
        /// </summary>
        [FieldFixedLength(22)]
        public string EmployerAddressLine1;

        /// <summary>
        /// Employer physical address line 2
        /// </summary>
        [FieldFixedLength(22)]
        public string EmployerAddressLine2;
        
        [FieldFixedLength(22)]
        public string EmployerCity;

        [FieldFixedLength(2)]
        public string EmployerState;

        /// <summary>
        /// Zip Code
        /// </summary>
        [FieldFixedLength(5)]
        public string EmployerZip;

        /// <summary>
        /// Zip Code extension
        /// </summary>
        [FieldFixedLength(4)]
        public string EmployerZipExt;

        /// <summary>
        /// Filler
        /// </summary>
        [FieldFixedLength(5)]
        public string ZBlanks2;

        [FieldFixedLength(23)]
        public string EmployerForeignStateProvince;

        [FieldFixedLength(15)]
        public string EmployerForeignPostalCode;

        [FieldFixedLength(2)]
        public string EmployerCountry;

        /// <summary>
        /// 1 = Federal government employer
        /// 2 = Puerto Rico government employer
        /// 3 = Church or church-controlled organization
        /// Blank = none of the above (Applicable only for indirect filers)
        /// </summary>
        [FieldFixedLength(1)]
        public string EmploymentCode;

        [FieldFixedLength(1)]
        public string TaxJurisdictionCode = "P";

        /// <summary>
        /// Third-party sick pay indicator
        /// 0 (zero) - Filler in this RE record is not third-party sick pay information
        /// X – Filler in this RE record is filer in this RE record is third-party sick pay information
        /// </summary>
        [FieldFixedLength(1)]
        public string ThirdPartySickPayIndicator;

        /// <summary>
        /// Filler
        /// </summary>
        [FieldFixedLength(291)]
        public string ZBlanks3;
    }

    /// <summary>
    /// This is the RF final record: RF, 5 blanks, a 9-digit count and 496 blanks, making 512
    /// characters in total.
    /// </summary>
    [FixedLengthRecord]
    public class HaciendaRFRecordStructure
    {
        [FieldFixedLength(2)]
        public string RecordIdentifier = "RF";

        [FieldFixedLength(5)]
        public string ZBlanks1;

        /// <summary>
        /// The count is written through IntegerFixedLengthConverter at width 9. For example, going
        /// by its name, 42 records would be written as a zero-padded 9-digit field.
        /// </summary>
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public int NumberOfRWRecords;

        [FieldFixedLength(496)]
        public string ZBlanks2;
    }

    /// <summary>
    /// This is the RO totals record. Its widths add up to 512 characters. Amounts go through
    /// DecimalFixedLengthConverter at the width of each field.
    /// </summary>
    [FixedLengthRecord]
    public class HaciendaRORecordStructure
    {
        [FieldFixedLength(2)]
        public string RecordIdentifier = "RO";

        [FieldFixedLength(9)]
        public string ZBlanks1;

        [FieldFixedLength(11), FieldConverter(typeof(IntegerFixedLengthConverter), 11)]
        public int Zeroes1;
        
        [FieldFixedLength(11), FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal UncollectedEmployeeTaxOnTips;

        /// <summary>
        /// A single int spans 66 positions. Zero fills the whole block, but no int value can use
        /// more than a fraction of that width.
        /// </summary>
        [FieldFixedLength(66), FieldConverter(typeof(IntegerFixedLengthConverter), 66)]
        public int Zeroes2;

        [FieldFixedLength(11)]
        public string ZBlanks2;

        [FieldFixedLength(164)]
        public string ZBlanks3;

        /// <summary>
        /// These seven amounts are written in this order at 11 positions each. Swapping any two of
        /// them swaps their columns in the file.
        /// </summary>
        [FieldFixedLength(11), FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal WagesSubjectToPRTax;

        [FieldFixedLength(11), FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal CommissionsSubjectToPRTax;

        [FieldFixedLength(11), FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal AllowancesSubjectToPRTax;
        
        [FieldFixedLength(11), FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal TipsSubjectToPRTax;
        
        /// <summary>
        /// The total is supplied by the caller. Nothing here checks that it equals the sum of
        /// wages, commissions, allowances and tips.
        /// </summary>
        [FieldFixedLength(11), FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal TotalSubjectToPRTax;
        
        [FieldFixedLength(11), FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal PRTaxWithheld;
        
        [FieldFixedLength(11), FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal RetirementFundContributions;

        [FieldFixedLength(11)]
        public string ZBlanks4;

        /// <summary>
        /// When RO record contains wages that result from payment to a puerto rico resident for services
        /// outside Puerto Rico, also Virgin Is, Guam, American Samoa or Northern Marianas and these wages
        /// are subject to income tax withholding and not reported on other RO records, then use this field
        /// </summary>
        [FieldFixedLength(22), FieldConverter(typeof(DecimalFixedLengthConverter), 22)]
        public decimal ZNATotalWagesOtherTerritories;

        [FieldFixedLength(128)]
        public string ZBlanks5;
    }
}
