/*
 * Groups quarterly and annual report overviews under string keys, with a creation time. The JSON
 * settings on the status lists write enum items by name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RalmeVia.Module.PRPay22.Models.Reports
{
    public class ReportsOverviewModel
    {
        public Dictionary<string, ReportOverview> Quarterly { get; set; }
        public Dictionary<string, ReportOverview> Annual { get; set; }
        public string DateCreated { get; set; }
    }

    public class ReportOverview
    {
        public bool IsEnabled { get; set; }

        /// <summary>
        /// ItemConverterType applies StringEnumConverter to each list item, so statuses serialize
        /// as names, not numbers.
        /// </summary>
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<ReportStatus> Status { get; set; }

        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<ReportStatusDateIndicator> DateStatus { get; set; }

        public List<string> ReportIds { get; set; }
        public string DateCreated { get; set; }

        public ReportOverview()
        {
            // Runs before any derived constructor. It uses the current culture, a 12-hour clock
            // and an AM/PM marker, for example "03/15/2022 02:30 PM".
            this.DateCreated = DateTime.Now.ToString("MM/dd/yyyy hh:mm tt");
        }
    }
}
