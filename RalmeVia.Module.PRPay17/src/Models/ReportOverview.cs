using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// These names are sent to the client as strings, so renaming a member breaks the class checks
    /// in GetNgClasses.
    /// </summary>
    public enum ReportStatusDateIndicator
    {
        Open,
        Close,
        PastDue
    }

    /// <summary>
    /// Report Overview MODEL. Contains if the report is enabled, its statuses and ids for quarterly reports.
    /// </summary>
    public class ReportOverview
    {
        /// <summary>
        /// Gets of sets whereas or the report is enabled (only for 940, and 941)
        /// </summary>
        public bool IsEnabled { get; set; }
    
        /// <summary>
        /// Gets or sets the list of all the ReportStatus values for the report (4 or 2)
        /// </summary>
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<ReportStatus> Status { get; set; }

        /// <summary>
        /// Gets or sets the list of the date status indicator for the due date of each report (open, close, or pastdue)
        /// </summary>
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<ReportStatusDateIndicator> DateStatus { get; set; }

        /// <summary>
        /// Gets the list of report ids per quarterly. Null-Or-Empty if SubmitDate != NoWorkDone. Contains actual Eform Secondary Id if generated.
        /// </summary>
        public List<string> ReportIds { get; set; }

        
        public string DateCreated { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportOverview"/> class.
        /// </summary>
        public ReportOverview()
        {
            // Uses the server's local time with a 12-hour clock. The string is set again every
            // time an instance is created or deserialized, before any stored value is applied.
            DateCreated = DateTime.Now.ToString("MM/dd/yyyy hh:mm tt");
        }
    }
}
