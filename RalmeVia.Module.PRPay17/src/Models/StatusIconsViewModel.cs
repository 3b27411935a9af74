using System;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Report Status Icons MODEL. Helper for the report status icons view. Generates common variable and parammeters.
    /// </summary>
    public class StatusIconsViewModel
    {
        private readonly string _sectionTitle;

        private readonly string _sectionKey;

        private readonly string _type;

        private bool _hideReportIcon;

        /// <summary>
        /// Get or Sets if the link to the report is visible
        /// </summary>
        public bool HideReportIcon
        {
            get { return _hideReportIcon; }
            set { _hideReportIcon = value; }
        }

        /// <summary>
        /// Gets the report title
        /// </summary>
        public string SectionTitle
        {
            get { return _sectionTitle; }
        }

        /// <summary>
        /// Gets the report key
        /// </summary>
        public string SectionKey
        {
            get { return _sectionKey; }
        }

        /// <summary>
        /// Gets the base report object of the report
        /// </summary>
        public string BaseObject
        {
            // The type must match a property on the client's reportStatus object, such as 'annual'
            // or 'quarterly'. With "quarterly" and "941", this gives
            // reportStatus.quarterly['941'].
            get { return "reportStatus." + _type + "['" + _sectionKey + "']"; }
        }

        /// <summary>
        /// Gets the base reportFunctions to open the report
        /// </summary>
        public string ShowScreenFunction
        {
            get { return "reportFunctions['" + _sectionKey + "'].showScreen()"; }
        }

        /// <summary>
        /// Gets the report object status json
        /// </summary>
        public string Status
        {
            get { return BaseObject + ".Status"; }
        }

        /// <summary>
        /// Gets the report object datestatus json
        /// </summary>
        public string DateStatus
        {
            get { return BaseObject + ".DateStatus"; }
        }

        /// <summary>
        /// Gets the generated ng class for the report. Can change 'report.Status[index]' to add more logic.
        /// </summary>
        /// <param name="index">Report Index (Quarterly 0-Q1,1-Q2,2-Q3,3-Q4; Anual 0-Current Year, 1-Prev Year)</param>
        /// <returns>NG CSS Classes</returns>
        public string GetNgClasses(int index)
        {
            // The doubled braces in the format string become literal braces in the output. {0} is
            // the index, {1} is the Status list and {2} is the DateStatus list. Line breaks are
            // removed so the result fits in a single HTML attribute. The status strings must match
            // the ReportStatus and ReportStatusDateIndicator names exactly as StringEnumConverter
            // writes them.
            return string
                .Format(@"{{ 
                'icon-color-ok': {1}[{0}] === 'Submitted' || {1}[{0}] === 'EFiled' || {1}[{0}] === 'EFileInProcess',
                'icon-color-warning': {2}[{0}] === 'Close', 
                'icon-color-danger': {2}[{0}] === 'PastDue', 
                'icon-circle-blank': {1}[{0}] === 'NoWorkDone',
                'icon-adjust': {1}[{0}] === 'SomeWorkDone', 
                'icon-circle': {1}[{0}] === 'Submitted' || {1}[{0}] === 'EFiled',
                'icon-external-link-sign': {1}[{0}] === 'EFileInProcess'
            }}", index, Status, DateStatus).Replace(Environment.NewLine, string.Empty);
        }

        /// <summary>
        /// Gets the generated onclick function to blob-view the report
        /// </summary>
        /// <param name="index">Report Index (Quarterly 0-Q1,1-Q2,2-Q3,3-Q4; Anual 0-Current Year, 1-Prev Year)</param>
        /// <returns>NG On Click function</returns>
        public string ShowPdfFunction(int index)
        {
            // The index is not checked against ReportIds. Going out of range shows up only in the
            // browser.
            return "reportFunctions['" + _sectionKey + "'].getPdf(" + BaseObject + ".ReportIds["+index+"])";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusIconsViewModel"/> class.
        /// </summary>
        /// <param name="sectionTitle">Name or title of the report to display in the help string</param>
        /// <param name="sectionKey">System key of the report</param>
        /// <param name="type">System accepted type of the report ('annual' or 'quarterly')</param>
        public StatusIconsViewModel(string sectionTitle, string sectionKey, string type, bool hideReportIcon=false)
        {
            _sectionKey = sectionKey;
            _type = type;
            _sectionTitle = sectionTitle;
            _hideReportIcon = hideReportIcon;
        }
    }
}
