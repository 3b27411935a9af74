/*
 * Paging request: status filter, page number and size, search text and sort key, named in lower
 * camel case.
 */
namespace RalmeVia.Module.PRPay22.Models.W2
{
    public class W2PagingModel
    {
        public string status { get; set; }

        public int currentPage { get; set; }

        public int pageSize { get; set; }

        public string query { get; set; }

        public string orderBy { get; set; }
    }
}
