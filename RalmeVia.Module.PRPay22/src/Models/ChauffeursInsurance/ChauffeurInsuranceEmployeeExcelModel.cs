namespace RalmeVia.Module.PRPay22.Models.ChauffeursInsurance
{
    /// <summary>
    /// One row of the chauffeurs' insurance employee sheet: the columns in the order written.
    /// </summary>
    public class ChauffeurInsuranceEmployeeExcelModel
    {
        public string SSN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string LicenseNumber { get; set; }
        public string Weeks { get; set; }
    }
}
