/*
 * Holds the editable fields of one employee record. These are identity, employment category flags,
 * name parts, contact data, the nested chauffeur, W2PR and address sections, and status values.
 * The constructor creates every nested section, so reading them right after construction never
 * meets null unless a caller replaces one.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{


    #region Using Directives

    #endregion
    public class EmployeeEditModel
    {
        /// <summary>
        /// A new employee defaults to the regular category with a chauffeur section whose TypeId is
        /// zero, while the other category flags keep their false default.
        /// </summary>
        public EmployeeEditModel()
        {
            IsRegular = true;
            Chauffeur = new EmployeeChauffeurModel { TypeId = 0 };
            W2PR = new EmployeeW2PRModel();
            PostalAddress = new AddressModel();
            PhysicalAddress = new AddressModel();
        }

        public string Id { get; set; }

        public string SSN { get; set; }

        public string EmployeeNo { get; set; }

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

        /// <summary>
        /// BirthDate is kept as a plain string; this model neither parses nor checks it.
        /// </summary>
        public string BirthDate { get; set; }

        public EmployeeChauffeurModel Chauffeur { get; set; }

        public EmployeeW2PRModel W2PR { get; set; }

        public AddressModel PostalAddress { get; set; }

        public AddressModel PhysicalAddress { get; set; }

        public string CompanyId { get; set; }

        public bool IsInactive { get; set; }

        public DateTime CreatedOn { get; set; }

        public bool NewEmployeeAct4 { get; set; }

        public bool IsValidAge { get; set; }
    }
}
