/*
 * Holds a third party's Name, Phone and PIN as unvalidated strings.
 */
namespace RalmeVia.Module.PRPay22.Models.IRS94X
{
    public class ThirdPartyInformationModel
    {

        public string Name { get; set; }

        public string Phone { get; set; }

        public string PIN { get; set; }

    }
}
