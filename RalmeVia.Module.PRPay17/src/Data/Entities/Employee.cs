/*
 * Stores an employee as a RavenEntity, holding identity, worker-category flags, contact data, two
 * addresses, chauffeur details, W-2 pension and exemption data, and the owning company. The
 * constructor fills every nested object so a new employee can be read without null checks, and it
 * stamps the schema version.
 */
using System;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Logic.ErrorResolvers;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class Employee : RavenEntity
    {
        public Employee()
        {
            PhysicalAddress = new Address();
            PostalAddress = new Address();
            Chauffeur = new EmployeeChauffeur();
            W2PR = new EmployeeW2PR();
            // New instances are stamped version 2; because SchemaVersion is nullable, code reading
            // it must still allow for null.
            SchemaVersion = 2;
        }

        public string SSN { get; set; }
        public string EmployeeNo { get; set; }

        [Obsolete("Phased out in favor of flags. Preserved in order to be able to convert older documents.")]
        public int? EmployeeTypeId { get; set; }

        /// <summary>
        /// The five worker flags are independent booleans; nothing here stops several being true at
        /// once or all being false.
        /// </summary>
        public bool IsRegular { get; set; }
        public bool IsAgricultural { get; set; }
        public bool IsHousehold { get; set; }
        public bool IsShareholder { get; set; }
        public bool IsChauffeur { get; set; }
        public string Location { get; set; }
        public int? CategoryCFSEId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public EmployeeChauffeur Chauffeur { get; set; }
        public EmployeeW2PR W2PR { get; set; }
        public Address PostalAddress { get; set; }
        public Address PhysicalAddress { get; set; }
        public string CompanyId { get; set; }
        public string EIN { get; set; }
        public bool IsInactive { get; set; }
        public int? SchemaVersion { get; set; }
        public DateTime? BirthDate { get; set; }
        public bool NewEmployeeAct4 { get; set; }
    }

    public class EmployeeChauffeur
    {
        /// <summary>
        /// Every chauffeur field is nullable or a reference, so all start null until set.
        /// </summary>
        public  int?  TypeId { get; set; }
        public string LicenseNo { get; set; }
        public string Marbete { get; set; }
        public DateTime? PaidSticker { get; set; }
        public string LicensePlate { get; set; }
    }

    public class EmployeeW2PR
    {
        /// <summary>
        /// A null StartedPension means no start date; PensionAmount defaults to zero regardless.
        /// </summary>
        public DateTime? StartedPension { get; set; }
        public decimal PensionAmount { get; set; }
        public bool HasPartialWages { get; set; }
        public string ExemptCode { get; set; }
    }
}
