/*
 * Holds a loan record: account number, term, joint borrower identity fields, and an amounts group
 * that the constructor creates. Amount starts non-null, while every string field starts null.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes
{
    public class I480_7A
    {
        public I480_7A()
        {
            Amount = new I480_7AAmount();
        }

        public I480_7AAmount Amount { get; set; }
        public string LoanAccountNumber { get; set; }
        public string LoanTerm { get; set; }
        public string JointBorrowerType { get; set; }
        public string JointBorrowerSSN { get; set; }
        public string JointBorrowerFirstName { get; set; }
        public string JointBorrowerMiddleName { get; set; }
        public string JointBorrowerLastName { get; set; }
        public string JointBorrowerSecondLastName { get; set; }
    }

    public class I480_7AAmount
    {
        public decimal InterestPaidByBorrower { get; set; }
        public decimal RefundInterest { get; set; }
        public decimal PropertyTaxes { get; set; }
        public decimal PrincipalBalance { get; set; }
        public decimal LoanOriginationFeesPaid { get; set; }
        /// <summary>
        /// Pairs with LoanOriginationFeesPaid just above. The amount and this
        /// LoanPaidDirectlyByBorrower value are set independently, as are the LoanDiscount pair
        /// below.
        /// </summary>
        public LoanPaidDirectlyByBorrower LoanOriginationFeesPaidOrFinanced { get; set; }
        public decimal LoanDiscountFeesPaid { get; set; }
        public LoanPaidDirectlyByBorrower LoanDiscountFeesPaidOrFinanced { get; set; }
    }
}
