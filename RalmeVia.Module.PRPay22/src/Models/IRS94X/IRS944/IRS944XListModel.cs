/*
 * List row for a 944 amendment. Amending944X is true only when AmendedId, lowercased, contains
 * "944x"; null or empty gives false.
 */
namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS944
{
    public class IRS944XListModel
    {
        public string Id { get; set; }
        public string AmendedId { get; set; }
        public bool Submitted { get; set; }
        public bool Amending944X => !string.IsNullOrEmpty(AmendedId) && AmendedId.ToLower().Contains("944x");
        public int Quarter { get; set; }
        public int Year { get; set; }
    }
}
