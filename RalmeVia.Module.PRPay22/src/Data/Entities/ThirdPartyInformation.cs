/*
 * Name, phone and PIN of a third party, all as free text.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class ThirdPartyInformation
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public string PIN { get; set; }
    }
}
