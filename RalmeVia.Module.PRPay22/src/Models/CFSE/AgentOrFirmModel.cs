/*
 * Holds the identity and contact details of one preparer: the separate name parts with an SSN for
 * a person, or a company name for a firm. It also has an address and flags for the default and
 * inactive preparer. CompleteName is stored on its own, and nothing here builds it from the name
 * parts.
 */
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models.CFSE
{
    public class AgentOrFirmModel
    {
        public string Id { get; set; }
        public PreparerType PreparerType { get; set; }
        public string SSN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string CompleteName { get; set; }
        public string CompanyName { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public AddressModel Address { get; set; }
        public bool IsDefaultPreparer { get; set; }
        public bool IsInactive { get; set; }
    }
}
