/*
 * Describes the contributor tied to an I480_7B record. The constructor creates an empty
 * AddressModel, so Address is not null until a caller replaces it.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7BContributorInformationViewModel
    {
        public I480_7BContributorInformationViewModel()
        {
            Address = new AddressModel();
        }

        public string SSN { get; set; }
        public string Relationship { get; set; }
        public string Name { get; set; }

        public AddressModel Address { get; set; }
    }
}
