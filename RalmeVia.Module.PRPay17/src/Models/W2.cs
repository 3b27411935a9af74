/*
 * Models for W-2 records. W2Model wraps company info and a W2DataModel, together with a serial
 * number, amendment reference and e-file status. W2PagingModel carries list paging, query and sort
 * input. W2PrintModel carries report and form print options, with defaults set in its constructor.
 * Amounts in W2DataModel are kept as strings, unlike the Decimal fields of the report models.
 */
using RalmeVia.Module.PRPay17.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class W2Model
    {
        /// <summary>
        /// The backing field keeps the raw value, and padding happens only when the property is
        /// read.
        /// </summary>
        private String _serialNumber;

        public String Id { get; set; }
        public W2CompanyInfoModel CompanyInfo { get; set; }
        public String SerialNumber 
        { 
            // Reads always return at least nine characters: null becomes 000000000 and 123 becomes
            // 000000123. A value of ten or more characters comes back unchanged, because PadLeft
            // never truncates.
            get { return (_serialNumber ?? String.Empty).PadLeft(9, '0'); }
            // The value is stored as given, so reading a padded value and writing it back saves
            // the padded form.
            set { _serialNumber = value; }
        }
        public W2DataModel Data { get; set; }
        public String AmendedBy { get; set; }
        public Boolean Submitted { get; set; }
        public String EFileConfirmationNumber { get; set; }
    }

    /// <summary>
    /// Every amount here is a string, so parsing and formatting are left to the code that fills or
    /// reads the model. The A-suffixed fields form a second set alongside Law324 and
    /// ExemptSalaryCode.
    /// </summary>
    public class W2DataModel
    {

        public String EmployeeId { get; set; }
        public String EmployeeFirstName { get; set; }
        public String EmployeeMiddleName { get; set; }
        public String EmployeeLastName { get; set; }

        public String EmployeeNumber { get; set; }
        public String EmployeeLocation { get; set; }

        public AddressModel EmployeeAddress { get; set; }
        public String EmployeeSocialSecurity { get; set; }
        public Boolean InactiveEmployee { get; set; }
        public String HealthPlan { get; set; }
        public String CharityContribution { get; set; }
        public String Wages { get; set; }
        public String Commissions { get; set; }
        public String Allowances { get; set; }
        public String Tips { get; set; }
        public String Total { get; set; }
        public String Reimbursement { get; set; }
        public String Withholding { get; set; }
        public String OtherRetirement { get; set; }
        public String CODA401K { get; set; }
        public String Law324 { get; set; }

        public String ExemptSalaryCode { get; set; }
        public String SavingProgram { get; set; }
        public String SocialSecurityWages { get; set; }
        public String SocialSecurity { get; set; }
        public String MedicareWages { get; set; }
        public String Medicare { get; set; }
        public String SSTips { get; set; }
        public String UncollectedSSTaxTips { get; set; }
        public String UncollectedMCTaxTips { get; set; }
        public String Law324A { get; set; }

        public String ExemptSalaryCodeA { get; set; }

        /// <summary>
        /// The birth date is held as text, not as a DateTime.
        /// </summary>
        public String EmployeeBirthDate { get; set; }
        public String EmployeeEmail { get; set; }
    }

    public class W2PagingModel
    {
        public String status { get; set; }

        public int currentPage { get; set; }
        public int pageSize { get; set; }
        public String query { get; set; }
        public String orderBy { get; set; }
    }

    public class W2PrintModel
    {
        /// <summary>
        /// StringEnumConverter makes Json.NET read and write these enum options by name instead of
        /// by number.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public W2ShowOptions ReportShowOptions { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public W2SortOptions ReportSortOptions { get; set; }
        public String Report { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public W2LayoutOptions FormLayoutOptions { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public W2LayoutOptions IndividualFormLayout { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public W2SortOptions FormSortOptions { get; set; }
        public String Form { get; set; }
        public Boolean CreateSeparatePdfForInactive { get; set; }
        public Boolean CreateIndividualPdfFiles { get; set; }
        public String ResultFileId { get; set; }
        public Boolean Reprint { get; set; }
        public String EFileConfirmationNumber { get; set; }
        public Boolean Preview { get; set; }
        public Boolean OneCopyPerEmployee { get; set; }
        public Boolean HasAddressPage { get; set; }

        /// <summary>
        /// These defaults stay in place for any field a request omits: all records, sorted by name,
        /// the W2Detail report, normal layouts, the W-2PR form, and individual PDF files turned on.
        /// Preview, Reprint, OneCopyPerEmployee, HasAddressPage and CreateSeparatePdfForInactive
        /// stay false unless they are set.
        /// </summary>
        public W2PrintModel()
        {
            ReportShowOptions = W2ShowOptions.All;
            ReportSortOptions = W2SortOptions.Name;
            Report = "W2Detail";
            FormLayoutOptions = W2LayoutOptions.Normal;
            IndividualFormLayout = W2LayoutOptions.Normal;
            FormSortOptions = W2SortOptions.Name;
            CreateIndividualPdfFiles = true;
            Form = "W-2PR";
        }
    }
}
