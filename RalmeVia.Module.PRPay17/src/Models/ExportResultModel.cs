using System.Collections.Generic;
using System.IO;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// The result of an export. Success is judged by whether OutputStream is non-null and Errors is
    /// empty.
    /// </summary>
    public class ExportResultModel
    {
        /// <summary>
        /// Gets or sets the list of message to give to the user.
        /// </summary>
        public List<string> MessageList { get; set; }
        /// <summary>
        /// Generated export stream. If not Null, then it was a success.
        /// </summary>
        public Stream OutputStream { get; set; }
        /// <summary>
        /// Name of the export. Not used if OutputStream is empty. IMPORTANT: Must include extension.
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// Gets or sets the list of error message to give to the user. IMPORTANT: If empty, it is a success export.
        /// </summary>
        public string[] Errors { get; set; }
    }
}
