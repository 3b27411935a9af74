/*
 * Builds text for script expressions for one report section's status icons. The constructor fixes
 * the section key and status type, and these are placed into paths under reportStatus and into
 * calls on a reportFunctions entry. Status and DateStatus extend BaseObject, and GetNgClasses and
 * ShowPdfFunction read one report at a time by index.
 */
using System;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models
{
    public class StatusIconsViewModel 
    {
        private readonly string _sectionTitle;
        private readonly string _sectionKey;
        private readonly string _type;
        private bool _hideReportIcon;

        public bool HideReportIcon
        {
            get { return _hideReportIcon; }
            set { _hideReportIcon = value; }
        }

        public string SectionTitle
        {
            get { return _sectionTitle; }
        }

        public string SectionKey
        {
            get { return _sectionKey; }
        }

        public string BaseObject
        {
            // For type "t" and key "k" this yields reportStatus.t['k'], the root that every other
            // expression here builds on.
            get { return "reportStatus." + _type + "['" + _sectionKey + "']"; }
        }

        public string ShowScreenFunction
        {
            get { return "reportFunctions['" + _sectionKey + "'].showScreen()"; }
        }

        public string Status
        {
            get { return BaseObject + ".Status"; }
        }

        public string DateStatus
        {
            get { return BaseObject + ".DateStatus"; }
        }

        /// <summary>
        /// Returns an object literal that maps icon classes to conditions on element index of the
        /// Status array. The warning and danger colours come from DateStatus instead.
        /// EFileInProcess gets the external-link icon rather than the filled circle. Line breaks
        /// are removed so the result is one line.
        /// </summary>
        public string GetNgClasses(int index)
        {
            return String.Format(@"{{
                'icon-color-ok': {1}[{0}] === 'Submitted' || {1}[{0}] === 'EFiled' || {1}[{0}] === 'EFileInProcess',
                'icon-color-warning': {2}[{0}] === 'DueSoon',
                'icon-color-danger': {2}[{0}] === 'OverDue',
                'icon-circle-blank': {1}[{0}] === 'NoWorkDone',
                'icon-adjust': {1}[{0}] === 'SomeWorkDone',
                'icon-circle': {1}[{0}] === 'Submitted' || {1}[{0}] === 'EFiled',
                'icon-external-link-sign': {1}[{0}] === 'EFileInProcess'
            }}", index, Status, DateStatus)
                         .Replace(Environment.NewLine, String.Empty);
        }

        /// <summary>
        /// For key "k", type "t" and index 2, this gives
        /// reportFunctions['k'].getPdf(reportStatus.t['k'].ReportIds[2]).
        /// </summary>
        public string ShowPdfFunction(int index)
        {
            return "reportFunctions['" + _sectionKey + "'].getPdf(" + BaseObject + ".ReportIds[" + index + "])";
        }

        public StatusIconsViewModel(string sectionTitle, string sectionKey, string type,
            bool hideReportIcon = false)
        {
            _sectionKey = sectionKey;
            _type = type;
            _sectionTitle = sectionTitle;
            _hideReportIcon = hideReportIcon;
        }
    }
}
