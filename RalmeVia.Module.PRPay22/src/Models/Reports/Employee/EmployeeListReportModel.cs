/*
 * Holds one employee's row for an employee list report: company identifiers, personal and contact
 * details, postal address, type and category selections, status flags and chauffeur details. All
 * values are set from outside; the class has no behaviour.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Employee
{
    public class EmployeeListReportModel
    {
       public string CompanyId { get; set; }
       public string EIN { get; set; }
       public string CompanyName { get;set; }
        public string EmployeeNo { get;set; }
        public string SSN { get;set; }
        /// <summary>
        /// Nullable, so a missing birth date stays null instead of becoming DateTime.MinValue.
        /// </summary>
        public DateTime? BirthDate { get;set; }
        public string FirstName { get;set; }
        public string MiddleName { get;set; }
        public string LastName { get;set; }
        public string SecondLastName { get; set; }

        public string Location { get; set; }

        public string Phone { get;set; }
        public string Email { get;set; }

        public string PostalAddressStreet { get; set; }
        public string PostalAddressUrbanization { get; set; }
        public string PostalAddressCity { get; set; }
        public string PostalAddressState { get; set; }
        public string PostalAddressZip { get; set; }
        public string PostalAddressCountry { get; set; }

        /// <summary>
        /// Both a nullable numeric id and a display string are kept, and nothing here keeps them in
        /// agreement; the same holds for CategoryCFSEId and Category.
        /// </summary>
        public int? EmployeeTypeId { get;set; }
        public string EmployeeType { get;set; }

        public string W2PRExemptCode { get; set; }

        /// <summary>
        /// Each flag is a separate bool, so nothing in this class stops several from being true at
        /// once or all from being false.
        /// </summary>
        public bool IsRegular { get; set; }
        public bool IsAgricultural { get; set; }
        public bool IsHousehold { get; set; }
        public bool IsShareholder { get; set; }
        public bool IsChauffeur { get; set; }
        public bool IsInactive { get; set; }

        public int? CategoryCFSEId { get;set; }
        public string Category { get;set; }

        /// <summary>
        /// The chauffeur fields are independent of IsChauffeur and may be filled or null either
        /// way.
        /// </summary>
        public int? ChauffeurTypeId { get; set; }
        public string ChauffeurLicenseNo { get; set; }
        public string ChauffeurMarbete { get; set; }
        public string ChauffeurPaidSticker { get; set; }
        public string ChauffeurLicensePlate { get; set; }

    }
}
