/*
 * Holds a loan record for this form: the account number and term as strings, a nested amount
 * model, and the joint borrower's type, SSN and four name parts.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Model to Edit/View and Show information of I480.7A - 2015
    /// </summary>
    public class I480_7AViewModel
    {
        /// <summary>
        /// Amount is created here, so a new model can receive amount fields without a null check.
        /// </summary>
        public I480_7AViewModel()
        {
            Amount = new I480_7AAmountViewModel();
        }
        
        public string LoanAccountNumber { get; set; }

        public string LoanTerm { get; set; }

        public I480_7AAmountViewModel Amount { get; set; }

        /// <summary>
        /// Type of borrower
        /// </summary>
        public string JointBorrowerType { get; set; }

        public string JointBorrowerSSN { get; set; }

        public string JointBorrowerFirstName { get; set; }
        
        public string JointBorrowerMiddleName { get; set; }
        
        public string JointBorrowerLastName { get; set; }

        public string JointBorrowerSecondLastName { get; set; }
    }
}
