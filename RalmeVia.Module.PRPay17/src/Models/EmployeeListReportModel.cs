/*
 * Flat row describing one employee for a list report: company, employee identity and name parts,
 * location, contact data, a split postal address, type and category lookups, employee-kind flags
 * and chauffeur details.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class EmployeeListReportModel
    {
        public string CompanyId { get; set; }

        public string EIN { get; set; }

        public string CompanyName { get; set; }

        public string EmployeeNo { get; set; }

        public string SSN { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string SecondLastName { get; set; }

        public string Location { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public string PostalAddressStreet { get; set; }

        public string PostalAddressUrbanization { get; set; }

        public string PostalAddressCity { get; set; }

        public string PostalAddressState { get; set; }

        public string PostalAddressZip { get; set; }

        public string PostalAddressCountry { get; set; }

        /// <summary>
        /// Nullable id kept apart from the EmployeeType text; null means no type id is set, and the
        /// text is set independently.
        /// </summary>
        public int? EmployeeTypeId { get; set; }

        public string EmployeeType { get; set; }

        public string W2PRExemptCode { get; set; }

        /// <summary>
        /// Independent booleans; nothing here prevents more than one kind flag from being true at
        /// once.
        /// </summary>
        public bool IsRegular { get; set; }

        public bool IsAgricultural { get; set; }

        public bool IsHousehold { get; set; }

        public bool IsShareholder { get; set; }

        public bool IsChauffeur { get; set; }

        public bool IsInactive { get; set; }

        public int? CategoryCFSEId { get; set; }

        public string Category { get; set; }

        /// <summary>
        /// Nullable chauffeur type id; the chauffeur strings that follow are separate values and
        /// may be null.
        /// </summary>
        public int? ChauffeurTypeId { get; set; }

        public string ChauffeurLicenseNo { get; set; }

        public string ChauffeurMarbete { get; set; }

        public string ChauffeurPaidSticker { get; set; }

        public string ChauffeurLicensePlate { get; set; }
    }
}
