/*
 * Holds one contractor's row for the 6E variant of the I480 payment report: the common company,
 * contractor and pay-date header, then a purchases amount and a shipping fee amount for each of
 * the twelve months. It declares IPaymentI480Report, so whatever members that interface lists must
 * stay here with matching types.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Payment_I480_6E_ReportModel: IPaymentI480Report
    {

        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }
        /// <summary>
        /// Nullable, so a row can exist without a pay date, and readers must handle null.
        /// </summary>
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        /// <summary>
        /// No annual total is stored, so a consumer sums the months; e.g. 100 in January and 50 in
        /// March, with the rest at the default 0, gives 150.
        /// </summary>
        public decimal TotalPurchasesJanuary { get; set; }
        public decimal TotalPurchasesFebruary { get; set; }
        public decimal TotalPurchasesMarch { get; set; }
        public decimal TotalPurchasesApril { get; set; }
        public decimal TotalPurchasesMay { get; set; }
        public decimal TotalPurchasesJune { get; set; }
        public decimal TotalPurchasesJuly { get; set; }
        public decimal TotalPurchasesAugust { get; set; }
        public decimal TotalPurchasesSeptember { get; set; }
        public decimal TotalPurchasesOctober { get; set; }
        public decimal TotalPurchasesNovember { get; set; }
        public decimal TotalPurchasesDecember { get; set; }

        /// <summary>
        /// Shipping fees are kept apart from purchases, so a combined figure for a month means
        /// adding both properties for that month.
        /// </summary>
        public decimal TotalShippingFeeJanuary { get; set; }
        public decimal TotalShippingFeeFebruary { get; set; }
        public decimal TotalShippingFeeMarch { get; set; }
        public decimal TotalShippingFeeApril { get; set; }
        public decimal TotalShippingFeeMay { get; set; }
        public decimal TotalShippingFeeJune { get; set; }
        public decimal TotalShippingFeeJuly { get; set; }
        public decimal TotalShippingFeeAugust { get; set; }
        public decimal TotalShippingFeeSeptember { get; set; }
        public decimal TotalShippingFeeOctober { get; set; }
        public decimal TotalShippingFeeNovember { get; set; }
        public decimal TotalShippingFeeDecember { get; set; }


    }
}
