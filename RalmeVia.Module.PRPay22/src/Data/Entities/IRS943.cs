using System;
using BrataLorServer.Models.V1.Enums;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    /// <summary>
    /// Company block for the yearly return; none of its nested objects is created here.
    /// </summary>
    [Serializable]
    public class IRS943CompanyInfo
    {
        /// <summary>
        /// EmployerIdentificationNumber
        /// </summary>
        public string EIN { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// CommercialName
        /// </summary>
        public string CommercialName { get; set; }

        /// <summary>
        /// Comapny Type Municipality/State Or United States
        /// </summary>
        public int? CompanyTypeId { get; set; }

        /// <summary>
        /// Address Change
        /// </summary>
        public bool AddressChange { get; set; }

        /// <summary>
        /// PermitThirdParty
        /// </summary>
        public bool PermitThirdParty { get; set; }

        /// <summary>
        /// PrintDateOnForms
        /// </summary>
        public bool PrintDateOnForms { get; set; }

        /// <summary>
        /// Preparer ID
        /// </summary>
        public string PreparerId { get; set; }

        /// <summary>
        /// FinalDateYouPaidWages
        /// </summary>
        public DateTime?    FinalDateYouPaidWages { get; set; }

        /// <summary>
        /// PostalAddress
        /// </summary>
        public Address PostalAddress { get; set; }

        /// <summary>
        /// QuarterIRSDepartment
        /// </summary>
        public QuarterIRSDepartment QuarterIRSDepartment { get; set; }

        /// <summary>
        /// ThirdPartyInformation
        /// </summary>
        public ThirdPartyInformation ThirdPartyInformation { get; set; }

        /// <summary>
        /// IRS941 CompanyContact Contact
        /// </summary>
        public CompanyContact Contact { get; set; }
    }

    /// <summary>
    /// The yearly return keeps its own Submitted flag, since it is not an EFile.
    /// </summary>
    [Serializable]
    public class IRS943 : RavenEntity
    {
        /// <summary>
        /// Company information and Form are created up front; IRS943A stays null until needed.
        /// </summary>
        public IRS943()
        {
            CompanyInformation = new IRS943CompanyInfo();
            Form = new IRS943Form();
        }

        public string CompanyId { get; set; }

        public int Year { get; set; }
        
        public IRS943CompanyInfo CompanyInformation { get; set; }

        public IRS943Form Form { get; set; }

        public IRS943AForm IRS943A { get; set; }

        /// <summary>
        /// Marks the last return, used with FinalDateYouPaidWages.
        /// </summary>
        public bool IsFinalReturn { get; set; }

        public bool Submitted { get; set; }
    }
}
