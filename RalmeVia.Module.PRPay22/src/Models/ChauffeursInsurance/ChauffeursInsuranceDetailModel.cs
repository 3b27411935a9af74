/*
 * One chauffeur line: wages, weeks, type id, split name parts beside a single EmployeeName,
 * license and vehicle identifiers, and the sticker payment date.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.ChauffeursInsurance
{
    public class ChauffeursInsuranceDetailModel
    {
        /// <summary>
        /// Wages are a double here, while the filing totals in ChauffeursInsuranceModel are
        /// decimal, so combining them needs a conversion.
        /// </summary>
        public double TotalWages { get; set; }

        public string SSN { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeType { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public string SecondLastName { get; set; }

        public string LicenseNumber { get; set; }
        public int Weeks { get; set; }
        public int? ChauffeurTypeId { get; set; }

        public string LicensePlate { get; set; }
        public string Marbete { get; set; }
        public string Plate { get; set; }
        /// <summary>
        /// Kept as a nullable DateTime, not as a formatted string.
        /// </summary>
        public DateTime? PaiDateSticker { get; set; }



    }
}
