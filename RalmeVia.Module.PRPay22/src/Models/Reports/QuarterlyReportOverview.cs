/*
 * Sets up a report's four quarterly overview entries when it is built. Due dates are fixed for the
 * given year: April 30, July 31 and October 31, and January 31 of the next year. Status, ReportIds
 * and DateStatus are parallel lists, with index 0 to 3 standing for quarters one to four.
 */
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.Reports
{
    public class QuarterlyReportOverview : ReportOverview
    {
        public DateTime FirstQuarterDueDate { get; private set; }
        public DateTime SecondQuarterDueDate { get; private set; }
        public DateTime ThirdQuarterDueDate { get; private set; }
        public DateTime FourthQuarterDueDate { get; private set; }
        
        public QuarterlyReportOverview(int year)
        {
            this.FirstQuarterDueDate = new DateTime(year, 4, 30);
            this.SecondQuarterDueDate = new DateTime(year, 7, 31);
            this.ThirdQuarterDueDate = new DateTime(year, 10, 31);
            // The fourth quarter falls due in the next calendar year; for year 2022 that is
            // 2023-01-31.
            this.FourthQuarterDueDate = new DateTime(year + 1, 1, 31);
            var today = DateTime.Now;
            this.Status = new List<ReportStatus>(){ 
                ReportStatus.NoWorkDone, 
                ReportStatus.NoWorkDone, 
                ReportStatus.NoWorkDone, 
                ReportStatus.NoWorkDone
            };
            this.ReportIds = new List<string>(){"0","0","0","0"};
            // Each quarter is DueSoon from 14 days before its due date. For a 2022 first-quarter
            // due date of 2022-04-30, any time before 2022-04-16 00:00 is TooEarly, and any time
            // after 2022-04-30 00:00 is OverDue. Because DateTime.Now includes the time of day, a
            // moment on April 30 itself already counts as OverDue.
            this.DateStatus = new List<ReportStatusDateIndicator>(4);
            this.DateStatus.Add(
                (today > this.FirstQuarterDueDate) ? ReportStatusDateIndicator.OverDue :
                (today < this.FirstQuarterDueDate.AddDays(-14)) ? ReportStatusDateIndicator.TooEarly :
                ReportStatusDateIndicator.DueSoon
            );
            this.DateStatus.Add(
                (today > this.SecondQuarterDueDate) ? ReportStatusDateIndicator.OverDue :
                (today < this.SecondQuarterDueDate.AddDays(-14)) ? ReportStatusDateIndicator.TooEarly :
                ReportStatusDateIndicator.DueSoon
            );
            this.DateStatus.Add(
                (today > this.ThirdQuarterDueDate) ? ReportStatusDateIndicator.OverDue :
                (today < this.ThirdQuarterDueDate.AddDays(-14)) ? ReportStatusDateIndicator.TooEarly :
                ReportStatusDateIndicator.DueSoon
            );
            this.DateStatus.Add(
                (today > this.FourthQuarterDueDate) ? ReportStatusDateIndicator.OverDue :
                (today < this.FourthQuarterDueDate.AddDays(-14)) ? ReportStatusDateIndicator.TooEarly :
                ReportStatusDateIndicator.DueSoon
            );
        }
    }
}
