/*
 * Holds part 3 of the 480.6B.1 return: the broker-dealer's name and EIN, a list of itemized
 * withholding rows and one total income row. The constructor creates the list and the total, so a
 * new instance has no rows and is never null in either place.
 */
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6B1Part3Model
    {
        /// <summary>
        /// Starts with an empty list, so "no itemized rows" is an empty list and not null, and Add
        /// can be called at once.
        /// </summary>
        public I480_6B1Part3Model()
        {
            Total = new TypeOfIncomeModel();
            ItemizedTaxWithheld = new List<I4806B1Part3ItemizedTaxWithheld>();
        }
        public string BrokerDealerName { get; set; }
        public string Ein { get; set; }
        public List<I4806B1Part3ItemizedTaxWithheld> ItemizedTaxWithheld { get; set; }
        public TypeOfIncomeModel Total { get; set; }
    }

    /// <summary>
    /// One itemized withholding row, giving the intermediary, the issuer with its CUSIP and the
    /// broker-dealer's figures. Amounts are decimals here.
    /// </summary>
    public class I4806B1Part3ItemizedTaxWithheld
    {
        public string FinancialIntermediaryInformationName { get; set; }
        public string FinancialIntermediaryInformationEin { get; set; }
        public string IssuerOrEntityInformationName { get; set; }
        public string IssuerOrEntityInformationEin { get; set; }
        public string IssuerOrEntityInformationCusip { get; set; }
        /// <summary>
        /// This amount and the tax withheld below are independent values; the class keeps no rule
        /// that ties one to the other.
        /// </summary>
        public decimal TaxReportedByBrokerDealerAmountPaidSubjectWithholding { get; set; }
        public decimal TaxReportedByBrokerDealerTaxWithheld { get; set; }
        public string TaxReportedByBrokerDealerType { get; set; }
    }
}
