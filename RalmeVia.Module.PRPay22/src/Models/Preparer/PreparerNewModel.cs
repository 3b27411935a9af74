namespace RalmeVia.Module.PRPay22.Models.Preparer
{
    /// <summary>
    /// Address and PINS are created up front so nested fields can be bound without null checks.
    /// </summary>
    public class PreparerNewModel
    {
        public PreparerNewModel()
        {
            Address = new AddressModel();
            PINS = new PINSModel();
        }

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

        public bool IsDefaultPreparer { get; set; }

        /// <summary>
        /// ContactPreparerFactors
        /// </summary>
        public AddressModel Address { get; set; }

        /// <summary>
        /// PINSPreparerFactors
        /// </summary>
        public PINSModel PINS { get; set; }
    }
}
