/*
 * Gathers one company's CFSE filing for a year in one model: company information, payroll lines
 * subject to assessment, vehicles, locations, three farm slots, five administrator slots, five
 * property-transfer slots, an agent and employer info. The constructor fills every nested object
 * and list, so views can address fixed slots such as FarmYouOwn2 directly. NumberOfEmployees is
 * derived from the payroll lines when there are any and falls back to a stored value otherwise.
 * The date properties store nullable DateTime values and expose yyyy-MM-dd strings. The row
 * classes below are the shapes those collections and slots hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy.ModelBinding;
using RalmeVia.Module.PRPay16.Service.DTOs;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Service.DTO;
using RalmeVia.Module.PRPay17.Service.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Model view of CFSE file
    /// </summary>
    public class CFSEModel
    {
        /// <summary>
        /// Number employees information in a private attribute
        /// to avoid serializing with ravendb
        /// and only persist the next attribute
        /// </summary>
        private int _numberOfEmployees;

        /// <summary>
        /// Backing value for OperationEndedDate; null maps to a null string.
        /// </summary>
        private DateTime? _operationEndedDate;

        /// <summary>
        /// Backing value for FormDate; null maps to a null string.
        /// </summary>
        private DateTime? _formDate;

        /// <summary>
        /// Every list and slot model is created here, including fixed-count slots that stay empty
        /// when unused. CompanyInformation in turn builds its own addresses and preparer list.
        /// </summary>
        public CFSEModel()
        {
            CompanyInformation = new CFSECompanyInfoModel();
            PayrollsSubjectToAssessment = new List<PayrollSubjectToAssessmentModel>();
            VehiclesUsedInYourBusiness = new VehiclesUsedInYourBusinessModel();
            LocationsActivitiesCarriedOut = new List<LocationActivitiesCarriedOutModel>();
            FarmYouOwn1 = new FarmYouOwnModel();
            FarmYouOwn2 = new FarmYouOwnModel();
            FarmYouOwn3 = new FarmYouOwnModel();
            BusinessAdministrator1 = new BusinessAdministratorModel();
            BusinessAdministrator2 = new BusinessAdministratorModel();
            BusinessAdministrator3 = new BusinessAdministratorModel();
            BusinessAdministrator4 = new BusinessAdministratorModel();
            BusinessAdministrator5 = new BusinessAdministratorModel();
            SaleOrTransferOfProperty1 = new SaleOrTransferOfPropertyModel();
            SaleOrTransferOfProperty2 = new SaleOrTransferOfPropertyModel();
            SaleOrTransferOfProperty3 = new SaleOrTransferOfPropertyModel();
            SaleOrTransferOfProperty4 = new SaleOrTransferOfPropertyModel();
            SaleOrTransferOfProperty5 = new SaleOrTransferOfPropertyModel();
            AgentOrFirm = new AgentOrFirmModel();
            EmployersInfo = new EmployersInfoModel();
        }

        public string Id { get; set; }
        public string CompanyId { get; set; }
        
        public string EIN { get; set; }

        public string CompanyName { get; set; }
        
        public int Year { get; set; }

        public string FiscalYear { get; set; }

        /// <summary>
        /// The getter reads Count on PayrollsSubjectToAssessment, so that list must not be null
        /// when this is read.
        /// </summary>
        public int NumberOfEmployees
        {
            get
            {
                // With payroll lines reporting 3 and 5 employees this returns 8, and any stored
                // count is ignored. Only an empty list returns _numberOfEmployees.
                if (PayrollsSubjectToAssessment.Count > 0)
                {
                    return PayrollsSubjectToAssessment.Sum(s => s.NumberOfEmployees);
                }

                return _numberOfEmployees;
            }
            set
            {
                // Stores the value only while the list exists, otherwise 0. A value stored while
                // lines exist stays hidden until the list is emptied.
                _numberOfEmployees = PayrollsSubjectToAssessment != null ? value : 0;
            }
        }

        public string AmountToBePaid { get; set; }
        public string AmountRemitted { get; set; }
        public string ReductionInBusinessPayrollExplanation { get; set; }
        public string NatureOfBusiness { get; set; }
        public CFSECompanyInfoModel CompanyInformation { get; set; }
        public List<PayrollSubjectToAssessmentModel> PayrollsSubjectToAssessment { get; set; }
        public VehiclesUsedInYourBusinessModel VehiclesUsedInYourBusiness { get; set; }
        public List<LocationActivitiesCarriedOutModel> LocationsActivitiesCarriedOut { get; set; }
        public FarmYouOwnModel FarmYouOwn1 { get; set; }
        public FarmYouOwnModel FarmYouOwn2 { get; set; }
        public FarmYouOwnModel FarmYouOwn3 { get; set; }
        public BusinessAdministratorModel BusinessAdministrator1 { get; set; }
        public BusinessAdministratorModel BusinessAdministrator2 { get; set; }
        public BusinessAdministratorModel BusinessAdministrator3 { get; set; }
        public BusinessAdministratorModel BusinessAdministrator4 { get; set; }
        public BusinessAdministratorModel BusinessAdministrator5 { get; set; }
        public SaleOrTransferOfPropertyModel SaleOrTransferOfProperty1 { get; set; }
        public SaleOrTransferOfPropertyModel SaleOrTransferOfProperty2 { get; set; }
        public SaleOrTransferOfPropertyModel SaleOrTransferOfProperty3 { get; set; }
        public SaleOrTransferOfPropertyModel SaleOrTransferOfProperty4 { get; set; }
        public SaleOrTransferOfPropertyModel SaleOrTransferOfProperty5 { get; set; }
        public string KeepAccountingRecords { get; set; }
        
        public AgentOrFirmModel AgentOrFirm { get; set; }
        
        /// <summary>
        /// Parsed with Convert.ToDateTime, which uses the current culture and throws
        /// FormatException on unparseable text, unlike the TryParse used by the company info dates.
        /// Empty or null clears the date.
        /// </summary>
        public string FormDate
        {
            get
            {
                if (_formDate == null)
                {
                    return null;
                }

                return _formDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                _formDate = string.IsNullOrEmpty(value) ? null : (DateTime?) Convert.ToDateTime(value);
            }
        }
        
        /// <summary>
        /// Same conversion as FormDate: empty clears the date, other text must parse under the
        /// current culture, and the getter returns yyyy-MM-dd.
        /// </summary>
        public string OperationEndedDate
        {
            get
            {
                if (_operationEndedDate == null)
                {
                    return null;
                }

                return _operationEndedDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                _operationEndedDate = string.IsNullOrEmpty(value) ? null : (DateTime?) Convert.ToDateTime(value);
            }
        }
        
        public EmployersInfoModel EmployersInfo { get; set; }
        
        public bool Submitted { get; set; }
    }

    /// <summary>
    /// Model view of info. from payroll subject to assessment
    /// </summary>
    public class PayrollSubjectToAssessmentModel
    {
        public string Code { get; set; }
        public string Group { get; set; }
        public string Risks { get; set; }
        /// <summary>
        /// CFSEModel.NumberOfEmployees adds up this value across all lines whenever the list is
        /// non-empty.
        /// </summary>
        public int NumberOfEmployees { get; set; }
        /// <summary>
        /// Rate and the payroll amounts are kept as strings, so any arithmetic on them must parse
        /// them first.
        /// </summary>
        public string Rate { get; set; }
        public string PreliminaryPayroll { get; set; }
        public string FinalPayroll { get; set; }
        
        //Not visible
        public bool Checked { get; set; }
    }
    
    /// <summary>
    /// Model view of info. about vehicles used in business for CFSE file
    /// </summary>
    public class VehiclesUsedInYourBusinessModel
    {
        public int NumberOfVehicles { get; set; }
        
        public int NumberOfDrivers { get; set; }
        
        public int VehiclesUsed { get; set; }
        
        public string PayrollPaid { get; set; }
    }

    /// <summary>
    /// Model view of info. about locations and activities carried out for CFSE file
    /// </summary>
    public class LocationActivitiesCarriedOutModel
    {
        /// <summary>
        /// Address is created here, so a new location can be bound field by field without a null
        /// check.
        /// </summary>
        public LocationActivitiesCarriedOutModel()
        {
            Address = new AddressModel();
        }

        public AddressModel Address { get; set; }

        public string Phone
        {
            get;
            set;
        }

        public bool IsPhysicalAddress { get; set; }
        
        //Not visible
        public bool Checked { get; set; }
    }

    /// <summary>
    /// Model view of farm model for CFSE file
    /// </summary>
    public class FarmYouOwnModel
    {
        public string Location { get; set; }
        public string Acreage { get; set; }
        public string AcresCult { get; set; }
        public string Kind { get; set; }
        public string Amount { get; set; }
        
        public string PayrollPaid { get; set; }
    }

    /// <summary>
    /// Model view of info. about business administrator for CFSE file
    /// </summary>
    public class BusinessAdministratorModel
    {
        public string Name { get; set; }

        public string PositionHeld { get; set; }

        public string Code { get; set; }

        public string Group { get; set; }
        
        public string TotalPayroll { get; set; }
    }

    /// <summary>
    /// Model view of info. about sale or trasfer of property for CFSE file
    /// </summary>
    public class SaleOrTransferOfPropertyModel
    {
        /// <summary>
        /// Backing value for SaleOrTransferDate; null means no date.
        /// </summary>
        private DateTime? _saleOrTransferDate;

        public string TypeOfBusiness { get; set; }

        public string PresentOwner { get; set; }
        
        /// <summary>
        /// Follows the FormDate pattern: Convert.ToDateTime on set, throwing on unparseable
        /// non-empty text, and yyyy-MM-dd on get.
        /// </summary>
        public string SaleOrTransferDate
        {
            get
            {
                if (_saleOrTransferDate == null)
                {
                    return null;
                }

                return _saleOrTransferDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                _saleOrTransferDate = string.IsNullOrEmpty(value) ? null : (DateTime?) Convert.ToDateTime(value);
            }
        }
    }

    /// <summary>
    /// Model view of info. about employers for CFSE file
    /// </summary>
    public class EmployersInfoModel
    {
        /// <summary>
        /// This class has no constructor, so Address stays null until assigned, unlike the address
        /// in the location model.
        /// </summary>
        public AddressModel Address { get; set; }

        public string Phone 
        { 
            get;
            set;
        }

        public string Fax { get; set; }
    }

    /// <summary>
    /// Agent or firm info. used in SPRIWT
    /// </summary>
    public class AgentOrFirmModel
    {
        public string Id { get; set; }
        /// <summary>
        /// Enumerated preparer kind, distinguishing entries such as an individual or a firm.
        /// </summary>
        public PreparerType PreparerType { get; set; }
        public string SSN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        /// <summary>
        /// Stored as its own value; nothing here builds it from FirstName, MiddleName, LastName and
        /// SecondLastName, so it can drift from them.
        /// </summary>
        public string CompleteName { get; set; }
        public string CompanyName { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public AddressModel Address { get; set; }
        public bool IsDefaultPreparer { get; set; }
        public bool IsInactive { get; set; }
    }
}
