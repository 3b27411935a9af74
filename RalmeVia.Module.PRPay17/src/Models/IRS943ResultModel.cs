/*
 * Output shape of a 943 return for one year, with result types for the form and the attachment and
 * no recalculation flags.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS943ResultModel
    {
        public string Id { get; set; }

        /// <summary>
        /// All three parts are created here, so unlike IRS943Model a new instance has a non-null
        /// IRS943A.
        /// </summary>
        public IRS943ResultModel()
        {
            CompanyInformation = new IRS943CompanyInfoModel();
            Form = new IRS943FormResultModel();
            IRS943A = new IRS943AFormResultModel();
        }

        public string CompanyId { get; set; }
        public Int32 Year { get; set; }

        public IRS943CompanyInfoModel CompanyInformation { get; set; }
        public IRS943FormResultModel Form { get; set; }
        public IRS943AFormResultModel IRS943A { get; set; }

        public bool IsFinalReturn { get; set; }

        public bool Submitted { get; set; }
    }
}
