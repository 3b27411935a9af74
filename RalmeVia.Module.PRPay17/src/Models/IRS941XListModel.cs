/*
 * List entry for a 941-X amendment, with a computed flag that tells whether the document being
 * amended is itself a 941-X.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS941XListModel
    {
        public string Id { get; set; }
        public string AmendedId { get; set; }
        public bool Submitted { get; set; }
        public bool Amending941X
        {
            get
            {
                if (string.IsNullOrEmpty(AmendedId))
                {
                    return false;
                }

                // This is a lowercase substring test, so any AmendedId containing 941X or 941x
                // gives true. Null or empty text has already returned false above.
                return AmendedId.ToLower().Contains("941x");
            }
        }
        public int Quarter { get; set; }
        public int Year { get; set; }
    }
}
