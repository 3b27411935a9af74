/*
 * Lays out a second 2500-character fixed-width record for FileHelpers, with each column's width
 * taken from FieldFixedLength in declaration order. The record holds agent identity and two
 * addresses, thirteen twelve-wide withholding amounts, a form count, and twelve monthly amounts
 * with their total. Preparer details, a long blank span and the same reason and zero-filler tail
 * as the 4807B layout follow. Amounts, flags and numeric preparer fields pass through the module's
 * fixed-length converters with their column width; the rest are plain string columns.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// Unlike the public 4807B class, this one is internal and visible only within its assembly.
    /// Its widths also sum to 2500, and any width change above ZBlanks7 must be balanced in
    /// ZBlanks7 to keep ReasonForChange at columns 2455 to 2494.
    /// </summary>
    [FixedLengthRecord]
    internal class I4807C1_RecordStructure
    {
        [FieldFixedLength(1)]
        public string ZBlanks1;

        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        [FieldFixedLength(2)]
        public string ZBlanks2;

        [FieldFixedLength(1)]
        public string DocumentType;

        [FieldFixedLength(1)]
        public string ZBlanks3;

        /// <summary>
        /// New instances start with "R" in column 15, after ZBlanks1 (1), ControlNumber (2–10),
        /// ZBlanks2 (11–12), DocumentType (13) and ZBlanks3 (14).
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "R";

        [FieldFixedLength(1)]
        public string ZBlanks4;

        [FieldFixedLength(4)]
        public string TaxYear;

        [FieldFixedLength(5)]
        public string ZBlanks5;

        [FieldFixedLength(1)]
        public string PayerIdType;

        [FieldFixedLength(20)]
        public string WithholdingAgentBusinessType;

        [FieldFixedLength(9)]
        public string WithholdingAgentEin;

        [FieldFixedLength(30)]
        public string WithholdingAgentBusinessName;

        [FieldFixedLength(30)]
        public string WithholdingAgentName;

        [FieldFixedLength(10)]
        public string WithholdingAgentPhone;

        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine1;

        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine2;

        [FieldFixedLength(13)]
        public string WithholdingAgentPostalCity;

        [FieldFixedLength(2)]
        public string WithholdingAgentPostalState;

        [FieldFixedLength(5)]
        public string WithholdingAgentPostalZip;

        [FieldFixedLength(4)]
        public string WithholdingAgentPostalZipExt;

        [FieldFixedLength(2)]
        public string ZBlanks6;

        [FieldFixedLength(35)]
        public string WithholdingAgentPhysicalAddressLine1;

        [FieldFixedLength(35)]
        public string WithholdingAgentPhysicalAddressLine2;

        [FieldFixedLength(13)]
        public string WithholdingAgentPhysicalCity;

        [FieldFixedLength(2)]
        public string WithholdingAgentPhysicalState;

        [FieldFixedLength(5)]
        public string WithholdingAgentPhysicalZip;

        [FieldFixedLength(4)]
        public string WithholdingAgentPhysicalZipExt;

        [FieldFixedLength(1)]
        public string WithholdingAgentChangeOfAddress;

        [FieldFixedLength(50)]
        public string WithholdingAgentEmail;

        /// <summary>
        /// These are thirteen withholding amounts of twelve characters each, at columns 367 to 522.
        /// Every one passes true as a third converter argument, while the monthly amounts below do
        /// not, so the two groups are converted with different settings.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TaxWithheldFromLumpSumDistributions20;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TaxWithheldFromLumpSumDistributions10;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TaxWithheldDistributionsNonQualifiedPlans;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TaxWithheldOtherDistributionsQualifiedPlans10;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TaxWithheldAnnuities;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TaxWithheldDistributionsRetirementSavingsAccountProgram10;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TaxWithheldNonresidentsDistributions;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TaxWithheldOtherDistributions;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane;

        /// <summary>
        /// This class neither sums the twelve amounts above into this field nor checks them against
        /// it. The value written is whatever a caller assigns.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TotalTaxWithheld;

        /// <summary>
        /// The count column covers columns 523 to 532 and is converted as an integer of width 10.
        /// </summary>
        [FieldFixedLength(10), FieldConverter(typeof(IntegerFixedLengthConverter), 10)]
        public decimal TotalForms;

        /// <summary>
        /// Twelve monthly amounts fill columns 533 to 676, followed by MonthTotal at 677 to 688. As
        /// with TotalTaxWithheld, the total is stored, not derived, in this class.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal January;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal February;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal March;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal April;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal May;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal June;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal July;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal August;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal September;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal October;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal November;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal December;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal MonthTotal;

        /// <summary>
        /// These are two single-character flags at columns 689 and 690, each converted as a
        /// one-wide integer, so each holds a single digit.
        /// </summary>
        [FieldFixedLength(1), FieldConverter(typeof(IntegerFixedLengthConverter), 1)]
        public long SpecialistPaidForPreparation;

        [FieldFixedLength(1), FieldConverter(typeof(IntegerFixedLengthConverter), 1)]
        public long SpecialistSelfEmployed;

        /// <summary>
        /// New instances start with "1" at column 691, far earlier than the same field in the 4807B
        /// layout, where it sits at column 2363.
        /// </summary>
        [FieldFixedLength(1)]
        public string RecordType = "1";

        [FieldFixedLength(7)]
        public string RegistrationNo;

        [FieldFixedLength(30)]
        public string PreparerCompanyName;

        [FieldFixedLength(20)]
        public string PreparerFirstName;

        [FieldFixedLength(1)]
        public string PreparerMiddleName;

        [FieldFixedLength(30)]
        public string PreparerLastName;

        [FieldFixedLength(20)]
        public string PreparerMotherMaidenLastName;

        [FieldFixedLength(35)]
        public string PreparerStreet1;

        [FieldFixedLength(35)]
        public string PreparerStreet2;

        [FieldFixedLength(14)]
        public string PreparerTown;

        [FieldFixedLength(2)]
        public string PreparerState;

        /// <summary>
        /// The zip code and extension are longs passed through the integer converter with widths 5
        /// and 4, placed at columns 886 to 890 and 891 to 894.
        /// </summary>
        [FieldFixedLength(5), FieldConverter(typeof(IntegerFixedLengthConverter), 5)]
        public long PreparerZipCode;

        [FieldFixedLength(4), FieldConverter(typeof(IntegerFixedLengthConverter), 4)]
        public long PreparerZipCodeExtension;

        /// <summary>
        /// This spacer runs from column 895 to 2454, so the tail starts at column 2455 as it does
        /// in the 4807B record.
        /// </summary>
        [FieldFixedLength(1560)]
        public string ZBlanks7;

        [FieldFixedLength(40)]
        public string ReasonForChange;

        /// <summary>
        /// These six columns, 2495 to 2500, end the record; with this field the widths total
        /// exactly 2500.
        /// </summary>
        [FieldFixedLength(6), FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller1;
    }
}
