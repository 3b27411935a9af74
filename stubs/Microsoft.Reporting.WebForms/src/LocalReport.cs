// Stand-in for Microsoft.Reporting.WebForms (ReportViewer; no registry serves it): a local report that keeps its
// data sources and parameters and renders them plainly; the report definition (RDL) is only stored, never read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Reporting.WebForms
{
    public class LocalReport
    {
        private readonly List<ReportParameter> _parameters = new List<ReportParameter>();

        public LocalReport()
        {
            DataSources = new List<ReportDataSource>();
        }

        public string ReportPath { get; set; }

        public string DisplayName { get; set; }

        public IList<ReportDataSource> DataSources { get; private set; }

        /// <summary>
        /// Keeps the given parameters; one with the name of a parameter already set replaces it.
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                _parameters.RemoveAll(p => string.Equals(p.Name, parameter.Name, StringComparison.OrdinalIgnoreCase));
                _parameters.Add(parameter);
            }
        }

        /// <summary>
        /// "PDF" gives a PDF document, "Excel" an .xls workbook (names compared case-insensitively),
        /// each holding the display name, the parameters and the rows of every data source.
        /// </summary>
        public byte[] Render(string format)
        {
            var title = DisplayName ?? string.Empty;
            var parameters = _parameters.Select(p => new KeyValuePair<string, string>(p.Name, string.Join(", ", p.Values))).ToList();
            var tables = DataSources.Select(ReportTable.From).ToList();

            if (string.Equals(format, "PDF", StringComparison.OrdinalIgnoreCase))
                return ReportWriter.Pdf(title, parameters, tables);

            if (string.Equals(format, "Excel", StringComparison.OrdinalIgnoreCase))
                return ReportWriter.Excel(title, parameters, tables);

            throw new NotSupportedException("Render format not supported: " + format);
        }
    }
}
