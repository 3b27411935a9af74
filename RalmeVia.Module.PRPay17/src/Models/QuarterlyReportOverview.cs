using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.Models
{

    /// <summary>
    /// Quarterly Reports Overview MODEL.
    /// Includes the statuses for all four quarter reports: Files status, Dates to file, report Ids, Dummy past due date indicator.
    /// </summary>
    public class QuarterlyReportOverview : ReportOverview
    {
        /// <summary>
        /// Gets or sets the due date of the first quarter (Apr 30)
        /// </summary>
        public DateTime FirstQuarterDueDate { get; private set; }

        /// <summary>
        /// Gets or sets the due date of the second quarter (Jul 31)
        /// </summary>
        public DateTime SecondQuarterDueDate { get; private set; }

        /// <summary>
        /// Gets or sets the due date of the third quarter (Oct 31)
        /// </summary>
        public DateTime ThirdQuarterDueDate { get; private set; }

        /// <summary>
        /// Gets or sets the due date of the fourth quarter (Jan 31 of the next year)
        /// </summary>
        public DateTime FourthQuarterDueDate { get; private set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="QuarterlyReportOverview"/> class. Calculates the dates of the four quarters based on an anual year.
        /// </summary>
        /// <param name="year">The anual year to use to calculate</param>
        public QuarterlyReportOverview(int year)
        {
            // All four due dates come from the year alone. The fourth quarter is due in January of
            // the following year, so a year of 9999 throws.
            FirstQuarterDueDate = new DateTime(year, 4, 30);
            SecondQuarterDueDate = new DateTime(year, 7, 31);
            ThirdQuarterDueDate = new DateTime(year, 10, 31);
            FourthQuarterDueDate = new DateTime(year + 1, 1, 31);

            // The time is read once, so every quarter is judged against the same instant.
            var date = DateTime.Now;
            Status = new List<ReportStatus>
            {
                ReportStatus.NoWorkDone,
                ReportStatus.NoWorkDone,
                ReportStatus.NoWorkDone,
                ReportStatus.NoWorkDone
            };
            // "0" is a placeholder for a report that has no id yet.
            ReportIds = new List<string>
            {
                "0",
                "0",
                "0",
                "0"
            };
            DateStatus = new List<ReportStatusDateIndicator>(4);
            // A quarter is Close during the 14 days up to its due date, and PastDue once that date
            // has passed. Due dates fall at midnight, so the due day itself already counts as
            // PastDue. For example, on April 20, Q1 (due April 30) is Close because April 20 is on
            // or after April 16.
            DateStatus.Add(date > FirstQuarterDueDate ? ReportStatusDateIndicator.PastDue :
                date < FirstQuarterDueDate.AddDays(-14) ? ReportStatusDateIndicator.Open : ReportStatusDateIndicator.Close);
            DateStatus.Add(date > SecondQuarterDueDate ? ReportStatusDateIndicator.PastDue :
                date < SecondQuarterDueDate.AddDays(-14) ? ReportStatusDateIndicator.Open : ReportStatusDateIndicator.Close);
            DateStatus.Add(date > ThirdQuarterDueDate ? ReportStatusDateIndicator.PastDue :
                date < ThirdQuarterDueDate.AddDays(-14) ? ReportStatusDateIndicator.Open : ReportStatusDateIndicator.Close);
            DateStatus.Add(date > FourthQuarterDueDate ? ReportStatusDateIndicator.PastDue :
                date < FourthQuarterDueDate.AddDays(-14) ? ReportStatusDateIndicator.Open : ReportStatusDateIndicator.Close);
        }
    }
}
