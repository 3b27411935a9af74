/*
 * Holds a quarterly chauffeur insurance filing. ChauffeursInsurance derives from RavenEntity and
 * keeps the filing totals, a single self-employed entry and a list of per-person detail rows, plus
 * a company-info block. Only the constructor's CompanyInformation is created up front. Details,
 * SelfEmployeeInfo and the company block's Contact, PostalAddress and QuarterChauffeurInsurance
 * start null. No totals are computed here.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Data;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    /// <summary>
    /// Has no constructor, so Contact, PostalAddress and QuarterChauffeurInsurance are null until
    /// assigned.
    /// </summary>
    [Serializable]
    public class ChauffeursInsuranceCompanyInfo
    {
        public string CompanyName { get; set; }

        public string EIN { get; set; }

        public bool AddressChange { get; set; }

        /// <summary>
        /// DateOnForms
        /// </summary>
        public bool PrintDateOnForms { get; set; }

        /// <summary>
        /// LeaveSignatureDateBlank
        /// </summary>
        public bool LeaveSignatureDateBlank { get; set; }

        /// <summary>
        /// EmployeeId
        /// </summary>
        public string EmployeeId { get; set; }

        public CompanyContact Contact { get; set; }

        public Address PostalAddress { get; set; }

        public QuarterChauffeurInsurance QuarterChauffeurInsurance { get; set; }
    }

    [Serializable]
    public class ChauffeursInsurance : RavenEntity
    {
        /// <summary>
        /// Creates only CompanyInformation. Details stays null rather than an empty list, so
        /// readers must null-check it before iterating.
        /// </summary>
        public ChauffeursInsurance()
        {
            CompanyInformation = new ChauffeursInsuranceCompanyInfo();
        }

        public string CompanyId { get; set; }

        public string EIN { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// Quarter is an int with no range check. QuarterStart and QuarterEnd are separate strings
        /// not derived from it.
        /// </summary>
        public int Quarter { get; set; }

        public string QuarterEnd { get; set; }

        public string QuarterStart { get; set; }

        public int Year { get; set; }

        public bool Submitted { get; set; }

        /// <summary>
        /// Pairs with SelfEmployeeInfo, which holds the single detail row for a self-employed
        /// filer. Nothing here enforces that one is set when the other is.
        /// </summary>
        public bool IsSelfEmployed { get; set; }

        public decimal PaymentAmount { get; set; }

        public decimal TotalTaxDue { get; set; }

        /// <summary>
        /// Stored as given. It is not summed from the Weeks of the Details rows in this type.
        /// </summary>
        public int TotalWeeksPaid { get; set; }

        public int? ChauffeurTypeId { get; set; }

        public string EmployeeName { get; set; }

        public string FileName { get; set; }

        public string LicenseNumber { get; set; }

        public string LicensePlate { get; set; }

        public string Marbete { get; set; }

        public DateTime? PaiDateSticker { get; set; }

        public ChauffeursInsuranceDetail SelfEmployeeInfo { get; set; }

        public IList<ChauffeursInsuranceDetail> Details { get; set; }

        public ChauffeursInsuranceCompanyInfo CompanyInformation { get; set; }

        public bool HaveCreditMemo { get; set; }

        public string ReceiptNumber { get; set; }

        public decimal ExcessPaid { get; set; }

        
    }

    [Serializable]
    public class ChauffeursInsuranceDetail
    {
        /// <summary>
        /// TotalWages is a double, while the money amounts on ChauffeursInsurance are decimals.
        /// </summary>
        public double TotalWages { get; set; }

        public string SSN { get; set; }

        public string EmployeeName { get; set; }

        public string EmployeeType { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MiddleName { get; set; }

        public string SecondLastName { get; set; }

        public string LicenseNumber { get; set; }
        
        public int Weeks { get; set; }

        public int? ChauffeurTypeId { get; set; }

        /// <summary>
        /// LicensePlate
        /// </summary>
        public string LicensePlate { get; set; }

        /// <summary>
        /// Marbete
        /// </summary>
        public string Marbete { get; set; }

        /// <summary>
        /// Plate
        /// </summary>
        public string Plate { get; set; }

        /// <summary>
        /// PaiDateSticker
        /// </summary>
        public DateTime? PaiDateSticker { get; set; }
    }   
}
