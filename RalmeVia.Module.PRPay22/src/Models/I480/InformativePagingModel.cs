/*
 * Carries list paging and filter settings. Nothing here validates pageSize or currentPage, so zero
 * or negative values pass through unchanged.
 */
namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class InformativePagingModel
    {
        public string status { get; set; }
        public int currentPage { get; set; }
        public int pageSize { get; set; }
        public string query { get; set; }
        public string orderBy { get; set; }
    }
}
