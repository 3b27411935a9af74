/*
 * Input shape of an IRS 941 quarterly filing. It holds the company, the quarter and year, the
 * submission flags and the Part1 and ScheduleB sections. Only CompanyInformation is created in the
 * constructor, so Part1 and ScheduleB stay null until set.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS941Model
    {
        public string Id { get; set; }

        public IRS941Model()
        {
            CompanyInformation = new IRS941CompanyInfoModel();
        }

        public string CompanyId { get; set; }
        public int Quarter { get; set; }
        public int Year { get; set; }
        public bool Submitted { get; set; }
        public string SubmittedStatus { get; set; }
        public bool ManuallySubmitted { get; set; }
        public bool EfileEarlyDate { get; set; }
        public IRS941CompanyInfoModel CompanyInformation { get; set; }
        public IRS941Part1Model Part1 { get; set; }
        public IRS941ScheduleBModel ScheduleB { get; set; }
    }
}
