/*
 * Report request settings sent between client and server.
 */
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models.Reports
{
    public class DataReportModel
    {
        /// <summary>
        /// Sets the four nullable flags to false, so a new instance reports false rather than null;
        /// a JSON payload can still set any of them to null.
        /// </summary>
        public DataReportModel()
        {
            this.Footer = false;
            this.Header = false;
            this.Logo = false;
            this.Watermark = false;
        }

        public bool? Footer { get; set; }
        public bool? Header { get; set; }
        public bool? Logo { get; set; }
        public bool? Watermark { get; set; }
        public int SortTypeSelectionId { get; set; }
        public string CompanyEIN { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// Dates and ids are kept as strings and are not parsed or checked here.
        /// </summary>
        public string DateFrom { get; set; }
        public string DateTo { get; set; }
        public string EmployeeId { get; set; }
        public string ContractorId { get; set; }
        /// <summary>
        /// With StringEnumConverter, Newtonsoft.Json writes the enum as its name instead of its
        /// number, and reads names back.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public InformativeType DataSelectionInformativeType { get; set; }
        public string DataSelectionYear { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ReportType DataSelectionId { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ReportContractorFilterType ReportContractorType { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ReportEmployeeFilterType ReportEmployeeType { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ReportEmployeeType DataSelectionPayrollType { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ReportContractorType DataSelectionPaymentType { get; set; }
        /// <summary>
        /// Free text holding the chosen business unit; it is not checked here.
        /// </summary>
        public string DataSelectionBusinessUnit { get; set; }
        /// <summary>
        /// Report Period - Todos los reportes utilizan este indicador para indicar la fecha.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ReportPeriodType PeriodSelectionId { get; set; }
        /// <summary>
        /// Report Period Month - Este indicador especificará el periodo de tiempo del reporte seleccionado.
        /// </summary>
        public string PeriodSelectionMonth { get; set; }
        /// <summary>
        /// Uses the same name-based JSON enum handling as the other selections.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ReportPeriodQuarterType PeriodSelectionQuarter { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ExportType ExportType { get; set; }
        /// <summary>
        /// Plain bool, so it is false unless the payload sets it.
        /// </summary>
        public bool IncludeInactives { get; set; }
    }
}
