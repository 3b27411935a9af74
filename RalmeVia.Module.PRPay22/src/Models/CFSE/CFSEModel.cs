/*
 * Holds one complete CFSE form for a company and year: identity, counts, amounts, the company
 * block and all form sections. Repeated sections are either lists or fixed numbered slots, with
 * three farms, five administrators and five property sales. The constructor creates every section
 * and list, and NumberOfEmployees relies on that list existing. The employee count comes from the
 * payroll rows whenever there are any. Dates are strings over nullable DateTime fields and are
 * read back as yyyy-MM-dd.
 */
using Nancy.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Models.CFSE
{
    public class CFSEModel
    {
        private DateTime? _operationEndedDate;
        private DateTime? _formDate;
        /// <summary>
        /// This value is only returned while PayrollsSubjectToAssessment is empty; once rows exist,
        /// the getter ignores it.
        /// </summary>
        private int _numberOfEmployees;

        public CFSEModel()
        {
            // Every section, list and numbered slot is created here, so a new form exposes empty
            // objects rather than nulls. The NumberOfEmployees getter reads the payroll list's
            // Count.
            this.CompanyInformation = new CFSECompanyInfoModel();
            this.PayrollsSubjectToAssessment = new List<PayrollSubjectToAssessmentModel>();
            this.VehiclesUsedInYourBusiness = new VehiclesUsedInYourBusinessModel();
            this.LocationsActivitiesCarriedOut = new List<LocationActivitiesCarriedOutModel>();
            this.FarmYouOwn1 = new FarmYouOwnModel();
            this.FarmYouOwn2 = new FarmYouOwnModel();
            this.FarmYouOwn3 = new FarmYouOwnModel();
            this.BusinessAdministrator1 = new BusinessAdministratorModel();
            this.BusinessAdministrator2 = new BusinessAdministratorModel();
            this.BusinessAdministrator3 = new BusinessAdministratorModel();
            this.BusinessAdministrator4 = new BusinessAdministratorModel();
            this.BusinessAdministrator5 = new BusinessAdministratorModel();
            this.SaleOrTransferOfProperty1 = new SaleOrTransferOfPropertyModel();
            this.SaleOrTransferOfProperty2 = new SaleOrTransferOfPropertyModel();
            this.SaleOrTransferOfProperty3 = new SaleOrTransferOfPropertyModel();
            this.SaleOrTransferOfProperty4 = new SaleOrTransferOfPropertyModel();
            this.SaleOrTransferOfProperty5 = new SaleOrTransferOfPropertyModel();
            this.AgentOrFirm = new AgentOrFirmModel();
            this.EmployersInfo = new EmployersInfoModel();
        }

        public string Id { get; set; }
        public string CompanyId { get; set; }
        public string EIN { get; set; }
        public string CompanyName { get; set; }
        public int Year { get; set; }
        public string FiscalYear { get; set; }

        public int NumberOfEmployees
        {
            get
            {
                // With rows holding 3 and 4 employees the result is 7, whatever was assigned; with
                // no rows the assigned value comes back.
                return this.PayrollsSubjectToAssessment.Count == 0 ?
                    _numberOfEmployees :
                    this.PayrollsSubjectToAssessment.Sum(s => s.NumberOfEmployees);
            }
            set
            {
                // The value is kept only while the payroll list is non-null, otherwise 0 is
                // stored. A value assigned while rows exist is stored but hidden by the getter.
                _numberOfEmployees = this.PayrollsSubjectToAssessment == null ? 0 : value;
            }
        }
        /// <summary>
        /// Money amounts here are kept as text, with no parsing or formatting in this class.
        /// </summary>
        public string AmountToBePaid { get; set; }
        public string AmountRemitted { get; set; }
        public string ReductionInBusinessPayrollExplanation { get; set; }
        public string NatureOfBusiness { get; set; }

        public CFSECompanyInfoModel CompanyInformation { get; set; }

        public List<PayrollSubjectToAssessmentModel> PayrollsSubjectToAssessment { get; set; }
        public VehiclesUsedInYourBusinessModel VehiclesUsedInYourBusiness { get; set; }

        public List<LocationActivitiesCarriedOutModel> LocationsActivitiesCarriedOut { get; set; }

        /// <summary>
        /// Farms are fixed slots 1 to 3, not a list, so a fourth entry has no place to go.
        /// </summary>
        public FarmYouOwnModel FarmYouOwn1 { get; set; }
        public FarmYouOwnModel FarmYouOwn2 { get; set; }
        public FarmYouOwnModel FarmYouOwn3 { get; set; }

        /// <summary>
        /// Administrators are fixed slots 1 to 5, each created empty by the constructor.
        /// </summary>
        public BusinessAdministratorModel BusinessAdministrator1 { get; set; }
        public BusinessAdministratorModel BusinessAdministrator2 { get; set; }
        public BusinessAdministratorModel BusinessAdministrator3 { get; set; }
        public BusinessAdministratorModel BusinessAdministrator4 { get; set; }
        public BusinessAdministratorModel BusinessAdministrator5 { get; set; }

        /// <summary>
        /// Property sales or transfers are fixed slots 1 to 5, each created empty by the
        /// constructor.
        /// </summary>
        public SaleOrTransferOfPropertyModel SaleOrTransferOfProperty1 { get; set; }
        public SaleOrTransferOfPropertyModel SaleOrTransferOfProperty2 { get; set; }
        public SaleOrTransferOfPropertyModel SaleOrTransferOfProperty3 { get; set; }
        public SaleOrTransferOfPropertyModel SaleOrTransferOfProperty4 { get; set; }
        public SaleOrTransferOfPropertyModel SaleOrTransferOfProperty5 { get; set; }

        public string KeepAccountingRecords { get; set; }

        public AgentOrFirmModel AgentOrFirm { get; set; }
        public EmployersInfoModel EmployersInfo { get; set; }

        public string FormDate
        {
            get
            {
                return this._formDate.HasValue ? this._formDate.Value.ToString("yyyy-MM-dd") : null;
            }
            set
            {
                // Unlike the company block's dates, this uses Convert.ToDateTime with the current
                // culture, which throws FormatException on unparseable text. Only null or empty
                // clears the date.
                this._formDate = String.IsNullOrEmpty(value) ? (DateTime?)null : Convert.ToDateTime(value);
            }
        }

        public string OperationEndedDate
        {
            get
            {
                return this._operationEndedDate.HasValue ? this._operationEndedDate.Value.ToString("yyyy-MM-dd") : null;
            }
            set
            {
                // Same rule as FormDate: null or empty clears it, and other text must parse under
                // the current culture or it throws.
                this._operationEndedDate = String.IsNullOrEmpty(value) ? (DateTime?)null : Convert.ToDateTime(value);
            }
        }

        public bool Submitted { get; set; }
    }
}
