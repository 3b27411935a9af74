using System;
using System.Collections.Generic;
using System.Reflection;
using ReportEngine;
using static ReportEngine.Get;

namespace RalmeVia.Module.PRPay22.RdlBuilder
{
    public class ReportBuilder
    {
        private readonly string _baseDirectory;

        public string ReportDisplayName { get; set; }
        
        public string ReportFormat { get; set; }

        public string ReportPath { get; set; }

        public ReportBuilder()
        {
            // Templates load from an "Rdl" folder beside the assembly; if the assembly folder
            // can't be found, the path falls back to a relative "Rdl".
            _baseDirectory = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) ?? string.Empty, "Rdl");
        }

        /// <summary>
        /// Wrapper para ReportEngine RDL Local Report
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] SetRdlReportToBytes(IDictionary<string, string> reportParams, List<ReportSource> reportSources, string reportName, string reportFormat = "Pdf")
        {
            var parameters = new Dictionary<string, string>();

            // A null dictionary gives an empty parameter set; duplicate keys can't occur because
            // the source is already a dictionary.
            if (reportParams != null)
                foreach (var p in reportParams)
                    parameters.Add(p.Key, p.Value);
            
            return SetRdlReportToBytesInternal(parameters, reportSources, reportName, reportFormat);
        }

        /// <summary>
        /// Wrapper para ReportEngine RDL Local Report
        /// </summary>
        public byte[] SetRdlReportToBytes(
                                object reportParams, 
                                List<ReportSource> reportSources,
                                string reportName,
                                string reportFormat = "Pdf")
        {
            return SetRdlReportToBytesInternal(ConvertParameters(reportParams), reportSources, reportName, reportFormat);
        }

        private byte[] SetRdlReportToBytesInternal(
                        Dictionary<string, string> reportParams,
                        List<ReportSource> reportSources,
                        string reportName,
                        string reportFormat = "Pdf")
        {
            var reportDataSources = new List<DataSource>();

            if(reportSources != null)
                foreach(var r in reportSources)
                    reportDataSources.Add(new DataSource{ Data = r.Value, DataSetName = r.DataMember, DataSourceName = r.DataSourceId, Name = r.Name });

            // Only "Pdf", null or blank give PDF; any other value, including "pdf" in lower case,
            // gives Excel.
            var format = string.IsNullOrWhiteSpace(reportFormat) || reportFormat == "Pdf" ? ReportEngine.ReportFormat.Pdf : ReportEngine.ReportFormat.Excel;
            
            return Report(System.IO.Path.Combine(_baseDirectory, reportName), reportParams, reportDataSources, format);
        }

        /// <summary>
        /// Turns each non-null public property into a template parameter named exactly as the
        /// property, using ToString. Font, Language and Company are left out.
        /// </summary>
        private static Dictionary<string, string> ConvertParameters(object reportParams)
        {
            var parameters = new Dictionary<string, string>();

            if (reportParams == null)
                return parameters;

            foreach (PropertyInfo p in reportParams.GetType().GetProperties())
                if (p.GetValue(reportParams, null) != null && p.Name != "Font" && p.Name != "Language" && p.Name != "Company")
                    try
                    {
                        parameters.Add(p.Name, p.GetValue(reportParams, null).ToString());
                    }
                    catch (Exception)
                    {
                        // If adding fails, the value is written by key instead, so a repeated name
                        // keeps the last value.
                        parameters[p.Name] = p.GetValue(reportParams, null).ToString();
                    }

            return parameters;
        }
    }

    /// <summary>
    /// DataMember becomes the dataset name and DataSourceId the data source name in the engine.
    /// </summary>
    public class ReportSource
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public string DataSourceId { get; set; }
        public string DataMember { get; set; }
    }

    public class PdfReport
    {
        public byte[] BytesReport { get; set; }

        public bool IsPortrait { get; set; }

        public bool HavePageNumbers { get; set; }

        public string PdfPath { get; set; }
    }

    /// <summary>
    /// These are the parameters that the report template receives. We need to match the name of the property with the name of the parameter.
    /// </summary>
    public class ReportParameters
    {
        public int languageId { get; set; }
        public int sortby { get; set; }
        public bool maskSSN { get; set; }
        public string fiscalYear { get; set; }
    }

    /// <summary>
    /// These are the parameters that the Annual Report template receives. We need to match the name of the property with the name of the parameter.
    /// </summary>
    public class AnnualReportParameters
    {
        public int languageId { get; set; }
        public bool IsIndividual {get; set; }
        public bool maskSSN { get; set; }
    }
    
        
    /// <summary>
    /// These are the parameters that the Deductions Summary. We need to match the name of the property with the name of the parameter.
    /// </summary>
    public class DeductionsReportParameters
    {
        public int languageId { get; set; }
    }
    
    /// <summary>
    /// These are the parameters that only have language id.
    /// </summary>
    public class ReportParametersLanguageOnly
    {
        public int languageId { get; set; }
    }

    public class MaskSSNParameter
    {
        public bool maskSSN { get; set; }
    }

    public class XmasReportParameters
    {
        public bool maskSSN { get; set; }

        public int reportType { get; set; }
    }
}
