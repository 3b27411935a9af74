/*
 * Defines the stored employee record, linked to a company by the string CompanyId, with chauffeur
 * details and W2PR settings as nested value objects. The employee's kind is held in five boolean
 * flags next to the obsolete EmployeeTypeId. The constructor creates both addresses, Chauffeur and
 * W2PR, so none of them is null on a new employee, and it sets SchemaVersion to 2.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    [System.Serializable]
    public class Employee : RavenEntity
    {
        public Employee()
        {
            PhysicalAddress = new Address();
            PostalAddress = new Address();
            Chauffeur = new EmployeeChauffeur();
            W2PR = new EmployeeW2PR();
            // SchemaVersion is a nullable int, so a stored employee can carry null or another
            // number; only instances built by this constructor get 2.
            SchemaVersion = 2;
        }

        public string SSN { get; set; }
        public string EmployeeNo { get; set; }


        [Obsolete("Phased out in favor of flags. Preserved in order to be able to convert older documents.")]
        public int? EmployeeTypeId { get; set; }

        /// <summary>
        /// The five flags are independent. Nothing here keeps exactly one of them true, so an
        /// employee can be both regular and chauffeur, or none of them.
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
        /// <summary>
        /// Employee keeps its own EIN string, separate from Company.EIN and from W2PR.EIN, and this
        /// class doesn't copy or compare them.
        /// </summary>
        public string EIN { get; set; }
        public bool IsInactive { get; set; }
        public int? SchemaVersion { get; set; }
        public DateTime? BirthDate { get; set; }

        public bool NewEmployeeAct4 { get; set; }
    }

    [System.Serializable]
    public class EmployeeChauffeur
    {
        /// <summary>
        /// TypeId, PaidSticker and HireDate are nullable, so null means not given. The string
        /// fields start null and MedicalInsurance starts false.
        /// </summary>
        public int? TypeId { get; set; }
        public string LicenseNo { get; set; }
        public string Marbete { get; set; }
        public DateTime? PaidSticker { get; set; }
        public string LicensePlate { get; set; }
        public DateTime? HireDate { get; set; }
        public string HireState { get; set; }
        public bool MedicalInsurance { get; set; }
    }

    [System.Serializable]
    public class EmployeeW2PR
    {
        /// <summary>
        /// StartedPension is nullable while PensionAmount is a decimal defaulting to 0. HoursWorked
        /// is a string, so no numeric format is checked here.
        /// </summary>
        public DateTime? StartedPension { get; set; }
        public decimal PensionAmount { get; set; }
        public string ExemptCodeA { get; set; }
        public string ExemptCodeB { get; set; }
        public bool ServicesRenderedQualifiedPhysicianAct142017 { get; set; }
        public bool ServicesRenderedInAgriculturalLabor { get; set; }
        public bool ServicesRenderedByMinisterOrMemberOfReligiousOrder { get; set; }
        public bool HealthProfessionalsUnderCC2001 { get; set; }
        public bool DirectEmployment { get; set; }
        public bool DomesticServices { get; set; }
        public string Others { get; set; }
        public string OthersSelection { get; set; }
        public bool HasPartialWages { get; set; }
        public string ExemptCode { get; set; }
        public string EIN { get; set; }
        public string HoursWorked { get; set; }
    }
}
