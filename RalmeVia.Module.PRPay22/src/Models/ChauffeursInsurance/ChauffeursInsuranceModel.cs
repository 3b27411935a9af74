/*
 * Holds one quarterly chauffeurs' insurance filing for a company: quarter and year, totals,
 * self-employed data, detail rows, company block and credit memo data. The constructor creates
 * only CompanyInformation, so Details and SelfEmployeeInfo are null until assigned.
 */
using RalmeVia.Module.PRPay22.Models.Employee;
using RalmeVia.Module.PRPay22.Models.Payroll;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.ChauffeursInsurance
{
    public class ChauffeursInsuranceModel
    {
        public ChauffeursInsuranceModel()
        {
            this.CompanyInformation = new ChauffeursInsuranceCompanyInfoModel();
        }

        public string Id { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string EIN { get; set; }

        public int Quarter { get; set; }
        /// <summary>
        /// Quarter bounds are plain strings, and nothing here parses or checks them against Quarter
        /// or Year.
        /// </summary>
        public string QuarterEnd { get; set; }
        public string QuarterStart { get; set; }
        public int Year { get; set; }
        public bool Submitted { get; set; }
        public bool IsSelfEmployed { get; set; }

        /// <summary>
        /// Money amounts are decimal, whereas wages in the detail rows are double.
        /// </summary>
        public decimal PaymentAmount { get; set; }
        public decimal TotalTaxDue { get; set; }
        public int TotalWeeksPaid { get; set; }
        public int? ChauffeurTypeId { get; set; }
        public int? TotalEmployees { get; set; }
       
        public string EmployeeName { get; set; }

        //Self Employee information
        public string FileName { get; set; }
        /// <summary>
        /// These self-employed fields sit beside SelfEmployeeInfo, which has the same fields, and
        /// nothing here copies between them.
        /// </summary>
        public string LicenseNumber { get; set; }
        public string LicensePlate { get; set; }
        public string Marbete { get; set; }
        public string SSN { get; set; }
        public DateTime? PaiDateSticker { get; set; }

        public bool HasChauffeurs { get; set; }
        public bool HasSelfEmployees { get; set; }

        public ChauffeursInsuranceDetailModel SelfEmployeeInfo { get; set; }

        /// <summary>
        /// Null until assigned; the constructor does not create it.
        /// </summary>
        public IList<ChauffeursInsuranceDetailModel> Details { get; set; }

        public ChauffeursInsuranceCompanyInfoModel CompanyInformation { get; set; }

        /// <summary>
        /// Credit memo data: a flag, a receipt number and the excess paid, with no rule here tying
        /// them together.
        /// </summary>
        public bool HaveCreditMemo { get; set; }
        public string ReceiptNumber { get; set; }
        public decimal ExcessPaid { get; set; }

    }
}
