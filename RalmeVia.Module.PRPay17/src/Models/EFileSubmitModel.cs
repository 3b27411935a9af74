/*
 * Returns an e-file submission outcome: an error flag and message, or the XML.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class EFileSubmitModel
    {
        public bool Error { get; set; }
        public string ErrorMessage { get; set; }
        public string Xml { get; set; }
    }
}
