/*
 * Holds one borrower's statement as plain auto-properties: the filer's EIN, name and address, the
 * borrower and joint borrower, money amounts as strings, and loan details.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    /// <summary>
    /// Class that wraps the data necessary to print the pdf.
    /// </summary>
    public class I480_7APdf
    {
        public bool PrintWatermark { get; set; }
        public bool Amended { get; set; }
        public bool Deleted { get; set; }
        public DateTime? AmendedDate { get; set; }
        public string ConfirmationNumber { get; set; }
        public string EmployerEin { get; set; }
        public string Name { get; set; }
        public Address Address { get; set; }
        public string BorrowerSSN { get; set; }
        public string BorrowerName { get; set; }
        public Address BorrowerAddress { get; set; }
        /// <summary>
        /// The joint borrower has an SSN and a name but no address property.
        /// </summary>
        public string JointBorrowerSSN { get; set; }
        public string JointBorrowerName { get; set; }
        public string InterestPaid { get; set; }
        public string LoanOriginationFees { get; set; }
        /// <summary>
        /// Fees and discounts each carry a Paid flag and a Financed flag. Both default to false and
        /// nothing prevents both from being true, so the caller picks which box applies.
        /// </summary>
        public bool LoanFeesPaid { get; set; }
        public bool LoanFeesFinanced { get; set; }
        public string LoanDiscounts { get; set; }
        public bool LoanDiscountsPaid { get; set; }
        public bool LoanDiscountsFinanced { get; set; }
        public string RefundOfInterest { get; set; }
        public string PropertyTaxes { get; set; }
        public string PrincipalBalance { get; set; }
        public string LoanAccontNumber { get; set; }
        /// <summary>
        /// LoanTerm is a string, so its unit and format come from the caller.
        /// </summary>
        public string LoanTerm { get; set; }
        public string ControlNumber { get; set; }
        public string ControlNumberOriginal { get; set; }
        public string AmendedReason { get; set; }
        public string BorrowerEmail { get; set; }
    }
}
