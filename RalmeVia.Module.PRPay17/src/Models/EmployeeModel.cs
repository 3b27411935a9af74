/*
 * Defines the data for creating an employee: flags for the employee kind, personal data, nested
 * chauffeur and W2PR data, and two addresses. The constructor creates every nested object up
 * front, so callers can set sub-fields without null checks. The two date properties keep a
 * nullable DateTime inside and show it as a yyyy-MM-dd string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class EmployeeNewModel
    {
        /// <summary>
        /// A new employee starts as regular, with IsRegular true and the other kind flags false.
        /// Chauffeur TypeId starts at 0 rather than null, and each nested object is an empty
        /// instance, not null, until a caller replaces it.
        /// </summary>
        public EmployeeNewModel()
        {
            this.IsRegular = true;
            Chauffeur = new EmployeeChauffeurModel()
            {
                TypeId = 0
            };
            W2PR = new EmployeeW2PRModel();
            PostalAddress = new AddressModel();
            PhysicalAddress = new AddressModel();
        }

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
        public string BirthDate { get; set; }

        public EmployeeChauffeurModel Chauffeur { get; set; }
        public EmployeeW2PRModel W2PR { get; set; }
        public AddressModel PostalAddress { get; set; }
        public AddressModel PhysicalAddress { get; set; }
        public bool NewEmployeeAct4 { get; set; }
        public string CompanyId { get; set; }
    }

    public class EmployeeChauffeurModel
    {
        /// <summary>
        /// Backing store for PaidSticker. The public string is only a formatted view of it, so any
        /// time part of a parsed value is lost when it is read back.
        /// </summary>
        private DateTime? _paidSticker;

        public int? TypeId { get; set; }
        public string LicenseNo { get; set; }
        public string Marbete { get; set; }
        public string PaidSticker 
        {
            get
            {
                if (_paidSticker == null) return null;

                return this._paidSticker.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                // Null or empty clears the date. Any other text goes to Convert.ToDateTime, which
                // parses with the current culture and throws if the text is not a date.
                this._paidSticker = String.IsNullOrEmpty(value) ? (DateTime?)null : Convert.ToDateTime(value);
            }
        }

        public string LicensePlate { get; set; }
    }

    public class EmployeeW2PRModel
    {
        private DateTime? _startedPension;

        public string StartedPension
        {
            get
            {
                if (_startedPension == null) return null;

                return this._startedPension.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                // Same rule as PaidSticker: null or empty gives null, and any other text is either
                // parsed with the current culture or causes a throw.
                this._startedPension = String.IsNullOrEmpty(value) ? (DateTime?)null : Convert.ToDateTime(value);
            }
        }

        public string ExemptCode { get; set; }
        public decimal PensionAmount { get; set; }
        public bool HasPartialWages { get; set; }
    }
}
