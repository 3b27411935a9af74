/*
 * Form data for an unemployment and disability report. It holds account, policy and carrier
 * identifiers, closed or sold status, quarterly employee totals, wage and premium figures, and a
 * worksite list. Apart from TotalWagesPaid, the money and count figures are kept as strings.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Models.UnemploymentDisability
{
    public class UnemploymentAndDisabilitySinotModel
    {
        public bool Amended { get; set; }

        public bool IncludesChauffeurs { get; set; }

        public string AccountNo { get; set; }

        public string InsuranceCarrier { get; set; }

        public string ChangeInEmployerCondition { get; set; }

        public string Other { get; set; }

        public string ContractNo { get; set; }

        public string LocationNo { get; set; }

        public string Rate { get; set; }

        public string ClientCode { get; set; }

        public string Producer { get; set; }

        public string PolicyNo { get; set; }

        public string PrivatePlanNo { get; set; }

        public string ReferenceNo { get; set; }

        /// <summary>
        /// Closed and Sold each pair with their own date fields below; Sold also carries the
        /// buyer's company name and account number.
        /// </summary>
        public bool Closed { get; set; }

        public bool Sold { get; set; }

        public string ClosedDate { get; set; }

        public string SoldDate { get; set; }

        public string SoldCompanyName { get; set; }

        public string SoldAccountNo { get; set; }

        /// <summary>
        /// Element type TotalEmployees comes from the data entities.
        /// </summary>
        public TotalEmployees[] TotalQuarterEmployees { get; set; }

        public string NumberOfEmployeesCoveredByPolicy { get; set; }

        public decimal TotalWagesPaid { get; set; }

        public string WagesPaidInExcessOf9000 { get; set; }

        public string SalariesPaidToChauffeurs { get; set; }

        public string NonTaxableWages { get; set; }

        public string TaxableWages { get; set; }

        public string PremiumDue { get; set; }

        /// <summary>
        /// Not created by this class, so it stays null until a caller assigns a list.
        /// </summary>
        public List<UnemploymentAndDisabilitySinotWorksiteModel> Worksites { get; set; }
    }
}
