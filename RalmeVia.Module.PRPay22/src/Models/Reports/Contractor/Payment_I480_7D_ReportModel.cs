/*
 * Report row in the 7D layout: shared header fields, a type id, a customer number and ten fixed
 * line groups, each an account number string with a total payment and the part of that payment
 * that is interest. The lines are separate properties rather than a collection, so a row holds at
 * most ten accounts, and code that walks them must name each line or use reflection.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Payment_I480_7D_ReportModel : IPaymentI480Report
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId    { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        #region Fields from I480_7D Report
        public string I480_7DTypeId { get; set; }
        public string I480_7DCustomerNumber { get; set; }
        /// <summary>
        /// Each line repeats this trio; an unused line has a null account number and zero amounts
        /// by default.
        /// </summary>
        public string I480_7DLine1AccountNumber { get; set; }
        public decimal I480_7DLine1TotalPaymentReceived { get; set; }
        /// <summary>
        /// No check here keeps the interest portion within the line's total payment; for example,
        /// 500 received with 600 interest is accepted as set.
        /// </summary>
        public decimal I480_7DLine1AmountConstituteInterest { get; set; }
        public string I480_7DLine2AccountNumber { get; set; }
        public decimal I480_7DLine2TotalPaymentReceived { get; set; }
        public decimal I480_7DLine2AmountConstituteInterest { get; set; }
        public string I480_7DLine3AccountNumber { get; set; }
        public decimal I480_7DLine3TotalPaymentReceived { get; set; }
        public decimal I480_7DLine3AmountConstituteInterest { get; set; }
        public string I480_7DLine4AccountNumber { get; set; }
        public decimal I480_7DLine4TotalPaymentReceived { get; set; }
        public decimal I480_7DLine4AmountConstituteInterest { get; set; }
        public string I480_7DLine5AccountNumber { get; set; }
        public decimal I480_7DLine5TotalPaymentReceived { get; set; }
        public decimal I480_7DLine5AmountConstituteInterest { get; set; }
        public string I480_7DLine6AccountNumber { get; set; }
        public decimal I480_7DLine6TotalPaymentReceived { get; set; }
        public decimal I480_7DLine6AmountConstituteInterest { get; set; }
        public string I480_7DLine7AccountNumber { get; set; }
        public decimal I480_7DLine7TotalPaymentReceived { get; set; }
        public decimal I480_7DLine7AmountConstituteInterest { get; set; }
        public string I480_7DLine8AccountNumber { get; set; }
        public decimal I480_7DLine8TotalPaymentReceived { get; set; }
        public decimal I480_7DLine8AmountConstituteInterest { get; set; }
        public string I480_7DLine9AccountNumber { get; set; }
        public decimal I480_7DLine9TotalPaymentReceived { get; set; }
        public decimal I480_7DLine9AmountConstituteInterest { get; set; }
        /// <summary>
        /// Last of the ten slots; adding an eleventh means adding three more properties in the same
        /// pattern.
        /// </summary>
        public string I480_7DLine10AccountNumber { get; set; }
        public decimal I480_7DLine10TotalPaymentReceived { get; set; }
        public decimal I480_7DLine10AmountConstituteInterest { get; set; }

        #endregion
    }
}
