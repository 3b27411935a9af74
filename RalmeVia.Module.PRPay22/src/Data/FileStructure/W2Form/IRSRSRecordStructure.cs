using System;
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
    [FixedLengthRecord]
    public class IRSRSRecordStructure
    {
        /// <summary>
        /// Record Type 2 bytes - Descripcion: Identifies this as 'RS' (State) record
        /// </summary>
        [FieldFixedLength(2)]
        public string RecordIdentifier = "RS";

        /// <summary>
        /// State Code 2 bytes - Descripcion: Must contain "PR"
        /// To validate Puerto Rico state tax withholding records
        /// </summary>
        [FieldFixedLength(2)]
        public string StateCode = "PR";

        /// <summary>
        /// SSN 9 - Descripcion: SSN
        /// Must contain a valid Social Security Number format
        /// Cannot be blank
        /// </summary>
        [FieldFixedLength(9)]
        public string SocialSecurityNumber;

        /// <summary>
        /// Employee First Name 15 - Descripcion: Employee First Name
        /// Validation for minimum Length
        /// Cannot be all spaces
        /// Invalid characters replaced with a space:
        /// Hex values 20, 26, 27, 2D, 2E, 3C, 3E and 7C
        /// All characters are space filled
        /// </summary>
        [FieldFixedLength(15)]
        public string FirstName;

        /// <summary>
        /// Employee Middle Name 15 - Descripcion: Employee Middle Name
        /// If present, it must contain at least one character
        /// Invalid characters replaced with a space:
        /// Hex values 20, 26, 27, 2C, 2D, 2E, 3C, 3E and 7C
        /// All characters are space filled
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left)]
        public string MiddleName;

        /// <summary>
        /// Employee Last Name 20 - Descripcion: Employee Last Name
        /// If present, it must contain at least one character
        /// Invalid characters replaced with a space:
        /// Hex values 20, 26, 27, 2C, 2D, 2E, 3C, 3E and 7C
        /// All characters are space filled
        /// </summary>
        [FieldFixedLength(20)]
        public string LastName;

        /// <summary>
        /// Suffix 4 - Descripcion: Suffix
        /// Invalid characters replaced with a space:
        /// Hex values 20, 26, 27, 2C, 2D, 2E, 3C, 3E and 7C
        /// All characters are space filled
        /// </summary>
        [FieldFixedLength(4)]
        public string Suffix;

        /// <summary>
        /// Employee Address Line Two 22 - Descripcion: Employee Address Line Two
        /// If both Employee Address Line Two and One are lefty blank, then Foreign and Zip Code fields are required
        /// Invalid characters replaced with a space:
        /// Hex values 20, 26, 27, 2C, 2D, 2E, 3C, 3E and 7C
        /// All characters are space filled
        /// </summary>
        [FieldFixedLength(22)]
        public string AddressLine2;

        /// <summary>
        /// Employee Address Line One 22 - Descripcion: Employee Address Line One
        /// If both Employee Address Line Two and One are lefty blank, then Foreign and Zip Code fields are required
        /// Invalid characters replaced with a space:
        /// Hex values 20, 26, 27, 2C, 2D, 2E, 3C, 3E and 7C
        /// All characters are space filled
        /// </summary>
        [FieldFixedLength(22)]
        public string AddressLine1;

        /// <summary>
        /// Employee City 22 - Descripcion: Employee City
        /// Employee City is required if a US address
        /// Minimum 2 characters
        /// Invalid characters replaced with a space:
        /// Hex values 20, 26, 27, 2C, 2D, 2E, 3C, 3E and 7C
        /// All characters are space filled.
        /// </summary>
        [FieldFixedLength(22)]
        public string City;

        /// <summary>
        /// Employee State 2 - Descripcion: Employee State
        /// Employee State is required if a US address
        /// Valid 2 Letter State Abbreviation
        /// </summary>
        [FieldFixedLength(2)]
        public string State;

        /// <summary>
        /// Employee ZIP Code 5 - Descripcion: Employee ZIP Code
        /// Employee Zip Code is required
        /// If Employee Home State is US State
        /// Valid ZIP Code must be supplied
        /// If Employee Home State is a possession State(9-State ID),
        /// State Capitol ZIP Code must be supplied
        /// If Employee Home State is a Foreign State (10-Coun ID),
        /// then ZIP must be supplied. If all spaces, then the zip will be stored as spaces
        /// If any part of the zip is provided, the remainder must be filled with high values
        /// </summary>
        [FieldFixedLength(5)]
        public string ZipCode;

        /// <summary>
        /// Employee ZIP Code Extension 4 - Descripcion: Employee ZIP Code Extension
        /// Employee Zip Code is required
        /// If Employee Home State is US State
        /// Valid ZIP Code must be supplied.
        /// If Employee Home State is a possession State(S-State ID)
        /// State Capitol ZIP Code must be supplied
        /// If Employee Home State is a Foreign State (10-Coun ID),
        /// then ZIP must be supplied. If all spaces, then the zip will be stored as spaces
        /// If any part of the zip is provided, the remainder must be filled with high values.
        /// </summary>
        [FieldFixedLength(4)]
        public string ZipCodeExtension;

        /// <summary>
        /// ZBlanks 1 5 - Descripcion: ZBlanks must contain spaces (blanks).
        /// </summary>
        [FieldFixedLength(5)]
        public string ZBlanks1;

        /// <summary>
        /// Foreign state/province 23 - Descripcion: Foreign state/province
        /// </summary>
        [FieldFixedLength(23)]
        public string ForeignStateProvince;

        /// <summary>
        /// Foreign postal code 15 - Descripcion: Foreign zip code
        /// </summary>
        [FieldFixedLength(15)]
        public string ForeignPostalCode;

        /// <summary>
        /// Country Code 2 - Descripcion: Employee Home Country Code
        /// Must be a 2-character, uppercase US Region Code or Postal Code Abbreviation
        /// </summary>
        [FieldFixedLength(2)]
        public string CountryCode;

        /// <summary>
        /// Optional Code 2 - Descripcion: (Optional)
        /// This field is used for internal control or sequencing of records and will remain as submitted
        /// </summary>
        [FieldFixedLength(2)]
        public string OptionalCode;

        /// <summary>
        /// Reporting Period 6 - Descripcion: Reporting Period is required and is used to identify a
        /// specific 3-month period to which the employee
        /// data is applicable
        /// </summary>
        [FieldFixedLength(6)]
        public string ReportingPeriod;

        /// <summary>
        /// State Quarterly Unemployment Total Gross Pay 11 - Descripcion: Total gross wages and other compensation paid
        /// to employee during the quarter for which
        /// unemployment tax was paid or is payable.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal StateQuarterlyUnemploymentTotalWages;

        /// <summary>
        /// State Quarterly Unemployment Taxable Gross Pay 11 - Descripcion: The portion of the total gross wages that is subject to state unemployment tax.
        /// Numeric data only
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal StateQuarterlyUnemploymentTotalTaxableWages;

        /// <summary>
        /// Number of Weeks worked 2 - Descripcion: (Optional)
        /// Number of weeks worked. This field is used by some states to calculate unemployment tax credits or rebates for forms W-2 filed on paper.
        /// If provided the data must be right justified, leading zero filled, and between 1-52.
        /// If small employer health credit is provided, the number of weeks worked must be greated than 0
        /// </summary>
        [FieldFixedLength(2)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 2)]
        public int NumberOfWeeksWorked;

        /// <summary>
        /// First date employed 8 - Descripcion: Date employee first became eligible for job
        /// Format MMDDYYYY
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "MMddyyyy")]
        public DateTime? DateFirstEmployed;

        /// <summary>
        /// State Quarterly Unemployment Separation Date 8 - Descripcion: Date employee separated from employer during the quarter for which unemployment tax was paid.
        /// Field applies to W-2 state unemployment data submissions ONLY
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "MMddyyyy")]
        public DateTime? DateOfSeparation;

        /// <summary>
        /// ZBlanks 2 5 - Descripcion: ZBlanks must contain spaces (blanks).
        /// </summary>
        [FieldFixedLength(5)]
        public string ZBlanks2;

        /// <summary>
        /// State Employer Account Number 20 - Descripcion: State Employer Account Number
        /// </summary>
        [FieldFixedLength(20)]
        public string ZNAStateEmployerAccountNumber;

        /// <summary>
        /// ZBlanks 3 6 - Descripcion: ZBlanks must contain spaces (blanks).
        /// </summary>
        [FieldFixedLength(6)]
        public string ZBlanks3;

        /// <summary>
        /// State Taxable Wages 11 - Descripcion: State income tax wages
        /// Numeric data only
        /// Must contain positive or zero value
        /// Must not be zero if State income tax is provided
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNAStateTaxableWages;

        /// <summary>
        /// State Income Tax Withheld 11 - Descripcion: State income tax withheld
        /// Numeric data only
        /// Must contain positive or zero value
        /// May be zero if State is employee's home state and state tax is withheld
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNAStateIncomeTaxWithheld;

        /// <summary>
        /// ZNA 1 10 - Descripcion: Must be all Blanks.
        /// </summary>
        [FieldFixedLength(10)]
        public string ZNAOtherStateData;

        /// <summary>
        /// Tax Type Code 1 - Descripcion: Field applies to W-2 state income tax submissions ONLY
        /// </summary>
        [FieldFixedLength(1)]
        public string ZNATaxTypeCode;

        /// <summary>
        /// Local Taxable Wages 11 - Descripcion: Local income tax wages
        /// Numeric data only
        /// Must contain positive or zero value
        /// Must be less than or equal to value in field 5
        /// Must not be zero If local income tax is provided
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNALocalTaxableWages;

        /// <summary>
        /// Local income tax withheld 11 - Descripcion: Local income tax withheld
        /// Numeric Data only
        /// Must contain positive or zero value
        /// May be zero if state is employee's home state and state income tax is withheld
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNALocalIncomeTaxWithheld;

        /// <summary>
        /// State Control Number 7 - Descripcion: State Control Number
        /// </summary>
        [FieldFixedLength(7)]
        public string ZNAStateControlNumber;

        /// <summary>
        /// Supplemental Data 1 75 - Descripcion: Supplemental Data
        /// </summary>
        [FieldFixedLength(75)]
        public string ZNASupplementalData1;

        /// <summary>
        /// Supplemental Data 2 75 - Descripcion: Supplemental Data
        /// </summary>
        [FieldFixedLength(75)]
        public string ZNASupplementalData2;

        /// <summary>
        /// ZBlanks 4 25 - Descripcion: Must be all Blanks.
        /// </summary>
        [FieldFixedLength(25)]
        public string ZBlanks4;

        /// <summary>
        /// Taxing Entity Code 5 - Descripcion: Must be zeros
        /// </summary>
        [FieldFixedLength(5)]
        public string TaxingEntityCode = "00000";

        /// <summary>
        /// State Income Tax Reporting Code 2 - Descripcion: ZNA
        /// Defines taxing entity
        /// Valid Codes : 00, 01, 02, 03, 04, 05, 06, 07, 08
        /// </summary>
        [FieldFixedLength(2)]
        public string ZNAStateCodeForIncomeTaxReporting = "00";
    }
}
