/*
 * Declares no members and carries no data.
 */
namespace BrataLorServer.Models.V1.Responses.TaxForm
{
    public class TaxFormGetStatsReportResponse
    {
    }
}
