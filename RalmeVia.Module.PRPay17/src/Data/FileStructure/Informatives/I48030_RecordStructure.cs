using System;
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives {
    /// <summary>
    /// The record layout for an individual 480.30 form
    /// </summary>
    [FixedLengthRecord]
    public class I48030_RecordStructure {
        /// <summary>
        /// First Blank, Wasted Space
        /// </summary>
        [FieldFixedLength(1)]
        public string ZBlanks1;

        /// <summary>
        /// Control Number
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        /// <summary>
        /// Second Blank, Wasted Space
        /// </summary>
        [FieldFixedLength(2)]
        public string ZBlanks2;

        /// <summary>
        /// Annual or Corrected
        /// </summary>
        [FieldFixedLength(1)]
        public string DocumentType;

        /// <summary>
        /// Third Blank, Wasted Space
        /// </summary>
        [FieldFixedLength(1)]
        public string ZBlanks3;

        /// <summary>
        /// Fourth Blank, Wasted Space
        /// </summary>
        [FieldFixedLength(1)]
        public string ZBlanks4;

        /// <summary>
        /// Tax Year
        /// </summary>
        [FieldFixedLength(4)]
        public string TaxYear;

        /// <summary>
        /// Fifth Blank, Wasted Space
        /// </summary>
        [FieldFixedLength(6)]
        public string ZBlanks5;

        /// <summary>
        /// WA Business Type
        /// </summary>
        [FieldFixedLength(20)]
        public string WithholdingAgentBusinessType;

        /// <summary>
        /// WA Employer Identification Number
        /// </summary>
        [FieldFixedLength(9)]
        public string WithholdingAgentEin;

        /// <summary>
        /// WA Business Name
        /// </summary>
        [FieldFixedLength(30)]
        public string WithholdingAgentName;

        /// <summary>
        /// WA Contact Phone Number
        /// </summary>
        [FieldFixedLength(10)]
        public string WithholdingAgentPhone;

        /// <summary>
        /// WA Postal Address Line 1
        /// </summary>
        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine1;

        /// <summary>
        /// WA Postal Address Line 2
        /// </summary>
        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine2;

        /// <summary>
        /// WA Postal Address City
        /// </summary>
        [FieldFixedLength(13)]
        public string WithholdingAgentPostalCity;

        /// <summary>
        /// WA Postal Address State
        /// </summary>
        [FieldFixedLength(2)]
        public string WithholdingAgentPostalState;

        /// <summary>
        /// WA Postal Address Zip
        /// </summary>
        [FieldFixedLength(5)]
        public string WithholdingAgentPostalZip;

        /// <summary>
        /// WA Postal Address Zip Ext
        /// </summary>
        [FieldFixedLength(4)]
        public string WithholdingAgentPostalZipExt;

        /// <summary>
        /// Sixth Blank, Wasted Space
        /// </summary>
        [FieldFixedLength(2)]
        public string ZBlanks6;

        /// <summary>
        /// WA Physical Address Line 1
        /// </summary>
        [FieldFixedLength(35)]
        public string WithholdingAgentPhysicalAddressLine1;

        /// <summary>
        /// WA Physical Address Line 2
        /// </summary>
        [FieldFixedLength(35)]
        public string WithholdingAgentPhysicalAddressLine2;

        /// <summary>
        /// WA Physical Address City
        /// </summary>
        [FieldFixedLength(13)]
        public string WithholdingAgentPhysicalCity;

        /// <summary>
        /// WA Physical Address State
        /// </summary>
        [FieldFixedLength(2)]
        public string WithholdingAgentPhysicalState;

        /// <summary>
        /// WA Physical Address Zip
        /// </summary>
        [FieldFixedLength(5)]
        public string WithholdingAgentPhysicalZip;

        /// <summary>
        /// WA Physical Address Zip Ext
        /// </summary>
        [FieldFixedLength(4)]
        public string WithholdingAgentPhysicalZipExt;

        /// <summary>
        /// WA Address Change
        /// </summary>
        [FieldFixedLength(1)]
        public string WithholdingAgentChangeOfAddress;

        /// <summary>
        /// WA Email Address
        /// </summary>
        [FieldFixedLength(50)]
        public string WithholdingAgentEmail;

        /// <summary>
        /// SalWag - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SalariesWagesCompensationsAmountPaid;

        /// <summary>
        /// SalWag - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SalariesWagesCompensationsTaxWithheld;

        /// <summary>
        /// SalWag - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SalariesWagesCompensationsCreditFromPreviousYear;

        /// <summary>
        /// SalWag - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SalariesWagesCompensationsTaxWithheldAfterAdjusment;

        /// <summary>
        /// SalWag - Seq 5
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SalariesWagesCompensationsTaxDeposited;

        /// <summary>
        /// SalWag - Seq 6
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SalariesWagesCompensationsTaxDepositedInExcess;

        /// <summary>
        /// SalWag - Seq 7
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SalariesWagesCompensationsBalanceDue;

        /// <summary>
        /// IndCont - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal ServicesRenderedIndependentContractorsAmountPaid;

        /// <summary>
        /// IndCont - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal ServicesRenderedIndependentContractorsTaxWithheld;

        /// <summary>
        /// IndCont - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal ServicesRenderedIndependentContractorsCreditFromPreviousYear;

        /// <summary>
        /// IndCont - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal ServicesRenderedIndependentContractorsTaxWithheldAfterAdjusment;

        /// <summary>
        /// IndCont - Seq 5
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal ServicesRenderedIndependentContractorsTaxDeposited;

        /// <summary>
        /// IndCont - Seq 6
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal ServicesRenderedIndependentContractorsTaxDepositedInExcess;

        /// <summary>
        /// IndCont - Seq 7
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal ServicesRenderedIndependentContractorsBalanceDue;

        /// <summary>
        /// PropSale - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SaleOfPropertyAmountPaid;

        /// <summary>
        /// PropSale - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SaleOfPropertyTaxWithheld;

        /// <summary>
        /// PropSale - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SaleOfPropertyCreditFromPreviousYear;

        /// <summary>
        /// PropSale - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SaleOfPropertyTaxWithheldAfterAdjusment;

        /// <summary>
        /// PropSale - Seq 5
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SaleOfPropertyTaxDeposited;

        /// <summary>
        /// PropSale - Seq 6
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SaleOfPropertyTaxDepositedInExcess;

        /// <summary>
        /// PropSale - Seq 7
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SaleOfPropertyBalanceDue;

        /// <summary>
        /// Div - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DividendsAmountPaid;

        /// <summary>
        /// Div - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DividendsTaxWithheld;

        /// <summary>
        /// Div - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DividendsCreditFromPreviousYear;

        /// <summary>
        /// Div - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DividendsTaxWithheldAfterAdjusment;

        /// <summary>
        /// Div - Seq 5
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DividendsTaxDeposited;

        /// <summary>
        /// Div - Seq 6
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DividendsTaxDepositedInExcess;

        /// <summary>
        /// Div - Seq 7
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DividendsBalanceDue;

        /// <summary>
        /// Royal - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RoyaltiesAmountPaid;

        /// <summary>
        /// Royal - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RoyaltiesTaxWithheld;

        /// <summary>
        /// Royal - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RoyaltiesCreditFromPreviousYear;

        /// <summary>
        /// Royal - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RoyaltiesTaxWithheldAfterAdjusment;

        /// <summary>
        /// Royal - Seq 5
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RoyaltiesTaxDeposited;

        /// <summary>
        /// Royal - Seq 6
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RoyaltiesTaxDepositedInExcess;

        /// <summary>
        /// Royal - Seq 7
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RoyaltiesBalanceDue;

        /// <summary>
        /// Int - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal InterestAmountPaid;

        /// <summary>
        /// Int - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal InterestTaxWithheld;

        /// <summary>
        /// Int - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal InterestCreditFromPreviousYear;

        /// <summary>
        /// Int - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal InterestTaxWithheldAfterAdjusment;

        /// <summary>
        /// Int - Seq 5
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal InterestTaxDeposited;

        /// <summary>
        /// Int - Seq 6
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal InterestTaxDepositedInExcess;

        /// <summary>
        /// Int - Seq 7
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal InterestBalanceDue;

        /// <summary>
        /// Rents - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RentsAmountPaid;

        /// <summary>
        /// Rents - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RentsTaxWithheld;

        /// <summary>
        /// Rents - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RentsCreditFromPreviousYear;

        /// <summary>
        /// Rents - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RentsTaxWithheldAfterAdjusment;

        /// <summary>
        /// Rents - Seq 5
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RentsTaxDeposited;

        /// <summary>
        /// Rents - Seq 6
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RentsTaxDepositedInExcess;

        /// <summary>
        /// Rents - Seq 7
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RentsBalanceDue;

        /// <summary>
        /// CompPaidSpTm - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal CompensationPaidBySportTeamAmountPaid;

        /// <summary>
        /// CompPaidSpTm - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal CompensationPaidBySportTeamTaxWithheld;

        /// <summary>
        /// CompPaidSpTm - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal CompensationPaidBySportTeamCreditFromPreviousYear;

        /// <summary>
        /// CompPaidSpTm - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal CompensationPaidBySportTeamTaxWithheldAfterAdjusment;

        /// <summary>
        /// CompPaidSpTm - Seq 5
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal CompensationPaidBySportTeamTaxDeposited;

        /// <summary>
        /// CompPaidSpTm - Seq 6
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal CompensationPaidBySportTeamTaxDepositedInExcess;

        /// <summary>
        /// CompPaidSpTm - Seq 7
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal CompensationPaidBySportTeamBalanceDue;

        /// <summary>
        /// PubLPubsh - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal PublicShowsAmountPaid;

        /// <summary>
        /// PubLPubsh - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal PublicShowsTaxWithheld;

        /// <summary>
        /// PubLPubsh - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal PublicShowsCreditFromPreviousYear;

        /// <summary>
        /// PubLPubsh - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal PublicShowsTaxWithheldAfterAdjusment;

        /// <summary>
        /// PubLPubsh - Seq 5
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal PublicShowsTaxDeposited;

        /// <summary>
        /// PubLPubsh - Seq 6
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal PublicShowsTaxDepositedInExcess;

        /// <summary>
        /// PubLPubsh - Seq 7
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal PublicShowsBalanceDue;

        /// <summary>
        /// Other Income - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal OtherPaymentsAmountPaid;

        /// <summary>
        /// Other Income - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal OtherPaymentsTaxWithheld;

        /// <summary>
        /// Other Income - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal OtherPaymentsCreditFromPreviousYear;

        /// <summary>
        /// Other Income - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal OtherPaymentsTaxWithheldAfterAdjusment;

        /// <summary>
        /// Other Income - Seq 5
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal OtherPaymentsTaxDeposited;

        /// <summary>
        /// Other Income - Seq 6
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal OtherPaymentsTaxDepositedInExcess;

        /// <summary>
        /// Other Income - Seq 7
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal OtherPaymentsBalanceDue;

        /// <summary>
        /// Totals - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TotalAmountPaid;

        /// <summary>
        /// Totals - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TotalTaxWithheld;

        /// <summary>
        /// Totals - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TotalTaxDeposited;

        /// <summary>
        /// Deposits January - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldJanuaryAmountPaid;

        /// <summary>
        /// Deposits January - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldJanuaryTaxWithheld;

        /// <summary>
        /// Deposits January - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldJanuaryTaxDeposited;

        /// <summary>
        /// Deposits January - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldJanuaryDifference;

        /// <summary>
        /// Deposits Febuary - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldFebruaryAmountPaid;

        /// <summary>
        /// Deposits Febuary - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldFebruaryTaxWithheld;

        /// <summary>
        /// Deposits Febuary - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldFebruaryTaxDeposited;

        /// <summary>
        /// Deposits Febuary - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldFebruaryDifference;

        /// <summary>
        /// Deposits March - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldMarchAmountPaid;

        /// <summary>
        /// Deposits March - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldMarchTaxWithheld;

        /// <summary>
        /// Deposits March - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldMarchTaxDeposited;

        /// <summary>
        /// Deposits March - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldMarchDifference;

        /// <summary>
        /// Deposits April - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldAprilAmountPaid;

        /// <summary>
        /// Deposits April - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldAprilTaxWithheld;

        /// <summary>
        /// Deposits April - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldAprilTaxDeposited;

        /// <summary>
        /// Deposits April - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldAprilDifference;

        /// <summary>
        /// Deposits May - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldMayAmountPaid;

        /// <summary>
        /// Deposits May - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldMayTaxWithheld;

        /// <summary>
        /// Deposits May - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldMayTaxDeposited;

        /// <summary>
        /// Deposits May - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldMayDifference;

        /// <summary>
        /// Deposits June - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldJuneAmountPaid;

        /// <summary>
        /// Deposits June - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldJuneTaxWithheld;

        /// <summary>
        /// Deposits June - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldJuneTaxDeposited;

        /// <summary>
        /// Deposits June - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldJuneDifference;

        /// <summary>
        /// Deposits July - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldJulyAmountPaid;

        /// <summary>
        /// Deposits July - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldJulyTaxWithheld;

        /// <summary>
        /// Deposits July - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldJulyTaxDeposited;

        /// <summary>
        /// Deposits July - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldJulyDifference;

        /// <summary>
        /// Deposits August - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldAugustAmountPaid;

        /// <summary>
        /// Deposits August - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldAugustTaxWithheld;

        /// <summary>
        /// Deposits August - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldAugustTaxDeposited;

        /// <summary>
        /// Deposits August - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldAugustDifference;

        /// <summary>
        /// Deposits September - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldSeptemberAmountPaid;

        /// <summary>
        /// Deposits September - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldSeptemberTaxWithheld;

        /// <summary>
        /// Deposits September - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldSeptemberTaxDeposited;

        /// <summary>
        /// Deposits September - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldSeptemberDifference;

        /// <summary>
        /// Deposits Octorber - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldOctoberAmountPaid;

        /// <summary>
        /// Deposits Octorber - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldOctoberTaxWithheld;

        /// <summary>
        /// Deposits Octorber - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldOctoberTaxDeposited;

        /// <summary>
        /// Deposits Octorber - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldOctoberDifference;

        /// <summary>
        /// Deposits November - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldNovemberAmountPaid;

        /// <summary>
        /// Deposits November - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldNovemberTaxWithheld;

        /// <summary>
        /// Deposits November - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldNovemberTaxDeposited;

        /// <summary>
        /// Deposits November - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldNovemberDifference;

        /// <summary>
        /// Deposits December - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldDecemberAmountPaid;

        /// <summary>
        /// Deposits December - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldDecemberTaxWithheld;

        /// <summary>
        /// Deposits December - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldDecemberTaxDeposited;

        /// <summary>
        /// Deposits December - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal DepositsAndTaxWithheldDecemberDifference;

        /// <summary>
        /// Totals January - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TotalsAmountPaid;

        /// <summary>
        /// Totals January - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TotalsTaxWithheld;

        /// <summary>
        /// Totals January - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TotalsTaxDeposited;

        /// <summary>
        /// Seventh Blank, Wasted Space
        /// </summary>
        [FieldFixedLength(12)]
        public string ZBlanks7;

        /// <summary>
        /// Amount to be paid with monthly deposits
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TotalsAmountToBePaid;

        /// <summary>
        /// Net amount to be credited on monthly deposits reports
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal TotalsAmountToBeCredited;

        /// <summary>
        /// Dividends 10Prc - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends10PrcAmountPaid;

        /// <summary>
        /// Dividends 10Prc - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends10PrcTaxWithheld;

        /// <summary>
        /// Dividends 10Prc - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends10PrcCreditForTaxOnDeemedDividends;

        /// <summary>
        /// Dividends 10Prc - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends10PrcCreditFromPreviousYear;

        /// <summary>
        /// Dividends 10Prc - Seq 5
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends10PrcTaxWithheldAfterAdjusment;

        /// <summary>
        /// Dividends 10Prc - Seq 6
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends10PrcTaxDeposited;

        /// <summary>
        /// Dividends 10Prc - Seq 7
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends10PrcTaxDepositedInExcess;

        /// <summary>
        /// Dividends 10Prc - Seq 8
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends10PrcBalanceDue;

        /// <summary>
        /// Dividends 15Prc - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends15PrcAmountPaid;

        /// <summary>
        /// Dividends 15Prc - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends15PrcTaxWithheld;

        /// <summary>
        /// Dividends 15Prc - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends15PrcCreditForTaxOnDeemedDividends;

        /// <summary>
        /// Dividends 15Prc - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends15PrcCreditFromPreviousYear;

        /// <summary>
        /// Dividends 15Prc - Seq 5
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends15PrcTaxWithheldAfterAdjusment;

        /// <summary>
        /// Dividends 15Prc - Seq 6
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends15PrcTaxDeposited;

        /// <summary>
        /// Dividends 15Prc - Seq 7
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends15PrcTaxDepositedInExcess;

        /// <summary>
        /// Dividends 15Prc - Seq 8
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Dividends15PrcBalanceDue;

        /// <summary>
        /// Eighth Blank, Wasted Space
        /// </summary>
        [FieldFixedLength(144)]
        public string ZBlanks8;

        /// <summary>
        /// RoyaltiesGreater10Percent - Seq 1
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RoyaltiesGreater10PctAmountPaid;

        /// <summary>
        /// RoyaltiesGreater10Percent - Seq 2
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RoyaltiesGreater10PctTaxWithheld;

        /// <summary>
        /// Ninth Blank, Wasted Space
        /// </summary>
        [FieldFixedLength(12)]
        public string ZBlanks9;

        /// <summary>
        /// RoyaltiesGreater10Percent - Seq 3
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RoyaltiesGreater10PctTaxWithheldAfterAdjusment;

        /// <summary>
        /// RoyaltiesGreater10Percent - Seq 4
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RoyaltiesGreater10PctTaxDeposited;

        /// <summary>
        /// RoyaltiesGreater10Percent - Seq 5
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RoyaltiesGreater10PctTaxDepositedInExcess;

        /// <summary>
        /// RoyaltiesGreater10Percent - Seq 6
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal RoyaltiesGreater10PctBalanceDue;

        /// <summary>
        /// Tenth Blank, Wasted Space
        /// </summary>
        [FieldFixedLength(164)]
        public string ZBlanks10;

        /// <summary>
        /// Control Number of Original
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;

        /// <summary>
        /// Reason for Change
        /// </summary>
        [FieldFixedLength(40)]
        public string ReasonForChange;

        /// <summary>
        /// Amended Date
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime? AmendedDate;

        /// <summary>
        /// form type
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "9";

        /// <summary>
        /// record type
        /// </summary>
        [FieldFixedLength(1)]
        public string RecordType = "1";
    }
}
