/*
 * Stores one company's quarterly withholding return and works out the quarter's date range from
 * its quarter number. Setting Quarter asks DatesUtil for the start and end dates using the
 * module's configured suite year. It caches them in fields that QuarterStart and QuarterEnd expose
 * read-only. The constructor creates only the company information block, so Part1and2 and Part3
 * start null and must be assigned before use. Year is a separate stored value and plays no part in
 * the date lookup.
 */
using System;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Utils.Helpers;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class Hacienda499R1B : RavenEntity
    {
        /// <summary>
        /// The two date fields are written only by the Quarter setter, so until Quarter is assigned
        /// both hold default(DateTime).
        /// </summary>
        private int _quarter;
        private DateTime _quarterEnd;
        private DateTime _quarterStart;

        public Hacienda499R1B()
        {
            CompanyInformation = new Hacienda499R1BCompanyInfo();
        }

        public string CompanyId { get; set; }

        public int Quarter
        {
            get { return _quarter; }
            set
            {
                _quarter = value;
                // Reads the current module configuration on every set and passes the suite year as
                // a string. The result is read as a two-element array, with the start at index 0
                // and the end at index 1.
                var dates = DatesUtil.GetQuarterStartEndDates(_quarter, ModuleConfig.GetModuleConfigCurrent().SuiteYear.ToString());
                _quarterStart = dates[0];
                _quarterEnd = dates[1];
            }
        }

        public DateTime QuarterStart
        {
            get { return _quarterStart; }
        }

        public DateTime QuarterEnd
        {
            get { return _quarterEnd; }
        }

        public int Year { get; set; }

        public bool Submitted { get; set; }
        public Hacienda499R1BCompanyInfo CompanyInformation { get; set; }

        public Hacienda499R1BPart1_2 Part1and2 { get; set; }

        public Hacienda499R1BPart3 Part3 { get; set; }
    }

    #region Models

    public class Hacienda499R1BCompanyInfo
    {
        public string CompanyName { get; set; }

        public string EIN { get; set; }

        public string CommercialName { get; set; }

        public int? CompanyTypeId { get; set; }

        public string IndustrialCode { get; set; }

        /// <summary>
        /// Employer filing this return has changed his/her business address since last filing?
        /// </summary>
        public bool AddressChange { get; set; }

        public Address PostalAddress { get; set; }

        public QuarterPRTreasuryDepartment PRTreasuryDepartmentQuarterlyInfo { get; set; }

        public string PreparerId { get; set; }

        public bool PrintDateOnForms { get; set; }

        public CompanyContact Contact { get; set; }

    }

    /// <summary>
    /// Values for the first two form parts, each kept as an independent stored number. The First,
    /// Second and Third monthly figures and their Total counterparts are not derived from each
    /// other here, so whatever fills them must keep them consistent.
    /// </summary>
    public class Hacienda499R1BPart1_2
    {
        public bool Amended { get; set; }
        public Language Language { get; set; }
        public int NumberOfEmployeesInThePaidPeriod { get; set; }
        public decimal TotalWagesAndCompensationSubjectToWithholding { get; set; }

        public decimal TotalTipsSubjectToWithholding { get; set; }

        public decimal TotalIncomeTaxWithheldFromWagesTipsPensionsAnnuitiesEtc { get; set; }

        public decimal CreditForExcessIncomeTaxWithheldInPreviousQuarters { get; set; }

        public decimal AdjustedTotalIncomeTaxWithheld { get; set; }

        public decimal TotalDepositForTheQuarter { get; set; }

        public decimal LiabilityForMonth { get; set; }

        public decimal TaxPaid { get; set; }

        public decimal Difference { get; set; }

        public decimal FirstMonthLiability { get; set; }

        public decimal SecondMonthLiability { get; set; }

        public decimal ThirdMonthLiability { get; set; }

        public decimal TotalLiability { get; set; }

        public decimal FirstMonthTaxPaid { get; set; }

        public decimal SecondMonthTaxPaid { get; set; }

        public decimal ThirdMonthTaxPaid { get; set; }

        public decimal TotalTaxPaid { get; set; }

        public decimal FirstMonthDifference { get; set; }

        public decimal SecondMonthDifference { get; set; }

        public decimal ThirdMonthDifference { get; set; }

        public decimal TotalDifference { get; set; }

        public decimal BalanceDue { get; set; }

        public decimal Overpayment { get; set; }

        /// <summary>
        /// Stored as free text rather than a flag, and the class puts no limit on its value.
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }
    }

    #endregion
}
