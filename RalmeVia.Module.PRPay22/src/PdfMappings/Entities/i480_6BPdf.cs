using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Model for the PDF on the PRPay22 module
    /// </summary>
    public class I480_6BPdf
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
        /// The dividend percentage is held as text, not as a number.
        /// </summary>
        public string DividendsPercent { get; set; }

        /// <summary>
        /// Checkbox flag for a capital asset.
        /// </summary>
        public bool CapitalAsset { get; set; }

        /// <summary>
        /// ControlNumberOriginal refers to the document being amended. ControlNumber identifies
        /// this record.
        /// </summary>
        public string ControlNumber { get; set; }

        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }

        /// <summary>
        /// The waiver number is printed as given and is not checked here.
        /// </summary>
        public string WaiverNumber { get; set; }

        public string PayeeEmail { get; set; }

        /// <summary>
        /// Section 4 - Judicial Payments
        /// </summary>
        public string PaymentsJudicial { get; set; }

        /// <summary>
        /// Section 5A - Dividends Withhold 15%
        /// </summary>
        public string DividendsWithhold15 { get; set; }

        /// <summary>
        /// Section 5B - Dividends Subject Preferential Rate for Special Act 60-2019
        /// </summary>
        public string DividendsSubjectPreferentialRateSpecialAct { get; set; }

        /// <summary>
        /// Section 6 - Compensation paid by International Association on.. Teams 
        /// </summary>
        public string CompensationPaidSport { get; set; }

        /// <summary>
        /// Section 9 - Interest Act Section 1031.04
        /// </summary>
        public string InterestSection04 { get; set; }

        /// <summary>
        /// Section 10B - Interest Obligations Industrial Developments Corp.
        /// </summary>
        public string InterestSection05B { get; set; }

        /// <summary>
        /// Section 12 - Dividends Income excluded from gross revenue in the Industrial Development Income
        /// </summary>
        public string DividendsIndustrial { get; set; }

        /// <summary>
        /// Section 13 - Dividends Income excluded gross income according to Act 14 2017
        /// </summary>
        public string DividendsAct142017 { get; set; }

        /// <summary>
        /// Section 14 - Other Payments
        /// </summary>
        public string OtherPayments { get; set; }

        /// <summary>
        /// Section 4 - Judicial Payments (Withheld)
        /// </summary>
        public string WithheldPaymentsJudicial { get; set; }

        /// <summary>
        /// Section 5A - Dividends Withhold 15%
        /// </summary>
        public string WithheldDividendsWithhold15 { get; set; }

        /// <summary>
        /// Section 5B - Dividends Subject Preferential Rate for Special Act 60-2019
        /// </summary>
        public string WithheldDividendsSubjectPreferentialRateSpecialAct { get; set; }

        /// <summary>
        /// Section 6 - Compensation paid by International Association on.. Teams 
        /// </summary>
        public string WithheldCompensationPaidSport { get; set; }

        /// <summary>
        /// Section 9 - Interest Act Section 1031.04
        /// </summary>
        public string WithheldInterestSection04 { get; set; }

        /// <summary>
        /// Section 10B - Interest Obligations Industrial Developments Corp.
        /// </summary>
        public string WithheldInterestSection05B { get; set; }

        /// <summary>
        /// Section 12 - Dividends Income excluded from gross revenue in the Industrial Development Income
        /// </summary>
        public string WithheldDividendsIndustrial { get; set; }

        /// <summary>
        /// Section 13 - Dividends Income excluded gross income according to Act 14 2017
        /// </summary>
        public string WithheldDividendsAct142017 { get; set; }

        /// <summary>
        /// Section 14 - Other Payments
        /// </summary>
        public string WithheldOtherPayments { get; set; }
    }
}
