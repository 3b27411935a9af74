using System;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    /// <summary>
    /// Company block for the yearly return; none of its nested objects is created here.
    /// </summary>
    [Serializable]
    public class IRS944CompanyInfo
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
        /// Preparer ID
        /// </summary>
        public string PreparerId { get; set; }

        /// <summary>
        /// Print Date On Forms
        /// </summary>
        public bool PrintDateOnForms { get; set; }

        /// <summary>
        /// FinalDateYouPaidWages
        /// </summary>
        public DateTime? FinalDateYouPaidWages { get; set; }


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
        /// Contact
        /// </summary>
        public CompanyContact Contact { get; set; }
    }


    /// <summary>
    /// Yearly return with its own Submitted flag, since it is not an EFile.
    /// </summary>
    [Serializable]
    public class IRS944 : RavenEntity
    {
        public string CompanyId { get; set; }

        public int Year { get; set; }

        public bool IsFinalReturn { get; set; }

        public bool Submitted { get; set; }

        public IRS944CompanyInfo CompanyInformation { get; set; }

        /// <summary>
        /// Part1 and Part2 are not created by the constructor and stay null until set.
        /// </summary>
        public IRS944Part1 Part1 { get; set; }

        public IRS944Part2 Part2 { get; set; }

        public IRS944Part3 Part3 { get; set; }


        /// <summary>
        /// Only CompanyInformation is created here.
        /// </summary>
        public IRS944()
        {
            CompanyInformation = new IRS944CompanyInfo();
        }
    }
}
