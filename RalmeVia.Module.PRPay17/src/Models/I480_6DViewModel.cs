using System;

namespace RalmeVia.Module.PRPay17.Models
{
    
    /// <summary>
    /// Model to view/save and show data of I480 6-D - 2015
    /// </summary>
    public class I480_6DViewModel
    {
        /// <summary>
        /// Accumulated gain income
        /// </summary>
        public string AccumulatedGain { get; set; }

        /// <summary>
        /// Amounts for distribution sections 
        /// Sections 1023.06(j)
        /// </summary>
        public string DistributionsAmountsSection1023_06j { get; set; }

        /// <summary>
        /// Compensation for injuries 
        /// Sections 1031.01(b)
        /// </summary>
        public string CompensationInjuriesSection1031_01b { get; set; }

        /// <summary>
        /// Distribution from nondeducible retirement accounts
        /// </summary>
        public string DistributionsNonDeductibleRetirementAccts { get; set; }

        /// <summary>
        /// Compensation for termination or liquidation or for close of 
        /// business and Act 80 of May 30, 1976
        /// </summary>
        public string CompensationLiquidationCloseBusinessAct80_May30_1976 { get; set; }

        /// <summary>
        /// Each "AlternativeTax" field is the portion of the field before it that is subject to
        /// alternative tax, and the two are stored separately.
        /// </summary>
        public string CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax { get; set; }

        /// <summary>
        /// Rent for residential properties
        /// </summary>
        public string RentResidentialProperty { get; set; }

        /// <summary>
        /// Interest on obligations of the government of the United States
        /// </summary>
        public string InterestObligationsUSA { get; set; }

        public string InterestObligationsPR { get; set; }

        public string InterestMortgage { get; set; }

        /// <summary>
        /// Paired with InterestMortgage in the same way.
        /// </summary>
        public string InterestMortgageSubjectAlternativeTax { get; set; }

        public string OtherInterest { get; set; }

        public string OtherInterestSubjectAlternativeTax { get; set; }

        /// <summary>
        /// This property is obsolete for this version.
        /// Reference number 95
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public string DividendsLimitedDividends { get; set; }

        /// <summary>
        /// This property is obsolete for this version.
        /// Reference number 96
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public string DividendsLimitedDividendsAlternativeTax { get; set; }

        public string DividendsCooperative { get; set; }

        /// <summary>
        /// Paired with DividendsCooperative.
        /// </summary>
        public string DividendsCooperativeAlternativeTax { get; set; }

        public string DividendsInternationalInsurer { get; set; }

        /// <summary>
        /// This property is obsolete for this version.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public string DividendsPrepayment { get; set; }

        /// <summary>
        /// This line has no alternative-tax counterpart.
        /// </summary>
        public string DebtDischarge { get; set; }

        public string OtherPayments { get; set; }

        /// <summary>
        /// Paired with OtherPayments.
        /// </summary>
        public string OtherPaymentsAlternativeTax { get; set; }

        /// <summary>
        /// Calculated total
        /// </summary>
        public string Total { get; set; }

        /// <summary>
        /// Calcualted total alternative tax
        /// </summary>
        public string TotalAlternativeTax { get; set; }
        
        /// <summary>
        /// Interest on obligations of any Commonwealth agency
        /// Not subject to alternative tool 480.21
        /// </summary>
        public string OtherInterestNotSubjectAlternateBasicTax { get; set; }
        
        /// <summary>
        /// Dividends paid by a company defined in section 1022.28(e)
        /// Not subject to alterative tool (Basic tax only)
        /// </summary>
        public string DividendsExemptBusinessesNotAlternateBasicTax { get; set; }
        
        /// <summary>
        /// Dividends from Act 14-2017
        /// </summary>
        public string DividendsAct142017 { get; set; }

        /// <summary>
        /// An amount reported under "01-Other Dividends"
        /// </summary>
        public string OtherDividends { get; set; }

        /// <summary>
        /// These two fields split OtherDividends into the part under the alternate basic tax and
        /// the part outside it.
        /// </summary>
        public string OtherDividendsAlternateBasicTax { get; set; }
        
        public string OtherDividendsNotAlternateBasicTax { get; set; }

        /// <summary>
        /// <para>Reference number 126</para>
        /// "Accumulated rents payable, annuities, pension and Workmen"TMs Compensation Insurance"
        /// </summary>
        public string OtherPaymentsNotAlternativeTax { get; set; }

        /// <summary>
        /// Legal proceeding bankruptcy
        /// </summary>
        public bool Bankruptcy { get; set; }
        
        /// <summary>
        /// Legal proceeding insolvencia
        /// </summary>
        public bool Insolvence { get; set; }
        
        //Be careful with this mapping
        public bool StudentLoan { get; set; }
        
        //Be careful with this mapping
        public bool MortgageLoan { get; set; }
        
        /// <summary>
        /// Text, so leading zeros are kept.
        /// </summary>
        public string BankAccountNo { get; set; }
    }
}
