/*
 * Bundles a company's 943 return for one year: company details, the form and its 943A attachment,
 * plus status and recalculation flags.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS943Model
    {
        public string Id { get; set; }

        /// <summary>
        /// Creates CompanyInformation and Form up front so callers can fill them directly, but
        /// IRS943A is left null until assigned.
        /// </summary>
        public IRS943Model()
        {
            CompanyInformation = new IRS943CompanyInfoModel();
            Form = new IRS943FormModel();
        }

        public string CompanyId { get; set; }
        public Int32 Year { get; set; }

        public IRS943CompanyInfoModel CompanyInformation { get; set; }
        public IRS943FormModel Form { get; set; }
        public IRS943AFormModel IRS943A { get; set; }

        public bool IsFinalReturn { get; set; }

        public bool Submitted { get; set; }

        public bool RecalculateForm { get; set; }

        public bool RecalcTaxLiability { get; set; }
    }
}
