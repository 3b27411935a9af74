/*
 * Result counterpart of IRS941Model with the same members, except that Quarter is a string and
 * Part1 and ScheduleB use the result model types. The constructor creates only CompanyInformation,
 * so both sections start null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS941ResultModel
    {
        public string Id { get; set; }

        public IRS941ResultModel()
        {
            CompanyInformation = new IRS941CompanyInfoModel();
        }

        public string CompanyId { get; set; }
        public string Quarter { get; set; }
        public int Year { get; set; }
        public bool Submitted { get; set; }
        public string SubmittedStatus { get; set; }
        public bool ManuallySubmitted { get; set; }
        public bool EfileEarlyDate { get; set; }
        public IRS941CompanyInfoModel CompanyInformation { get; set; }
        public IRS941Part1ResultModel Part1 { get; set; }
        public IRS941ScheduleBResultModel ScheduleB { get; set; }
    }
}
