/*
 * Carries the options for one report or export request. These cover which output decorations to
 * include, the sort choice, company identity, date and period filters, data selection filters and
 * whether inactive records count. Every filter value is a string, so this class does no parsing.
 * The two enums are exchanged in JSON by member name rather than by number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion

    public class DataReportModel
    {
        /// <summary>
        /// Each decoration flag starts false rather than null, so a JSON request that omits one
        /// leaves it off, though a payload can still set null explicitly.
        /// </summary>
        public DataReportModel()
        {
            Footer = false;
            Header = false;
            Logo = false;
            Watermark = false;
        }

        public bool? Footer { get; set; }

        public bool? Header { get; set; }

        public bool? Logo { get; set; }

        public bool? Watermark { get; set; }

        public int SortTypeSelectionId { get; set; }

        public string CompanyEIN { get; set; }

        public string CompanyId { get; set; }

        public string CompanyName { get; set; }

        public string DateFrom { get; set; }

        public string DateTo { get; set; }

        public string DataSelectionInformativeType { get; set; }

        public string DataSelectionYear { get; set; }

        public string DataSelectionId { get; set; }

        public string DataSelectionContractorId { get; set; }

        public string DataSelectionEmployeeId { get; set; }

        public string DataSelectionPayrollType { get; set; }

        public string DataSelectionPaymentType { get; set; }

        public string PeriodSelectionId { get; set; }

        public string PeriodSelectionMonth { get; set; }

        public string PeriodSelectionQuarter { get; set; }

        /// <summary>
        /// StringEnumConverter writes and reads this value by member name, so renaming an
        /// InformativeType member changes the JSON a client must send.
        /// </summary>
        [JsonConverter(typeof (StringEnumConverter))]
        public InformativeType InformativeType { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public ExportType ExportType { get; set; }

        public bool IncludeInactives { get; set; }
    }
}
