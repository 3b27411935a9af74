using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    /// <summary>
    /// Holds one contractor's row for the 6G variant of the I480 payment report: the shared header
    /// fields, then twelve monthly amounts for card transactions and twelve for other transactions.
    /// Declaring IPaymentI480Report ties the class to that interface's members, so renaming or
    /// retyping a header property can break compilation.
    /// </summary>
    public class Payment_I480_6G_ReportModel: IPaymentI480Report
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        /// <summary>
        /// The months are separate properties, not an array, so code that loops over months has to
        /// name each one. A month that is never assigned stays at 0.
        /// </summary>
        public decimal CreditOrDebitCardsJanuary { get; set; }
        public decimal CreditOrDebitCardsFebruary { get; set; }
        public decimal CreditOrDebitCardsMarch { get; set; }
        public decimal CreditOrDebitCardsApril { get; set; }
        public decimal CreditOrDebitCardsMay { get; set; }
        public decimal CreditOrDebitCardsJune { get; set; }
        public decimal CreditOrDebitCardsJuly { get; set; }
        public decimal CreditOrDebitCardsAugust { get; set; }
        public decimal CreditOrDebitCardsSeptember { get; set; }
        public decimal CreditOrDebitCardsOctober { get; set; }
        public decimal CreditOrDebitCardsNovember { get; set; }
        public decimal CreditOrDebitCardsDecember { get; set; }
        
        /// <summary>
        /// A month's full amount is its card value plus its other value, e.g. 200 plus 30 gives 230
        /// for that month.
        /// </summary>
        public decimal OtherTransactionsJanuary { get; set; }
        public decimal OtherTransactionsFebruary { get; set; }
        public decimal OtherTransactionsMarch { get; set; }
        public decimal OtherTransactionsApril { get; set; }
        public decimal OtherTransactionsMay { get; set; }
        public decimal OtherTransactionsJune { get; set; }
        public decimal OtherTransactionsJuly { get; set; }
        public decimal OtherTransactionsAugust { get; set; }
        public decimal OtherTransactionsSeptember { get; set; }
        public decimal OtherTransactionsOctober { get; set; }
        public decimal OtherTransactionsNovember { get; set; }
        public decimal OtherTransactionsDecember { get; set; }


    }
}
