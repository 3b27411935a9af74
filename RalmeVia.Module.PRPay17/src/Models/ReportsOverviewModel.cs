using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Reports Overview MODEL.
    /// Includes the report statuses and details for ALL possible reports, including Q1, Q2, Q3, Q4, and both Full-Fiscal years, even if the company does not have any.
    /// </summary>
    public class ReportsOverviewModel
    {
        /// <summary>
        /// Gets or sets the quarterly reports overview. Key - Form NAME : ReportOverview
        /// </summary>
        public Dictionary<string, ReportOverview> Quarterly { get; set; }

        /// <summary>
        /// Gets or sets the anual reports overview. Key - Form NAME : ReportOverview
        /// </summary>
        public Dictionary<string, ReportOverview> Annual { get; set; }


        /// <summary>
        /// Gets or sets the date this controller was generated (used by Ajax calls)
        /// </summary>
        public string DateCreated { get; set; }
    }
}
