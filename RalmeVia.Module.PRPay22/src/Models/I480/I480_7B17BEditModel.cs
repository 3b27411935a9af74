/*
 * Holds four decimal amounts for one company, identified by CompanyId. TotalTaxWithheld is stored,
 * not summed from the other three.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_7B17BEditModel
    {
        public string CompanyId { get; set; }
        public Decimal Interests17Prc { get; set; }
        public Decimal IncomeFromSourcesWithingPr17Prc { get; set; }
        public decimal SubtotalTaxWithheldEducationalContributionAccounts { get; set; }
        public decimal TotalTaxWithheld { get; set; }
    }
}
