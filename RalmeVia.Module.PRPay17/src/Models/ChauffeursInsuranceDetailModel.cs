using System;
using RalmeVia.Module.PRPay17.Service;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Detail of chauffeurs insurance filed. Represents an owner or driver
    /// </summary>
    public class ChauffeursInsuranceDetailModel
    {
        /// <summary>
        /// This value is an auto calculated total based on <see cref="ShiftModel"/>. NOT required
        /// </summary>
        public double TotalWages { get; set; }
        
        /// <summary>
        /// Identifies the owner or driver on this line.
        /// </summary>
        public string SSN { get; set; }
        
        /// <summary>
        /// Conditional Required field at <see cref="ChauffeursInsuranceValidator{TModel}"/>
        /// </summary>
        public string EmployeeName { get; set; }
        
        public string EmployeeType { get; set; }

        /// <summary>
        /// Conditional required field at <see cref="ChauffeursInsuranceValidator{TModel}"/>
        /// All first name validation is made at that level.
        /// </summary>
        public string FirstName { get; set; }
        
        /// <summary>
        /// Conditional required field at <see cref="ChauffeursInsuranceValidator{TModel}"/>
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Conditional required field at <see cref="ChauffeursInsuranceValidator{TModel}"/>
        /// </summary>
        public string MiddleName { get; set; }
        
        /// <summary>
        /// Conditional required field at <see cref="ChauffeursInsuranceValidator{TModel}"/>
        /// </summary>
        public string SecondLastName { get; set; }
        
        /// <summary>
        /// Only use it if Employee type is <see cref="ChauffeursInsuranceService.SelfEmployeeChauffeurEmployeeType"/>
        /// on new Quarter View only
        /// </summary>
        public string LicenseNumber { get; set; }

        /// <summary>
        /// Used on view and validations
        /// </summary>
        public int Weeks { get; set; }
        
        /// <summary>
        /// Nullable, so a line may be saved without a chauffeur type.
        /// </summary>
        public int? ChauffeurTypeId { get; set; }

        public string LicensePlate { get; set; }

        public string Marbete { get; set; }
        
        public string Plate { get; set; }
        
        /// <summary>
        /// The member name is used as it stands; it matches the one on ChauffeursInsuranceModel.
        /// </summary>
        public DateTime? PaiDateSticker { get; set; }
    }
}
