/*
 * Holds the company details shown on a CFSE filing: names, EIN, two addresses, a regional office
 * and a list of preparers. The constructor creates the nested objects, so a new instance can be
 * bound or rendered without null checks. DueDate and MailingDate keep nullable DateTime fields
 * behind string properties. They parse the text on set and format it on get, and empty or
 * unparseable input clears the date instead of throwing. SystemDateTime is computed fresh on each
 * read.
 */
using RalmeVia.Module.PRPay16.Service.DTOs;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Globalization;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Company information used in Chauffeurs insurance and CFSE
    /// </summary>
    public class CFSECompanyInfoModel
    {
        /// <summary>
        /// Backing value for DueDate; null means no due date, and the getter then returns null
        /// rather than an empty string.
        /// </summary>
        private DateTime? _dueDate;
        private DateTime? _mailingDate;

        /// <summary>
        /// Addresses, regional office and preparer list start as empty objects, so code that writes
        /// into them works until a caller assigns null.
        /// </summary>
        public CFSECompanyInfoModel()
        {
            PostalAddress = new AddressModel();
            PhysicalAddress = new AddressModel();
            RegionalOffice = new RegionalOfficeModel();
            Preparers = new List<PreparerEditModel>();
        }

        public bool ChangeToDefaultCompanyInformation { get; set; }
        public bool HasDifferentCompanyInformation { get; set; }
        
        public string CompanyName { get; set; }
        
        public string EIN { get; set; }
        
        public string CommercialName { get; set; }
        
        public int? CompanyTypeId { get; set; }
        
        public bool CompanyNameChange { get; set; }
        public bool PostalAddressChange { get; set; }
        public bool PhysicalAddressChange { get; set; }
        public AddressModel PostalAddress { get; set; }
        public AddressModel PhysicalAddress { get; set; }
        public bool PrintDateOnForms { get; set; }
        
        public string PreparerId { get; set; }
        
        public string PolicyNumber { get; set; }
        
        public string EmployerType { get; set; }
        
        public string Email { get; set; }
        
        /// <summary>
        /// Round-trips as MM/dd/yyyy: setting "03/15/2018" gives back "03/15/2018", while setting
        /// "abc" or "" leaves the property null.
        /// </summary>
        public string DueDate 
        { 
            get
            {
                if (_dueDate == null)
                {
                    return null;
                }

                return _dueDate.Value.ToString("MM/dd/yyyy");
            } 
            set
            {
                DateTime x;
                // IsNullOrEmpty short-circuits before TryParse, and a failed parse overwrites any
                // earlier valid date with null instead of keeping it.
                if (!string.IsNullOrEmpty(value) && DateTime.TryParse(value, Config.EnglishCulture, DateTimeStyles.None, out x))
                {
                    _dueDate = x;
                }
                else
                {
                    _dueDate = null;
                }
            }
        }
        
        public string MailingDate 
        { 
            get
            {
                if (_mailingDate == null)
                {
                    return null;
                }

                // Unlike DueDate, this formats as yyyy-MM-dd, so a date set as "04/30/2018" reads
                // back as "2018-04-30".
                return _mailingDate.Value.ToString("yyyy-MM-dd");
            } 
            set
            {
                DateTime x;
                if (!string.IsNullOrEmpty(value) && DateTime.TryParse(value, Config.EnglishCulture, DateTimeStyles.None, out x))
                {
                    _mailingDate = x;
                }
                else
                {
                    _mailingDate = null;
                }
            }
        }

        public RegionalOfficeModel RegionalOffice { get; set; }

        public List<PreparerEditModel> Preparers { get; set; }

        /// <summary>
        /// Evaluated on every read and not stored, so each serialization or view render captures
        /// its own current UTC time.
        /// </summary>
        public DateTime SystemDateTime => DateTime.UtcNow;
    }

    /// <summary>
    /// Information about regional office for the user
    /// </summary>
    public class RegionalOfficeModel
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }
}
