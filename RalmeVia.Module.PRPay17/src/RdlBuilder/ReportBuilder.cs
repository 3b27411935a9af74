/*
 * Renders RDL report files from an Rdl folder beside the assembly into PDF or Excel bytes through
 * ReportEngine. Both public overloads first turn their parameters into a string dictionary: one
 * copies an IDictionary, and the other reads an object's public properties, such as the parameter
 * classes in this folder. Both then call a private method, which converts each ReportSource into
 * an engine data source, picks the output format and runs the report.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

namespace RalmeVia.Module.PRPay17.RdlBuilder
{
    public class ReportBuilder
    {
        /// <summary>
        /// Set once in the constructor; every report name is resolved against it.
        /// </summary>
        readonly string _baseDirectory;
        public string ReportDisplayName { get; set; }
        public string ReportFormat { get; set; }
        public string ReportPath { get; set; }

        public ReportBuilder()
        {
            // When GetDirectoryName yields null, the folder becomes a bare Rdl, relative to the
            // current directory.
            _baseDirectory = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location) ?? String.Empty, "Rdl");
        }

        /// <summary>
        /// Devuelve un reporte en formato PDF o Excel.
        /// </summary>
        /// <param name="reportParams">Lista de parametros que recibira el reporte.</param>
        /// <param name="reportSources">Lista de objetos y fuentes de datos que recibira el reporte.</param>
        /// <param name="reportName">Nombre del archivo del reporte dentro de la carpeta Rdl.</param>
        /// <param name="reportFormat">"Pdf" o vacio para PDF; cualquier otro valor para Excel.</param>
        /// <returns>Arreglo de bytes con el contenido del reporte.</returns>
        public byte[] SetRdlReportToBytes(IDictionary<String, String> reportParams, List<ReportSource> reportSources, String reportName, String reportFormat = "Pdf")
        {
            // A null dictionary gives an empty parameter set rather than an error.
            var parameters = new Dictionary<String, String>();
            if (reportParams != null)
            {
                foreach (KeyValuePair<string, string> keyValue in reportParams)
                {
                    parameters.Add(keyValue.Key, keyValue.Value);
                }
            }

            return SetRdlReportToBytesInternal(parameters, reportSources, reportName, reportFormat);
        }

        public byte[] SetRdlReportToBytes(object reportParams, List<ReportSource> reportSources, String reportName, String reportFormat = "Pdf")
        {
            // Property names become parameter names, so languageId in a parameter object is passed
            // as languageId.
            return SetRdlReportToBytesInternal(ConvertParameters(reportParams), reportSources, reportName, reportFormat);
        }

        byte[] SetRdlReportToBytesInternal(Dictionary<String, String> reportParams, List<ReportSource> reportSources, String reportName, String reportFormat = "Pdf")
        {
            // A null source list runs the report with no data sources. DataMember maps to
            // DataSetName and DataSourceId to DataSourceName.
            var pSources = new List<ReportEngine.DataSource>();

            if (reportSources != null)
            {
                foreach (var reportSource in reportSources)
                {
                    pSources.Add(new ReportEngine.DataSource()
                    {
                        Data = reportSource.Value,
                        DataSetName = reportSource.DataMember,
                        DataSourceName = reportSource.DataSourceId,
                        Name = reportSource.Name
                    });
                }
            }

            // Only null, blank or exactly "Pdf" give PDF; any other value, including lowercase
            // "pdf", gives Excel2007.
            var pFormat = ((String.IsNullOrWhiteSpace(reportFormat) || reportFormat == "Pdf")
                                    ? ReportEngine.ReportFormat.Pdf : ReportEngine.ReportFormat.Excel2007);

            return ReportEngine.Get.Report(Path.Combine(_baseDirectory, reportName), reportParams, pSources, pFormat);
        }

        /// <summary>
        /// Skips properties whose value is null and any named Font, Language or Company, and stores
        /// each remaining value's ToString. For example, a ReportParameters with languageId 1,
        /// sortby 0 and maskSSN true gives languageId "1", sortby "0" and maskSSN "True".
        /// </summary>
        static Dictionary<String, String> ConvertParameters(object reportParams)
        {
            var dictionary = new Dictionary<String, String>();
            if (reportParams == null)
            {
                return dictionary;
            }

            var properties = reportParams.GetType().GetProperties();

            foreach (var propertyInfo in properties)
            {
                if (propertyInfo.GetValue(reportParams, null) == null ||
                    propertyInfo.Name == "Font" || propertyInfo.Name == "Language" || propertyInfo.Name == "Company")
                {
                    continue;
                }

                // If Add throws, for instance on a name already present, the indexer stores the
                // value instead, so the later property wins.
                try
                {
                    dictionary.Add(propertyInfo.Name, propertyInfo.GetValue(reportParams, null).ToString());
                }
                catch (Exception)
                {
                    dictionary[propertyInfo.Name] = propertyInfo.GetValue(reportParams, null).ToString();
                }
            }

            return dictionary;
        }
    }
}
