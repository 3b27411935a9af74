using RalmeVia.Module.PRPay22.Data.Entities;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Model for the PDF on the PRPay22 module
    /// </summary>
    public class I480_6DPdf
    {
        /// <summary>
        /// Amended and Deleted are separate flags, so a record can carry either one, both or
        /// neither.
        /// </summary>
        public bool PrintWatermark { get; set; }

        public bool Amended { get; set; }

        public bool Deleted { get; set; }

        public DateTime? AmendedDate { get; set; }

        public string ConfirmationNumber { get; set; }

        /// <summary>
        /// A customer number specific to this form that the other informative returns do not carry.
        /// </summary>
        public string CustomerNumber { get; set; }

        public string WithholdingAgentEin { get; set; }

        public string WithholdingAgentName { get; set; }

        public Address WithholdingAgentAddress { get; set; }

        public string CompanyPhone { get; set; }

        public string CompanyEmail { get; set; }

        public string PayeeSSN { get; set; }

        public string PayeeName { get; set; }

        public Address PayeeAddress { get; set; }

        public string PayeeBankAccountNo { get; set; }

        /// <summary>
        /// Held as text, like every amount in this class.
        /// </summary>
        public string AccumulatedGain { get; set; }

        /// <summary>
        /// Section 5 - Distributions
        /// </summary>
        public string DistributionsAmountsSection1023_06j { get; set; }

        /// <summary>
        /// Section 7 - Taxable Income in Compensation
        /// </summary>
        public string CompensationInjuriesSection1031_01b { get; set; }

        /// <summary>
        /// Section 8A - Distributions
        /// </summary>
        public string DistributionsNonDeductibleRetirementAccts { get; set; }

        /// <summary>
        /// Section 9 - Rent Residential Property
        /// <para>In the original 480.6D is different than in the design and so an extra textbox</para>
        /// <para>has been appended.</para>
        /// </summary>
        public string RentResidentialProperty { get; set; }

        /// <summary>
        /// Section 10 - Interest
        /// <para>In the original 480.6D is different than in the design and so an extra textbox</para>
        /// <para>has been appended.</para>
        /// </summary>
        public string InterestObligationsUSA { get; set; }

        /// <summary>
        /// Section 10 - Interest
        /// </summary>
        public string InterestObligationsPR { get; set; }

        /// <summary>
        /// Section 11 - Interest on account of a mortgage secured first mort. guaranteed
        /// <para>In the original 480.6D is different than in the design and so an extra textbox</para>
        /// <para>has been appended.</para>
        /// </summary>
        public string InterestMortgage { get; set; }

        /// <summary>
        /// Section 11 - Interest on account of a mortgage secured first mort. guaranteed
        /// </summary>
        public string InterestMortgageSubjectAlternativeTax { get; set; }

        /// <summary>
        /// Section 12 - Other Interest in Article 1023.09
        /// <para>In the original 480.6D is different than in the design and so an extra textbox</para>
        /// <para>has been appended.</para>
        /// </summary>
        public string OtherInterest { get; set; }

        /// <summary>
        /// Section 12 - Other Interest in Article 1023.09
        /// </summary>
        public string OtherInterestSubjectAlternativeTax { get; set; }

        /// <summary>
        /// Section 13 - Dividends for Section 1022.08, subsection c)
        /// <para>This property is deprecated because the one that is working it's a new on called</para>
        /// <para><see cref="OtherInterestNotSubjectAlternateBasicTax"/></para>
        /// </summary>
        [Obsolete("This property is obsolete for this version.", error: false)]
        public string DividendsLimitedDividends { get; set; }

        /// <summary>
        /// Section 13 - Dividends for Section 1022.08, subsection c)
        /// <para>This property is deprecated because the one that is working it's a new on called</para>
        /// <para><see cref="OtherInterestSubjectAlternativeTax"/></para>
        /// </summary>
        [Obsolete("This property is obsolete for this version.", error: false)]
        public string DividendsLimitedDividendsAlternativeTax { get; set; }

        /// <summary>
        /// Section 14 - Dividends for Section 1022.08, subsection d)
        /// <para>In the original 480.6D is different than in the design and so an extra textbox</para>
        /// <para>has been appended.</para>
        /// </summary>
        public string DividendsCooperative { get; set; }

        /// <summary>
        /// Section 14 - Dividends for Section 1022.08, subsection d)
        /// </summary>
        public string DividendsCooperativeAlternativeTax { get; set; }

        /// <summary>
        /// Section 15 - Dividends for Section 1022.08, subsection e)
        /// <para>In the original 480.6D is different than in the design and so an extra textbox</para>
        /// <para>has been appended.</para>
        /// </summary>
        public string DividendsInternationalInsurer { get; set; }

        /// <summary>
        /// Section 16 - Dividends for Section 1022.08, subsection f)
        /// <para>This property is deprecated because the one that is working it's a new on called</para>
        /// <para><see cref="DividendsExemptBusinessesNotAlternateBasicTax"/></para>
        /// </summary>
        [Obsolete("This property is obsolete for this version.", error: false)]
        public string DividendsPrepayment { get; set; }

        /// <summary>
        /// Section 18 - Debt Discharge
        /// </summary>
        public string DebtDischarge { get; set; }

        /// <summary>
        /// Section 20 - Other Payments in Article 1022.08
        /// <para>This property is deprecated because the one that is working it's a new on called</para>
        /// <para><see cref="OtherInterestNotSubjectAlternateBasicTax"/></para>
        /// </summary>
        public string Line20 { get; set; }

        /// <summary>
        /// Section 21 - Other Payments in Article 1022.08
        /// <para>This property is deprecated because the one that is working it's a new on called</para>
        /// <para><see cref="DividendsExemptBusinessesNotAlternateBasicTax"/></para>
        /// </summary>
        public string Line21 { get; set; }

        /// <summary>
        /// Section 22 - Other Payments
        /// </summary>
        public string OtherPayments { get; set; }

        /// <summary>
        /// Section 22 - Other Payments
        /// </summary>
        public string OtherPaymentsAlternativeTax { get; set; }

        /// <summary>
        /// Section 23 - Total
        /// </summary>
        public string Total { get; set; }

        /// <summary>
        /// Section 23 - Total
        /// </summary>
        public string TotalAlternativeTax { get; set; }

        /// <summary>
        /// ControlNumberOriginal refers to the document being amended. ControlNumber identifies
        /// this record.
        /// </summary>
        public string ControlNumber { get; set; }

        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }

        /// <summary>
        /// Section 12 - Other Interest in Article 1023.09
        /// </summary>
        public string OtherInterestNotSubjectAlternateBasicTax { get; set; }
        /// <summary>
        /// Section 16 - Dividends for Section 1022.08, subsection f)
        /// </summary>
        public string DividendsExemptBusinessesNotAlternateBasicTax { get; set; }

        /// <summary>
        /// Section 16A - Dividends from Act 14-2017
        /// </summary>
        public string DividendsAct142017 { get; set; }

        /// <summary>
        /// Section 19 - Other Dividends
        /// </summary>
        public string OtherDividends { get; set; }

        /// <summary>
        /// Section 19 - Other Dividends
        /// </summary>
        public string OtherDividendsAlternateBasicTax { get; set; }

        /// <summary>
        /// Section 19 - Other Dividends
        /// </summary>
        public string OtherDividendsNotAlternateBasicTax { get; set; }

        /// <summary>
        /// Section 20 - Other Payments
        /// </summary>
        public string OtherPaymentsNotAlternativeTax { get; set; }

        /// <summary>
        /// Section 18 - Debt Discharge
        /// </summary>
        public List<string> DebtDischargeReasons { get; set; }

        /// <summary>
        /// Section 12 - Other Interest in Article 1022.09
        /// </summary>
        public string InterestOnBondsNotesOrOtherSection607056H { get; set; }

        /// <summary>
        /// Section 16A - Dividends from Act 14-2017
        /// </summary>
        public string DividendsFromExemptBusinessUnderSection607056E { get; set; }

        /// <summary>
        /// The payee email is printed as given.
        /// </summary>
        public string PayeeEmail { get; set; }
    }
}
