/*
 * Carries languageId, IsIndividual and maskSSN as report parameters, named by property.
 */
namespace RalmeVia.Module.PRPay17.RdlBuilder
{
    public class AnnualReportParameters
    {
        public int languageId { get; set; }
        public bool IsIndividual { get; set; }
        public bool maskSSN { get; set; }
    }
}
