/*
 * Holds the 480.7A mortgage-interest return: an amounts block, loan identity and term, the joint
 * borrower's type, SSN and name parts, and an address. Amount is created by the constructor, while
 * Address starts as null.
 */
using RalmeVia.Module.PRPay22.Data.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_7AViewModel
    {
        public I480_7AViewModel()
        {
            // Only Amount is created, so Address must be assigned before its members are read.
            Amount = new I480_7AAmountViewModel();
        }
        public I480_7AAmountViewModel Amount { get; set; }
        public string LoanAccountNumber { get; set; }
        public string LoanTerm { get; set; }
        public string JointBorrowerType { get; set; }
        public string JointBorrowerSSN { get; set; }
        public string JointBorrowerFirstName { get; set; }
        public string JointBorrowerMiddleName { get; set; }
        public string JointBorrowerLastName { get; set; }
        public string JointBorrowerSecondLastName { get; set; }
        public AddressModel Address { get; set; }
    }

    public class I480_7AAmountViewModel
    {
        public string InterestPaidByBorrower { get; set; }

        public string RefundInterest { get; set; }

        public string PropertyTaxes { get; set; }

        public string PrincipalBalance { get; set; }

        public string LoanOriginationFeesPaid { get; set; }
        /// <summary>
        /// StringEnumConverter writes this enum as its member name instead of its number and reads
        /// names back. A JSON value that matches no member name fails to deserialize.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public LoanPaidDirectlyByBorrower LoanOriginationFeesPaidOrFinanced { get; set; }

        public string LoanDiscountFeesPaid { get; set; }
        /// <summary>
        /// Same name-based enum handling as the origination-fee choice above. Each fee amount is
        /// paired with how it was paid.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public LoanPaidDirectlyByBorrower LoanDiscountFeesPaidOrFinanced { get; set; }
    }
}
