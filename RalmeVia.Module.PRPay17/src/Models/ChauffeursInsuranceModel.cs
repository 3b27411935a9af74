using RalmeVia.Module.PRPay16.Service.DTOs;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Model view for chauffeurs insurance file
    /// </summary>
    public class ChauffeursInsuranceModel
    {
        /// <summary>
        /// Details and SelfEmployeeInfo are not created here and may arrive null.
        /// </summary>
        public ChauffeursInsuranceModel()
        {
            CompanyInformation = new ChauffeursInsuranceCompanyInfoModel();
        }

        /// <summary>
        /// Make visible on views on <see cref="CompanyInformation"/>
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Gets may be required in case of a first time save
        /// </summary>
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        /// <summary>
        /// Quarter and Year pick the filing period, and QuarterStart and QuarterEnd hold the
        /// matching dates as text.
        /// </summary>
        public int Quarter { get; set; }

        public string QuarterEnd { get; set; }
        public string QuarterStart { get; set; }

        public int Year { get; set; }
        public bool Submitted { get; set; }

        public bool IsSelfEmployed { get; set; }
        /// <summary>
        /// Money is decimal here, unlike the string amounts on the CFSE model.
        /// </summary>
        public decimal PaymentAmount { get; set; }
        public decimal TotalTaxDue { get; set; }
        /// <summary>
        /// Weeks are summed over the lines, the same unit as Weeks on each detail.
        /// </summary>
        public int TotalWeeksPaid { get; set; }
        public int? ChauffeurTypeId { get; set; }
        public int? TotalEmployees { get; set; }
        public string EmployeeName { get; set; }
        public string FileName { get; set; }
        public string LicenseNumber { get; set; }
        public string LicensePlate { get; set; }
        public string Marbete { get; set; }
        public string SSN { get; set; }
        
        public DateTime? PaiDateSticker { get; set; }
        
        /// <summary>
        /// Conditional Required at <see cref="ChauffeursInsuranceValidator{TModel}"/>
        /// </summary>
        public bool HasChauffeurs { get; set; }
        
        /// <summary>
        /// Conditional Required at <see cref="ChauffeursInsuranceValidator{TModel}"/>
        /// </summary>
        public bool HasSelfEmployees { get; set; }

        /// <summary>
        /// Conditional Required at <see cref="ChauffeursInsuranceValidator{TModel}"/>
        /// </summary>
        public ChauffeursInsuranceDetailModel SelfEmployeeInfo { get; set; }

        /// <summary>
        /// Maximum 200 owners - Conditional Required at <see cref="ChauffeursInsuranceValidator{TModel}"/>
        /// </summary>
        public IList<ChauffeursInsuranceDetailModel> Details { get; set; }

        public ChauffeursInsuranceCompanyInfoModel CompanyInformation { get; set; }
        
        /// <summary>
        /// Conditional required field. Required if the tax due is less than the amounts paid for each quarter.
        /// </summary>
        public bool HaveCreditMemo { get; set; }
        
        /// <summary>
        /// Conditional required field. Required only if the user select true to <see cref="HaveCreditMemo"/>
        /// </summary>
        public string ReceiptNumber { get; set; }
        
        /// <summary>
        /// Make it visible. Conditional required field. Required only if the user select true to <see cref="HaveCreditMemo"/>
        /// </summary>
        public decimal ExcessPaid { get; set; }
    }
}
