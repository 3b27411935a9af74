/*
 * Paging request with status filter, page number and size, query text and ordering.
 */
namespace RalmeVia.Module.PRPay17.Models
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
