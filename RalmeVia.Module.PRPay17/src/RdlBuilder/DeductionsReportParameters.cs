/*
 * Carries languageId as a report parameter, named by its property.
 */
namespace RalmeVia.Module.PRPay17.RdlBuilder
{
    public class DeductionsReportParameters
    {
        public int languageId { get; set; }
    }
}
