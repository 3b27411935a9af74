/*
 * Print settings for W-2 reports and forms. The enum options are serialised to JSON by name
 * through StringEnumConverter rather than as numbers. The constructor sets defaults: show All,
 * sort by Name, Normal layouts, report "W2Detail", form "W-2PR" and individual PDF files on. Flags
 * not set there start false and strings start null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models.W2
{
    public class W2PrintModel
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public W2ShowOptions ReportShowOptions { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public W2SortOptions ReportSortOptions { get; set; }
        /// <summary>
        /// Report and Form are free strings, so a value the caller does not recognise is not
        /// rejected here.
        /// </summary>
        public string Report { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public W2LayoutOptions FormLayoutOptions { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public W2LayoutOptions IndividualFormLayout { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public W2SortOptions FormSortOptions { get; set; }
        public string Form { get; set; }

        public bool CreateSeparatePdfForInactive { get; set; }

        public bool CreateIndividualPdfFiles { get; set; }

        public string ResultFileId { get; set; }

        public bool Reprint { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public bool Preview { get; set; }

        public bool OneCopyPerEmployee { get; set; }

        public bool HasAddressPage { get; set; }

        public W2PrintModel()
        {
            ReportShowOptions = W2ShowOptions.All;
            ReportSortOptions = W2SortOptions.Name;
            Report = "W2Detail";
            FormLayoutOptions = W2LayoutOptions.Normal;
            IndividualFormLayout = W2LayoutOptions.Normal;
            FormSortOptions = W2SortOptions.Name;
            CreateIndividualPdfFiles = true;
            Form = "W-2PR";
        }
    }
}
