/*
 * Holds the company record and small shared models such as addresses. The Company constructor
 * fills every nested section with a fresh object, so a new company has no null sub-objects. It
 * also starts with one blank business unit and no contacts. IsDateWithinLockedQuarter combines the
 * four quarter lock flags with the date's quarter number.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    /// <summary>
    /// IsForeign is a plain flag next to the address parts, and nothing here changes how the parts
    /// are handled based on it.
    /// </summary>
    public class Address
    {
        public bool IsForeign { get; set; }
        public string Street { get; set; }
        public string Urbanization { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
    }

    public class Company : RavenEntity
    {
        public Company()
        {
            // The list starts with a single blank unit rather than empty.
            BusinessUnits = new List<CompanyBusinessUnit>() { new CompanyBusinessUnit() };
            Contacts = new List<CompanyContact>();
            QuarterlyInformation = new QuarterlyInformation()
            {
                IRSDepartment = new QuarterIRSDepartment(),
                PRLaborDepartment = new QuarterPRLaborDepartment(),
                PRTreasuryDepartment = new QuarterPRTreasuryDepartment()
            };
            AnnualInformation = new AnnualInformation()
            {
                IRSDepartment = new AnnualIRSDepartment(),
                W2CompanyInfo = new W2CompanyInfo(),
                InformativeReturns = new InformativeReturns()
                {
                    SerialNumbers = new InformativeSerialNumbers()
                }
            };
            Preferences = new CompanyPreferences();
            PostalAddress = new Address();
            PhysicalAddress = new Address();
            QuarterlyLockStatus = new QuarterlyLockStatus();
        }

        public string Name { get; set; }
        public string CommercialName { get; set; }
        public string EIN { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Web { get; set; }
        public int? CompanyTypeId { get; set; }
        public int? EntityTypeId { get; set; }
        public int? JurisdictionTypeId { get; set; }
        public int? ProfitTypeId { get; set; }
        public int? GovernmentTypeId { get; set; }
        public int? IndustrialCodeId { get; set; }
        public int? NAICSCodeId { get; set; }
        public int? MunicipalCodeId { get; set; }
        public IList<CompanyBusinessUnit> BusinessUnits { get; set; }
        public string Notes { get; set; }
        public IList<CompanyContact> Contacts { get; set; }
        public QuarterlyInformation QuarterlyInformation { get; set; }
        public AnnualInformation AnnualInformation { get; set; }
        public CompanyPreferences Preferences { get; set; }
        public Address PostalAddress { get; set; }
        public Address PhysicalAddress { get; set; }
        public QuarterlyLockStatus QuarterlyLockStatus { get; set; }
        public bool IsInactive { get; set; }

        /// <summary>
        /// Returns true when the date's quarter number, from the QuarterNumber extension, equals a
        /// quarter whose lock flag is set, and numbers other than 1 to 4 never match. The year is
        /// not compared, so a lock on quarter 2 matches 10 May of any year. QuarterlyLockStatus
        /// must be non-null; the constructor sets it, but a later null assignment makes this throw.
        /// </summary>
        public bool IsDateWithinLockedQuarter(DateTime date)
        {
            return ((QuarterlyLockStatus.IsQuarter1Locked && date.QuarterNumber() == 1) ||
                    (QuarterlyLockStatus.IsQuarter2Locked && date.QuarterNumber() == 2) ||
                    (QuarterlyLockStatus.IsQuarter3Locked && date.QuarterNumber() == 3) ||
                    (QuarterlyLockStatus.IsQuarter4Locked && date.QuarterNumber() == 4));
        }


    }

    public class CompanyBusinessUnit
    {
        public string Unit { get; set; }
    }

    /// <summary>
    /// Pairs an int type id with a string value, and the meaning of each id isn't defined here.
    /// </summary>
    public class CompanyContactInfo
    {
        public int TypeId { get; set; }
        public string Value { get; set; }
    }
}
