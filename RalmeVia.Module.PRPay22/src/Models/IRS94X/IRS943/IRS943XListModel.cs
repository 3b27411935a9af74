/*
 * List entry for an amendment record with a derived flag.
 */
namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS943
{
    public class IRS943XListModel
    {
        public string Id { get; set; }
        public string AmendedId { get; set; }
        public bool Submitted { get; set; }

        /// <summary>
        /// False for a null or empty AmendedId; otherwise true when the lower-cased id contains
        /// "943x", so "IRS943X-5" gives true and "943-5" gives false.
        /// </summary>
        public bool Amending943X
        {
            get
            {
                if(string.IsNullOrEmpty(AmendedId))
                    return false;
                return AmendedId.ToLower().Contains("943x");
            }
        }

        public int Year { get; set; }
    }
}
