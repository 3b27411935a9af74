/*
 * Employer address with phone and fax; Address stays null until assigned.
 */
namespace RalmeVia.Module.PRPay22.Models.CFSE
{
    public class EmployersInfoModel
    {
        public AddressModel Address { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
    }
}
