/*
 * Defines the data a return preparer carries in three shapes. The full edit model has Id, an
 * inactive flag and a creation time, the short list entry has Id, name and default flag, and the
 * new-preparer model leaves out those record fields. Address and PIN details sit in their own
 * classes, and PINSModel nests a second AddressModel.
 */
#region Using Directives

using System;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;

#endregion

namespace RalmeVia.Module.PRPay17.Models
{
    public class PreparerEditModel
    {
        public string Id { get; set; }
        public string PreparerType { get; set; }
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
        /// <summary>
        /// Not created by this class, so Address and PINS may be null and readers should check
        /// before going inside.
        /// </summary>
        public AddressModel Address { get; set; }
        public PINSModel PINS { get; set; }
        public bool IsDefaultPreparer { get; set; }
        public bool IsInactive { get; set; }
        public DateTime CreatedOn { get; set; }
    }

    public class PreparerModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsDefaultPreparer { get; set; }
    }

    public class PreparerNewModel
    {
        /// <summary>
        /// Creates Address and PINS up front so their fields can be set without null checks.
        /// PINS.PhysicalAddress is not created and stays null.
        /// </summary>
        public PreparerNewModel()
        {
            Address = new AddressModel();
            PINS = new PINSModel();
        }

        public string PreparerType { get; set; }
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
        public bool IsDefaultPreparer { get; set; }
        public AddressModel Address { get; set; }
        public PINSModel PINS { get; set; }
    }

    public class PINSModel
    {
        public AddressModel PhysicalAddress { get; set; }
        public string RegistrationNo { get; set; }
        public string PTIN { get; set; }
        public string EFIN { get; set; }
        public string _94xPIN { get; set; }
        public string NameControl { get; set; }
        public string SSAPIN { get; set; }
        /// <summary>
        /// Typed as an enum from the data enums namespace, while every other PIN value here is a
        /// string.
        /// </summary>
        public PreferredMethodOfProblemNotification PreferredMethodOfProblemNotification { get; set; }
    }

    public class AddressModel
    {
        /// <summary>
        /// Only a flag, and nothing here requires State, Zip or Country to match it.
        /// </summary>
        public bool IsForeign { get; set; }
        public string Street { get; set; }
        public string Urbanization { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
    }
}
