/*
 * Maps one fixed-width line of an informative return file to a FileHelpers record class. Each
 * public field takes the next slice of the line in declaration order, and the slice's width is its
 * FieldFixedLength. The widths add up to 2500 characters. Text fields carry the withholding
 * agent's identity, addresses and preparer details. Amount and count fields pass through the
 * module's integer and decimal fixed-length converters. ZBlanks and ZerosFiller fields only occupy
 * positions so that later fields land at their offsets, and a FileHelpers engine built for this
 * type turns instances into lines and back.
 */
#region

using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

#endregion

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// With no arguments the attribute uses FileHelpers' default fixed mode, which expects every
    /// line read to be exactly the summed width of all fields, 2500 characters here. Adding,
    /// removing or resizing any field moves every later field, so the total and the positions below
    /// must be rechecked after such a change.
    /// </summary>
    [FixedLengthRecord()]
    public class I48030_RecordStructure
    {
        /// <summary>
        /// Occupies character 1, so ControlNumber starts at character 2.
        /// </summary>
        [FieldFixedLength(1)] //1
        public string ZBlanks1;

        /// <summary>
        /// Takes characters 2 to 10. The converter gets the width again as its second argument, and
        /// that number must stay equal to the FieldFixedLength value; this pairing holds for every
        /// converted field below.
        /// </summary>
        [FieldFixedLength(9)] //2
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 9)]
        public long ControlNumber;

        [FieldFixedLength(2)] //3        
        public string ZBlanks2;

        /// <summary>
        /// The initializer means a freshly constructed record already holds "1" here. When writing,
        /// this value is emitted unless the caller overwrites it. When reading, FileHelpers
        /// replaces it with character 13 of the line.
        /// </summary>
        [FieldFixedLength(1)] //6
        public string RecordType = "1";

        [FieldFixedLength(1)] //7      
        public string DocumentType;

        [FieldFixedLength(1)] //8        
        public string ZBlanks3;

        /// <summary>
        /// Preset like RecordType, it sits at character 16, after the one-character blank at 15.
        /// </summary>
        [FieldFixedLength(1)] //9
        public string FormType = "9";

        [FieldFixedLength(1)] //10         
        public string ZBlanks4;

        /// <summary>
        /// Characters 18 to 21, kept as text, so no numeric check or padding by a converter
        /// applies.
        /// </summary>
        [FieldFixedLength(4)] //11
        public string TaxYear;

        [FieldFixedLength(5)] //12        
        public string ZBlanks5;

        /// <summary>
        /// The single character at 27 comes right after the five-character blank that fills 22 to
        /// 26.
        /// </summary>
        [FieldFixedLength(1)] //17
        public string PayerIdType;

        [FieldFixedLength(20)] //18        
        public string WithholdingAgentBusinessType;

        /// <summary>
        /// Held as a nine-character string at 48 to 56, so any leading zeros the caller supplies
        /// stay as given.
        /// </summary>
        [FieldFixedLength(9)] //19        
        public string WithholdingAgentEin;

        [FieldFixedLength(30)] //20        
        public string WithholdingAgentName;

        [FieldFixedLength(10)] //21        
        public string WithholdingAgentPhone;

        /// <summary>
        /// The postal address block spans 97 to 190. It is followed by a two-character blank at 191
        /// and 192, and then the physical address block at 193 to 286 repeats the same widths of
        /// 35, 35, 13, 2, 5 and 4.
        /// </summary>
        [FieldFixedLength(35)] //22        
        public string WithholdingAgentPostalAddressLine1;

        [FieldFixedLength(35)] //23        
        public string WithholdingAgentPostalAddressLine2;

        [FieldFixedLength(13)] //24       
        public string WithholdingAgentPostalCity;

        [FieldFixedLength(2)] //25       
        public string WithholdingAgentPostalState;

        [FieldFixedLength(5)] //26        
        public string WithholdingAgentPostalZip;

        [FieldFixedLength(4)] //27       
        public string WithholdingAgentPostalZipExt;

        [FieldFixedLength(2)] //28
        public string ZBlanks6;

        [FieldFixedLength(35)] //29       
        public string WithholdingAgentPhysicalAddressLine1;

        [FieldFixedLength(35)] //30        
        public string WithholdingAgentPhysicalAddressLine2;

        [FieldFixedLength(13)] //31       
        public string WithholdingAgentPhysicalCity;

        [FieldFixedLength(2)] //32       
        public string WithholdingAgentPhysicalState;

        [FieldFixedLength(5)] //33        
        public string WithholdingAgentPhysicalZip;

        [FieldFixedLength(4)] //34       
        public string WithholdingAgentPhysicalZipExt;

        [FieldFixedLength(1)] //35       
        public string WithholdingAgentChangeOfAddress;

        /// <summary>
        /// Characters 288 to 337 end the identification part of the line.
        /// </summary>
        [FieldFixedLength(50)] //36       
        public string WithholdingAgentEmail;

        /// <summary>
        /// From character 338, ten income categories follow, each laid out as a 12-character amount
        /// paid, a 12-character tax withheld and a 60-character zero filler. That makes each group
        /// 84 wide and the whole run 338 to 1177. The third converter argument, true, is passed to
        /// most decimal fields. Its effect lies in the converter, so keep it unchanged when copying
        /// a field.
        /// </summary>
        [FieldFixedLength(12)] //37
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal SalariesWagesCompensationsAmountPaid;

        [FieldFixedLength(12)] //38
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal SalariesWagesCompensationsTaxWithheld;

        /// <summary>
        /// Never assigned in this class, so it stays at decimal zero. The integer converter writes
        /// that value across all 60 positions; the other ZerosFiller fields work the same way.
        /// </summary>
        [FieldFixedLength(60)] //39
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 60)]
        public decimal ZerosFiller1;

        [FieldFixedLength(12)] //40
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal ServicesRenderedIndependentContractorsAmountPaid;

        [FieldFixedLength(12)] //41
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal ServicesRenderedIndependentContractorsTaxWithheld;

        [FieldFixedLength(60)] //42
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 60)]
        public decimal ZerosFiller2;

        [FieldFixedLength(12)] //43
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal SaleOfPropertyAmountPaid;

        [FieldFixedLength(12)] //44
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal SaleOfPropertyTaxWithheld;

        [FieldFixedLength(60)] //45
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 60)]
        public decimal ZerosFiller3;

        [FieldFixedLength(12)] //46
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DividendsAmountPaid;

        [FieldFixedLength(12)] //47
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DividendsTaxWithheld;

        [FieldFixedLength(60)] //48
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 60)]
        public decimal ZerosFiller4;

        [FieldFixedLength(12)] //49
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal RoyaltiesAmountPaid;

        [FieldFixedLength(12)] //50
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal RoyaltiesTaxWithheld;

        [FieldFixedLength(60)] //51
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 60)]
        public decimal ZerosFiller5;

        [FieldFixedLength(12)] //52
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal InterestAmountPaid;

        [FieldFixedLength(12)] //53
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal InterestTaxWithheld;

        [FieldFixedLength(60)] //54
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 60)]
        public decimal ZerosFiller6;

        [FieldFixedLength(12)] //55
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal RentsAmountPaid;

        [FieldFixedLength(12)] //56
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal RentsTaxWithheld;

        [FieldFixedLength(60)] //57
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 60)]
        public decimal ZerosFiller7;

        [FieldFixedLength(12)] //58
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal CompensationPaidBySportTeamAmountPaid;

        [FieldFixedLength(12)] //59
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal CompensationPaidBySportTeamTaxWithheld;

        [FieldFixedLength(60)] //60
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 60)]
        public decimal ZerosFiller8;

        [FieldFixedLength(12)] //61
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal PublicShowsAmountPaid;

        [FieldFixedLength(12)] //62
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal PublicShowsTaxWithheld;

        [FieldFixedLength(60)] //63
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 60)]
        public decimal ZerosFiller9;

        [FieldFixedLength(12)] //64
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal OtherPaymentsAmountPaid;

        [FieldFixedLength(12)] //65
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal OtherPaymentsTaxWithheld;

        [FieldFixedLength(60)] //66
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 60)]
        public decimal ZerosFiller10;

        /// <summary>
        /// The totals row starts at 1178 with amount paid and tax withheld, then a 12-wide zero
        /// filler, ending at 1213.
        /// </summary>
        [FieldFixedLength(12)] //67
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal TotalAmountPaid;

        [FieldFixedLength(12)] //68
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal TotalTaxWithheld;

        [FieldFixedLength(12)] //69
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 12)]
        public decimal ZerosFiller11;

        /// <summary>
        /// Twelve monthly groups start at 1214, one per month from January to December. Each is 12
        /// amount, 12 tax and a 24-wide zero filler, so each group is 48 wide. The run ends at
        /// 1789, with December's tax at 1766 to 1777 and its filler at 1778 to 1789.
        /// </summary>
        [FieldFixedLength(12)] //70
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldJanuaryAmountPaid;

        [FieldFixedLength(12)] //71
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldJanuaryTaxWithheld;

        [FieldFixedLength(24)] //72
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 24)]
        public decimal ZerosFiller12;

        [FieldFixedLength(12)] //73
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldFebruaryAmountPaid;

        [FieldFixedLength(12)] //74
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldFebruaryTaxWithheld;

        [FieldFixedLength(24)] //75
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 24)]
        public decimal ZerosFiller13;

        [FieldFixedLength(12)] //76
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldMarchAmountPaid;

        [FieldFixedLength(12)] //77
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldMarchTaxWithheld;

        [FieldFixedLength(24)] //78
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 24)]
        public decimal ZerosFiller14;

        [FieldFixedLength(12)] //79
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldAprilAmountPaid;

        [FieldFixedLength(12)] //80
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldAprilTaxWithheld;

        [FieldFixedLength(24)] //81
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 24)]
        public decimal ZerosFiller15;

        [FieldFixedLength(12)] //82
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldMayAmountPaid;

        [FieldFixedLength(12)] //83
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldMayTaxWithheld;

        [FieldFixedLength(24)] //84
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 24)]
        public decimal ZerosFiller16;

        [FieldFixedLength(12)] //85
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldJuneAmountPaid;

        [FieldFixedLength(12)] //86
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldJuneTaxWithheld;

        [FieldFixedLength(24)] //87
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 24)]
        public decimal ZerosFiller17;

        [FieldFixedLength(12)] //88
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldJulyAmountPaid;

        [FieldFixedLength(12)] //89
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldJulyTaxWithheld;

        [FieldFixedLength(24)] //90         
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 24)]
        public decimal ZerosFiller18;

        [FieldFixedLength(12)] //91
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldAugustAmountPaid;

        [FieldFixedLength(12)] //92
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldAugustTaxWithheld;

        [FieldFixedLength(24)] //93 
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 24)]
        public decimal ZerosFiller19;

        [FieldFixedLength(12)] //94
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldSeptemberAmountPaid;

        [FieldFixedLength(12)] //95
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldSeptemberTaxWithheld;

        [FieldFixedLength(24)] //96        
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 24)]
        public decimal ZerosFiller20;

        [FieldFixedLength(12)] //97
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldOctoberAmountPaid;

        [FieldFixedLength(12)] //98
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldOctoberTaxWithheld;

        [FieldFixedLength(24)] //99
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 24)]
        public decimal ZerosFiller21;

        [FieldFixedLength(12)] //100
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldNovemberAmountPaid;

        [FieldFixedLength(12)] //101
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldNovemberTaxWithheld;

        [FieldFixedLength(24)] //102
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 24)]
        public decimal ZerosFiller22;

        [FieldFixedLength(12)] //103
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldDecemberAmountPaid;

        [FieldFixedLength(12)] //104
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DepositsAndTaxWithheldDecemberTaxWithheld;

        [FieldFixedLength(24)] //105
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 24)]
        public decimal ZerosFiller23;

        /// <summary>
        /// Characters 1790 to 1801. Unlike most amount fields, this one passes only the width to
        /// the decimal converter and omits the true argument.
        /// </summary>
        [FieldFixedLength(12)] //106
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12)]
        public decimal TotalAmountPaidMonthly;

        [FieldFixedLength(12)] //107
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal TotalsTaxWithheld;

        [FieldFixedLength(12)] //108
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 12)]
        public decimal ZerosFiller25;

        /// <summary>
        /// A text blank rather than a zero filler, so this 12-character slice at 1814 to 1825
        /// carries no number.
        /// </summary>
        [FieldFixedLength(12)] //109
        public string ZBlanks7;

        /// <summary>
        /// Characters 1826 to 1837, followed by a 12-wide zero filler ending at 1849.
        /// </summary>
        [FieldFixedLength(12)] //110
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal TotalsTaxWithheldAfterTheCreditForTaxOnDeemedDividends;

        [FieldFixedLength(12)] //111
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 12)]
        public decimal ZerosFiller26;

        /// <summary>
        /// Two dividend groups follow, each made of amount paid, tax withheld and a credit value,
        /// 12 characters apiece, and then a 60-wide zero filler. The first group covers 1850 to
        /// 1945 and the second covers 1946 to 2041.
        /// </summary>
        [FieldFixedLength(12)] //112
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal Dividends10PrcAmountPaid;

        [FieldFixedLength(12)] //113
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal Dividends10PrcTaxWithheld;

        [FieldFixedLength(12)] //114
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DividendsCreditForTaxOrDeemedDividends106211;

        [FieldFixedLength(60)] //115
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 60)]
        public decimal ZerosFiller27;

        [FieldFixedLength(12)] //116
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal Dividends15PrcAmountPaid;

        [FieldFixedLength(12)] //117
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal Dividends15PrcTaxWithheld;

        [FieldFixedLength(12)] //118
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal DividendsCreditForTaxOrDeemedDividends106208;

        [FieldFixedLength(60)] //119
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 60)]
        public decimal ZerosFiller28;

        /// <summary>
        /// Holds one digit at character 2042, read and written through the integer converter with
        /// width 1. The next field uses character 2043 the same way.
        /// </summary>
        [FieldFixedLength(1)] //120
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 1)]
        public long SpecialistPaidForPreparation;

        [FieldFixedLength(1)] //121
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 1)]
        public long SpecialistSelfEmployed;

        /// <summary>
        /// Preparer identity fields run from 2044 to 2151 as plain text. They end with a
        /// 34-character blank at 2152 to 2185.
        /// </summary>
        [FieldFixedLength(7)] //122
        public string RegistrationNo;

        [FieldFixedLength(30)] //123
        public string PreparerCompanyName;

        [FieldFixedLength(20)] //124
        public string PreparerFirstName;

        [FieldFixedLength(1)] //125
        public string PreparerMiddleName;

        [FieldFixedLength(30)] //126
        public string PreparerLastName;

        [FieldFixedLength(20)] //127   
        public string PreparerMotherMaidenLastName;

        [FieldFixedLength(34)] //128
        public string ZBlanks9;

        /// <summary>
        /// Amount and tax at 2186 to 2209, then a 60-character text blank to 2269 instead of the
        /// zero filler used by the earlier categories.
        /// </summary>
        [FieldFixedLength(12)] //129
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal RoyaltiesGreater10PctAmountPaid;

        [FieldFixedLength(12)] //130
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12, true)]
        public decimal RoyaltiesGreater10PctTaxWithheld;

        [FieldFixedLength(60)] //131
        public string ZBlanks10;

        /// <summary>
        /// Like TotalAmountPaidMonthly, this and the two amount fields after the count pass only
        /// the width, without the true argument.
        /// </summary>
        [FieldFixedLength(12)] //132
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12)]
        public decimal ProfesionalAndAdvisorAct48Withheld;

        /// <summary>
        /// A count stored in a decimal field and handled by the integer converter across 10
        /// characters at 2282 to 2291.
        /// </summary>
        [FieldFixedLength(10)] //133
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 10)]
        public decimal TotalForms;

        /// <summary>
        /// Characters 2292 to 2303 and, for the next field, 2304 to 2315.
        /// </summary>
        [FieldFixedLength(12)] //134
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12)]
        public decimal PaymentsForServicesRenderedOutsideOfPuertoRico;

        [FieldFixedLength(12)] //135
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 12)]
        public decimal OtherPaymentsNotSubjectWithholding;

        /// <summary>
        /// The preparer's address runs 2316 to 2398 with the same street, town and state widths as
        /// the agent's addresses. The ZIP parts differ: they are numbers handled by the integer
        /// converter, not text.
        /// </summary>
        [FieldFixedLength(35)] //136
        public string PreparerStreet1;

        [FieldFixedLength(35)]//137
        public string PreparerStreet2;

        [FieldFixedLength(13)]//138
        public string PreparerTown;

        [FieldFixedLength(2)] //139
        public string PreparerState;

        /// <summary>
        /// As a long, the ZIP code loses its textual form. The converter therefore decides how the
        /// five positions at 2401 to 2405 are filled, for example for codes with leading zeros.
        /// </summary>
        [FieldFixedLength(5)] //140
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 5)]
        public long PreparerZipCode;

        [FieldFixedLength(4)] //141
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 4)]
        public long PreparerZipCodeExtension;

        /// <summary>
        /// A 24-character blank at 2410 to 2433.
        /// </summary>
        [FieldFixedLength(24)] //142
        public string ZBlanks11;

        /// <summary>
        /// Filled through the decimal converter with width 9 and no true argument, at 2434 to 2442.
        /// </summary>
        [FieldFixedLength(9)] //143
        [FieldConverter((typeof(DecimalFixedLengthConverter)), 9)]
        public decimal ZerosFiller29;

        /// <summary>
        /// Free text at 2443 to 2482. Like every string field, its content is limited to its 40
        /// positions.
        /// </summary>
        [FieldFixedLength(40)] //144
        public string ReasonForChange;

        /// <summary>
        /// The last six characters, 2495 to 2500, bring the line to its full length.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter((typeof(IntegerFixedLengthConverter)), 6)]
        public decimal ZerosFiller30;
    }
}
