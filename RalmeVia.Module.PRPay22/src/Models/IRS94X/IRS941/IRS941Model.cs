/*
 * Holds a quarterly return in two parallel shapes. IRS941Model carries numbers: Quarter is an int
 * and the worksheet amounts are decimals. IRS941ResultModel uses the same member names but holds
 * strings for Quarter and for every worksheet amount, and it points to result variants of Part1,
 * Part3 and Schedule B. Both constructors create CompanyInformation, which in turn creates its own
 * nested address and department objects. Part1, Part3 and ScheduleB stay null until assigned.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS941
{
    public class IRS941Model
    {
        public string Id { get; set; }

        /// <summary>
        /// CompanyInformation is never null after construction, so code can write into it at once.
        /// </summary>
        public IRS941Model()
        {
            CompanyInformation = new IRS941CompanyInfoModel();
        }
        public string CompanyId { get; set; }
        /// <summary>
        /// No range check is done here, so any int is accepted.
        /// </summary>
        public int Quarter { get; set; }
        public int Year { get; set; }
        public bool Submitted { get; set; }
        public string SubmittedStatus { get; set; }
        public bool ManuallySubmitted { get; set; }
        public bool EfileEarlyDate { get; set; }
        public IRS941CompanyInfoModel CompanyInformation { get; set; }
        public IRS941Part1Model Part1 { get; set; }
        public IRS941Part3Model Part3 { get; set; }
        public IRS941ScheduleBModel ScheduleB { get; set; }
        /// <summary>
        /// The worksheet fields are named by step and line, as in 1C or 2Aii. They are decimals
        /// that default to 0 until a caller sets them.
        /// </summary>
        public decimal Worksheet1StepOne1C { get; set; }
        public decimal Worksheet1StepOne1D { get; set; }
        public decimal Worksheet1StepOne1E { get; set; }
        public decimal Worksheet1StepOne1F { get; set; }
        public decimal Worksheet1StepOne1G { get; set; }
        public decimal Worksheet1StepOne1H { get; set; }
        public decimal Worksheet1StepOne1J { get; set; }
        public decimal Worksheet1StepOne1Ji { get; set; }
        public decimal Worksheet1StepOne1K { get; set; }
        public decimal Worksheet1StepOne1L { get; set; }
        public decimal Worksheet1StepTwo2Ai { get; set; }
        public decimal Worksheet1StepTwo2Aii { get; set; }
        public decimal Worksheet1StepTwo2Aiii { get; set; }
        public decimal Worksheet1StepTwo2C { get; set; }
        public decimal Worksheet1StepTwo2D { get; set; }
        public decimal Worksheet1StepTwo2Ei { get; set; }
        public decimal Worksheet1StepTwo2Eii { get; set; }
        public decimal Worksheet1StepTwo2Eiii { get; set; }
        public decimal Worksheet1StepTwo2G { get; set; }
        public decimal Worksheet1StepTwo2H { get; set; }
        public decimal Worksheet1StepTwo2I { get; set; }
        public decimal Worksheet1StepTwo2J { get; set; }
        public decimal Worksheet1StepTwo2K { get; set; }
    }

    /// <summary>
    /// The member names match IRS941Model one for one, so a field-by-field copy lines up. Amounts
    /// arrive here already as text, so any formatting is chosen by whoever fills this model.
    /// </summary>
    public class IRS941ResultModel
    {
        public string Id { get; set; }

        public IRS941ResultModel()
        {
            CompanyInformation = new IRS941CompanyInfoModel();
        }
        public string CompanyId { get; set; }
        /// <summary>
        /// This is a string here but an int in IRS941Model, so copying between the two needs a
        /// conversion.
        /// </summary>
        public string Quarter { get; set; }
        public int Year { get; set; }
        public bool Submitted { get; set; }
        public string SubmittedStatus { get; set; }
        public bool ManuallySubmitted { get; set; }
        public bool EfileEarlyDate { get; set; }
        public IRS941CompanyInfoModel CompanyInformation { get; set; }
        public IRS941Part1ResultModel Part1 { get; set; }
        public IRS941Part3ResultModel Part3 { get; set; }
        public IRS941ScheduleBResultModel ScheduleB { get; set; }
        /// <summary>
        /// Unset worksheet strings are null rather than "0".
        /// </summary>
        public string Worksheet1StepOne1C { get; set; }
        public string Worksheet1StepOne1D { get; set; }
        public string Worksheet1StepOne1E { get; set; }
        public string Worksheet1StepOne1F { get; set; }
        public string Worksheet1StepOne1G { get; set; }
        public string Worksheet1StepOne1H { get; set; }
        public string Worksheet1StepOne1J { get; set; }
        public string Worksheet1StepOne1Ji { get; set; }
        public string Worksheet1StepOne1K { get; set; }
        public string Worksheet1StepOne1L { get; set; }
        public string Worksheet1StepTwo2Ai { get; set; }
        public string Worksheet1StepTwo2Aii { get; set; }
        public string Worksheet1StepTwo2Aiii { get; set; }
        public string Worksheet1StepTwo2C { get; set; }
        public string Worksheet1StepTwo2D { get; set; }
        public string Worksheet1StepTwo2Ei { get; set; }
        public string Worksheet1StepTwo2Eii { get; set; }
        public string Worksheet1StepTwo2Eiii { get; set; }
        public string Worksheet1StepTwo2G { get; set; }
        public string Worksheet1StepTwo2H { get; set; }
        public string Worksheet1StepTwo2I { get; set; }
        public string Worksheet1StepTwo2J { get; set; }
        public string Worksheet1StepTwo2K { get; set; }
    }
}
