/*
 * One location where activities are carried out, with a phone, a physical-address flag and a
 * selection flag. The constructor creates an empty address.
 */
namespace RalmeVia.Module.PRPay22.Models.CFSE
{
    public class LocationActivitiesCarriedOutModel
    {
        public LocationActivitiesCarriedOutModel()
        {
            this.Address = new AddressModel();
        }

        public AddressModel Address { get; set; }
        public string Phone { get; set; }
        public bool IsPhysicalAddress { get; set; }

        public bool Checked { get; set; }
    }
}
