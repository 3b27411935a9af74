/*
 * Holds a third party's name, phone and PIN as strings.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class ThirdPartyInformationModel
    {
        public string Name { get; set; }

        public string Phone { get; set; }

        public string PIN { get; set; }
    }
}
