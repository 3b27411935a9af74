/*
 * Carries an import's outcome: a success flag, duplicate-company flags with the company names,
 * skipped SSNs, the record type and untyped error entries.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class ImportResultModel
    {
        public bool IsSuccess { get; set; }
        public bool DuplicateCompany { get; set; }
        public bool ImportContractorAsCompany { get; set; }
        public bool SkippedSSN { get; set; }
        public string RecordType { get; set; }
        public string[] DuplicateCompanies { get; set; }
        public object[] Errors { get; set; }
        public System.Collections.Generic.List<string> SkippedSSNs { get; set; }
    }
}
