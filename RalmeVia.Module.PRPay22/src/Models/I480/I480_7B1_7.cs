/*
 * Holds one withholding summary in three forms with matching property names: a decimal record, a
 * reduced edit form and a string view form. Six amount lines sit beside a Total that is stored
 * rather than computed, so any code that changes a line must keep Total in agreement with it.
 */
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_7B17NewModel
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public string TotalCount { get; set; }
        public decimal Interests17Prc { get; set; }
        public decimal IncomeFromSourcesWithingPr17Prc { get; set; }
        public decimal IncomeFromGovermentPensioners { get; set; }
        public decimal IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency { get; set; }
        public decimal Nonresidents { get; set; }
        public decimal PenaltyWithheld { get; set; }
        public decimal Total { get; set; }
        public I480_7B17Part3Model Part3 { get; set; }
    }

    /// <summary>
    /// Omits Id, TotalCount and Part3, so editing through this class can change only CompanyId, the
    /// six amount lines and Total.
    /// </summary>
    public class I480_7B17EditModel
    {
        public string CompanyId { get; set; }
        public decimal Interests17Prc { get; set; }
        public decimal IncomeFromSourcesWithingPr17Prc { get; set; }
        public decimal IncomeFromGovermentPensioners { get; set; }
        public decimal IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency { get; set; }
        public decimal Nonresidents { get; set; }
        public decimal PenaltyWithheld { get; set; }
        public decimal Total { get; set; }
    }

    /// <summary>
    /// Each amount here becomes a string. Part3 starts null in this class and in the new model,
    /// because neither class has a constructor.
    /// </summary>
    public class I480_7B17ViewModel
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public string TotalCount { get; set; }
        public string Interests17Prc { get; set; }
        public string IncomeFromSourcesWithingPr17Prc { get; set; }
        public string IncomeFromGovermentPensioners { get; set; }
        public string IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency { get; set; }
        public string Nonresidents { get; set; }
        public string PenaltyWithheld { get; set; }
        public string Total { get; set; }
        public I480_7B17Part3ViewModel Part3 { get; set; }
    }
}
