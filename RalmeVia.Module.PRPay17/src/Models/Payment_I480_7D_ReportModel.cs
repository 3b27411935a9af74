/*
 * Flattens one contractor payment into an I480_7D report row: company and contractor identity, pay
 * date, a type id and customer number, then ten fixed lines of account number, total payment
 * received and the portion that is interest.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.ValueObjects;
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class Payment_I480_7D_ReportModel
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }

        public string ContractorTypeId { get; set; }

        public System.DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        /// <summary>
        /// Type and customer number are held once per row and shared by all ten lines.
        /// </summary>
        public string I480_7DTypeId { get; set; }
        public string I480_7DCustomerNumber { get; set; }

        /// <summary>
        /// Lines are separate properties numbered 1 to 10 rather than a list, so a row holds at
        /// most ten accounts and any loop must name each property; an unset line keeps a null
        /// account number and zero amounts.
        /// </summary>
        public string I480_7DLine1AccountNumber { get; set; }
        public decimal I480_7DLine1TotalPaymentReceived { get; set; }
        /// <summary>
        /// The interest amount is independent of the payment on the same line, and nothing here
        /// keeps it below that payment or sums either column across lines.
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

        public string I480_7DLine10AccountNumber { get; set; }
        public decimal I480_7DLine10TotalPaymentReceived { get; set; }
        public decimal I480_7DLine10AmountConstituteInterest { get; set; }
    }
}
