/*
 * Holds the contact name, PIN and title of an authorized signer.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class AuthorizedIRSSignerModel
    {
        public string ContactName { get; set; }

        public string PIN { get; set; }

        public string Title { get; set; }
    }
}
