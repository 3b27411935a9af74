/*
 * Describes a return preparer with personal or company identity, contact details, an address and a
 * group of filing identifiers. IsDefaultPreparer and IsInactive are stored flags, and nothing here
 * keeps a single default.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class Preparer : RavenEntity
    {
        public PreparerType PreparerType { get; set; }
        public string SSN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        /// <summary>
        /// CompleteName is stored separately from the name parts and is not built from them here.
        /// </summary>
        public string CompleteName { get; set; }
        public string CompanyName { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public Address Address { get; set; }
        public PINS PINS { get; set; }
        public bool IsDefaultPreparer { get; set; }
        public bool IsInactive { get; set; }
    }

    public class PINS
    {
        public Address PhysicalAddress { get; set; }
        public string RegistrationNo { get; set; }
        public string PTIN { get; set; }
        public string EFIN { get; set; }
        /// <summary>
        /// The leading underscore is needed because C# identifiers cannot start with a digit.
        /// </summary>
        public string _94xPIN { get; set; }
        public string SSAPIN { get; set; }
        public string NameControl { get; set; }
        public PreferredMethodOfProblemNotification PreferredMethodOfProblemNotification { get; set; }
    }
}
