/*
 * Data holder for one report with its header answers, wage totals and an optional list of
 * worksites. Each worksite carries three monthly ints and a quarterly wage amount. There are no
 * constructors, so Worksites and TotalQuarterEmployees are null until assigned. No totals are
 * derived here: TaxableWages, PremiumDue and the other amounts hold whatever a caller computes.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class UnemploymentAndDisabilitySinotWorksite
    {
        public string BusinessName { get; set; }

        public string WorksiteDescription { get; set; }

        public string PhysicalAddress { get; set; }

        /// <summary>
        /// Month1 to Month3 are ints with no range check, and nothing here sums them.
        /// </summary>
        public int Month1 { get; set; }

        public int Month2 { get; set; }

        public int Month3 { get; set; }

        public decimal QuarterlyWagesOfWorksite { get; set; }
    }

    public class UnemploymentAndDisabilitySinot
    {
        public InsuranceCarrierType InsuranceCarrier { get; set; }

        public ChangeInEmployerConditionType ChangeInEmployerCondition { get; set; }

        public bool Amended { get; set; }

        public bool IncludesChauffeurs { get; set; }

        public string Other { get; set; }

        public string ContractNo { get; set; }

        public string LocationNo { get; set; }

        public decimal Rate { get; set; }

        public string ClientCode { get; set; }

        public string Producer { get; set; }

        public string PolicyNo { get; set; }

        public string PrivatePlanNo { get; set; }

        public string ReferenceNo { get; set; }

        /// <summary>
        /// Closed and ClosedDate, like Sold and SoldDate, are set independently, so a true flag
        /// with a null date is possible.
        /// </summary>
        public bool Closed { get; set; }

        public bool Sold { get; set; }

        public DateTime? ClosedDate { get; set; }

        public DateTime? SoldDate { get; set; }

        public string SoldCompanyName { get; set; }

        public string SoldAccountNo { get; set; }

        public TotalEmployees[] TotalQuarterEmployees { get; set; }

        /// <summary>
        /// A string, unlike the numeric counts elsewhere, so it can hold text that is not a number.
        /// </summary>
        public string NumberOfEmployeesCoveredByPolicy { get; set; }

        public decimal TotalWagesPaid { get; set; }

        public decimal WagesPaidInExcessOf9000 { get; set; }

        public decimal SalariesPaidToChauffeurs { get; set; }

        public decimal NonTaxableWages { get; set; }

        public decimal TaxableWages { get; set; }

        public decimal PremiumDue { get; set; }

        public List<UnemploymentAndDisabilitySinotWorksite> Worksites { get; set; }
    }
}
