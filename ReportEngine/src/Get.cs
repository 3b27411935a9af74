/*
 * Renders a report definition file to bytes in PDF or Excel form. The list overload builds a
 * ReportViewer, converts each DataSource to a ReportDataSource and each dictionary pair to a
 * ReportParameter, binds them, and then renders. The single-source overload wraps its argument in
 * a one-item list and delegates. Null or empty inputs convert to empty lists.
 */
using System.Collections.Generic;
using Microsoft.Reporting.WebForms;

namespace ReportEngine
{
    public class Get
    {
        public static byte[] Report(
            string         rdlPath,
            Dictionary<string, string> parameters,
            List<DataSource>           dataSources, 
            ReportFormat   reportFormat = ReportFormat.Pdf
        )
        {
            var report = new ReportViewer();

            report.LocalReport.ReportPath = rdlPath;
            report.LocalReport.DisplayName = "Report";

            // Clearing first means only the converted sources are bound to this report.
            report.LocalReport.DataSources.Clear();

            foreach (var dataSource in ConvertDataSources(dataSources))
            {
                report.LocalReport.DataSources.Add(dataSource);
            }

            var reportParameters = ConvertParameters(parameters);
            report.LocalReport.SetParameters(reportParameters);

            // The enum member's name is the format string, so ReportFormat.Excel is rendered as
            // "Excel".
            return report.LocalReport.Render(reportFormat.ToString());
        }

        public static byte[] Report(
            string         rdlPath,
            Dictionary<string, string> parameters,
            DataSource                 dataSource, 
            ReportFormat               reportFormat = ReportFormat.Pdf
        )
        {
            return Report(
                rdlPath, 
                parameters,
                new List<DataSource> { dataSource }, 
                reportFormat
            );
        }

        private static List<ReportDataSource> ConvertDataSources(List<DataSource> sources)
        {
            var list = new List<ReportDataSource>();
            if (sources == null || sources.Count == 0) return list;

            foreach (var source in sources)
            {
                // Name uses the DataSource fallback, so a source with only DataSetName set binds
                // under that name.
                list.Add(
                    new ReportDataSource
                    {
                        DataMember     = source.DataSetName,
                        DataSourceId   = source.DataSourceName,
                        Name           = source.Name, 
                        Value          = source.Data
                    }
                );
            }

            return list;
        }

        private static List<ReportParameter> ConvertParameters(Dictionary<string, string> parameters)
        {
            var list = new List<ReportParameter>();
            if (parameters == null || parameters.Count == 0) return list;

            foreach (var pair in parameters)
            {
                // Each key becomes one parameter with exactly one value.
                list.Add(new ReportParameter { Name = pair.Key, Values = { pair.Value } });
            }
            
            return list;
        }
    }
}
