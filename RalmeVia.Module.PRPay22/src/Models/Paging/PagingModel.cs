/*
 * Paging request: status filter, page number and size, search text, sort field and direction, and
 * whether inactive items are included.
 */
namespace RalmeVia.Module.PRPay22.Models.Paging
{
    public class PagingModel
    {
        private string _query;

        public int status { get; set; }
        public int currentPage { get; set; }
        public int pageSize { get; set; }

        public string query { get; set; }

        public string orderBy { get; set; }
        public bool desc { get; set; }
        public bool includeInactives { get; set; }
    }
}
