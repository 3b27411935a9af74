using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure
{
    /// <summary>
    /// This is the structure of the Chauffeurs Insurance File
    /// It is a fixed length file
    /// </summary>
    [FixedLengthRecord]
    public class ChauffeursInsuranceFileStructure
    {
        /// <summary>
        /// Account No.
        /// </summary>
        [FieldFixedLength(10)]
        public string AccountNumber;

        /// <summary>
        /// Name of the company
        /// </summary>
        [FieldFixedLength(75)]
        public string CommercialName;

        /// <summary>
        /// SSN
        /// </summary>
        [FieldFixedLength(9)]
        public string SocialSecurity;

        /// <summary>
        /// First name
        /// </summary>
        [FieldFixedLength(30)]
        public string FirstName;

        /// <summary>
        /// Middle Initial
        /// </summary>
        [FieldFixedLength(1)]
        public string MiddleInitial;

        /// <summary>
        /// Last Name (Paternal)
        /// </summary>
        [FieldFixedLength(30)]
        public string LastName;
      
        /// <summary>
        /// Last Name (Mothers)
        /// </summary>
        [FieldFixedLength(30)]
        public string SecondLastName;

        /// <summary>
        /// License Number
        /// </summary>
        [FieldFixedLength(7)]
        public string LicenseNumber;

        /// <summary>
        /// Weeks Worked
        /// </summary>
        [FieldFixedLength(2)]
        public string Weeks;

        /// <summary>
        /// Quarter (1,2,3,4)
        /// </summary>
        [FieldFixedLength(1)]
        public string Quarter;
      
        /// <summary>
        /// Year (AAAA)
        /// </summary>
        [FieldFixedLength(4)]
        public string Year;
    }
}
