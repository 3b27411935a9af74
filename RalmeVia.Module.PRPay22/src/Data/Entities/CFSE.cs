/*
 * Describes the yearly CFSE form as plain data. CFSE derives from RavenEntity and nests company
 * details, assessed payroll rows, vehicles, locations, farms, administrators, property transfers,
 * the preparing agent or firm, and employer contact data. No type here computes anything, so
 * amounts such as AmountToBePaid hold whatever was set. Constructors create only some parts. CFSE
 * fills its single sub-objects and two empty lists, CFSECompanyInfo fills PostalAddress and
 * RegionalOffice, and LocationActivitiesCarriedOut fills Address. The numbered slots,
 * CFSECompanyInfo.PhysicalAddress and the Address of EmployersInfo and AgentOrFirm start null.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    /// <summary>
    /// CFSE 942A Year Form
    /// </summary>
    public class CFSE : RavenEntity
    {
        /// <summary>
        /// Pre-creates each single nested object and both lists, so a new form can be filled field
        /// by field without null checks on these. The numbered FarmYouOwn, BusinessAdministrator
        /// and SaleOrTransferOfProperty slots are left null.
        /// </summary>
        public CFSE()
        {
            CompanyInformation = new CFSECompanyInfo();
            PayrollsSubjectToAssessment = new List<PayrollSubjectToAssessment>();
            VehiclesUsedInYourBusiness = new VehiclesUsedInYourBusiness();
            LocationsActivitiesCarriedOut = new List<LocationActivitiesCarriedOut>();            
            // AgentOrFirm has no constructor, so its Address stays null even after this.
            AgentOrFirm = new AgentOrFirm();
            // EmployersInfo has no constructor either, so its Address is null until assigned.
            EmployersInfo = new EmployersInfo();
        }      

        /// <summary>
        /// CompanyId, EIN and CompanyName live here and also on CompanyInformation. Nothing in this
        /// type keeps the two copies in step.
        /// </summary>
        public string CompanyId { get; set; }

        public string EIN { get; set; }

        public string CompanyName { get; set; }   

        /// <summary>
        /// Year is an int while FiscalYear is free text. The two are separate values and are not
        /// derived from each other.
        /// </summary>
        public int Year { get; set; }

        public string FiscalYear { get; set; }

        public int NumberOfEmployees { get; set; }

        /// <summary>
        /// AmountToBePaid and AmountRemitted are independent stored amounts. Any balance between
        /// them is worked out elsewhere, if at all.
        /// </summary>
        public decimal AmountToBePaid { get; set; }

        public decimal AmountRemitted { get; set; }

        public string ReductionInBusinessPayrollExplanation { get; set; }

        public string NatureOfBusiness { get; set; }

        public CFSECompanyInfo CompanyInformation { get; set; }                            

        /// <summary>
        /// Starts as an empty list from the constructor, never null on a new form. Each entry
        /// carries its own code, group, rate and payroll figures.
        /// </summary>
        public List<PayrollSubjectToAssessment> PayrollsSubjectToAssessment { get; set; }        

        public VehiclesUsedInYourBusiness VehiclesUsedInYourBusiness { get; set; }

        public List<LocationActivitiesCarriedOut> LocationsActivitiesCarriedOut { get; set; }

        /// <summary>
        /// The three farm slots are fixed properties, not a list, and each is null until assigned.
        /// A fourth farm has no place on this type.
        /// </summary>
        public FarmYouOwn FarmYouOwn1 { get; set; }

        public FarmYouOwn FarmYouOwn2 { get; set; }

        public FarmYouOwn FarmYouOwn3 { get; set; }

        /// <summary>
        /// Five fixed administrator slots, each null until assigned, so readers must null-check
        /// every slot.
        /// </summary>
        public BusinessAdministrator BusinessAdministrator1 { get; set; }

        public BusinessAdministrator BusinessAdministrator2 { get; set; }

        public BusinessAdministrator BusinessAdministrator3 { get; set; }

        public BusinessAdministrator BusinessAdministrator4 { get; set; }

        public BusinessAdministrator BusinessAdministrator5 { get; set; }

        /// <summary>
        /// Five fixed transfer slots, each null until set, as with the farms and administrators.
        /// </summary>
        public SaleOrTransferOfProperty SaleOrTransferOfProperty1 { get; set; }

        public SaleOrTransferOfProperty SaleOrTransferOfProperty2 { get; set; }

        public SaleOrTransferOfProperty SaleOrTransferOfProperty3 { get; set; }

        public SaleOrTransferOfProperty SaleOrTransferOfProperty4 { get; set; }

        public SaleOrTransferOfProperty SaleOrTransferOfProperty5 { get; set; }

        public bool KeepAccountingRecords { get; set; }

        public AgentOrFirm AgentOrFirm { get; set; }

        public EmployersInfo EmployersInfo { get; set; }

        /// <summary>
        /// Both dates are nullable. Null means the date was not given.
        /// </summary>
        public DateTime? FormDate { get; set; }

        public DateTime? OperationEndedDate { get; set; }

        /// <summary>
        /// A plain stored flag. CFSE does not derive from EFile, so no status value feeds it.
        /// </summary>
        public bool Submitted { get; set; }
    }

    /// <summary>
    /// Rate, FinalPayroll and PreliminaryPayroll are stored side by side. No calculation in this
    /// type ties them together.
    /// </summary>
    public class PayrollSubjectToAssessment
    {

        /// <summary>
        /// Code
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Group
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Risks
        /// </summary>
        public string Risks { get; set; }

        /// <summary>
        /// Number of Employees
        /// </summary>
        public int NumberOfEmployees { get; set; }

        /// <summary>
        /// Rate
        /// </summary>
        public decimal Rate { get; set; }

        /// <summary>
        /// Final Payroll
        /// </summary>
        public decimal FinalPayroll { get; set; }

        /// <summary>
        /// Final Preliminary Payroll
        /// </summary>
        public decimal PreliminaryPayroll { get; set; }
    }

    /// <summary>
    /// VehiclesUsedInYourBusiness
    /// </summary>
    public class VehiclesUsedInYourBusiness
    {
        /// <summary>
        /// Vehicle and driver counts are whole numbers. PayrollPaid is the only money amount.
        /// </summary>
        public int NumberOfVehicles { get; set; }

        public int NumberOfDrivers { get; set; }

        public int VehiclesUsed { get; set; }

        public decimal PayrollPaid { get; set; }
    }

    public class LocationActivitiesCarriedOut
    {
        /// <summary>
        /// Creates Address up front so its fields can be set directly on a new location.
        /// </summary>
        public LocationActivitiesCarriedOut()
        {
            Address = new Address();
        }

        public Address Address { get; set; }

        public string Phone { get; set; }

        /// <summary>
        /// Marks whether this location's Address is a physical one. It has no link to the company's
        /// PhysicalAddress.
        /// </summary>
        public bool IsPhysicalAddress { get; set; }
    }

    /// <summary>
    /// Location, Acreage, AcresCult, Kind and Amount are strings, so they hold entered text rather
    /// than checked numbers. Only PayrollPaid is a decimal.
    /// </summary>
    public class FarmYouOwn
    {
        public string Location { get; set; }

        public string Acreage { get; set; }

        public string AcresCult { get; set; }

        public string Kind { get; set; }

        public string Amount { get; set; }

        public decimal PayrollPaid { get; set; }

    }

    /// <summary>
    /// Business Administrator
    /// </summary>
    public class BusinessAdministrator
    {
        public string Name { get; set; }

        public string PositionHeld { get; set; }

        /// <summary>
        /// Code and Group are kept as text with no lookup here. TotalPayroll is stored as given.
        /// </summary>
        public string Code { get; set; }

        public string Group { get; set; }                

        public decimal TotalPayroll { get; set; }

    }

    public class SaleOrTransferOfProperty
    {
        public string TypeOfBusiness { get; set; }

        public string PresentOwner { get; set; }

        /// <summary>
        /// Null when no sale or transfer date was entered.
        /// </summary>
        public DateTime? SaleOrTransferDate { get; set; }
    }


    /// <summary>
    /// Has no constructor, so Address is null on a new instance.
    /// </summary>
    public class EmployersInfo
    {
        public Address Address { get; set; }

        public string Phone { get; set; }

        public string Fax { get; set; }
    }

    /// <summary>
    /// The name parts and CompleteName are separate stored strings. CompleteName is not built from
    /// the parts in this type.
    /// </summary>
    public class AgentOrFirm
    {
        public string Id { get; set; }

        /// <summary>
        /// PreparerType
        /// </summary>
        public PreparerType PreparerType { get; set; }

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

        public Address Address { get; set; }

        /// <summary>
        /// Both flags default to false on a new instance.
        /// </summary>
        public bool IsDefaultPreparer { get; set; }

        public bool IsInactive { get; set; }
    }

    [Serializable]
    public class CFSECompanyInfo
    {
        /// <summary>
        /// Pre-creates PostalAddress and RegionalOffice only. PhysicalAddress stays null until
        /// assigned.
        /// </summary>
        public CFSECompanyInfo()
        {
            PostalAddress = new Address();
            RegionalOffice = new RegionalOffice();
        }

        public string CompanyName { get; set; }

        public string EIN { get; set; }

        public string Email { get; set; }

        public DateTime? DueDate { get; set; }

        public DateTime? MailingDate { get; set; }

        public string PolicyNumber { get; set; }

        public string EmployerType { get; set; }

        public bool CompanyNameChange { get; set; }

        public bool PostalAddressChange { get; set; }

        public Address PostalAddress { get; set; }

        /// <summary>
        /// Unlike PostalAddress, this starts null.
        /// </summary>
        public Address PhysicalAddress { get; set; }

        public RegionalOffice RegionalOffice { get; set; }

        /// <summary>
        /// Kept as a string id. Nothing here checks it against an AgentOrFirm.Id.
        /// </summary>
        public string PreparerId { get; set; }

        public bool PrintDateOnForms { get; set; }


        
    }



  

    /// <summary>
    /// CF - Regional Labor Office Information
    /// </summary>
    public class RegionalOffice
    {
        /// <summary>
        /// Nullable so a missing office can be told apart from an office with id 0.
        /// </summary>
        public int? Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Here Address is a single string, not the Address type used by the other classes in this
        /// file.
        /// </summary>
        public string Address { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Zip { get; set; }
    }   
}
