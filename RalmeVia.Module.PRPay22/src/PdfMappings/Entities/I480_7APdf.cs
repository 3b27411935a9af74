#region

using System;
using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Flat holder for one printable 480.7A copy. Amounts are strings, so they reach the PDF
    /// already formatted and are not recalculated here.
    /// </summary>
    public class I480_7APdf
    {
        /// <summary>
        ///     Indicates if the watermark should be printed in the final pdf
        /// </summary>
        public bool PrintWatermark { get; set; }

        /// <summary>
        ///     Whether the amended section should show
        /// </summary>
        public bool Amended { get; set; }

        /// <summary>
        ///     Whether the deleted section should show (for deleting forms)
        /// </summary>
        public bool Deleted { get; set; }

        /// <summary>
        /// Read together with Amended. Null means no amendment date is printed.
        /// </summary>
        public DateTime? AmendedDate { get; set; }

        /// <summary>
        ///     Employer
        /// </summary>
        public string ConfirmationNumber { get; set; }

        /// <summary>
        /// The fields from here to Address belong to the employer block that the ConfirmationNumber
        /// summary heads.
        /// </summary>
        public string EmployerEin { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public Address Address { get; set; }

        /// <summary>
        ///     Borrower
        /// </summary>
        public string BorrowerSSN { get; set; }

        public string BorrowerName { get; set; }
        public Address BorrowerAddress { get; set; }

        /// <summary>
        ///     Joint Borrower
        /// </summary>
        public string JointBorrowerSSN { get; set; }

        /// <summary>
        /// Only the joint borrower's SSN and name are kept, so the form has no joint borrower
        /// address.
        /// </summary>
        public string JointBorrowerName { get; set; }

        /// <summary>
        ///     Schedule
        /// </summary>
        public string InterestPaid { get; set; }

        public string LoanOriginationFees { get; set; }
        /// <summary>
        /// LoanFeesPaid and LoanFeesFinanced are separate flags, so the holder does not stop both
        /// from being set.
        /// </summary>
        public bool LoanFeesPaid { get; set; }
        public bool LoanFeesFinanced { get; set; }
        public string LoanDiscounts { get; set; }
        public bool LoanDiscountsPaid { get; set; }
        public bool LoanDiscountsFinanced { get; set; }
        public string RefundOfInterest { get; set; }
        public string PropertyTaxes { get; set; }
        public string PrincipalBalance { get; set; }
        public Address LoanPropertyAddress { get; set; }
        /// <summary>
        /// The spelling of this name is kept as is. Mapping code binds to it by name.
        /// </summary>
        public string LoanAccontNumber { get; set; }
        public string LoanTerm { get; set; }
        public string ControlNumber { get; set; }
        /// <summary>
        /// ControlNumberOriginal sits beside ControlNumber so that an amended or deleted copy can
        /// show both values.
        /// </summary>
        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }
        public string BorrowerEmail { get; set; }
    }
}
