using System;
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// Represents the File Structure for 480.D Reporting of Interest earned or an 
    /// Annuity Investment Contract in a life insurance contract.
    /// </summary>
    [FixedLengthRecord]
    public class I4807DRecordStructure
    {
        /// <summary>
        /// Form Type (always 'Z')
        /// 000000001 000000000 1 1
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "Z";

        /// <summary>
        /// Record Type (1=Detail) 000000002 000000000 1 2
        /// </summary>
        [FieldFixedLength(1)]
        public string RecordType = "1";

        /// <summary>
        /// ZBlanks 
        /// 000000003 000000000 1 3
        /// </summary>
        [FieldFixedLength(1)]
        public string ZBlanks1 ;

        /// <summary>
        /// Unique sequential number that identifies each recipient.
        /// 000000004 000000000 9 4
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        /// <summary>
        /// Type of Social Security or EIN
        /// 0=Unknown
        /// 1=Social Security
        /// 4=Treasury Department or IRS Number
        /// 000000013 000000000 1 13
        /// </summary>
        [FieldFixedLength(1)]
        public int TypeIdPayee;

        /// <summary>
        /// Nonresident Alien
        /// 000000014 000000000 1 14
        /// </summary>
        [FieldFixedLength(1)]
        public string ZBlanks2;

        /// <summary>
        /// Document Type
        /// 1=Corrected
        /// 2=Void
        /// 4=Void - Include TINs and name
        /// 000000015 000000000 1 15
        /// </summary>
        [FieldFixedLength(1)]
        public string DocumentType;

        /// <summary>
        /// 000000016 000000000 2 16
        /// </summary>
        [FieldFixedLength(2)]
        public string ZBlanks3;

        /// <summary>
        /// 000000018 000000000 4 18
        /// </summary>
        [FieldFixedLength(4)]
        public string TaxYear;

        /// <summary>
        /// 000000022 000000000 9 22
        /// </summary>
        [FieldFixedLength(9)]
        public string ZBlanks4;

        /// <summary>
        /// Identification Number of payee on 4807C form.
        /// 1=Social Security
        /// 4=Treasury Department or IRS Number
        /// 000000031 000000000 1 31
        /// </summary>
        [FieldFixedLength(1)]
        public string PayeeIdType;

        /// <summary>
        /// SSN or EIN of the payee.
        /// 000000032 000000000 9 32
        /// </summary>
        [FieldFixedLength(9)]
        public string PayeeEin;

        /// <summary>
        /// Recipient's Name
        /// 000000041 000000000 30 41
        /// </summary>
        [FieldFixedLength(30)]
        public string PayeeName;

        /// <summary>
        /// Address 
        /// 000000071 000000000 35 71
        /// </summary>
        [FieldFixedLength(35)]
        public string PayeePostalAddressLine1;

        /// <summary>
        /// 000000106 000000000 35 106
        /// </summary>
        [FieldFixedLength(35)]
        public string PayeePostalAddressLine2;

        /// <summary>
        /// City
        /// 000000141 000000000 13 141
        /// </summary>
        [FieldFixedLength(13)]
        public string PayeePostalCity;

        /// <summary>
        /// PayeeState 
        /// 000000154 000000000 2 154
        /// </summary>
        [FieldFixedLength(2)]
        public string PayeePostalState;

        /// <summary>
        /// 000000156 000000000 5 156
        /// </summary>
        [FieldFixedLength(5)]
        public string PayeePostalZip;

        /// <summary>
        /// 000000161 000000000 4 161
        /// </summary>
        [FieldFixedLength(4)]
        public string PayeePostalZipExt;

        /// <summary>
        /// 000000165 000000000 2 165
        /// </summary>
        [FieldFixedLength(2)]
        public string ZBlanks6;

        /// <summary>
        /// SSN or EIN of the payer.
        /// 000000167 000000000 9 167
        /// </summary>
        [FieldFixedLength(9)]
        public string PayerSSN;

        /// <summary>
        /// Payer Type
        /// 1=1099-R
        /// 2=SSA-1042
        /// 7=RRB-1099
        /// 000000176 000000000 1 176
        /// </summary>
        [FieldFixedLength(1)]
        public string PayerType;

        /// <summary>
        /// Payer's Customer Number
        /// 000000177 000000000 20 177
        /// </summary>
        [FieldFixedLength(20)]
        public string PayerCustomerNo;

        /// <summary>
        /// 000000197 000000000 30 197
        /// </summary>
        [FieldFixedLength(30)]
        public string PayerName;

        /// <summary>
        /// 000000227 000000000 35 227
        /// </summary>
        [FieldFixedLength(35)]
        public string PayerPostalAddressLine1;

        /// <summary>
        /// 000000262 000000000 35 262
        /// </summary>
        [FieldFixedLength(35)]
        public string PayerPostalAddressLine2;

        /// <summary>
        /// 000000297 000000000 13 297
        /// </summary>
        [FieldFixedLength(13)]
        public string PayerPostalCity;
        
        /// <summary>
        /// 000000310 000000000 2 310
        /// </summary>
        [FieldFixedLength(2)]
        public string PayerPostalState;

        /// <summary>
        /// 000000312 000000000 5 312
        /// </summary>
        [FieldFixedLength(5)]
        public string PayerPostalZip;

        /// <summary>
        /// 000000317 000000000 4 317
        /// </summary>
        [FieldFixedLength(4)]
        public string PayerPostalZipExt;

        /// <summary>
        /// 000000321 000000000 1 321
        /// </summary>
        [FieldFixedLength(1)]
        public string ZBlanks7;

        /// <summary>
        /// 000000322 000000000 17 322
        /// </summary>
        [FieldFixedLength(17)]
        public string AccountNumber1;

        /// <summary>
        /// Filler 000000339 000000000 3 339
        /// </summary>
        [FieldFixedLength(3)]
        public string ZBlanks8 ;

        /// <summary>
        /// 000000342 000000000 12 342
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TotalPaymentReceived1;

        /// <summary>
        /// 000000354 000000000 12 354
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AmountConstituteInterest1;

        /// <summary>
        /// 000000366 000000000 17 366
        /// </summary>
        [FieldFixedLength(17)]
        public string AccountNumber2;

        /// <summary>
        /// 000000383 000000000 3 383
        /// </summary>
        [FieldFixedLength(3)]
        public string ZBlanks9;

        /// <summary>
        /// 000000386 000000000 12 386
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TotalPaymentReceived2;

        /// <summary>
        /// 000000398 000000000 12 398
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AmountConstituteInterest2;

        /// <summary>
        /// 000000410 000000000 17 410
        /// </summary>
        [FieldFixedLength(17)]
        public string AccountNumber3;

        /// <summary>
        /// 000000427 000000000 3 427
        /// </summary>
        [FieldFixedLength(3)]
        public string ZBlanks10;

        /// <summary>
        /// 000000430 000000000 12 430
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TotalPaymentReceived3;

        /// <summary>
        /// 000000442 000000000 12 442
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AmountConstituteInterest3;

        /// <summary>
        /// 000000454 000000000 17 454
        /// </summary>
        [FieldFixedLength(17)]
        public string AccountNumber4;

        /// <summary>
        /// 000000471 000000000 3 471
        /// </summary>
        [FieldFixedLength(3)]
        public string ZBlanks11;

        /// <summary>
        /// 000000474 000000000 12 474
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TotalPaymentReceived4;

        /// <summary>
        /// 000000486 000000000 12 486
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AmountConstituteInterest4;

        /// <summary>
        /// 000000498 000000000 17 498
        /// </summary>
        [FieldFixedLength(17)]
        public string AccountNumber5;

        /// <summary>
        /// 000000515 000000000 3 515
        /// </summary>
        [FieldFixedLength(3)]
        public string ZBlanks12;

        /// <summary>
        /// 000000518 000000000 12 518
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TotalPaymentReceived5;

        /// <summary>
        /// 000000530 000000000 12 530
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AmountConstituteInterest5;

        /// <summary>
        /// 000000542 000000000 17 542
        /// </summary>
        [FieldFixedLength(17)]
        public string AccountNumber6;

        /// <summary>
        /// 000000559 000000000 3 559
        /// </summary>
        [FieldFixedLength(3)]
        public string ZBlanks13;

        /// <summary>
        /// 000000562 000000000 12 562
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TotalPaymentReceived6;

        /// <summary>
        /// 000000574 000000000 12 574
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AmountConstituteInterest6;

        /// <summary>
        /// 000000586 000000000 17 586
        /// </summary>
        [FieldFixedLength(17)]
        public string AccountNumber7;

        /// <summary>
        /// 000000603 000000000 3 603
        /// </summary>
        [FieldFixedLength(3)]
        public string ZBlanks14;

        /// <summary>
        /// 000000606 000000000 12 606
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TotalPaymentReceived7;

        /// <summary>
        /// 000000618 000000000 12 618
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AmountConstituteInterest7;

        /// <summary>
        /// 000000630 000000000 17 630
        /// </summary>
        [FieldFixedLength(17)]
        public string AccountNumber8;

        /// <summary>
        /// 000000647 000000000 3 647
        /// </summary>
        [FieldFixedLength(3)]
        public string ZBlanks15;

        /// <summary>
        /// 000000650 000000000 12 650
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TotalPaymentReceived8;

        /// <summary>
        /// 000000662 000000000 12 662
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AmountConstituteInterest8;

        /// <summary>
        /// 000000674 000000000 17 674
        /// </summary>
        [FieldFixedLength(17)]
        public string AccountNumber9;

        /// <summary>
        /// 000000691 000000000 3 691
        /// </summary>
        [FieldFixedLength(3)]
        public string ZBlanks16;

        /// <summary>
        /// 000000694 000000000 12 694
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TotalPaymentReceived9;

        /// <summary>
        /// 000000706 000000000 12 706	
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AmountConstituteInterest9;

        /// <summary>
        /// 000000718 000000000 17 718
        /// </summary>
        [FieldFixedLength(17)]
        public string AccountNumber10;

        /// <summary>
        /// 000000735 000000000 3 735
        /// </summary>
        [FieldFixedLength(3)]
        public string ZBlanks17;

        /// <summary>
        /// 000000738 000000000 12 738
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TotalPaymentReceived10;

        /// <summary>
        /// 000000750 000000000 12 750
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AmountConstituteInterest10;

        /// <summary>
        /// 000000762 000000000 15 762
        /// </summary>
        [FieldFixedLength(15)]
        public string PayeeFirstName;

        /// <summary>
        /// 000000777 000000000 15 777
        /// </summary>
        [FieldFixedLength(15)]
        public string PayeeMiddleName;

        /// <summary>
        /// 000000792 000000000 20 792
        /// </summary>
        [FieldFixedLength(20)]        
        public string PayeeLastName;

        /// <summary>
        /// 000000812 000000000 20 812
        /// </summary>
        [FieldFixedLength(20)]
        public string PayeeSecondLastName;

        /// <summary>
        /// 000000832 000000000 1532 832
        /// Filler blanks up to 2363
        /// </summary>
        [FieldFixedLength(1532)]
        public string ZBlanks18;

        /// <summary>
        /// 000002363 000000000 1 2363
        /// </summary>
        [FieldFixedLength(1)]
        public string PayeeIdTypeOriginal;

        /// <summary>
        /// 000002364 000000000 11 2364	
        /// </summary>
        [FieldFixedLength(11)]
        public string PayeeIdOriginal;

        /// <summary>
        /// 000002375 000000000 50 2375
        /// </summary>
        [FieldFixedLength(50)]
        public string PayeeEmail;

        /// <summary>
        /// 000002425 000000000 20 2425
        /// </summary>
        [FieldFixedLength(20)]
        public string PayeePhone;

        /// <summary>
        /// 000002445 000000000 9 2445
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;

        /// <summary>
        /// 000002454 000000000 40 2454	
        /// </summary>
        [FieldFixedLength(40)]
        public string ReasonForChange;

        /// <summary>
        /// 000002494 000000000 6 2494
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(typeof(DecimalFixedLengthConverter),6)]
        public decimal ZerosFiller1;        
    }
}
