using System;

namespace RalmeVia.Module.PRPay22.Models {
    /// <summary>
    /// One row of the informative return for payments to contractors. The paid amounts and the
    /// withheld amounts are stored in separate column groups.
    /// </summary>
    public class Payment_I480_6AB_ReportModel {
        public string CompanyName { get; set; }

        public string EIN { get; set; }

        public string ContractorSSN { get; set; }

        public string ContractorId { get; set; }

        public string ContractorName { get; set; }

        public string ContractorCompany { get; set; }

        public string ContractorTypeId { get; set; }

        public Nullable<System.DateTime> PayDate { get; set; }

        /// <summary>
        /// Stored as a string, not an enum, so any value that can be serialized is accepted.
        /// </summary>
        public string InformativeTypeId { get; set; }

        /// <summary>
        /// Column 6: Payments to Individuals
        /// </summary>
        public decimal I480_6ABAmountPaidPaymentsIndividual { get; set; }

        /// <summary>
        /// Column 7: Payments to Corporations
        /// </summary>
        public decimal I480_6ABAmountPaidPaymentsCorporation { get; set; }

        /// <summary>
        /// Column 8: Judicial Payments
        /// </summary>
        public decimal I480_6ABAmountPaidPaymentsJudicial { get; set; }

        /// <summary>
        /// Column 9: Taxable Commissions
        /// </summary>
        public decimal I480_6ABAmountPaidCommissions { get; set; }

        /// <summary>
        /// Column 10: Taxable Rents
        /// </summary>
        public decimal I480_6ABAmountPaidRents { get; set; }

        /// <summary>
        /// Column 11: Capital Gain Distributions (No Withholding)
        /// </summary>
        public decimal I480_6ABAmountPaidDividendsNoWithholding { get; set; }

        /// <summary>
        /// Column 12: Capital Gain Distributions (10% Withholding)
        /// </summary>
        public decimal I480_6ABAmountPaidDividendsWithhold10 { get; set; }

        /// <summary>
        /// Column 13: Dividends (15% Withholding)
        /// </summary>
        public decimal I480_6ABAmountPaidDividendsWithhold15 { get; set; }

        /// <summary>
        /// Column 14: Dividends and Interest Paid on Petroleum Revenue Related to Puerto Rico’s Oil and Gas Industry
        /// </summary>
        public decimal I480_6ABAmountPaidDividendsIndustrial { get; set; }

        /// <summary>
        /// Column 15: Capital Gain Distributions (None)
        /// </summary>
        public decimal I480_6ABAmountPaidCapitalGainDistributions { get; set; }

        /// <summary>
        /// [OBSOLETE- 03/11/2016 - (Interest Paid under Section 1022.04 Column has been added with Law 257 no-withhold interest columns)]
        /// Column 16: Interest Paid (No Withholding)
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public decimal I480_6ABAmountPaidInterestNoWithholding { get; set; }

        /// <summary>
        /// Column 16: Other Interest Paid (Section 1022.04)
        /// </summary>
        public decimal I480_6ABAmountPaidInterestSection04 { get; set; }

        /// <summary>
        /// Column 17: Certain Types of Mortgage Interest Paid (Section 1022.05B)
        /// </summary>
        public decimal I480_6ABAmountPaidInterestSection05B { get; set; }

        /// <summary>
        /// [OBSOLETE- 03/11/2016 - (Other Distributions by Partnerships, Fiduciaries or Others has been separated in 2 distintc fields (Compensation paid For Sport and Discharge of Debt)]
        /// Column 17: Other distributions by partnerships, fiduciaries, or others.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public decimal I480_6ABAmountPaidPartnershipDistributions { get; set; }

        /// <summary>
        /// Column 18: Compensation paid for sport or sports.
        /// </summary>
        public decimal I480_6ABAmountPaidCompensationPaidSport { get; set; }

        /// <summary>
        /// Column 19: Discharge of debt.
        /// </summary>
        public decimal I480_6ABAmountPaidDebtDischarge { get; set; }

        /// <summary>
        /// Column 20: Income Reported on PRIFAS Certificate of Dividends Issued in Compliance with Acts 1 & 4 of July 2, 2017
        /// </summary>
        public decimal I480_6ABAmountPaidDividendsAct142017 { get; set; }

        /// <summary>
        /// Column 21: Other payments.
        /// </summary>
        public decimal I480_6ABAmountPaidOtherPayments { get; set; }

        /// <summary>
        /// Column 22: Gross Proceeds to Attorney under Section 4050.04.
        /// </summary>
        public decimal I480_6ABAmountPaidGrossProceeds { get; set; }

        /// <summary>
        /// Column 22: Total Commissions, Rents, Interest, Other Distributions, Compensation Paid for Sport, & Other 
        /// </summary>
        public decimal I480_6ABAmountPaidTotal { get; set; }

        /// <summary>
        /// Column 23: Payments to Individuals.
        /// </summary>
        public decimal I480_6ABAmountWithheldPaymentsIndividual { get; set; }

        /// <summary>
        /// Column 24: Payments to Corporations.
        /// </summary>
        public decimal I480_6ABAmountWithheldPaymentsCorporation { get; set; }

        /// <summary>
        /// Column 25: Judicial Payments.
        /// </summary>
        public decimal I480_6ABAmountWithheldPaymentsJudicial { get; set; }

        /// <summary>
        /// Column 26: Capital Gain Distributions (10% Withholding)
        /// </summary>
        public decimal I480_6ABAmountWithheldDividendsWithhold10 { get; set; }

        /// <summary>
        /// Column 27: Dividends (15% Withholding)
        /// </summary>
        public decimal I480_6ABAmountWithheldDividendsWithhold15 { get; set; }

        /// <summary>
        /// Column 28: Dividends and Interest Paid on Petroleum Revenue Related to Puerto Rico’s Oil and Gas Industry
        /// </summary>
        public decimal I480_6ABAmountWithheldDividendsIndustrial { get; set; }

        /// <summary>
        /// Column 29: Other Interest Paid (Section 1022.04)
        /// </summary>
        public decimal I480_6ABAmountWithheldInterestSection04 { get; set; }

        /// <summary>
        /// Column 30: Certain Types of Mortgage Interest Paid (Section 1022.05B)
        /// </summary>
        public decimal I480_6ABAmountWithheldInterestSection05B { get; set; }

        /// <summary>
        /// [OBSOLETE- 03/11/2016 - (Other Distributions by Partnerships, Fiduciaries or Others has been separated in 2 distintc fields (Compensation paid For Sport and Discharge of Debt)]
        /// Column 31: Other distributions by partnerships, fiduciaries, or others.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public decimal I480_6ABAmountWithheldPartnershipDistributions { get; set; }

        /// <summary>
        /// Column 31: Compensation paid for sport or sports.
        /// </summary>
        public decimal I480_6ABAmountWithheldCompensationPaidSport { get; set; }

        /// <summary>
        /// Column 32: Income Reported on PRIFAS Certificate of Dividends Issued in Compliance with Acts 1 & 4 of July 2, 2017
        /// </summary>
        public decimal I480_6ABAmountWithheldDividendsAct142017 { get; set; }

        /// <summary>
        /// Column 33: Other payments.
        /// </summary>
        public decimal I480_6ABAmountWithheldOtherPayments { get; set; }

        /// <summary>
        /// Column 33: Total Commissions, Rents, Interest, Other Distributions, Compensation Paid for Sport, & Other
        /// </summary>
        public decimal I480_6ABAmountWithheldTotal { get; set; }

        /// <summary>
        /// Column 34: Total Paid & Withheld.
        /// </summary>
        public decimal I480_6ABTotal { get; set; }
    }
}
