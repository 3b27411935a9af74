/*
 * Describes a broker-dealer section with a list of itemized withholding rows and a Total, in a
 * decimal model form and a string view form. The constructors create the list and Total, so an
 * empty list means there are no rows rather than that data is missing. The BrokerDealerName and
 * Ein strings start out null.
 */
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_30Part3Model
    {
        public I480_30Part3Model()
        {
            Total = new TypeOfIncomeModel();
            ItemizedTaxWithheld = new List<I48030Part3ItemizedTaxWithheld>();
        }

        public string BrokerDealerName { get; set; }
        public string Ein { get; set; }
        /// <summary>
        /// Rows keep their insertion order. Nothing here checks that Total matches the rows'
        /// TaxReportedByBrokerDealerTaxWithheld amounts.
        /// </summary>
        public List<I48030Part3ItemizedTaxWithheld> ItemizedTaxWithheld { get; set; }
        public TypeOfIncomeModel Total { get; set; }
    }

    /// <summary>
    /// One itemized row: identifying data as strings, the amount paid and the amount withheld as
    /// decimals, and the type as free text with no restriction on its values.
    /// </summary>
    public class I48030Part3ItemizedTaxWithheld
    {
        public string FinancialIntermediaryInformationName { get; set; }
        public string FinancialIntermediaryInformationEin { get; set; }
        public string IssuerOrEntityInformationName { get; set; }
        public string IssuerOrEntityInformationEin { get; set; }
        public string IssuerOrEntityInformationCusip { get; set; }
        public decimal TaxReportedByBrokerDealerAmountPaidSubjectWithholding { get; set; }
        public decimal TaxReportedByBrokerDealerTaxWithheld { get; set; }
        public string TaxReportedByBrokerDealerType { get; set; }
    }

    public class I480_30Part3ViewModel
    {
        public I480_30Part3ViewModel()
        {
            Total = new TypeOfIncomeViewModel();
            ItemizedTaxWithheld = new List<I48030Part3ItemizedTaxWithheldViewModel>();
        }

        public string BrokerDealerName { get; set; }
        public string Ein { get; set; }
        public List<I48030Part3ItemizedTaxWithheldViewModel> ItemizedTaxWithheld { get; set; }
        public TypeOfIncomeViewModel Total { get; set; }
    }

    /// <summary>
    /// View form of a row, with both amounts as strings. Parsing them back into decimals must
    /// handle empty or malformed text.
    /// </summary>
    public class I48030Part3ItemizedTaxWithheldViewModel
    {
        public string FinancialIntermediaryInformationName { get; set; }
        public string FinancialIntermediaryInformationEin { get; set; }
        public string IssuerOrEntityInformationName { get; set; }
        public string IssuerOrEntityInformationEin { get; set; }
        public string IssuerOrEntityInformationCusip { get; set; }
        public string TaxReportedByBrokerDealerAmountPaidSubjectWithholding { get; set; }
        public string TaxReportedByBrokerDealerTaxWithheld { get; set; }
        public string TaxReportedByBrokerDealerType { get; set; }
    }
}
