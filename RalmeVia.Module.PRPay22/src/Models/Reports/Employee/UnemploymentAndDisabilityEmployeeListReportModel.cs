/*
 * Report row pairing a company's postal address and account number with one employee's personal
 * and postal details. BirthDate and ChauffeurHireDate are kept as strings and are not parsed or
 * formatted here, so they reach the report exactly as the caller set them.
 */
namespace RalmeVia.Module.PRPay22.Models.Reports.Employee
{
    public class UnemploymentAndDisabilityEmployeeListReportModel
    {

        public string EIN { get; set; }
        public string CompanyName { get; set; }
        public string CompanyPostalAddressStreet { get; set; }
        public string CompanyPostalAddressUrbanization { get; set; }
        public string CompanyPostalAddressCity { get; set; }
        public string CompanyPostalAddressState { get; set; }
        public string CompanyPostalAddressZip { get; set; }
        public string AccountNo { get; set; }
        public string SSN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string BirthDate { get; set; }
        public string PostalAddressStreet { get; set; }
        public string PostalAddressUrbanization { get; set; }
        public string PostalAddressCity { get; set; }
        public string PostalAddressState { get; set; }
        public string PostalAddressZip { get; set; }
        public string ChauffeurHireDate { get; set; }
        public string ChauffeurHireState { get; set; }
        public bool ChauffeurMedicalInsurance { get; set; }
    }
}
