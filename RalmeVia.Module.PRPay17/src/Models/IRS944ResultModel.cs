/*
 * Output shape of a 944 return, with string-based Part1 and Part2 results and submission status
 * text alongside the flags.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS944ResultModel
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public Int32 Year { get; set; }

        public bool IsFinalReturn { get; set; }
        public bool Submitted { get; set; }
        public string SubmittedStatus { get; set; }
        public bool ManuallySubmitted { get; set; }

        public IRS944CompanyInfoModel CompanyInformation { get; set; }
        public IRS944Part1ResultModel Part1 { get; set; }
        public IRS944Part2ResultModel Part2 { get; set; }

        /// <summary>
        /// Creates all three parts. CompanyInformation reuses the input model's type, so the final
        /// wage date keeps its yyyy-MM-dd form.
        /// </summary>
        public IRS944ResultModel()
        {
            CompanyInformation = new IRS944CompanyInfoModel();
            Part1 = new IRS944Part1ResultModel();
            Part2 = new IRS944Part2ResultModel();
        }
    }
}
