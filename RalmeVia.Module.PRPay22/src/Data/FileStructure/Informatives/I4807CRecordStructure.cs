using System;
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// Represents the File Structure for 480.C Reporting of Pension of $10 
    /// or more, Annuity, or IRA of $10 or more.
    /// </summary>
    [FixedLengthRecord]
    public class I4807CRecordStructure
    {
        /// <summary>
        /// Indicates if there are more records on other files. This is a fixed attribute because is always 'Y' no dependency of client information.
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "Y";
        /// <summary>
        /// Record Type (1=Detail). This is a fixed attribute because is always '1' no dependency of client information.
        /// </summary>
        [FieldFixedLength(1)]
        public string RecordType = "1";
        /// <summary>
        /// ZBlanks 0 000 1 1
        /// Step:(Step 4C, Box 1)
        /// </summary>
        [FieldFixedLength(1)]
        public string ZBlanks1;

        /// <summary>
        /// Unique sequential number that identifies each recipient.
        /// 000000001 000000000 9 9
        /// Step:(Step 4C, Box 2)
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;
        /// <summary>
        /// Type of Social Security or EIN
        /// 0=Unknown
        /// 1=Social Security
        /// 4=Treasury Department or IRS Number
        /// 6=Indian Tribal Governmental Units or Alaska Native Entity
        /// 000000010 000000000 1 10
        /// Step:(Step 4C, Box 3)
        /// </summary>
        [FieldFixedLength(1)]
        public int TypeIdPayee;

        /// <summary>
        /// L 000000011 000000000 1 11
        /// Step:(Step 4C, Box 4)
        /// </summary>
        [FieldFixedLength(1)]
        public string PayeeResidentType;

        /// <summary>
        /// Document Type
        /// 3=Original - No Canadian Pension, non-qualified, QPP, or retirement and RSA/OIA
        /// 4=Original - Including Canadian Pension, non-qualified, QPP, or retirement and RSA/OIA
        /// 000000012 000000000 1 12
        /// Step:(Step 4C, Box 5)
        /// </summary>
        [FieldFixedLength(1)]
        public string DocumentType;
        /// <summary>
        /// ZBlanks 000000013 000000000 2 13
        /// Step:(??)
        /// </summary>
        [FieldFixedLength(2)]
        public string ZBlanks3;

        /// <summary>
        /// Tax Year
        /// 000000015 000000000 4 15
        /// Step (Step 4 A, Box 1)
        /// </summary>
        [FieldFixedLength(4)]
        public string TaxYear;

        /// <summary>
        /// ZBlanks 000000019 000000000	9 19
        /// Step:(??)
        /// </summary>
        [FieldFixedLength(9)]
        public string ZBlanks4;

        /// <summary>
        /// Payer's Federal Identification Number
        /// 1=Social Security
        /// 4=Treasury Department or IRS Number
        /// 6=Indian Tribal Governmental Units or Alaska Native Entity
        /// 000000028 000000000 1 28
        /// Step:(Step 4D, Box 1)
        /// </summary>
        [FieldFixedLength(1)]
        public string PayerIdType;

        /// <summary>
        /// (Payer's Federal Identification Number) 
        /// 000000029 000000000 9 29
        /// Step:(Step 4D, Box 1)
        /// </summary>
        [FieldFixedLength(9)]
        public string PayerEin;

        /// <summary>
        /// 000000038 000000000 30 38
        /// Step 4D, Box 2
        /// </summary>
        [FieldFixedLength(30)]
        public string PayerName;

        /// <summary>
        /// 000000068 000000000 35 68
        /// Step 4D, Box 3
        /// </summary>
        [FieldFixedLength(35)]
        public string PayerPostalAddressLine1;

        /// <summary>
        /// 035 000000103 000000000 35 103
        /// Step 4D, Box 3
        /// </summary>
        [FieldFixedLength(35)]
        public string PayerPostalAddressLine2;

        /// <summary>
        /// 000000138 000000000 13 138
        /// Step 4D, Box 4
        /// </summary>
        [FieldFixedLength(13)]
        public string PayerPostalCity;

        /// <summary>
        /// 000000151 000000000 2 151
        /// Step 4D, Box 4
        /// </summary>
        [FieldFixedLength(2)]
        public string PayerPostalState;

        /// <summary>
        /// 000000153 000000000 5 153
        /// Step 4D, Box 4
        /// </summary>
        [FieldFixedLength(5)]
        public string PayerPostalZip;

        /// <summary>
        /// 000000158 000000000 4 158
        /// Step 4D, Box 4
        /// </summary>
        [FieldFixedLength(4)]
        public string PayerPostalZipExt;

        /// <summary>
        /// ZBlanks 000000162 000000000	2 162	
        /// Step:(??)
        /// </summary>
        [FieldFixedLength(2)]
        public string ZBlanks6;

        /// <summary>
        /// (Payee SSN or EIN)
        /// 000000164 000000000 9 164
        /// </summary>
        [FieldFixedLength(9)]
        public string PayeeSSN;

        /// <summary>
        /// 000000173 000000000 17 173
        /// Step 4C, Box 6
        /// </summary>
        [FieldFixedLength(17)]
        public string AccountNo;

        /// <summary>
        /// ZBlanks 000000190 000000000	3 190	
        /// Step:(??)
        /// </summary>
        [FieldFixedLength(3)]
        public string ZBlanks7;

        /// <summary>
        /// 000000193 000000000 30 193
        /// Step 4C, Box 7
        /// </summary>
        [FieldFixedLength(30)]
        public string PayeeName;

        /// <summary>
        /// 000000223 000000000 35 223
        /// Step 4C, Box 7
        /// </summary>
        [FieldFixedLength(35)]
        public string PayeePostalAddressLine1;

        /// <summary>
        /// 035 000000258 000000000 35 258
        /// Step 4C, Box 7
        /// </summary>
        [FieldFixedLength(35)]
        public string PayeePostalAddressLine2;

        /// <summary>
        /// 000000293 000000000 13 293
        /// Step 4C, Box 8
        /// </summary>
        [FieldFixedLength(13)]
        public string PayeePostalCity;

        /// <summary>
        /// 000000306 000000000 2 306
        /// Step 4C, Box 8
        /// </summary>
        [FieldFixedLength(2)]
        public string PayeePostalState;

        /// <summary>
        /// 000000308 000000000 5 308
        /// Step 4C, Box 8
        /// </summary>
        [FieldFixedLength(5)]
        public string PayeePostalZip;

        /// <summary>
        /// 000000313 000000000 4 313
        /// Step 4C, Box 8
        /// </summary>
        [FieldFixedLength(4)]
        public string PayeePostalZipExt;

        /// <summary>
        /// ZBlanks Filler 000000317 000000000 1 317
        /// </summary>
        [FieldFixedLength(1)]
        public string ZBlanks8;

        /// <summary>
        /// 000000318 000000000 1 318
        /// Step 4C, Box 9
        /// </summary>
        [FieldFixedLength(1)]
        public string FormOfDistribution;

        /// <summary>
        /// 000000319 000000000 1 319
        /// Step 4C, Line 11
        /// </summary>
        [FieldFixedLength(1)]
        public string PlanOrAnnuityType;

        /// <summary>
        /// 000000320 000000000 12 320
        /// Step 4C, Line 12
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal RolloverContributions;

        /// <summary>
        /// 000000332 000000000 12 332
        /// Step 4C, Line 13
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal RolloverDistribution;

        /// <summary>
        /// 000000344 000000000 12 344
        /// Step 4C, Line 14
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal CostOfPensionOrAnnuity;

        /// <summary>
        /// 000000356 000000000 12 356
        /// Step 4C, Line 15
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldLumpSumDistributions20Pct;

        /// <summary>
        /// 000000368 000000000 12 368
        /// Step 4C, Line 16
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldLumpSumDistributions10Pct;

        /// <summary>
        /// 000000380 000000000 12 380
        /// Step 4C, Line 17
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct;

        /// <summary>
        /// 000000392 000000000 12 392
        /// Step 4C, Line 18
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldRolloverRetirementSavingsAccountProgram;

        /// <summary>
        /// 000000404 000000000 12 404
        /// Step 4C, Line 19
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldNonresidentDistributions;

        /// <summary>
        /// 000000416 000000000 12 416
        /// Step 4C, Line 20A
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AmountDistributed;

        /// <summary>
        /// 000000428 000000000 12 428
        /// Step 4C, Line 20B
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AmountPrepaidSect108_01b9Or1012Db;

        /// <summary>
        /// 000000440 000000000 12 440
        /// Step 4C, Line 20C
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxableAmount;

        /// <summary>
        /// ZBlanks 000000452 000000000 24 452
        /// </summary>
        [FieldFixedLength(24)]
        public string ZBlanks9;

        /// <summary>
        /// ZBlanks Filler 000000476 000000000 12 476	
        /// </summary>
        [FieldFixedLength(12)]
        public string ZBlanks10;

        /// <summary>
        /// 000000488 000000000 12 488
        /// Step 4C, Line 22
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AfterTaxContributions;

        /// <summary>
        /// ZBlanks 000000500 000000000 24 500	
        /// </summary>
        [FieldFixedLength(24)]
        public string ZBlanks11;

        /// <summary>
        /// 000000524 000000000 1 524	
        /// Step 4C, Line 24
        /// </summary>
        [FieldFixedLength(1)]
        public string DistributionCode;

        /// <summary>
        /// 000000525 000000000 12 525
        /// Step 4C, Line 25
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA;

        /// <summary>
        /// 000000537 000000000 12 537
        /// Step 4C, Line 26
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldOtherDistributions;

        /// <summary>
        /// ZBlanks 000000549 000000000 12 549
        /// </summary>
        [FieldFixedLength(12)]
        public string ZBlanks12;

        /// <summary>
        /// 000000561 000000000 12 561
        /// Step 4C, Line 27
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldOtherDistributionsOfQualifiedPlans10Pct;

        /// <summary>
        /// 000000573 000000000 24 573
        /// ZerosFiller
        /// </summary>
        [FieldFixedLength(24)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 24)]
        public long ZerosFiller0;

        /// <summary>
        /// 000000597 000000000 1 597
        /// Step 4C, Box 10
        /// </summary>
        [FieldFixedLength(1)]
        public string DistributionCodeOther;

        /// <summary>
        /// ZBlanks Filler 000000598 000000000 161 598
        /// </summary>
        [FieldFixedLength(161)]
        public string ZBlanks13;

        /// <summary>
        /// 000000759 000000000 15 759
        /// Step 4C, Line 28
        /// </summary>
        [FieldFixedLength(15)]
        public string PayeeFirstName;

        /// <summary>
        /// 000000774 000000000 15 774
        /// Step 4C, Line 29
        /// </summary>
        [FieldFixedLength(15)]
        public string PayeeMiddleName;

        /// <summary>
        /// 000000789 000000000 20 789
        /// Step 4C, Line 30
        /// </summary>
        [FieldFixedLength(20)]
        public string PayeeLastName;

        /// <summary>
        /// 000000809 000000000 20 809
        /// Step 4C, Line 31
        /// </summary>
        [FieldFixedLength(20)]
        public string PayeeSecondLastName;

        /// <summary>
        /// 000000829 000000000 12 829
        /// Step 4C, Line 32
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldPeriodicPaymentsNonQualifiedPlans;

        /// <summary>
        /// 000000841 000000000 12 841
        /// Step 4C, Line 33
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldAnnuities;

        /// <summary>
        /// 000000853 000000000 9 853
        /// Step 4C, Line 34
        /// </summary>
        [FieldFixedLength(9)]
        public string PlanEin;

        /// <summary>
        /// 000000862 000000000 40 862
        /// Step 4C, Line 35
        /// </summary>
        [FieldFixedLength(40)]
        public string PlanName;

        /// <summary>
        /// 000000902 000000000 40 902
        /// Step 4C, Line 36
        /// </summary>
        [FieldFixedLength(40)]
        public string PlanSponsorsName;

        /// <summary>
        /// 000000942 000000000 12 942
        /// Step 4C, Line 37
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal EconomicEmergencyExempt;

        /// <summary>
        /// 000000954 000000000 12 954
        /// Step 4C, Line 38
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal EconomicEmergencyTaxable;

        /// <summary>
        /// 000000966 000000000 12 966
        /// Step 4C, Line 39
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal EconomicEmergencyPrepayment;

        /// <summary>
        /// 000000978 000000000 12 978
        /// Step 4C, Line 40
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal EconomicEmergencyAfterTaxContributions;

        /// <summary>
        /// 000000990 000000000 12 990
        /// Step 4C, Line 41
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal EconomicEmergencyTotal;

        /// <summary>
        /// 000001002 000000000 12 1002
        /// Step 4C, Line 42
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldEconomicEmergency;

        /// <summary>
        /// 000001014 000000000 12 1014
        /// Step 4C, Line 43
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Line20D;

        /// <summary>
        /// 000001026 000000000 13 1026
        /// Step 4C, Box 44
        /// </summary>
        [FieldFixedLength(13)]
        public string PayeeId;

        /// <summary>
        /// 000001039 000000000 1 1039
        /// Step 4C, Box 45
        /// </summary>
        [FieldFixedLength(1)]
        public string TypeOfFinancial;

        /// <summary>
        /// 000001040 000000000 1 1040
        /// Step 4C, Box 46
        /// </summary>
        [FieldFixedLength(1)]
        public string KeoghPlan;

        /// <summary>
        /// 000001041 000000000 12 1041	
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Line20A;

        /// <summary>
        /// 000001053 000000000 12 1053
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Line20B;

        /// <summary>
        /// 000001065 000000000 12 1065
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Line20C;

        /// <summary>
        /// 000001077 000000000 1251 1077
        /// Blanks filler up to position 2328
        /// </summary>
        [FieldFixedLength(1251)]
        public string ZBlanks14;

        /// <summary>
        /// 000002328 000000000 1 2328	
        /// </summary>
        [FieldFixedLength(1)]
        public string PayeeIdTypeOriginal;

        /// <summary>
        /// 000002329 000000000 11 2329
        /// </summary>
        [FieldFixedLength(11)]
        public string PayeeIdOriginal;

        /// <summary>
        /// 000002340 000000000 50 2340
        /// </summary>
        [FieldFixedLength(50)]
        public string PayerEmail;

        /// <summary>
        /// 000002390 000000000 20 2390	
        /// </summary>
        [FieldFixedLength(20)]
        public string PayerPhoneNumber;

        /// <summary>
        /// 000002410 000000000 1 2410
        /// </summary>
        [FieldFixedLength(1)]
        public string ReportDistributions;

        /// <summary>
        /// 000002411 000000000 12 2411
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal GovernmentalRetirementFund;

        /// <summary>
        /// 000002423 000000000 12 2423
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldAnnuityOrPeriodicPayments;

        /// <summary>
        /// 000002435 000000000 8 2435	
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "MMddyyyy")]
        public DateTime? DatePensionStarted;

        /// <summary>
        /// 000002443 000000000 9 2443
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;

        /// <summary>
        /// 000002452 000000000 40 2452
        /// </summary>
        [FieldFixedLength(40)]
        public string ReasonForChange;

        /// <summary>
        /// 000002492 000000000 6 2492
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller1;
    }
}
