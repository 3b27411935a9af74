/*
 * Plain postal address used by several entities. Nothing here checks the fields against IsForeign
 * or Country.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class Address
    {
        public bool IsForeign { get; set; }
        public string Street { get; set; }
        public string Urbanization { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
    }
}
