/*
 * Two shapes of a 944 return. IRS944Model carries the editable input parts with decimal amounts.
 * IRS944ResultModel carries the same header, parts whose values are strings, and submission
 * status.
 */
namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS944
{
    public class IRS944Model
    {
        /// <summary>
        /// Part3 is not created here, so unlike the other three sections it stays null until
        /// assigned.
        /// </summary>
        public IRS944Model()
        {
            CompanyInformation = new IRS944CompanyInfoModel();
            Part1 = new IRS944Part1Model();
            Part2 = new IRS944Part2Model();
        }

        public string Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }
        public string FiscalYear { get; set; }

        public bool IsFinalReturn { get; set; }
        public bool Submitted { get; set; }

        public IRS944CompanyInfoModel CompanyInformation { get; set; }
        public IRS944Part1Model Part1 { get; set; }
        public IRS944Part2Model Part2 { get; set; }
        public IRS944Part3Model Part3 { get; set; }

        //Manually recalculate
        public bool RecalculatePart1 { get; set; }
    }

    public class IRS944ResultModel
    {
        /// <summary>
        /// Unlike the input model, all four sections are created here, Part3 included, so a result
        /// can be filled in without null checks.
        /// </summary>
        public IRS944ResultModel()
        {
            CompanyInformation = new IRS944CompanyInfoModel();
            Part1 = new IRS944Part1ResultModel();
            Part2 = new IRS944Part2ResultModel();
            Part3 = new IRS944Part3ResultModel();
        }

        public string Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }

        public bool IsFinalReturn { get; set; }
        public bool Submitted { get; set; }
        public string SubmittedStatus { get; set; }
        /// <summary>
        /// Kept next to Submitted as a separate flag; nothing here ties the two together.
        /// </summary>
        public bool ManuallySubmitted { get; set; }

        public IRS944CompanyInfoModel CompanyInformation { get; set; }
        public IRS944Part1ResultModel Part1 { get; set; } // result will be in string format
        public IRS944Part2ResultModel Part2 { get; set; } // result will be in string format
        public IRS944Part3ResultModel Part3 { get; set; } // result will be in string format
    }
}
