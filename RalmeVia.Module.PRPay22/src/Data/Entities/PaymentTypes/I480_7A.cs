using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    /// <summary>
    /// I480_7A class.
    /// </summary>
    public class I480_7A
    {
        /// <summary>
        /// Creates a new instance of I480_7A class.
        /// </summary>
        public I480_7A() { Amount = new I480_7AAmount(); }

        /// <summary>
        /// Amount Data Group.
        /// </summary>
        public I480_7AAmount Amount { get; set; }

        /// <summary>
        /// Get/Set Loan Account Number
        /// </summary>
        public string LoanAccountNumber { get; set; }

        /// <summary>
        /// Get/Set Loan Term
        /// </summary>
        public string LoanTerm { get; set; }

        /// <summary>
        /// Get/Set JointBorrowerType in format of (Husband,Wife,Other)
        /// </summary>
        public string JointBorrowerType { get; set; }

        /// <summary>
        /// Get/Set JointBorrowerSSN
        /// </summary>
        public string JointBorrowerSSN { get; set; }

        /// <summary>
        /// Get/Set JointBorrowerFirstName
        /// </summary>
        public string JointBorrowerFirstName { get; set; }

        /// <summary>
        /// Get/Set JointBorrowerMiddleName
        /// </summary>
        public string JointBorrowerMiddleName { get; set; }

        /// <summary>
        /// Get/Set JointBorrowerLastName
        /// </summary>
        public string JointBorrowerLastName { get; set; }

        /// <summary>
        /// Get/Set JointBorrowerSecondLastName
        /// </summary>
        public string JointBorrowerSecondLastName { get; set; }

        /// <summary>
        /// Get/Set Address
        /// </summary>
        public Address Address { get; set; }
    }

    /// <summary>
    /// I480_7AAmount Class.
    /// </summary>
    public class I480_7AAmount
    {
        /// <summary>
        /// Dollar amounts for the loan. The two fee amounts each carry their own
        /// LoanPaidDirectlyByBorrower flag next to them.
        /// </summary>
        public decimal InterestPaidByBorrower { get; set; }
        public decimal RefundInterest { get; set; }
        public decimal PropertyTaxes { get; set; }
        public decimal PrincipalBalance { get; set; }
        public decimal LoanOriginationFeesPaid { get; set; }
        /// <summary>
        /// States how the origination fee amount just above was settled; it is kept separate from
        /// the amount itself.
        /// </summary>
        public LoanPaidDirectlyByBorrower LoanOriginationFeesPaidOrFinanced { get; set; }
        public decimal LoanDiscountFeesPaid { get; set; }
        /// <summary>
        /// States how the discount fee amount just above was settled, in the same way as the
        /// origination fee flag.
        /// </summary>
        public LoanPaidDirectlyByBorrower LoanDiscountFeesPaidOrFinanced { get; set; }
    }
}
