/*
 * Stores a return preparer with its name parts, contact details, address and PINS identifiers.
 * IsDefaultPreparer and IsInactive are plain flags, and nothing here limits the default to a
 * single preparer.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities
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
        /// Stored next to the name parts, not built from them.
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
}
