/*
 * Stored, named template of type ConversionTemplateType. It holds one string per payroll item,
 * from wages through deductions. How each string is read is not set out in this type.
 */
using System;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    [Serializable]
    public class ConversionTemplate : RavenEntity
    {
        public string Name { get; set; }

        public ConversionTemplateType Type { get; set; }

        /// <summary>
        /// Every item, including amounts such as Wages and Withholding, is held as a string, so
        /// these fields carry text rather than numbers.
        /// </summary>
        public string Wages { get; set; }

        public string Commissions { get; set; }

        public string Allowances { get; set; }

        public string Tips { get; set; }

        public string N401K { get; set; }

        public string OtherRetirement { get; set; }

        public string Reimbursements { get; set; }

        public string Cafeteria { get; set; }

        public string CODA { get; set; }

        public string Law324 { get; set; }

        public string Withholding { get; set; }

        public string SocialSecurity { get; set; }

        public string Medicare { get; set; }

        public string MedicarePlus { get; set; }

        public string Disability { get; set; }

        public string Chauffeur { get; set; }

        public string OtherDeductions { get; set; }
    }
}
