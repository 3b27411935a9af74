/*
 * Holds broker-dealer details for I480_30Part3, an itemized list of tax withheld and a total. The
 * constructor starts the list empty and creates Total, while BrokerDealerName and Ein start null.
 * Total is a TypeOfIncomeModel from Models.I480, not the TypeOfIncome used in the other parts.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_30Part3
    {
        public I480_30Part3()
        {
            Total = new TypeOfIncomeModel();
            ItemizedTaxWithheld = new List<I48030Part3ItemizedTaxWithheld>();
        }

        public string BrokerDealerName { get; set; }
        public string Ein { get; set; }
        public List<I48030Part3ItemizedTaxWithheld> ItemizedTaxWithheld { get; set; }
        public TypeOfIncomeModel Total { get; set; }
    }
}
