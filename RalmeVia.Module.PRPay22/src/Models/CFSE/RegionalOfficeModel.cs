/*
 * Regional office record with an optional numeric Id, plus name and mailing address parts as text.
 */
namespace RalmeVia.Module.PRPay22.Models.CFSE
{
    public class RegionalOfficeModel
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }
}
