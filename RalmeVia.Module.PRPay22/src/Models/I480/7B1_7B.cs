/*
 * Holds one withholding record in two forms with matching property names: I480_7B17BNewModel keeps
 * the amounts as decimals, and I480_7B17BViewModel keeps the same fields as text.
 */
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_7B17BNewModel
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public string TotalCount { get; set; }
        public decimal Interests17Prc { get; set; }
        public decimal IncomeFromSourcesWithingPr17Prc { get; set; }
        public decimal SubtotalTaxWithheldEducationalContributionAccounts { get; set; }
        public decimal TotalTaxWithheld { get; set; }
        public I480_7B17BPart3Model Part3 { get; set; }
    }

    /// <summary>
    /// Every amount here is a string, so copying from the decimal model needs a conversion for each
    /// field. Part3 stays null unless it is assigned, because neither class has a constructor.
    /// </summary>
    public class I480_7B17BViewModel
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public string TotalCount { get; set; }
        public string Interests17Prc { get; set; }
        public string IncomeFromSourcesWithingPr17Prc { get; set; }
        public string SubtotalTaxWithheldEducationalContributionAccounts { get; set; }
        public string TotalTaxWithheld { get; set; }
        public I480_7B17BPart3ViewModel Part3 { get; set; }
    }
}
