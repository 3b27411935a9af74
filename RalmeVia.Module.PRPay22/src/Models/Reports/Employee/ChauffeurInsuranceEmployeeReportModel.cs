/*
 * Report row for chauffeur insurance. Weeks, quarter and year are kept as strings, so any
 * formatting or checking happens where the row is built or printed.
 */
namespace RalmeVia.Module.PRPay22.Models.Reports.Employee
{
    public class ChauffeurInsuranceEmployeeReportModel
    {
        public string EIN { get; set; }
        public string CompanyName { get; set; }
        public string AccountNumber { get; set; }
        public string SSN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string LicenseNumber { get; set; }
        public string Weeks { get; set; }
        public string Quarter { get; set; }
        public string Year { get; set; }
    }
}
