namespace RalmeVia.Module.PRPay22.Models.Preparer
{
    /// <summary>
    /// Preparer edit form. Name fields apply to individuals, while CompleteName and CompanyName
    /// apply to accountants.
    /// </summary>
    public class PreparerEditModel
    {
        public string Id { get; set; }

        public string PreparerType { get; set; }

        public string SSN { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        /// <summary>
        /// First lastname, is the name of the individual.
        /// </summary>
        public string LastName { get; set; }

        public string SecondLastName { get; set; }

        /// <summary>
        /// This is the full name if an accountant has been sellected.
        /// </summary>
        public string CompleteName { get; set; }

        /// <summary>
        /// Name of the company, if an accountant has been sellected.
        /// </summary>
        public string CompanyName { get; set; }

        public string Phone { get; set; }

        public string Fax { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// ContactPreparerFactors
        /// </summary>
        public AddressModel Address { get; set; }

        /// <summary>
        /// PINSPreparerFactors
        /// </summary>
        public PINSModel PINS { get; set; }

        public bool IsDefaultPreparer { get; set; }

        public bool IsInactive { get; set; }

        public System.DateTime CreatedOn { get; set; }
    }
}
