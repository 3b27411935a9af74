/*
 * Groups a company's names, EIN and contact data with a postal address, an IRS address and the
 * authorized signer.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class CompanyInformationModel
    {
        public string CommercialName { get; set; }

        public string CompanyName { get; set; }

        public string ControlName { get; set; }

        public string EIN { get; set; }

        public string Email { get; set; }

        public AddressModel IRSAddress { get; set; }

        public AuthorizedIRSSignerModel IRSAuthorized { get; set; }

        /// <summary>
        /// Plain flag beside the two addresses; nothing here copies one address into the other.
        /// </summary>
        public bool IsSameAddress { get; set; }

        public string Phone { get; set; }

        public AddressModel PostalAddress { get; set; }
    }
}
