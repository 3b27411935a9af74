/*
 * Data holder for a postal address: street, urbanization, city, state, zip and country, plus a
 * flag for foreign addresses.
 */
namespace RalmeVia.Module.PRPay22.Models
{
    public class AddressModel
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
