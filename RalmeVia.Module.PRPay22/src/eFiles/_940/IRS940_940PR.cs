/*
 * Builds the 940 form body for XmlSerializer. Most lines are a value paired with an XmlIgnore
 * Specified flag that defaults to false, so a line appears only after both the value and its flag
 * are set. Two choice members, Item and Item1, take their element name from the runtime type of
 * the object put in them. Nothing in the class computes or checks amounts; it carries what the
 * caller sets.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._940
{
    /// <summary>
    /// The 940 (940-PR) document of the return data: its lines in the schema's order (an element whose Specified flag is false is left out).
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    [XmlRoot("IRS940", Namespace = "http://www.irs.gov/efile", IsNullable = false)]
    public class IRS940_940PR
    {
        /// <summary>
        /// Fixes the documentName attribute to IRS940, the root element's name, so callers need
        /// only set documentId.
        /// </summary>
        public IRS940_940PR()
        {
            documentName = "IRS940";
        }

        /// <summary>
        /// If left null, documentId is not written as an attribute.
        /// </summary>
        [XmlAttribute]
        public string documentId { get; set; }
        [XmlAttribute]
        public string documentName { get; set; }
        /// <summary>
        /// CheckboxType has only X, so a set flag writes X, and the indicator's presence is the
        /// answer.
        /// </summary>
        public CheckboxType SuccessorEmployerInd { get; set; }
        [XmlIgnore]
        public bool SuccessorEmployerIndSpecified { get; set; }
        public CheckboxType NoPaymentsToEmployeesInd { get; set; }
        [XmlIgnore]
        public bool NoPaymentsToEmployeesIndSpecified { get; set; }
        /// <summary>
        /// A FUTAStateCdType writes FUTAStateCd and an IRS940TypeMultiStateInd writes
        /// MultiStateInd; a null Item writes neither, and any other type fails serialization.
        /// </summary>
        [XmlElement("FUTAStateCd", typeof(FUTAStateCdType))]
        [XmlElement("MultiStateInd", typeof(IRS940TypeMultiStateInd))]
        public object Item { get; set; }
        /// <summary>
        /// Decimal amounts keep their scale when written: for example, 1234.5m gives 1234.5 and
        /// 1234.50m gives 1234.50.
        /// </summary>
        public decimal WagesAmt { get; set; }
        [XmlIgnore]
        public bool WagesAmtSpecified { get; set; }
        public decimal ExemptWagesAmt { get; set; }
        [XmlIgnore]
        public bool ExemptWagesAmtSpecified { get; set; }
        public CheckboxType FringeBenefitsInd { get; set; }
        [XmlIgnore]
        public bool FringeBenefitsIndSpecified { get; set; }
        public CheckboxType GroupTermLifeInsuranceInd { get; set; }
        [XmlIgnore]
        public bool GroupTermLifeInsuranceIndSpecified { get; set; }
        public CheckboxType RetirementPensionInd { get; set; }
        [XmlIgnore]
        public bool RetirementPensionIndSpecified { get; set; }
        public CheckboxType DependentCareInd { get; set; }
        [XmlIgnore]
        public bool DependentCareIndSpecified { get; set; }
        public CheckboxType OtherInd { get; set; }
        [XmlIgnore]
        public bool OtherIndSpecified { get; set; }
        public decimal WagesOverLimitAmt { get; set; }
        [XmlIgnore]
        public bool WagesOverLimitAmtSpecified { get; set; }
        public decimal TotalExemptWagesAmt { get; set; }
        [XmlIgnore]
        public bool TotalExemptWagesAmtSpecified { get; set; }
        public decimal TotalTaxableWagesAmt { get; set; }
        [XmlIgnore]
        public bool TotalTaxableWagesAmtSpecified { get; set; }
        public decimal FUTATaxBeforeAdjustmentAmt { get; set; }
        [XmlIgnore]
        public bool FUTATaxBeforeAdjustmentAmtSpecified { get; set; }
        public decimal MaximumCreditAmt { get; set; }
        [XmlIgnore]
        public bool MaximumCreditAmtSpecified { get; set; }
        public decimal FUTAAdjustmentAmt { get; set; }
        [XmlIgnore]
        public bool FUTAAdjustmentAmtSpecified { get; set; }
        public decimal FUTATaxAfterAdjustmentAmt { get; set; }
        [XmlIgnore]
        public bool FUTATaxAfterAdjustmentAmtSpecified { get; set; }
        public decimal TotalTaxDepositAmt { get; set; }
        [XmlIgnore]
        public bool TotalTaxDepositAmtSpecified { get; set; }
        /// <summary>
        /// A boxed decimal writes BalanceDueAmt and an IRS940TypeOverpaymentGrp writes
        /// OverpaymentGrp; a boxed int matches neither type, so it fails serialization.
        /// </summary>
        [XmlElement("BalanceDueAmt", typeof(decimal))]
        [XmlElement("OverpaymentGrp", typeof(IRS940TypeOverpaymentGrp))]
        public object Item1 { get; set; }
        /// <summary>
        /// The four quarter amounts and the total each need their own flag set; setting only the
        /// total's flag writes only the total.
        /// </summary>
        public decimal FirstQuarterTaxLiabilityAmt { get; set; }
        [XmlIgnore]
        public bool FirstQuarterTaxLiabilityAmtSpecified { get; set; }
        public decimal SecondQuarterTaxLiabilityAmt { get; set; }
        [XmlIgnore]
        public bool SecondQuarterTaxLiabilityAmtSpecified { get; set; }
        public decimal ThirdQuarterTaxLiabilityAmt { get; set; }
        [XmlIgnore]
        public bool ThirdQuarterTaxLiabilityAmtSpecified { get; set; }
        public decimal FourthQuarterTaxLiabilityAmt { get; set; }
        [XmlIgnore]
        public bool FourthQuarterTaxLiabilityAmtSpecified { get; set; }
        public decimal TotalTaxLiabilityAmt { get; set; }
        [XmlIgnore]
        public bool TotalTaxLiabilityAmtSpecified { get; set; }
    }
}
