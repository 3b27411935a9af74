/*
 * Builds a single-entry annual report overview: its one status starts as NoWorkDone, its one
 * report id is "0", and its one date indicator compares the current local time with the due and
 * warning dates.
 */
using System;
using System.Collections.Generic;

using RalmeVia.Module.PRPay17.Models.Integration;

namespace RalmeVia.Module.PRPay17.Models
{
    public class AnnualReportOverview : ReportOverview
    {
        public DateTime DueDate { get; private set; }
        public DateTime WarnOnDate { get; private set; }

        public AnnualReportOverview(DateTime dueDate, DateTime warnOnDate)
        {
            DueDate = dueDate;
            WarnOnDate = warnOnDate;

            DateTime currentDate = DateTime.Now;

            Status = new List<ReportStatus> { ReportStatus.NoWorkDone };
            ReportIds = new List<string> { "0" };
            DateStatus = new List<ReportStatusDateIndicator>(1);

            // Checked in order: after DueDate gives Expired, else before WarnOnDate gives Future,
            // else Warning, so a moment between WarnOnDate and DueDate, inclusive, gives Warning.
            DateStatus.Add(currentDate > DueDate ? ReportStatusDateIndicator.Expired : currentDate < WarnOnDate ? ReportStatusDateIndicator.Future : ReportStatusDateIndicator.Warning);
        }
    }
}
