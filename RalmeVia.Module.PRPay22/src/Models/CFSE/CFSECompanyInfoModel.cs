/*
 * Holds the company block of a CFSE form: names, EIN, type, change flags, postal and physical
 * addresses, preparer, policy, regional office and the list of preparers. The two dates are stored
 * as nullable DateTime values behind string properties, and those properties parse input with
 * Config.EnglishCulture. The constructor creates every nested object, so a new instance can be
 * filled field by field without null checks.
 */
using Nancy.Json;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.Models.Preparer;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RalmeVia.Module.PRPay22.Models.CFSE
{
    public class CFSECompanyInfoModel
    {
        /// <summary>
        /// A null in either field means the date was never set, or was empty or could not be
        /// parsed.
        /// </summary>
        private DateTime? _dueDate;
        private DateTime? _mailingDate;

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

        public string DueDate
        {
            get
            {
                // DueDate is read back as MM/dd/yyyy, while MailingDate uses yyyy-MM-dd; input
                // "2022-03-15" returns "03/15/2022" here.
                return this._dueDate.HasValue ? this._dueDate.Value.ToString("MM/dd/yyyy") : null;
            }
            set
            {
                DateTime outDueDate;

                // Empty or unparseable text clears the date instead of throwing, so bad input
                // quietly reads back as null.
                if (!String.IsNullOrEmpty(value) &&
                    DateTime.TryParse(value, Config.EnglishCulture, DateTimeStyles.None, out outDueDate))
                {
                    this._dueDate = outDueDate;
                }
                else
                {
                    this._dueDate = null;
                }
            }
        }

        public string MailingDate
        {
            get
            {
                // The time part is dropped on read, so "3/15/2022 10:30" returns "2022-03-15".
                return this._mailingDate.HasValue ? this._mailingDate.Value.ToString("yyyy-MM-dd") : null;
            }
            set
            {
                DateTime outMailingDate;

                if (!String.IsNullOrEmpty(value) &&
                    DateTime.TryParse(value, Config.EnglishCulture, DateTimeStyles.None, out outMailingDate))
                {
                    this._mailingDate = outMailingDate;
                }
                else
                {
                    this._mailingDate = null;
                }
            }
        }

        public RegionalOfficeModel RegionalOffice { get; set; }

        public List<PreparerEditModel> Preparers { get; set; }


        // This value is only used to show the current date, not to save
        public DateTime SystemDateTime { get { return DateTime.UtcNow; } }



        /// <summary>
        /// The addresses, the regional office and an empty preparer list are created here, so
        /// callers and serializers find them non-null.
        /// </summary>
        public CFSECompanyInfoModel()
        {
            this.PostalAddress = new AddressModel();
            this.PhysicalAddress = new AddressModel();
            this.RegionalOffice = new RegionalOfficeModel();
            this.Preparers = new List<PreparerEditModel>();
        }
    }
}
