/*
 * Defines a per-payee fixed-length line of 2500 characters that FileHelpers reads or writes, with
 * fields placed in declaration order. It opens with the form code, control number and payee id
 * type. Then come the payer's identity and postal address and the payee's SSN, account number,
 * name and address. Six payment and withholding amounts, exemption codes, three more amounts and
 * one-character indicators follow. A split payee name, long fillers, original-id and contact
 * fields, the original control number, reason, zero block and record type fill the rest. Amount
 * widths are 10 or 12, and each converter is passed its own field's width.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// Order and widths form the layout; positions 31-163 and 2363-2500 match I4807ARecordStructure
    /// field by field, so a width change here breaks that alignment.
    /// </summary>
    [FixedLengthRecord]
    public class I4806SPRecordStructure
    {
        [FieldFixedLength(1)] public string ZBlanks1;

        /// <summary>
        /// Defaults to "H" at position 2, before the control number; in I4806SP2_RecordStructure
        /// the form code comes after it, at 13.
        /// </summary>
        [FieldFixedLength(1)] public string FormType = "H";

        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        /// <summary>
        /// Declared int with no converter, so FileHelpers' default number conversion writes it into
        /// the single character at 12; only 0-9 fit.
        /// </summary>
        [FieldFixedLength(1)] public int TypeIdPayee;
        [FieldFixedLength(1)] public string ZBlanks2;
        [FieldFixedLength(1)] public string DocumentType;
        [FieldFixedLength(2)] public string ZBlanks3;
        [FieldFixedLength(4)] public string TaxYear;
        [FieldFixedLength(9)] public string ZBlanks4;
        [FieldFixedLength(1)] public string PayerIdType;
        [FieldFixedLength(9)] public string PayerEin;
        [FieldFixedLength(30)] public string PayerName;
        [FieldFixedLength(35)] public string PayerPostalAddressLine1;
        [FieldFixedLength(35)] public string PayerPostalAddressLine2;
        [FieldFixedLength(13)] public string PayerPostalCity;
        [FieldFixedLength(2)] public string PayerPostalState;
        [FieldFixedLength(5)] public string PayerPostalZip;
        [FieldFixedLength(4)] public string PayerPostalZipExt;
        [FieldFixedLength(2)] public string ZBlanks6;
        /// <summary>
        /// Payee block 166-319: SSN, 20-character account number, full name and postal address,
        /// then one filler character.
        /// </summary>
        [FieldFixedLength(9)] public string PayeeSSN;
        [FieldFixedLength(20)] public string BankAccountNo;
        [FieldFixedLength(30)] public string PayeeName;
        [FieldFixedLength(35)] public string PayeePostalAddressLine1;
        [FieldFixedLength(35)] public string PayeePostalAddressLine2;
        [FieldFixedLength(13)] public string PayeePostalCity;
        [FieldFixedLength(2)] public string PayeePostalState;
        [FieldFixedLength(5)] public string PayeePostalZip;
        [FieldFixedLength(4)] public string PayeePostalZipExt;
        [FieldFixedLength(1)] public string ZBlanks7;

        /// <summary>
        /// Amounts run 320-387: the payment fields take 12 characters but the two withheld fields
        /// take 10, so a withheld value has two fewer characters of room.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PaymentsServicesIndividualsNotWithholding;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PaymentsServicesCorporationsPartnerships;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PaymentsServicesIndividualsWithholding;

        [FieldFixedLength(10)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldPaymentsServicesIndividualsWithholding;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PaymentsServicesCorporationsPartnershipsWithholding;

        [FieldFixedLength(10)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldPaymentsServicesCorporationsPartnershipsWithholding;

        /// <summary>
        /// Exemption codes at 388-389 sit between the withholding pair and the next three
        /// 12-character amounts at 390-425.
        /// </summary>
        [FieldFixedLength(1)] public string ExemptionCodeIndividual;
        [FieldFixedLength(1)] public string ExemptionCodeCorporation;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal SpecialContributionProfessionalAdvisoryAct482013;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ReimbursedExpenses;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ResponsibilityPaymentHealthProviders;

        /// <summary>
        /// One-character flags at 426-432, then a 20-character certificate number and one more flag
        /// end this detail at 453.
        /// </summary>
        [FieldFixedLength(1)] public string HealthServices;
        [FieldFixedLength(1)] public string PhysiciansAct142017;
        [FieldFixedLength(1)] public string SwornStatementProvider;
        [FieldFixedLength(1)] public string OutsourcedServices;
        [FieldFixedLength(1)] public string SpecialContributionProfessionalAdvisoryAct482013Indicator;
        [FieldFixedLength(1)] public string ReimbursedExpensesIndicator;
        [FieldFixedLength(1)] public string WaiverType;
        [FieldFixedLength(20)] public string WaiverCertificateNumber;
        [FieldFixedLength(1)] public string HealthProfessionalsLett201;
        /// <summary>
        /// Filler 454-760 places the split payee name at 761-830, the same positions the borrower
        /// name uses in I4807ARecordStructure.
        /// </summary>
        [FieldFixedLength(307)] public string ZBlanks8;
        [FieldFixedLength(15)] public string PayeeFirstName;
        [FieldFixedLength(15)] public string PayeeMiddleName;
        [FieldFixedLength(20)] public string PayeeLastName;
        [FieldFixedLength(20)] public string PayeeSecondLastName;
        [FieldFixedLength(1532)] public string ZBlanks9;
        [FieldFixedLength(1)] public string PayeeIdTypeOriginal;
        [FieldFixedLength(11)] public string PayeeIdOriginal;
        [FieldFixedLength(50)] public string PayerEmail;
        [FieldFixedLength(20)] public string PayerPhoneNumber;

        /// <summary>
        /// Positions 2445-2453, after the original id and payer contact fields at 2363-2444.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;

        [FieldFixedLength(40)] public string ReasonForChange;

        [FieldFixedLength(6)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 6)]
        public decimal ZerosFiller4;

        /// <summary>
        /// Last character, 2500; defaulted to "1" like FormType, so new records need not set it.
        /// </summary>
        [FieldFixedLength(1)] public string RecordType = "1";
    }
}
