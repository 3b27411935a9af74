/*
 * Sets up one annual report's overview entry when it is built. Status starts as NoWorkDone and
 * ReportIds as "0". The date status compares the current time with the given due and warning
 * dates: after dueDate it is OverDue, before warnOnDate it is TooEarly, and otherwise DueSoon.
 */
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.Reports
{
    public class AnnualReportOverview : ReportOverview
    {
        public DateTime DueDate { get; private set; }
        public DateTime WarnOnDate { get; private set; }
        
        public AnnualReportOverview(DateTime dueDate, DateTime warnOnDate)
        {
            this.DueDate = dueDate;
            this.WarnOnDate = warnOnDate;
            var today = DateTime.Now;
            this.Status = new List<ReportStatus>(){ReportStatus.NoWorkDone};
            this.ReportIds = new List<string>(){"0"};
            this.DateStatus = new List<ReportStatusDateIndicator>(1);
            // The due date is checked first, so a time after both dates counts as OverDue.
            this.DateStatus.Add(
                (today > this.DueDate) ? ReportStatusDateIndicator.OverDue :
                (today < this.WarnOnDate) ? ReportStatusDateIndicator.TooEarly :
                ReportStatusDateIndicator.DueSoon                
            );
        }
    }
}
