/*
 * Input shape of a company's 944 return for one year, holding company details, the Part1 and Part2
 * amounts, and status flags.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS944Model
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public Int32 Year { get; set; }

        public string FiscalYear { get; set; }

        public bool IsFinalReturn { get; set; }
        public bool Submitted { get; set; }

        public IRS944CompanyInfoModel CompanyInformation { get; set; }
        public IRS944Part1Model Part1 { get; set; }
        public IRS944Part2Model Part2 { get; set; }

        /// <summary>
        /// All three sections are created here, so a new model can be filled without null checks,
        /// while RecalculatePart1 starts false.
        /// </summary>
        public IRS944Model()
        {
            CompanyInformation = new IRS944CompanyInfoModel();
            Part1 = new IRS944Part1Model();
            Part2 = new IRS944Part2Model();
        }

        public bool RecalculatePart1 { get; set; }
    }
}
